/*
 * Lists the profile's quests as rows stacked below m_TopTransforms, and moves m_BotTransforms
 * below the last row. Refresh rebuilds all rows only when the quest count has changed, then has
 * each row redraw its quest by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIQuest : MonoBehaviour
{
    public GameObject m_QuestInfoPrefab;
    public Transform m_PageTransforms;
    public RectTransform m_TopTransforms;
    public RectTransform m_BotTransforms;

    List<UIQuestInfo> m_Quests = new List<UIQuestInfo>();

	// Use this for initialization
	void Start () {
		
	}

    void CreateFirstTime() {
        int questCount = Singleton<PlayerProfile>.Instance.questManager.GetQuestCount();
      
        RectTransform contentRect = m_PageTransforms.GetComponent<RectTransform>();

        // Content height is 155 per quest plus 1000; e.g. 8 quests give 2240.
        contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, 155 * questCount + 1000);
        RectTransform rect = m_TopTransforms;

        for (int i = 0; i < questCount; i++) {
            var row = Instantiate(m_QuestInfoPrefab, Vector3.zero, Quaternion.identity);
            row.transform.SetParent(m_PageTransforms);
            row.transform.localScale = new Vector3(1, 1, 1);
            var rowRect = row.GetComponent<RectTransform>();
            // Each row is placed one previous-element height below the previous one, starting
            // under the top element.
            rowRect.anchoredPosition = rect.anchoredPosition - new Vector2(0, rect.sizeDelta.y);
            rect = rowRect;
            m_Quests.Add(row.GetComponent<UIQuestInfo>());
        }

        m_BotTransforms.anchoredPosition = rect.anchoredPosition - new Vector2(0, rect.sizeDelta.y);
    }

    public void Refresh() {
        int questCount = Singleton<PlayerProfile>.Instance.questManager.GetQuestCount();
        // m_Quests starts empty, so the first Refresh with a nonzero quest count builds the rows.
        // With zero quests nothing is built and m_BotTransforms is not moved.
        if (m_Quests.Count != questCount) {
            ReleaseQuestRows();
            CreateFirstTime();
        }

        for (int i = 0; i < m_Quests.Count; i++) {
            m_Quests[i].Setup(i);
        }
    }

    void ReleaseQuestRows() {
        for (int i = 0; i < m_Quests.Count; i++) {
            Destroy(m_Quests[i].gameObject);
        }
        m_Quests.Clear();
    }

    public void OnBack() {
        GetComponent<UIPopup>().Hide();
        SoundManager.Instance.PlayButtonClick();
    }
}
