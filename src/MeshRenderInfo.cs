/// <summary>
/// Plain mutable data holder grouping a renderer, mesh, world matrix and bounds.
/// </summary>
public class MeshRenderInfo {
    public UnityEngine.MeshRenderer Renderer;
    public UnityEngine.Mesh Mesh;
    public UnityEngine.Matrix4x4 WorldMatrix;
    public UnityEngine.Bounds Bounds;
}
