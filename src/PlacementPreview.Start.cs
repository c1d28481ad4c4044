/*
 * Builds the placement preview when the component starts: the client object for ClientId is loaded
 * from CustomAssetBundle, or a missing-object placeholder is used, and that is cloned as a child
 * of this transform. The clone gets the stored rotation and scale, is linked both ways to a new
 * dynamic-object component, and has its shadows turned off. Only structures then collect their
 * ObjectBounds box colliders and pass them, with their parent, to EncapInBounds for the placement
 * grid.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class PlacementPreview : MonoBehaviour
{
    private void Start()
    {
        transform.position = Vector3.zero;

        this.gameObject.name = "PlacementPreview";

        GameObject clientObject = ClientObjectManager.Instance.LoadClientObject(ClientId, CustomAssetBundle);

        if(clientObject == null)
        {
            // If the placeholder is also null, nothing is instantiated and the preview stays
            // empty.
            clientObject = ClientObjectManager.Instance.LoadMissingObject();
        }

        if(clientObject != null)
        {
            //Instantiate object
            previewInstance = GameObject.Instantiate(clientObject, Vector3.zero, new Quaternion());

            //Initial state
            previewInstance.transform.parent = transform;
            // Rotation and scale are set in local space after parenting, so they are relative to
            // the preview root at the origin.
            previewInstance.transform.localRotation = Quaternion.Euler(rotation);
            previewInstance.transform.localScale = scale;

            //Link to DynamicObject
            ClientObject clientObjectComponent = previewInstance.GetComponent<ClientObject>();
            DynamicObject dynamicInst = null;
            // Mobile objects get a MobileInstance and all others a plain DynamicObject. The two
            // assignments below let each side reach the other.
            if(clientObjectComponent is Mobile)
            {
                dynamicInst = previewInstance.AddComponent<MobileInstance>();
            }
            else
            {
                dynamicInst = previewInstance.AddComponent<DynamicObject>();
            }
            dynamicInst.ClientObjectProxy = clientObjectComponent;
            clientObjectComponent.DynamicInst = dynamicInst;

            // The renderer layer is changed only when the clone has a direct child named Model.
            if(previewInstance.transform.Find("Model") != null)
            {
                PositionConverter.SetRendererLayerRecursively(previewInstance, PositionConverter.DefaultRendererLayer);
            }

            //Change shadows for all renderers within the component
            foreach (Renderer renderer in previewInstance.GetComponentsInChildren<Renderer>())
            {
                renderer.castShadows = false;
                renderer.receiveShadows = false;
            }

            if(clientObjectComponent.Category != ClientObject.ObjectCategory.Structures)
            {
                //If not a structure, skip over these placement grid calculations
                return;
            }

            //Generate a grid for the guide
            List<BoxCollider> boundsColliders = new List<BoxCollider>();

            Transform objectBounds = TransformExtensions2.FindChildByRecursive(transform, "ObjectBounds");

            BoxCollider boundCollider;
            if(objectBounds.TryGetComponent<BoxCollider>(out boundCollider))
            {
                boundsColliders.Add(boundCollider);
            }

            // Every BoxCollider named ObjectBounds under that parent is gathered, so EncapInBounds
            // receives each of them, not just the first one found.
            foreach (var bounds in objectBounds.parent.GetComponentsInChildren<BoxCollider>())
            {
                if(bounds.name == "ObjectBounds")
                {
                    boundsColliders.Add(bounds);
                }
            }

            EncapInBounds(boundsColliders.ToArray(), objectBounds.parent);
        }
    }
}
