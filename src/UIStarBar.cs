using UnityEngine;
using UnityEngine.UI;

public class UIStarBar : MonoBehaviour
{

    public Text m_TextStar;
    // Start is called before the first frame update
    void Start()
    {
        // Re-reads the star count on every "StarChanged" event, and once at start.
        EventManager.StartListening("StarChanged", Refresh);
        Refresh();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Refresh()
    {
        m_TextStar.text = PlayerProfile.Instance.GetStar().ToString();
    }
}
