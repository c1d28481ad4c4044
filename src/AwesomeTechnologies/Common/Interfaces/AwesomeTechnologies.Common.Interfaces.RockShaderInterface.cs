/*
 * Configures a rock shader description: the constructor fills in the shader name, the label and a
 * single float snow property defaulting to 0.5.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace AwesomeTechnologies.Common.Interfaces
{
	[Serializable]
	public class RockShaderInterface : VegetationItemShaderInterface
	{
		public RockShaderInterface()
		{
			this.Awake();
		}

		private void Awake()
		{
			this.ShaderName = "RockCompany/DiffuseRockShader";
			this.DisplayName = "Custom Rocks";
			// Appends to the list, so each construction adds exactly one entry.
			this.ShaderProperties.Add(new VegetationItemShaderProperty
			{
				PropertyName = "_SnowAmount",
				DisplayName = "Snow Amount",
				FloatValue = 0.5f,
				ShaderPropertyType = VegetationItemShaderPropertyType.Float
			});
		}
	}
}
