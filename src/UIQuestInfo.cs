/*
 * Shows one quest row: description, collected/required count, progress bar and prize, switching to
 * a claim button or a completed mark once the quest is done. Setup first resets every element to
 * the in-progress layout and then applies the quest's state. This lets OnGetPrize call it again
 * after a claim to redraw the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIQuestInfo : MonoBehaviour
{
    public Text m_DescriptionText;
    public Text m_ProgressionText;
    public Text m_PrizeText;

    public Button m_ButtonCollect;
    public RectTransform m_ProgRect;
    public GameObject m_Complete;
	public Image m_ImageFrame;

	public Transform m_CoinTransform;

	public Sprite[] m_Sprite;

    int m_QuestID;
    int m_Prize;

    public void Setup(int id) {
        m_QuestID = id;
        m_ButtonCollect.gameObject.SetActive(false);
        m_ProgRect.transform.parent.gameObject.SetActive(true);
        m_Complete.gameObject.SetActive(false);
        m_PrizeText.transform.parent.gameObject.SetActive(true);
        transform.Find("BorderImage").gameObject.SetActive(true);
        transform.Find("Mask").gameObject.SetActive(true);

		// Frame sprites alternate between index 0 and 1 by quest index.
		m_ImageFrame.sprite = m_Sprite[id % 2];

        Quest quest = Singleton<PlayerProfile>.Instance.questManager.GetQuestByID(id);
        m_DescriptionText.text = quest.GetDescription();
        m_ProgressionText.text = quest.collected + "/" + quest.require;
        // Bar width is the collected fraction of 260; e.g. 3 of 4 gives 195. The float cast makes
        // the division fractional instead of integer.
        m_ProgRect.sizeDelta = new Vector2((float)quest.collected / quest.require * 260f, m_ProgRect.sizeDelta.y);
        m_PrizeText.text = quest.prizeAmount.ToString();
        m_Prize = quest.prizeAmount;

        // A finished quest shows either the claim button, if its prize is unclaimed, or the
        // completed mark; in both cases the bar, prize and border are hidden.
        if (quest.IsQuestComplete()) {
            if (!quest.prizeCollected) {
                m_ButtonCollect.gameObject.SetActive(true);
                m_ButtonCollect.transform.Find("Text").GetComponent<Text>().text = "Claim " + quest.prizeAmount.ToString();
                m_ProgRect.transform.parent.gameObject.SetActive(false);
                m_PrizeText.transform.parent.gameObject.SetActive(false);
                transform.Find("BorderImage").gameObject.SetActive(false);
            }
            else {
                m_ButtonCollect.gameObject.SetActive(false);
                m_Complete.gameObject.SetActive(true);
                m_ProgRect.transform.parent.gameObject.SetActive(false);
                m_PrizeText.transform.parent.gameObject.SetActive(false);
                transform.Find("BorderImage").gameObject.SetActive(false);
            }
        }
    }

    public void OnGetPrize() {
        // Coins fly from this row's coin icon for the stored prize amount. The claim is recorded
        // before Setup redraws the row from the profile's quest data.
        Singleton<UIManager>.Instance.ShowFlyingCoin(m_CoinTransform.position, 0.7f, 5, m_Prize, true);
        Singleton<PlayerProfile>.Instance.questManager.QuestClaimed(m_QuestID);
        Setup(m_QuestID);
    }
}
