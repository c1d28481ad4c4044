/*
 * Unity component exposing a default width and an alternate UISprite as serialized,
 * Inspector-editable fields.
 */
using UnityEngine;

public partial class DynamicWindowDefaultButton : MonoBehaviour
{
	public float DefaultWidth;
	public UISprite alternateSprite;
}
