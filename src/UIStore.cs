/*
 * Store popup: each buy button starts an in-app purchase with its product id and routes the result
 * to one shared success callback. That callback grants coins or removes ads, depending on which id
 * comes back. Restore asks for earlier purchases to be restored.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIStore : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnBuyPack1()
    {
        SoundManager.Instance.PlayButtonClick();
        // Every buy method passes the same OnBuyIAPSuccess, so all reward amounts are kept in one
        // place.
        VelsazoLib.Instance.OnBuyIAP(Purchaser.kProductIDGoldPack1, OnBuyIAPSuccess);
    }

    public void OnBuyPack2()
    {
        SoundManager.Instance.PlayButtonClick();
        VelsazoLib.Instance.OnBuyIAP(Purchaser.kProductIDGoldPack2, OnBuyIAPSuccess);
    }

    public void OnBuyPack3()
    {
        SoundManager.Instance.PlayButtonClick();
        VelsazoLib.Instance.OnBuyIAP(Purchaser.kProductIDGoldPack3, OnBuyIAPSuccess);
    }

    public void OnBuyPack4()
    {
        SoundManager.Instance.PlayButtonClick();
        VelsazoLib.Instance.OnBuyIAP(Purchaser.kProductIDGoldPack4, OnBuyIAPSuccess);
    }

    public void OnBuyPack5()
    {
        SoundManager.Instance.PlayButtonClick();
        VelsazoLib.Instance.OnBuyIAP(Purchaser.kProductIDGoldPack5, OnBuyIAPSuccess);
    }

    public void OnBuyRemoveAds()
    {
        SoundManager.Instance.PlayButtonClick();
        VelsazoLib.Instance.OnBuyIAP(Purchaser.kProductIDRemoveAd, OnBuyIAPSuccess);
    }

    public void OnRestore()
    {
        Singleton<VelsazoLib>.Instance.RestorePurchase();
        SoundManager.Instance.PlayButtonClick();
    }

    /// <summary>
    /// Only plays the click sound; this method does not hide the popup.
    /// </summary>
    public void OnClose()
    {
        SoundManager.Instance.PlayButtonClick();
    }

    /// <summary>
    /// Matches the returned id against each product: packs 1 to 5 give 240, 720, 1340, 2940 and
    /// 6240 coins, the remove-ads product sets the ad-removed flag, and an unknown id does nothing.
    /// </summary>
    public void OnBuyIAPSuccess(string id)
    {
        if (id.Equals(Purchaser.kProductIDGoldPack1))
        {
            PlayerProfile.Instance.AddCoin(240);
        }
        if (id.Equals(Purchaser.kProductIDGoldPack2))
        {
            PlayerProfile.Instance.AddCoin(720);
        }
        if (id.Equals(Purchaser.kProductIDGoldPack3))
        {
            PlayerProfile.Instance.AddCoin(1340);
        }
        if (id.Equals(Purchaser.kProductIDGoldPack4))
        {
            PlayerProfile.Instance.AddCoin(2940);
        }
        if (id.Equals(Purchaser.kProductIDGoldPack5))
        {
            PlayerProfile.Instance.AddCoin(6240);
        }
        if (id.Equals(Purchaser.kProductIDRemoveAd))
        {
            VelsazoLib.Instance.SetAdRemoved();
        }
    }

}
