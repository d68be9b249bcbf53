/*
 * Fills the Text on this object with the store price for m_ProductID each time the object is
 * enabled. Awake caches that Text first.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIAPPricing : MonoBehaviour
{
	public string m_ProductID;

	private Text m_TextPricing;

	void Awake()
	{
		m_TextPricing = GetComponent<Text>();
	}

	void OnEnable()
	{
		// Does nothing when the object has no Text component.
		if (m_TextPricing != null)
		{
			m_TextPricing.text = Singleton<VelsazoLib>.Instance.GetIAPPricingByProductID(m_ProductID);
		}
	}
}
