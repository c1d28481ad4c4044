/*
 * Drives a pylon's visuals from the DestructibleInstance on the same object. An Animator bool
 * mirrors the "IsCharged" object property, and each child MeshRenderer's "_EmissionControl" float
 * follows the "Charge" stat every frame. Start caches the references and sets the bool, OnEnable
 * re-syncs it on later enables, and NotifyObjectPropertyChanged applies a new value passed in as a
 * name and value pair.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonolithPylonStateHandler : MonoBehaviour
{
    DestructibleInstance destructibleInstance;
    MeshRenderer[] meshRenderers;
    
    Animator animator;
    
    void GetInstanceRef()
    {
        destructibleInstance = destructibleInstance != null ? destructibleInstance : GetComponent<DestructibleInstance>();
    }
    
    void GetMeshRenderers()
    {
        meshRenderers = meshRenderers != null ? meshRenderers : GetComponentsInChildren<MeshRenderer>();
    }
    
    void GetAnimator()
    {
        animator = animator != null ? animator : transform.Find("Monolith_Pylon_MESH").GetComponent<Animator>();
    }
    
    void Start()
    {
        GetInstanceRef();
        GetMeshRenderers();
        GetAnimator();
        SetAnimatorIsCharged((bool) destructibleInstance.GetObjectProperty("IsCharged"));
    }
    
    void OnEnable()
    {
        // On the first enable, OnEnable runs before Start, so nothing is cached yet and Start does
        // the initial sync instead.
        if(destructibleInstance == null)
            return;
        StartCoroutine("DelayedChargeCheck");
    }
    
    IEnumerator DelayedChargeCheck()
    {
        // Waits one frame before reading the property.
        yield return null;
        SetAnimatorIsCharged((bool) destructibleInstance.GetObjectProperty("IsCharged"));
    }
    
    void SetAnimatorIsCharged(bool value)
    {
        animator.SetBool("IsCharged", value);
    }
    
    void NotifyObjectPropertyChanged(object[] parms)
    {
        string propName = (string)parms[0];
        // This can run before Start, so the animator is fetched here on demand.
        if(animator == null)
            GetAnimator();
        switch(propName)
        {
            case "IsCharged":
                SetAnimatorIsCharged((bool) parms[1]);
                break;
            default:
            break;
        }
    }
    
    void Update()
    {
        UpdatePylonCharge();
    }
    
    void UpdatePylonCharge()
    {
        if(destructibleInstance == null)
            return;
        if(destructibleInstance.StatValues.ContainsKey("Charge"))
        {
            double h = 0;
            double hVal = destructibleInstance.StatValues["Charge"].KOJNEOMMKDP;
            double hMax = destructibleInstance.StatValues["Charge"].OKMDGIGBOIJ;
            // A ratio of the two stat fields: for example, 30 over 120 gives 0.25.
            h = hVal / hMax;
            for(int y = 0; y < meshRenderers.Length; y ++)
            {
                // Reading .material gives each renderer its own material instance, so the shared
                // material is not changed.
                meshRenderers[y].material.SetFloat("_EmissionControl", (float)h);
            }
        }
    }
}
