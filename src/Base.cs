/*
 * Abstract panel bases: an empty data type and a component requiring Show and Hide.
 */
using System.Xml.Serialization;

public abstract class IPanelData
{

}

public abstract class IPPanelController : UnityEngine.MonoBehaviour
{
	public bool IsVisible { get; private set; }
	public string PanelId { get; set; }

	public abstract void Show();
	public abstract void Hide();
}
