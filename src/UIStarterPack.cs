/*
 * Starter pack offer popup. It refreshes a countdown every frame and, after a successful purchase
 * of the starter pack product, grants its contents and closes the offer.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStarterPack : MonoBehaviour
{
    public Text m_TimerText;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        m_TimerText.text = "LIMITED TIME: " + PlayerProfile.Instance.GetStarterPackTimeLeft();
    }

    public void OnClose()
    {
        SoundManager.Instance.PlayButtonClick();
        GetComponent<UIPopup>().Hide();
    }

    public void OnBuy()
    {
        SoundManager.Instance.PlayButtonClick();
        GetComponent<UIPopup>().Hide();
        SoundManager.Instance.PlayButtonClick();
        // The popup is hidden before the purchase starts; the reward arrives only through
        // OnBuyIAPSuccess.
        Singleton<VelsazoLib>.Instance.OnBuyIAP(Purchaser.kProductIDStarterPack,OnBuyIAPSuccess);
    }

    public void OnBuyIAPSuccess(string id)
    {
        // Checks the id so that a callback for another product grants nothing; the pack gives 960
        // coins and 10 hints.
        if (id.Equals(Purchaser.kProductIDStarterPack))
        {
            PlayerProfile.Instance.AddCoin(960);
            PlayerProfile.Instance.AddHint(10);
            PlayerProfile.Instance.CloseStarterPack();
        }
    }
}
