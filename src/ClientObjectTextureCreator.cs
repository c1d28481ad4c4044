/*
 * Renders client object prefabs one at a time through a child orthographic camera into a 128x128
 * transparent render texture and saves each result as a PNG icon under the project's
 * Resources/UI/Items folder. Awake caches the camera, its parent container and their starting
 * placement, and allocates the render and readback textures, so it must run before any coroutine
 * here. The batch coroutines, over the whole library or an index range, start the per-object
 * coroutine by name and wait on the shared isDone flag, so only one instance is ever in the scene.
 * For each object the per-object coroutine swaps shaders, fits the camera to the object's bounds
 * collider with raycasts, writes the icon, and for hue-masked objects writes a second mask image.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ClientObjectTextureCreator : MonoBehaviour {

    /// <summary>
    /// Root object
    /// </summary>
    GameObject root;

    /// <summary>
    /// Camera
    /// </summary>
    Camera renderCamera;

    /// <summary>
    /// Camera default position
    /// </summary>
    Vector3 cameraDefaultPosition;

    /// <summary>
    /// Camera default size
    /// </summary>
    float cameraDefaultSize;

    /// <summary>
    /// Camera container
    /// </summary>
    Transform cameraContainer;

    /// <summary>
    /// Camera container default position
    /// </summary>
    Vector3 cameraContainerDefaultPosition;

    /// <summary>
    /// Render texture
    /// </summary>
    RenderTexture renderTexture;

    /// <summary>
    /// Texture2D for write
    /// </summary>
    Texture2D outputTexture;

    /// <summary>
    /// Shared handshake between the batch loops and the per-object coroutine, which sets it true at
    /// its end even when an object is skipped, so a batch never waits on a missing object.
    /// </summary>
    bool isDone = false;

    void Awake() {

        // Requires a Camera among the children whose transform has a parent, because that parent
        // is used as the container the fitting step moves.
        root = gameObject;
        renderCamera = root.GetComponentInChildren<Camera>();
        cameraDefaultPosition = renderCamera.transform.localPosition;
        cameraDefaultSize = renderCamera.orthographicSize;
        cameraContainer = renderCamera.transform.parent;
        cameraContainerDefaultPosition = cameraContainer.transform.localPosition;
        // The 128-pixel size must match the ReadPixels rectangle and the probe ray pixel
        // coordinates further down.
        renderTexture = new RenderTexture(128, 128, 16, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
        renderCamera.targetTexture = renderTexture;
        // The clear colour has zero alpha, so pixels the object doesn't cover come out transparent
        // in the saved PNG.
        renderCamera.backgroundColor = new Color(0f, 0f, 0f, 0f);
        renderCamera.clearFlags = CameraClearFlags.SolidColor;
        outputTexture = new Texture2D(128, 128, TextureFormat.ARGB32, false);

    }

    IEnumerator GenerateAllClientObjectUITexture() {

        isDone = false;
        for (int index = 0; index < ClientObjectManager.Instance.ClientObjectLibrary.Length; index++) {

            // Coroutines started by string resolve the method by name at run time, so renaming the
            // target breaks this without any compile error.
            StartCoroutine("GenerateSingleClientObjectUITexture", index);
            // StartCoroutine runs the target up to its first yield before returning, so by the
            // time this wait checks, isDone is either already true for a skipped object or false
            // until that object's file is written.
            yield return new WaitUntil(() => { return isDone; });

        }

        Debug.Log("Done.");

    }

    IEnumerator GenerateSingleClientObjectUITexture(int objectIndex) {

        isDone = false;
        GameObject prefab = ClientObjectManager.Instance.LoadClientObject(objectIndex, null);
        if (prefab != null) {

            ClientObject clientObject = prefab.GetComponent<ClientObject>();
            Transform objectBounds = prefab.transform.Find("ObjectBounds");

            // Prefabs lacking an ObjectBounds child or a ClientObject component, or flagged
            // NoInteract, get no icon.
            if (objectBounds != null && clientObject != null && !clientObject.NoInteract) {

                GameObject instance = Instantiate(prefab, Vector3.zero, prefab.transform.rotation) as GameObject;
                // The earlier lookup found the child on the prefab asset; fitting must use the
                // copy that lives in the scene.
                objectBounds = instance.transform.Find("ObjectBounds");
                instance.transform.parent = root.transform;
                instance.transform.localPosition = Vector3.zero;
                instance.transform.rotation = prefab.transform.rotation;

                bool hasMask = false;

                // Each material is copied with new Material, so the shader changes below act on
                // the copies and not on the prefab's assets.
                foreach (MeshRenderer meshRenderer in instance.GetComponentsInChildren<MeshRenderer>()) {

                    Material[] originalMaterials = meshRenderer.sharedMaterials;
                    meshRenderer.sharedMaterials = new Material[0];

                    List<Material> newMaterials = new List<Material>();
                    foreach (Material originalMaterial in originalMaterials) {

                        Material material = new Material(originalMaterial);
                        if (material != null && material.shader != null) {

                            // The mask is detected before any shader swap, because the swap
                            // changes the shader name this check relies on.
                            if (!hasMask && material.shader.name == "Custom/Diffuse-Hue")
                                hasMask = material.GetTexture("_Mask") != null;

                            // Only these shaders are replaced; materials using any other shader
                            // keep it.
                            if (material.shader.name == "Legacy Shaders/Transparent/Cutout/Diffuse" || material.shader.name == "Custom/Diffuse-Hue" || material.shader.name == "Custom/Diffuse-Hue-Normal") {

                                material.shader = Shader.Find("Standard");

                            } else if (material.shader.name == "Nature/Tree Soft Occlusion Leaves") {

                                material.shader = Shader.Find("Standard");
                                // Leaf materials become alpha-cutout Standard materials with
                                // glossiness set to 0.
                                material.SetOverrideTag("RenderType", "TransparentCutout");
                                material.SetFloat("_Glossiness", 0);

                            }

                            newMaterials.Add(material);

                        }

                        // Reassigned after every source material, so the renderer ends up holding
                        // the full list of copies once the inner loop finishes.
                        meshRenderer.materials = newMaterials.ToArray();

                    }

                }

                // Restores the placement cached in Awake, so fitting for one object never starts
                // from the zoom left by the previous one.
                renderCamera.transform.localPosition = cameraDefaultPosition;
                renderCamera.orthographicSize = cameraDefaultSize;
                cameraContainer.transform.localPosition = cameraContainerDefaultPosition;
                yield return 0;

                // Without a BoxCollider on the bounds child, fitting is skipped and the object
                // renders at the default view.
                BoxCollider boundsCollider = objectBounds.GetComponent<Collider>() as BoxCollider;
                if (boundsCollider != null) {

                    // Raycasts ignore disabled colliders, so the bounds box must be enabled for
                    // the probe rays to hit it.
                    boundsCollider.enabled = true;
                    cameraContainer.localPosition = PositionConverter.GetColliderLocalVertexPosition(objectBounds, new Bounds(boundsCollider.center, boundsCollider.size));

                    // Each pass pulls the camera back 0.1 while it is inside the scaled bounds, else
                    // widens the orthographic view by 0.1 until none of the eight probe rays near
                    // the frame edges hits a collider; the step cap only stops a runaway loop.
                    for (float step = 0; step < 1000000; step += 1f) {

                        bool needsZoomOut = false;

                        // Collider size is scaled per axis by the bounds transform's scale; for
                        // example size (2, 1, 2) with scale (0.5, 1, 2) gives a box of (1, 1, 4).
                        Bounds scaledBounds = new Bounds(cameraContainer.localPosition, new Vector3(boundsCollider.size.x * objectBounds.localScale.x, boundsCollider.size.y * objectBounds.localScale.y, boundsCollider.size.z * objectBounds.localScale.z));
                        // A camera inside the object's scaled bounds cannot see its outline, so
                        // it is pulled back along its view axis before any ray is cast.
                        if (scaledBounds.Contains(renderCamera.transform.localPosition)) {

                            renderCamera.transform.localPosition -= renderCamera.transform.localRotation * Vector3.forward * 0.1f;
                            continue;

                        } else {

                            // The probes sit 10 pixels inside each edge of the 128-pixel frame, at
                            // 10 and 118, with 64 for the middles.
                            Ray bottomLeft = renderCamera.ScreenPointToRay(new Vector3(10, 10, 0));
                            Ray bottomRight = renderCamera.ScreenPointToRay(new Vector3(118, 10, 0));
                            Ray topRight = renderCamera.ScreenPointToRay(new Vector3(118, 118, 0));
                            Ray topLeft = renderCamera.ScreenPointToRay(new Vector3(10, 118, 0));
                            Ray middleLeft = renderCamera.ScreenPointToRay(new Vector3(10, 64, 0));
                            Ray middleRight = renderCamera.ScreenPointToRay(new Vector3(118, 64, 0));
                            Ray bottomMiddle = renderCamera.ScreenPointToRay(new Vector3(64, 10, 0));
                            Ray topMiddle = renderCamera.ScreenPointToRay(new Vector3(64, 118, 0));

                            if (
                                    Physics.Raycast(bottomLeft, float.PositiveInfinity) ||
                                    Physics.Raycast(bottomRight, float.PositiveInfinity) ||
                                    Physics.Raycast(topRight, float.PositiveInfinity) ||
                                    Physics.Raycast(topLeft, float.PositiveInfinity) ||
                                    Physics.Raycast(middleLeft, float.PositiveInfinity) ||
                                    Physics.Raycast(middleRight, float.PositiveInfinity) ||
                                    Physics.Raycast(bottomMiddle, float.PositiveInfinity) ||
                                    Physics.Raycast(topMiddle, float.PositiveInfinity)
                               ) {

                                needsZoomOut = true;

                            }

                        }

                        if (!needsZoomOut)
                            break;

                        // Each pass adds 0.1 to the half-height; a size of 1 shows 2 units
                        // vertically and the next pass shows 2.2.
                        renderCamera.orthographicSize += 0.1f;

                    }

                }

                // Rendered on demand into the render texture set as the camera target in Awake.
                renderCamera.Render();

                // ReadPixels copies from whichever render texture is active, so this must be set
                // first.
                RenderTexture.active = renderTexture;

                outputTexture.ReadPixels(new Rect(0, 0, 128, 128), 0, 0, false);
                outputTexture.Apply();
                byte[] pngData = outputTexture.EncodeToPNG();

                // Application.dataPath is the Assets folder in the editor, so index 5 writes
                // Assets/Resources/UI/Items/Object5.png.
                Stream iconStream = File.Open(Application.dataPath + "/Resources/UI/Items/Object" + objectIndex + ".png", FileMode.OpenOrCreate);
                BinaryWriter iconWriter = new BinaryWriter(iconStream);
                iconWriter.Write(pngData);
                iconStream.Close();

                // The mask pass renders each mask texture with an unlit shader so lighting doesn't
                // alter it; materials without a mask keep their Standard look.
                if (hasMask) {

                    foreach (MeshRenderer meshRenderer in instance.GetComponentsInChildren<MeshRenderer>()) {

                        Material[] materials = meshRenderer.sharedMaterials;
                        foreach (Material material in materials) {

                            Texture maskTexture = material.GetTexture("_Mask");
                            if (maskTexture != null) {

                                material.shader = Shader.Find("Unlit/Texture");
                                material.SetTexture("_MainTex", maskTexture);

                            }

                        }

                    }

                    renderCamera.Render();

                    RenderTexture.active = renderTexture;

                    outputTexture.ReadPixels(new Rect(0, 0, 128, 128), 0, 0, false);
                    outputTexture.Apply();
                    pngData = outputTexture.EncodeToPNG();

                    // Index 5 writes Object5_Mask.png beside the main icon.
                    Stream maskStream = File.Open(Application.dataPath + "/Resources/UI/Items/Object" + objectIndex + "_Mask.png", FileMode.OpenOrCreate);
                    BinaryWriter maskWriter = new BinaryWriter(maskStream);
                    maskWriter.Write(pngData);
                    maskStream.Close();

                }

                // Destroyed at once rather than at frame end, so it can't show up in the next
                // object's render.
                DestroyImmediate(instance);
                instance = null;

            }

            objectBounds = null;

        }

        isDone = true;
        yield break;

    }

    IEnumerator GenerateRangeOfClientObjectUITextures(int startIndex, int endIndex) {

        isDone = false;
        // Both ends are included, so 3 and 5 process objects 3, 4 and 5.
        for (int index = startIndex; index <= endIndex; index++) {

            Debug.Log(index);
            StartCoroutine("GenerateSingleClientObjectUITexture", index);
            yield return new WaitUntil(() => { return isDone; });

        }

        yield break;

    }

}
