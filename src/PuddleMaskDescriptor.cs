/*
 * Describes one texture mask kind for the vegetation package through an ID string, a display name
 * and its mask class.
 */
using System;
using AwesomeTechnologies.Vegetation;
using UnityEngine;

public class PuddleMaskDescriptor : IMaskTypeProvider {
	#region Mask Types

	public string GetTextureMaskTypeID() {
		return "VS_MegsSplatParam";
	}

	#endregion Mask Types

	public string GetMaskTypeName() {
		return "Mega Splat Param(puddle) Mask";
	}

	public System.Type GetMaskType() {
		return typeof (MegaSplatParamTextureMask);
	}
}
