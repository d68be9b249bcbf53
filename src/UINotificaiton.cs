/*
 * Slides a pooled notification's text from y 260 to -90 on its anchored position over half a
 * second. After a 0.3 s pause it slides the text back up, then returns the object to SimplePool.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINotificaiton : MonoBehaviour
{
    public RectTransform m_Rect;
    public Text m_TextContent;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Starts the whole cycle: Hide is chained to the end of the first tween.
    /// </summary>
    public void Show(string s)
    {
        m_TextContent.text = s;
        LeanTween.value(this.gameObject, 260, -90, 0.5f).setEase(LeanTweenType.easeOutCubic)
        .setOnUpdate((float y) =>
        {
            m_Rect.anchoredPosition = new Vector2(0, y);
        }).setOnComplete(Hide);
    }

    public void Hide()
    {
        LeanTween.value(this.gameObject, -90, 260, 0.5f).setDelay(0.3f).setEase(LeanTweenType.easeInCubic)
        .setOnUpdate((float y) =>
        {
            m_Rect.anchoredPosition = new Vector2(0, y);
        })
        .setOnComplete(() =>
        {
            // Makes the object available again for the next ShowNotification spawn.
            SimplePool.Despawn(this.gameObject);
        });
    }
}
