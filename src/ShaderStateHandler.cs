/*
 * Applies text commands to a set of renderers and shape objects. CommandPropertyChanged splits a
 * command on '/' into KEY:value entries and hands COLOR, SIZE, SHAPE and FACING to helpers. These
 * recolor materials, set local scale, activate a named shape or rotate the object. Entries with
 * other keys are ignored.
 */
using System;
using UnityEngine;

public class ShaderStateHandler : MonoBehaviour
{
	public Renderer[] renderers;

	public GameObject[] shapes;

	private void ChangeColor(string propertyName, string hexColor)
	{
		Color color;
		// If parsing fails, no material changes and an error is logged.
		bool num = ColorUtility.TryParseHtmlString(hexColor, out color);
		if (num)
		{
			Renderer[] array = renderers;
			foreach (Renderer renderer in array)
			{
				// renderer.materials returns this renderer's own material instances, so shared
				// materials stay unchanged.
				Material[] materials = renderer.materials;
				foreach (Material material in materials)
				{
					material.SetColor(propertyName, color);
				}
			}
		}
		else
		{
			Debug.LogError("TryParseHtmlString (HexColor) of '" + hexColor + "' failed when changing Shader Property '" + propertyName + "'.");
		}
	}

	private void NotifyObjectPropertyChanged(object[] args)
	{
		// Needs at least three ':' parts, e.g. "X:COLOR:_Color", which sets _Color from args[1].
		string[] array = ((string)args[0]).Split(new char[1]
		{
			':'
		});
		if (array != null && array[1] == "COLOR")
		{
			ChangeColor(array[2], (string)args[1]);
		}
	}

	public void CommandPropertyChanged(string command)
	{
		string[] array = command.Split(new char[1]
		{
			'/'
		});
		// Example: "COLOR:_Color~#00FF00/SIZE:1~2~1" recolors, then scales to (1,2,1).
		foreach (string text in array)
		{
			string[] array2 = text.Split(new char[1]
			{
				':'
			});
			if (array2 == null)
			{
				break;
			}
			string text2 = array2[0];
			string text3 = array2[1];
			string d = text3;
			char[] separator = new char[1]
			{
				'~'
			};
			// COLOR and SIZE use the '~' pieces; SHAPE and FACING use the whole value.
			string[] array3 = d.Split(separator);
			if (text2 == "COLOR")
			{
				ChangeColor(array3[0], array3[1]);
			}
			else if (text2 == "SHAPE")
			{
				ChangeShape(text3);
			}
			else if (text2 == "SIZE")
			{
				ChangeSize(array3);
			}
			else if (text2 == "FACING")
			{
				ChangeFacing(text3);
			}
		}
	}

	private void ChangeSize(string[] values)
	{
		// float.Parse follows the current culture's decimal separator.
		float x = float.Parse(values[0]);
		float y = float.Parse(values[1]);
		float z = float.Parse(values[2]);
		base.transform.localScale = new Vector3(x, y, z);
	}

	private void ChangeShape(string shapeName)
	{
		// An unmatched name leaves every shape inactive.
		for (int i = 0; i < shapes.Length; i++)
		{
			if (shapes[i].name == shapeName)
			{
				shapes[i].SetActive(value: true);
			}
			else
			{
				shapes[i].SetActive(value: false);
			}
		}
	}

	private void ChangeFacing(string angleText)
	{
		// Rotation adds to the current facing on each call.
		float angle = float.Parse(angleText);
		base.transform.Rotate(base.transform.up, angle);
	}
}
