/*
 * Replaces the material on the parent's first child Renderer with an outline material that reuses
 * its texture and adds a colored outline. The original material is restored on destroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChargedWeaponEffect : MonoBehaviour
{
    public Color weaponColor = Color.red;

    private Renderer _renderer;
    private Material _originalMaterial;
    
    void Start()
    {
         Transform parent = transform.parent;
         _renderer = parent.GetComponentInChildren<Renderer>();
         // Reading material gives this renderer its own material instance, which is kept so
         // OnDestroy can put it back.
         _originalMaterial = _renderer.material;
         Material newMat = new Material(Shader.Find("Custom/weapon_outline"));
         newMat.SetTexture("_Diffuse", _originalMaterial.mainTexture);
         newMat.SetColor("_OutlineColor", weaponColor);
         newMat.SetFloat("_MinOutline", 0.01f);
         newMat.SetFloat("_MaxOutline", 0.05f);
         _renderer.material = newMat;
    }

    void OnDestroy()
    {
         // The renderer may already be destroyed along with the parent.
         if (_renderer != null)
         {
              _renderer.material = _originalMaterial;
         }
    }
}
