/*
 * Animates a burst of stars out from this object. PrepareToBurst stacks every star on this
 * object's position. BurstStars then plays the startup sound and tweens each star outward from
 * where it currently sits, so PrepareToBurst must run first. RunText forwards to the parent's
 * UIPanelResult.
 */
using UnityEngine;

public class StartBurst : MonoBehaviour {
	public Transform[] m_Stars;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void PrepareToBurst()
    {
        for (int i = 0; i < m_Stars.Length; i++)
        {
            m_Stars[i].position = this.transform.position;
        }
    }
    
    public void BurstStars()
    {
        SoundManager.Instance.PlayStarup();            
		for (int i = 0; i < m_Stars.Length; i++)
        {
			 float scaleRandom = Random.Range (0.5f, 1.2f);
             m_Stars[i].localScale = new Vector3(scaleRandom, scaleRandom, scaleRandom);
             m_Stars[i].rotation =  Quaternion.Euler(0, 0, Random.Range(0, 360));

             Vector3 direction = Vector3.up;
             // Spaces stars evenly around the Z axis, with jitter. With 6 stars, star 2 aims at
             // 120° plus an integer offset from -20 to 19.
             direction = Quaternion.AngleAxis(i * 360f / m_Stars.Length + Random.Range(-20, 20), Vector3.forward) * direction;

             float duration = Random.Range(2f, 4f);
            // The distance travelled equals duration, but the tween lasts duration / 6. For
            // example, duration 3 moves 3 units in 0.5 s.
            LeanTween.move(m_Stars[i].gameObject, m_Stars[i].position + direction * duration, duration / 6f).setEase(LeanTweenType.easeInOutCirc);
         }
    }

    public void RunText()
    {
        this.transform.parent.GetComponent<UIPanelResult>().RunText();
    }
}
