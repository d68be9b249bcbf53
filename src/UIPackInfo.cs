/*
 * Fills one row of the pack list with the pack's name, description and star tally, and enables its
 * play button only for packs up to the current level's pack. SetData runs once when the row is
 * created and also picks the frame sprite; RefreshData is run again later to update progress and
 * lock state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPackInfo : MonoBehaviour
{
    public Text m_TextName;
    public Text m_TextDescription;
    public Text m_TextProgression;
    
    public Button m_Button;
    public GameObject m_CupImage;

    public Image m_FrameImage;
    public Sprite[] m_Sprite;
    public Sprite[] m_ButtonSprite;

    public CanvasGroup m_Canvas;

    public void SetData(int id, PackageInfo data, int spriteIndex)
    {
        RefreshData(id, data);
        m_FrameImage.sprite = m_Sprite[spriteIndex];
    }

    public void RefreshData(int id, PackageInfo data)
    {
        m_TextName.text = data.name;
        m_TextDescription.text = data.description;

        // Stars are counted per level. The total is levels in the pack × stars per level, and
        // earned is completed levels × the same figure; e.g. 20 levels at 3 stars with 5 done
        // shows 15/60.
        var totalStar = Singleton<GameConfig>.Instance.GetPackageInfo(id).totalLevels * Singleton<GameConfig>.Instance.GetLevelStarByPackageID(id);
        var star = Singleton<PlayerProfile>.Instance.GetCompletedLevels(id) * Singleton<GameConfig>.Instance.GetLevelStarByPackageID(id);
        m_TextProgression.text = star.ToString() + "/" + totalStar.ToString();

        // Packs at or below the current level's pack are enabled with m_ButtonSprite[0] at full
        // opacity; later packs are disabled, use m_ButtonSprite[1] and are dimmed to 0.7.
        if (id <= Singleton<GameManager>.Instance.GetCurrentLevelInfo().package)
        {
            m_Button.interactable = true;
            m_Button.GetComponent<Image>().sprite = m_ButtonSprite[0];
            m_Canvas.alpha = 1f;
        }
        else
        {
            m_Button.interactable = false;
            m_Button.GetComponent<Image>().sprite = m_ButtonSprite[1];
            m_Canvas.alpha = 0.7f;
        }
    }

    public void ShowCup() {
        Debug.Log("ShowCUP");
        m_CupImage.transform.localScale = Vector3.zero;
        // The cup grows from zero to full size over one second, and easeOutBack overshoots
        // slightly before settling.
        LeanTween.scale(m_CupImage, Vector3.one, 1.0f).setEase(LeanTweenType.easeOutBack);
    }
}
