/*
 * Holds a shader's name, its shown label and the list of editable properties that subclasses fill
 * in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AwesomeTechnologies.Common.Interfaces
{
	[Serializable]
	public class VegetationItemShaderInterface
	{
		public string ShaderName;

		public string DisplayName;

		public List<VegetationItemShaderProperty> ShaderProperties = new List<VegetationItemShaderProperty>();
	}
}
