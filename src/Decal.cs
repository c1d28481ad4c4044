/*
 * Spawns a decal from a prefab and eases its horizontal scale toward a requested size over
 * AnimLength seconds, restarting whenever SetSize is called.
 */
using System;
using UnityEngine;

public class Decal : MonoBehaviour {
    public void Destroy()
    {
	Destroy(gameObject);
    }
    public static float DecelerateInterpolator(float t)
    {
	// Ease-out curve: t=0.5 gives 0.75, so growth slows near the end.
	return (float)(1f-(1f-t)*(1f-t));
    }
    public static Decal Create(double size,GameObject prefab)
    {
	Decal decal = null;
	if (prefab!=null)
	{
	    var instance = UnityEngine.Object.Instantiate(prefab);
	    decal = instance.GetComponent<Decal>();
	    decal.name = "DecalInstance";
	    if (decal.GetComponent<Renderer>()!=null)
	    {
		// Half the rendered width, which Update divides by to turn a size into a scale factor.
		decal.OriginalRange = decal.GetComponent<Renderer>().bounds.extents.x;
	    }
	    instance.SetActive(true);
	    decal.SetSize((float)size);
	}
	return decal;
    }
    public float InitialSize = 1f;
    public float CurrentSize = 1f;
    public float TargetSize = 1f;
    public float AnimTime;
    public float AnimLength = 0.5f;
    public float OriginalRange;
    public void SetSize(float size)
    {
	TargetSize = size;
	AnimTime = 0;
    }
    public void Update()
    {
	if (AnimTime>AnimLength)
	{
	    AnimTime = AnimLength;
	}
	float progress = (AnimTime/AnimLength);
	progress = DecelerateInterpolator(progress);
	// Example: InitialSize 1, TargetSize 3, eased progress 0.75 gives 2.5.
	CurrentSize = InitialSize+(TargetSize-InitialSize)*progress;
	AnimTime += Time.deltaTime;
	// Only x and z are scaled; y keeps its current value.
	transform.localScale = new Vector3(CurrentSize/OriginalRange,transform.localScale.y,CurrentSize/OriginalRange);
    }
}
