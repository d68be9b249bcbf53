/*
 * Handles the rate popup's buttons. The five-star choice sets VelsazoLib's isWaitingAds, opens the
 * store rating page, hides the popup and marks the profile as reviewed. The four-star choice only
 * hides the popup.
 */
using UnityEngine;

public class UIRate : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnRate5Stars()
    {
        SoundManager.Instance.PlayButtonClick();
        Singleton<VelsazoLib>.Instance.isWaitingAds = true;
        Singleton<VelsazoLib>.Instance.OpenStoreRating();
        GetComponent<UIPopup>().Hide();
        Singleton<PlayerProfile>.Instance.SetReviewed();
    }

    public void OnRate4Stars()
    {
        SoundManager.Instance.PlayButtonClick();
        GetComponent<UIPopup>().Hide();
    }

    public void OnClose() {
      SoundManager.Instance.PlayButtonClick();
    }
}
