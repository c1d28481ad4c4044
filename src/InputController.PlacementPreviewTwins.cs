using UnityEngine;
using System.Collections.Generic;
using CoreUtil.ShardShared;

public partial class InputController : MonoBehaviour
{
    public void CreatePlacementPreview(uint clientId, string assetBundle, Vector3 rotation, Vector3 scale)
    {
        // Only one placement preview exists at a time; an older one is destroyed first.
        if (placementPreview != null)
        {
            Destroy(placementPreview.gameObject);
        }
        GameObject previewObject = new GameObject();
        placementPreview = previewObject.AddComponent<PlacementPreview>();
        // The client id is cast from uint to int, so values above int.MaxValue turn negative.
        placementPreview.ClientId = (int)clientId;
        placementPreview.CustomAssetBundle = assetBundle;
        placementPreview.rotation = rotation;
        placementPreview.scale = scale;
    }
}
