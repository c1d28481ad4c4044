using System.Collections;
using System.Collections.Generic;
using CoreUtil.ShardEngineMath;
using UnityEngine;

/// <summary>
/// Prefab side of every world object: its library id, prefab settings, audio paths and collision bounds, and the
/// server object (DynamicInst) it shows; map objects without one are static.
/// </summary>
public class ClientObject : MonoBehaviour
{
    public enum ObjectCategory
    {
        None,
        Structures
    }

    public ObjectCategory Category;
    public int PermanentId;
    public bool PermanentObject;
    public string FMODAudioPath = "";
    public string OptionalFMODFootstepPath = "";
    public string SurfaceType = "";
    public bool PHHHFPFIFMI;
    public Shader CloakedShader;
    public bool PlacementSurface;
    public bool PreventHueChange;
    public bool doNotTransparent;
    public bool NoInteract;
    public bool HideObjectHandle;
    public bool IsUntargetable;

    public DynamicObject DynamicInst { get; set; }

    public int ClientId { get; set; }

    public string CustomObjectLibrary { get; set; }

    public List<Rect3> LocalCollisionBounds { get; set; } = new List<Rect3>();

    public bool IsStatic => DynamicInst == null;

    public bool IsDestroyed => DynamicInst == null || DynamicInst.PendingDestroy;

    public bool IsDisabled => IsDestroyed || !DynamicInst.isActiveAndEnabled;

    public bool IsPassThrough => IsStatic;

    public bool IsDropBlocked => IsDestroyed;

    public bool IsNonInteractive => NoInteract || (DynamicInst != null && DynamicInst.IsNonInteractive);

    public string InteractionCommand => DynamicInst != null ? DynamicInst.InteractionCommand : null;

    /// <summary>
    /// A permanent map object joins the object manager's lookup (and takes its state) once the map has a manager.
    /// </summary>
    private IEnumerator Start()
    {
        if (PermanentObject)
        {
            yield return new WaitUntil(() => ClientObjectManager.Instance != null);
            ClientObjectManager.Instance.AddPermanentObject(this);
        }
    }

    public void HandleClick()
    {
        if (DynamicInst != null)
        {
            DynamicInst.HandleClick();
        }
    }

    /// <summary>
    /// The world boxes of the box colliders under this object (ObjectBounds excepted), as eight corners each.
    /// </summary>
    public void CalculateCollisionBounds()
    {
        LocalCollisionBounds = new List<Rect3>();
        foreach (BoxCollider box in GetComponentsInChildren<BoxCollider>(true))
        {
            if (box.name == "ObjectBounds")
            {
                continue;
            }
            Vector3 half = box.size / 2f;
            Vec3[] corners = new Vec3[8];
            for (int i = 0; i < 8; i++)
            {
                // Upper ring, then lower ring; each ring runs TopLeft, TopRight, BottomRight, BottomLeft (top = +Z).
                float x = i % 4 == 0 || i % 4 == 3 ? -half.x : half.x;
                float z = i % 4 < 2 ? half.z : -half.z;
                Vector3 corner = box.transform.TransformPoint(box.center + new Vector3(x, i < 4 ? half.y : -half.y, z));
                corners[i] = new Vec3(corner.x, corner.y, corner.z);
            }
            LocalCollisionBounds.Add(new Rect3 { Points = corners });
        }
    }

    /// <summary>
    /// Adds or removes this permanent object's entries in the collision path map.
    /// </summary>
    public void SetCollisionEnabled(bool enabled)
    {
        if (enabled)
        {
            ClientObjectManager.Instance.AddPermanentObjectCollisionEntries(this);
        }
        else
        {
            ClientObjectManager.Instance.ClearCollisionEntriesForPermanentObject(this);
        }
    }
}
