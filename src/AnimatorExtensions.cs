/*
 * Guards Animator parameter writes: each SafeSet method first checks, by a linear scan of the
 * controller's parameters, that a parameter with that name or hash exists, and otherwise does
 * nothing.
 */
using System;
using UnityEngine;

public static class AnimatorExtensions
{
	public static bool HasParameter(this Animator animator, string paramName)
	{
		foreach (AnimatorControllerParameter parameter in animator.parameters)
		{
			// The match is exact and case-sensitive, and a missing name gives false rather than an
			// error.
			if (parameter.name.Equals(paramName))
			{
				return true;
			}
		}
		return false;
	}

	public static bool HasParameter(this Animator animator, int paramId)
	{
		foreach (AnimatorControllerParameter parameter in animator.parameters)
		{
			// Compares against nameHash, so ids must come from Animator.StringToHash of the name.
			if (parameter.nameHash.Equals(paramId))
			{
				return true;
			}
		}
		return false;
	}

	public static void SafeSetFloat(this Animator animator, int paramID, float value)
	{
		// An absent parameter is skipped silently instead of being passed to Unity.
		if (animator.HasParameter(paramID))
		{
			animator.SetFloat(paramID, value);
		}
	}

	public static void SafeSetBool(this Animator animator, int paramID, bool value)
	{
		if (animator.HasParameter(paramID))
		{
			animator.SetBool(paramID, value);
		}
	}

	public static void SafeSetFloat(this Animator animator, string param, float value)
	{
		if (animator.HasParameter(param))
		{
			animator.SetFloat(param, value);
		}
	}

	public static void SafeSetBool(this Animator animator, string param, bool value)
	{
		if (animator.HasParameter(param))
		{
			animator.SetBool(param, value);
		}
	}
}
