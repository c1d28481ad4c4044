/*
 * Holds one panel's id, anchor, X/Y position and open flag, stored as XML attributes by
 * XmlSerializer.
 */
using System.Xml.Serialization;

public class PanelState
{
	[XmlAttribute("PanelId")]
	public string PanelId;

	[XmlAttribute("PanelAnchor")]
	public UIAnchor.AnchorPosition PanelAnchor;

	[XmlAttribute("PanelPosX")]
	public int PanelPosX;

	[XmlAttribute("PanelPosY")]
	public int PanelPosY;

	[XmlAttribute("PanelOpen")]
	public bool PanelOpen;

	/// <summary>
	/// With no XmlAttribute, this is written as a child element.
	/// </summary>
	public string Description;
}
