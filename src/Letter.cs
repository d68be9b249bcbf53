/*
 * A tappable letter sprite. InitLetter picks the sprite for a lowercase letter and stores its
 * text, and GetLetter returns that text. The other methods give feedback by changing the object's
 * scale or by tweening it. The selected scale is 0.8 and the rest scale is 0.7.
 */
using UnityEngine;

public class Letter : MonoBehaviour
{
    public Sprite[] m_LetterSprite;

    private string m_Content;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitLetter(string v)
    {
        m_Content = v;
        // Indexes by the first character's offset from 'a', so "c" picks element 2. The array must
        // be in alphabetical order, and a string not starting with a lowercase letter gives an
        // index outside it.
        GetComponent<SpriteRenderer>().sprite = m_LetterSprite[v[0] - 'a'];
    }

    public string GetLetter()
    {
        return m_Content;
    }

    public void OnSelect()
    {
        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    public void OnDeselect()
    {
        transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
    }

    public void OnWrong()
    {
        // Shake path: start, 0.25 left, 0.25 right, then back to the start, all within 0.2
        // seconds.
        Vector3[] ary = new Vector3[4];
        ary[0] = transform.position;
        ary[1] = transform.position + new Vector3(-0.25f, 0, 0);
        ary[2] = transform.position + new Vector3(0.25f, 0, 0);
        ary[3] = transform.position;
        LeanTween.move(gameObject, ary, 0.2f);
    }

    public void OnRight()
    {
        // Chained pulse of 0.1 s per step: 0.5, 0.8, 0.6, then settling at the 0.7 rest scale that
        // OnDeselect also uses.
        LeanTween.scale(gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.1f).setOnComplete(() =>
        {
            LeanTween.scale(gameObject, new Vector3(0.8f, 0.8f, 0.8f), 0.1f).setOnComplete(() =>
            {
                LeanTween.scale(gameObject, new Vector3(0.6f, 0.6f, 0.6f), 0.1f).setOnComplete(() =>
                {
                    LeanTween.scale(gameObject, new Vector3(0.7f, 0.7f, 0.7f), 0.1f).setOnComplete(() =>
                    {

                    });
                });
            });
        });
    }
}
