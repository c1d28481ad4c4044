using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Container side of an object: the render scene its contents sit in (built from ContainerScenePrefab), the
/// objects it holds, and its container window while open.
/// </summary>
public class ContainerObject : MonoBehaviour
{
    public GameObject ContainerScenePrefab;

    private ContainerScene scene;
    private ContainerPanel panel;

    /// <summary>
    /// The server id of the container itself; contained objects carry it as their ContainerId.
    /// </summary>
    public ulong OwnerObjectId
    {
        get
        {
            DynamicObject owner = GetComponent<DynamicObject>();
            return owner != null ? owner.ObjectId : 0;
        }
    }

    public bool IsOpen => panel != null;

    public IEnumerable<DynamicObject> ChildObjects => ClientObjectManager.Instance.GetObjectsInContainer(OwnerObjectId).Cast<DynamicObject>();

    /// <summary>
    /// The container's scene, built under a free render scene root on first use; null without a scene prefab.
    /// </summary>
    public ContainerScene GetContainerScene()
    {
        if (scene == null && ContainerScenePrefab != null)
        {
            GameObject instance = Instantiate(ContainerScenePrefab, ClientObjectManager.Instance.GetRenderSceneParent());
            instance.transform.localPosition = Vector3.zero;
            scene = instance.GetComponent<ContainerScene>();
            scene.Initialize();
        }
        return scene;
    }

    /// <summary>
    /// Opens the container window on the scene, or closes it; asking for the current state does nothing.
    /// </summary>
    public void SetOpen(bool open)
    {
        if (open == IsOpen)
        {
            return;
        }
        if (open)
        {
            ContainerScene containerScene = GetContainerScene();
            if (containerScene == null)
            {
                return;
            }
            panel = FloatingPanelManager.Instance.AddPanel(FloatingPanelManager.Instance.ContainerWindowPrefab, "Container" + OwnerObjectId) as ContainerPanel;
            if (panel != null)
            {
                panel.Initialize(containerScene, this);
                containerScene.OnOpen();
            }
        }
        else
        {
            ContainerPanel closing = panel;
            panel = null;
            if (scene != null)
            {
                scene.OnClose();
            }
            FloatingPanelManager.Instance.RemovePanel(closing);
            Destroy(closing.gameObject);
        }
    }

    /// <summary>
    /// Places an object in the container's scene (or under the container when it has none) at the given local
    /// position and rotation.
    /// </summary>
    public void PutObjectInContainer(DynamicObject item, Vector3 position, Vector3 rotation)
    {
        ContainerScene containerScene = GetContainerScene();
        item.transform.parent = containerScene != null ? containerScene.transform : transform;
        item.transform.localPosition = position;
        item.transform.localEulerAngles = rotation;
        if (containerScene != null)
        {
            containerScene.OnEnterContainer(item);
        }
        if (panel != null)
        {
            StartCoroutine(RebuildListWhenPlaced());
        }
    }

    /// <summary>
    /// The open window lists the new object once the manager has recorded it here, after this frame's placement.
    /// </summary>
    private IEnumerator RebuildListWhenPlaced()
    {
        yield return null;
        if (panel != null)
        {
            panel.RebuildList();
        }
    }

    /// <summary>
    /// The object has left for another container: it drops the pose it had in this one.
    /// </summary>
    public void RemoveObjectFromContainer(DynamicObject item)
    {
        InventoryObject inventoryObject = item.GetComponent<InventoryObject>();
        if (inventoryObject != null)
        {
            inventoryObject.OnExitInventory();
        }
    }

    private void OnDestroy()
    {
        if (!ApplicationController.IsExitingScene && IsOpen)
        {
            SetOpen(false);
        }
    }
}
