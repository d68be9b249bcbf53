/*
 * Popup for unlocking a premium pack with coins: SetPackID chooses the pack and shows its name,
 * and OnUnlock either pays for and unlocks it or sends the player to the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUnlock : MonoBehaviour
{
    public Text m_TextTitlte;
    public Text m_TextPrice;

    int packID;
    int price;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetPackID(int id)
    {
        packID = id;
        m_TextTitlte.text = GameConfig.Instance.GetPackageInfo(id).name;
    }

    public void OnClose()
    {
        SoundManager.Instance.PlayButtonClick();
    }

    public void OnUnlock()
    {
        SoundManager.Instance.PlayButtonClick();
        // On success, the coins are spent, the pack is marked unlocked and PremiumPackUnpacked is
        // raised for listeners; with too few coins, the shop opens instead.
        if (PlayerProfile.Instance.GetCoin() >= price)
        {
            PlayerProfile.Instance.UseCoin(price);
            PlayerProfile.Instance.SetPremiumPackUnlocked(packID);
            EventManager.TriggerEvent("PremiumPackUnpacked");
            GetComponent<UIPopup>().Hide();
        }
        else
        {
            UIManager.Instance.ShowShop();
        }
    }
}
