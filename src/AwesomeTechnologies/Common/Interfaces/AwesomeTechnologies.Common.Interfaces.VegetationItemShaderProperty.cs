/*
 * Describes one shader property by name, label and type, with separate int and float value fields.
 */
using System;
using UnityEngine;

namespace AwesomeTechnologies.Common.Interfaces
{
	[Serializable]
	public class VegetationItemShaderProperty
	{
		public string PropertyName;

		public string DisplayName;

		public VegetationItemShaderPropertyType ShaderPropertyType;

		public int IntValue;

		public float FloatValue;
	}
}
