/*
 * Swaps the MeshRenderer's shared material for ReplacementMaterial after TimeDelay seconds, and on
 * each re-enable restores the original material and schedules the swap again.
 */
using UnityEngine;

public class RFX4_ReplaceMaterialByTime : MonoBehaviour
{
public Material ReplacementMaterial;
	public float TimeDelay = 1;
	public bool ChangeShadow = true;

	bool changed;
	Material orgMaterial;
	MeshRenderer Mr;	

	void OnEnable ()
	{ 
		
		// Start runs after the first OnEnable, so this branch only acts on re-enables, when Mr and
		// orgMaterial are set.
		if (changed) {
			Mr.sharedMaterial = orgMaterial;
			Invoke ("ReplaceObject", TimeDelay);
		}
	}

	void ReplaceObject(){ Mr.sharedMaterial = ReplacementMaterial; }

	void Start ()
	{ 
		// This will keep material changed after time
		changed = true;
		Mr = GetComponent<MeshRenderer> ();
		orgMaterial = Mr.sharedMaterial;
		Invoke ("ReplaceObject", TimeDelay);
	}}
