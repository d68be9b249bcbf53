/*
 * Builds the pack list under m_Page1Content as one chapter header per group, each followed by that
 * group's pack rows, with each element placed below the one before. Row components are kept in
 * m_FreePacks in global pack order so that Refresh and ShowCup can update them after play.
 * Play-button clicks pass the pack's index to the UI manager. m_RectList holds headers and rows in
 * creation order for the per-frame culling.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scrolling list of chapter headers and pack rows. It is built once in Awake, so it is there to
/// refresh as soon as it is first shown, and each frame every row outside the visible band is
/// deactivated.
/// </summary>
public class UIPackageSelect : MonoBehaviour
{
    public GameObject m_PackInfoPrefab;
    public GameObject m_PackTopPrefab;
    public Transform m_Page1Content;
    List<UIPackInfo> m_FreePacks;
    List<RectTransform> m_RectList;

    public RectTransform m_FirstTransform;
    float viewHeight;

    void Awake() {
        CreateFirstTime();
        // viewHeight is the visible height for a width of 1080 units. Screens taller than 1.8:1
        // scale it, e.g. 2340×1080 gives 1080 × 2340 / 1080 = 2340; wider screens use 1920.
        if ((float)Screen.height / Screen.width > 1.8f) {
            viewHeight = 1080f * Screen.height / Screen.width;
        } else {
            viewHeight = 1920;
        }
    }

    void Update() {
        var content = m_Page1Content.GetComponent<RectTransform>();
        for (int i = 0; i < m_RectList.Count; i++) {
          
            // Positions go negative downward, and the content moves up as it scrolls, so p is the
            // element's distance below the viewport top. Elements with p between -200 and
            // viewHeight are kept active.
            var p = -(m_RectList[i].anchoredPosition.y + content.anchoredPosition.y);
            if (-200 < p && p < viewHeight) {
                m_RectList[i].gameObject.SetActive(true);
            } else {
                m_RectList[i].gameObject.SetActive(false);
            }
        }
    }

    public void CreateFirstTime() {
        m_RectList = new List<RectTransform>();
        m_FreePacks = new List<UIPackInfo>();
        var content = m_Page1Content.GetComponent<RectTransform>();

        content.sizeDelta = new Vector2(content.sizeDelta.x, (300 * Singleton<GameConfig>.Instance.GetPackagesCount() + 100));

        // Layout chains from m_FirstTransform, with each element offset from the previous one by
        // that element's height. Headers get an extra 100-unit gap above them.
        RectTransform rect = m_FirstTransform;
        float totalHeight = 200f;
        int packIndex = 0;

        for(int i=0; i< Singleton<GameConfig>.Instance.GetGroupCount(); i++) {
            var header = Instantiate(m_PackTopPrefab, Vector3.zero, Quaternion.identity);
            header.transform.SetParent(m_Page1Content);
            header.transform.localScale = Vector3.one;
            var headerRect = header.GetComponent<RectTransform>();
            headerRect.anchoredPosition = rect.anchoredPosition - new Vector2(0, rect.sizeDelta.y + 100);
            rect = headerRect;
            header.transform.Find("TextName").GetComponent<Text>().text = "Chapter " + (i+1);

            // totalHeight starts at 200 and adds each header's height plus its 100 gap and each
            // row's height; the sum becomes the content height after the loop.
            totalHeight += headerRect.sizeDelta.y + 100;
            m_RectList.Add(headerRect);

            var group = Singleton<GameConfig>.Instance.GetGroupInfo(i);
            for (int j=0; j< group.totalPackage; j ++) {
                var go = Instantiate(m_PackInfoPrefab, Vector3.zero, Quaternion.identity);
                go.transform.SetParent(m_Page1Content);
                go.transform.localScale = Vector3.one;
                var packRect = go.GetComponent<RectTransform>();
                packRect.anchoredPosition = rect.anchoredPosition - new Vector2(0, rect.sizeDelta.y);
                rect = packRect;
                // For the frame sprite, the last pack in a group uses index 2 and the others
                // alternate 0 and 1; e.g. a group of 4 uses 0, 1, 0, 2.
                go.GetComponent<UIPackInfo>().SetData(packIndex,
                  Singleton<GameConfig>.Instance.GetPackageInfo(packIndex), j == group.totalPackage - 1 ? 2 : j % 2);

                // Copying to a local gives each click handler its own index. Capturing packIndex
                // directly would give every button the value it has after the loop.
                int tempPackIndex = packIndex;

                go.transform.Find("ImageFrame/CanvasGroup/ButtonPlay").GetComponent<Button>().onClick.AddListener(
                  () =>
                  {
                      OnPackageSelect(0, tempPackIndex);
                  });
                m_FreePacks.Add(go.GetComponent<UIPackInfo>());
                packIndex++;

                totalHeight += packRect.sizeDelta.y;
                m_RectList.Add(packRect);
            }
        }

        content.sizeDelta = new Vector2(content.sizeDelta.x, totalHeight);
      
    }

    public void Refresh() {
        // m_FreePacks is indexed by global pack number, so this relies on the group totals adding
        // up to GetPackagesCount.
        for (int i = 0; i < Singleton<GameConfig>.Instance.GetPackagesCount(); i++) {
            m_FreePacks[i].RefreshData(i, 
              Singleton<GameConfig>.Instance.GetPackageInfo(i));
        }
    }

    public void OnPackageSelect(int group, int id) {
        Debug.Log(group + " " + id);
        Singleton<UIManager>.Instance.OnPackageSelect(id);
        SoundManager.Instance.PlayButtonClick();
    }

    public void OnBack() {
      Singleton<UIManager>.Instance.OnBackPackageSelect();
      SoundManager.Instance.PlayButtonClick();
    }

    public void ShowCup()
    {
      // Redraws the row of the pack just played so its progress is current before its cup
      // animates.
      int pack = Singleton<GameManager>.Instance.m_Pack;
      m_FreePacks[pack].RefreshData(pack,
                Singleton<GameConfig>.Instance.GetPackageInfo(pack));

      m_FreePacks[pack].ShowCup();
    }
}
