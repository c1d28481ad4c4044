/*
 * Destroys its own game object through ObjectDestroyUtil when called with a UITweener.
 */
using UnityEngine;

public class CombatMessageElement : MonoBehaviour
{
	private void CombatStatusComplete(UITweener tweener)
	{
		ObjectDestroyUtil.Destroy(gameObject);
	}
}
