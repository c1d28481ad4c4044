/*
 * Turns a mouse click on the minimap window into a world position and moves the RTS camera there,
 * treating the minimap's local scale as its on-screen size.
 */
using UnityEngine;

public class GodViewMinimap : MonoBehaviour
{
	private float borderWidth;

	private float mapHalfSize = 1024f;

	private void OnMapClicked(GameObject minimap)
	{
		Vector3 mousePosition = Input.mousePosition;
		Vector3 vector = new Vector2((float)Screen.width - minimap.transform.localPosition.x + minimap.transform.parent.localPosition.x, (float)Screen.height - minimap.transform.localPosition.y + minimap.transform.parent.localPosition.y);
		Debug.Log("minimapLocalPos: " + vector);
		// Gives the click's position inside the window, with y measured downward because mouse y
		// grows upward.
		Vector3 vector2 = new Vector2(minimap.transform.localScale.x + mousePosition.x - vector.x, vector.y - mousePosition.y);
		Debug.Log("posInWindow: " + vector2);
		Vector3 vector3 = new Vector2(vector2.x - minimap.transform.localScale.x / 2f, vector2.y - minimap.transform.localScale.y / 2f);
		Vector3 vector4 = new Vector2(minimap.transform.localScale.x - borderWidth, minimap.transform.localScale.y - borderWidth);
		// Each offset from the window center is divided by the inner half-size, then multiplied by
		// mapHalfSize, with y negated to give z. A click on the inner right edge gives x = 1024,
		// and a click at the center gives 0.
		Vector3 pos = new Vector3(vector3.x / (vector4.x / 2f) * mapHalfSize, 0f, (0f - vector3.y) / (vector4.y / 2f) * mapHalfSize);
		// Adds the map origin, so a click at the center lands on OriginOffset.
		Vector3 loc = new Vector3(pos.x + MapData.Instance.OriginOffset.x, 0f, pos.z + MapData.Instance.OriginOffset.z);
		RtsCamera.Instance.JumpTo(loc, false);
	}
}
