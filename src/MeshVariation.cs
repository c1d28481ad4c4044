/*
 * Reacts to a "Variation" property message by finding the named variation set and switching its
 * visible meshes on and its hidden meshes off; other property messages are ignored.
 */
using System.Linq;
using UnityEngine;
using System;

public class MeshVariation : MonoBehaviour
{
	// Variation set list.
	public MeshVariationDef[] Variations;

	[Serializable]
	public class MeshVariationDef
	{
		// Variation set name.
		public string VariationName;
		// Visible meshes group.
		public GameObject[] VisibleMeshes;
		// Hidden meshes group.
		public GameObject[] HiddenMeshes;
	}

	// Currently applied variation.
	private MeshVariationDef mCurrentVariation;

	public void NotifyObjectPropertyChanged(object[] parameters)
    {
		if ((string)parameters[0] == "Variation")
        {
			string varName = (string)parameters[1];
			// The first set with a matching name wins; with no match the field becomes null and
			// nothing changes.
			mCurrentVariation = Variations.FirstOrDefault(v => v.VariationName == varName);
			if (mCurrentVariation != null)
			{
				if (mCurrentVariation.VisibleMeshes != null)
					foreach (GameObject g in mCurrentVariation.VisibleMeshes)
						g.SetActive(true);
	
				// Hidden runs after visible, so an object listed in both groups ends inactive.
				if (mCurrentVariation.HiddenMeshes != null)
					foreach (GameObject g in mCurrentVariation.HiddenMeshes)
						g.SetActive(false);
			}
		}
	}
}
