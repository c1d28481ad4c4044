/*
 * Finds the object under the mouse by colour. Each object gets a picker colour through material
 * property blocks, and the camera on this object draws the scene with a solid-colour replacement
 * shader into an offscreen render texture. A pick reads the one pixel at the given position, turns
 * its colour into an id and looks that id up among the registered objects. Black means nothing is
 * there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MouseObjectPicker : MonoBehaviour {
	public Vector2 PickerTextureSize;

	protected uint nextObjectId = 1;
	/// <summary>
	/// Objects are held by weak references, so registering one does not keep it alive, and
	/// DoMousePick checks IsAlive before returning it.
	/// </summary>
	protected Dictionary<uint, WeakReference> pickableObjects = new Dictionary<uint, WeakReference>();

	protected Camera pickCamera;

	Texture2D m_decodeTexture;
	bool m_previousFog;

	protected RenderTexture pickRenderTexture;

	protected virtual void Start() {
		pickCamera = GetComponent<Camera>();
		pickCamera.SetReplacementShader(Shader.Find("Custom/SolidColor"), "");
		pickCamera.targetTexture = pickRenderTexture;
		// The aspect ratio follows the texture size, for example 256 by 128 gives 2.
		pickCamera.aspect = PickerTextureSize.x / PickerTextureSize.y;

		// This one-pixel texture receives the single pixel that DoMousePick reads.
		m_decodeTexture = new Texture2D(1, 1);
	}

	public virtual void CreatePickerTexture() {
		pickRenderTexture = new RenderTexture((int)PickerTextureSize.x, (int)PickerTextureSize.y, 16, RenderTextureFormat.Default, RenderTextureReadWrite.Default);
		pickRenderTexture.useMipMap = false;
		// The camera exists only after Start, so the texture can be created before or after Start.
		if (pickCamera != null) {
			pickCamera.targetTexture = pickRenderTexture;
			pickCamera.aspect = PickerTextureSize.x / PickerTextureSize.y;
		}
	}

	/// <summary>
	/// Fog is turned off only for this camera's render so it cannot tint the id colours;
	/// OnPostRender restores the previous setting.
	/// </summary>
	protected virtual void OnPreRender() {
		m_previousFog = RenderSettings.fog;
		RenderSettings.fog = false;
		pickCamera.targetTexture = pickRenderTexture;
	}

	protected virtual void OnPostRender() {
		RenderSettings.fog = m_previousFog;
	}

	public static void SetObjectPickerColor(GameObject targetObject, Color pickerColor) 
	{
		if (targetObject != null) 
		{
			ClientObject outComponent;
			// An object flagged PreventHueChange keeps its colour, and so do all its child
			// renderers.
			if (targetObject.TryGetComponent<ClientObject>(out outComponent))
			{	
				if ( outComponent.PreventHueChange)
					return;
			}
		
			var renderers = targetObject.GetComponentsInChildren<Renderer>(true);
			foreach (var rend in renderers) {
				var mats = rend.sharedMaterials;
				for (int i = 0, iLen = mats.Length; i < iLen; i++) {
					if (mats[i] != null) {
						// The block is read before it is set, so other per-renderer values are
						// kept and the shared materials stay unchanged.
						var mpb = new MaterialPropertyBlock();
						rend.GetPropertyBlock(mpb, i);
						mpb.SetColor("_PickerColor", pickerColor);
						rend.SetPropertyBlock(mpb, i);
					}
				}
			}
		}
	}

	public static void ClearPickable(GameObject targetObject) {
		// DoMousePick treats black as no object.
		SetObjectPickerColor(targetObject, Color.black);
	}

	public virtual void AddPickableGameObject(DynamicObject targetObject) {
		pickableObjects[targetObject.RuntimeIdentifier] = new WeakReference(targetObject);
	}

	public virtual void RemovePickableObject(DynamicObject targetObject) {
		if (pickableObjects.ContainsKey(targetObject.RuntimeIdentifier)) {
			pickableObjects.Remove(targetObject.RuntimeIdentifier);
		}
	}

	public DynamicObject DoMousePick(Vector2 pickPosition) {
		if (pickCamera != null) {
			var currentActive = RenderTexture.active;

			// ReadPixels reads from the active render texture, so it is swapped in here and
			// restored afterwards.
			RenderTexture.active = pickCamera.targetTexture;
			// pickPosition must be in pixel coordinates of the render texture.
			m_decodeTexture.ReadPixels(new Rect(pickPosition.x, pickPosition.y, 1, 1), 0, 0, false);
			m_decodeTexture.Apply();
			RenderTexture.active = currentActive;

			var pickedColor = m_decodeTexture.GetPixel(0, 0);
			if (pickedColor != Color.black) {
				var id = PositionConverter.GetIdFromColor(pickedColor);
				if (pickableObjects.TryGetValue(id, out var result)) {
					if (result.IsAlive) {
						return (DynamicObject)result.Target;
					}
				}
			}
		}

		return null;
	}
}
