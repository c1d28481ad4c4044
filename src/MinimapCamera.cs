/*
 * Renders the minimap camera by hand on a fixed interval rather than every frame. Before each
 * render it turns off terrain trees and foliage, moves the renderers of non-structure dynamic
 * objects onto layer 24, and renders. It then restores the original layers and the foliage. The
 * two lists hold those renderers and their prior layers side by side between the move and the
 * restore within one Update call. Camera rotation is either pinned before the render or copied
 * from the player camera's yaw afterwards, and marker positions are refreshed last.
 */
using System.Linq;
using UnityEngine;

public class MinimapCamera : MonoBehaviour {
    
    public bool bSkipRenderCull;
    private Camera _camera;
    [SerializeField] private Shader unlitShader;
    private const float RenderInterval = 0.15f;
    private System.Collections.Generic.List<Renderer> _hiddenRenderers = new System.Collections.Generic.List<Renderer>();
    private System.Collections.Generic.List<int> _originalLayers = new System.Collections.Generic.List<int>();
    private int _ignoreLayer = 24;
    private float _renderCooldown;
    
    private void Awake() {
        // Awake runs before Start, so the shader found here is the one Start installs, replacing
        // any value set in the inspector.
        unlitShader = Shader.Find("Unlit/Texture");
        _ignoreLayer = LayerMask.NameToLayer("MinimapIgnore");
    }

    private void Start() {
        _camera = GetComponent<Camera>();
        
        // An empty replacement tag makes every object the camera draws use the unlit shader.
        _camera.SetReplacementShader(unlitShader, "");
        _camera.useOcclusionCulling = false;
    }

    public System.Collections.Generic.List<Terrain> ActiveTerrains => MapData.Instance.Terrains;

    private void Update() {

        // With the 0.15 s interval at 60 fps, about nine frames only count down before the next
        // render.
        if (_renderCooldown > 0f) {
            _renderCooldown -= Time.deltaTime;
            return;
        }
        
        if (_camera == null) {
            return;
        }

        if (ActiveTerrains == null) {
            return;
        }
        
        // This is set before the early return below, so a missing object manager also waits a full
        // interval before the next try.
        _renderCooldown = RenderInterval;
        
        foreach (var terrain in ActiveTerrains) {
            if (terrain == null) {
                continue;
            }

            terrain.drawTreesAndFoliage = false;
        }
        
        _hiddenRenderers.Clear();
        _originalLayers.Clear();

        if (!bSkipRenderCull) {
            if (ClientObjectManager.Instance == null) {
                foreach (var terrain in ActiveTerrains) {
                    if (terrain != null) {
                        terrain.drawTreesAndFoliage = true;
                    }
                }
                return;
            }
            
            foreach (DynamicObject obj in ClientObjectManager.Instance.DynamicObjects.Where(x => x.ClientObjectProxy.Category != ClientObject.ObjectCategory.Structures)) {
                if (obj == null) {
                    continue;
                }

                var renderers = obj.GetRenderCompCache();
                if (renderers == null) {
                    continue;
                }

                foreach (var isRenderer in renderers) {
                    if (isRenderer == null) {
                        continue;
                    }

                    // Catches a GameObject that Unity reports as destroyed even though the
                    // reference itself is not null.
                    if (isRenderer.gameObject.Equals(null)) {
                        continue;
                    }
        
                    // Added in pairs so that index i in both lists refers to the same renderer
                    // during the restore.
                    _originalLayers.Add(isRenderer.gameObject.layer);
                    _hiddenRenderers.Add(isRenderer);

                    isRenderer.gameObject.layer = 24;
                }
            }
        }
        
        if (Minimap.Instance != null && Minimap.Instance.RotationLocked) {
            transform.rotation = Quaternion.Euler(90f, -45f, 0f);
        }
        // Draws one frame immediately, using the layers and rotation as they stand at this point.
        _camera.Render();

        if (!bSkipRenderCull) {
            for (int i = 0; i < _hiddenRenderers.Count; i++) {
                _hiddenRenderers[i].gameObject.layer = _originalLayers[i];
            }
        }

        if (Minimap.Instance != null && !Minimap.Instance.RotationLocked) {
            // Set after rendering, so this yaw only takes effect in the next render.
            transform.rotation = Quaternion.Euler(90f, InputController.Instance.CameraRotator2.transform.rotation.eulerAngles.y, 0f);
        }
        
        foreach (var terrain in ActiveTerrains) {
            if (terrain == null) {
                continue;
            }

            terrain.drawTreesAndFoliage = true;
        }

        if (Minimap.Instance != null) {
            Minimap.Instance.UpdateMarkerPositions();
        }
    }

    private void LateUpdate() {
    }
}
