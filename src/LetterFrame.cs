/*
 * A cell that hides a letter until it is revealed. InitLetter sets the letter sprite, hides it and
 * the coin, shows the closed frame (frame sprite 1) and clears the flags. SetHasReward can then
 * mark the cell as holding a coin. ShowAnswer reveals the letter with an animation and flies the
 * coin if there is a reward, while ShowAnswerNoEffect reveals it at once. opened is set when a
 * reveal starts, but completed is set only when the reveal has finished.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class LetterFrame : MonoBehaviour
{
    public SpriteRenderer m_LetterRenderer;
    public SpriteRenderer m_FrameRenderer;
    public GameObject m_CoinImage;
    public Sprite[] m_LetterSprite;
    public Sprite[] m_FrameSprite;

    private string m_Content;
    public bool opened;
    public bool completed;
    private bool hasReward;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitLetter(char v)
    {
        m_Content = string.Empty + v;
        // Uses the same offset from 'a' as the letter sprite array, so 'd' uses element 3.
        m_LetterRenderer.sprite = m_LetterSprite[v - 'a'];
        m_LetterRenderer.gameObject.SetActive(false);
        m_FrameRenderer.sprite = m_FrameSprite[1];
        m_CoinImage.gameObject.SetActive(false);
        opened = false;
        completed = false;

        hasReward = false;
    }


    public void ShowAnswer()
    {
        opened = true;
        // Captured before tweening so the last step restores this cell's own scale, not unit
        // scale.
        Vector3 originalScale = transform.localScale;
        if (hasReward)
        {
            Singleton<UIManager>.Instance.ShowFlyingCoin(m_CoinImage.transform.position, 1.3f, 1, 5, false);
            m_CoinImage.gameObject.SetActive(false);
        }
        // Grows 5% in 0.15 s, then shrinks to zero in 0.25 s. While the cell is invisible it swaps
        // to the open frame and shows the letter, then it grows back in 0.25 s.
        LeanTween.scale(gameObject, originalScale * 1.05f, 0.15f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
        {
            LeanTween.scale(gameObject, Vector3.zero, 0.25f).setEase(LeanTweenType.easeInQuad).setOnComplete(() =>
            {

                m_FrameRenderer.sprite = m_FrameSprite[0];
                m_LetterRenderer.gameObject.SetActive(true);
                // StartCoroutine fails on an inactive object, so the pooled effect is spawned only
                // when the cell is active. It appears 0.1 s after the swap and is returned to the
                // pool 1 s later.
                if (gameObject.activeInHierarchy)
                {
                    StartCoroutine(DoAfterSeconds(0.1f, () =>
                    {
                        GameObject go = SimplePool.Spawn("OpenLetterEffect", gameObject.transform.position, Quaternion.identity);
                        StartCoroutine(DoAfterSeconds(1.0f, () =>
                        {
                            SimplePool.Despawn(go);
                        }));
                    }));
                }
               
                LeanTween.scale(gameObject, originalScale, 0.25f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
                {
                completed = true;
                });
            });
        });
    }

    public void ShowAnswerNoEffect()
    {
        opened = true;
        completed = true;
        // No animation or flying coin plays here; the coin is simply hidden.
        m_CoinImage.gameObject.SetActive(false);
        m_FrameRenderer.sprite = m_FrameSprite[0];
        m_LetterRenderer.gameObject.SetActive(true);
    }

    /// <summary>
    /// Waits on what Yielders.Get returns for secs, then invokes action.
    /// </summary>
    IEnumerator DoAfterSeconds(float secs, Action action)
    {
        yield return Yielders.Get(secs);
        action();
    }

    public void SetHasReward()
    {
        hasReward = true;
        m_CoinImage.gameObject.SetActive(true);
    }
}
