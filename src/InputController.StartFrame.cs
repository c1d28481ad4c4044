/*
 * Clears auto-moving, the stop request and the move vector at frame start, only while a player
 * exists.
 */
using UnityEngine;

public partial class InputController : MonoBehaviour
{
	public partial class MovementInput
	{
		public void StartFrame()
		{
			// With no player, last frame's values stay as they were.
			if (GameObjectSingleton<ApplicationController>.Instance.Player != null)
			{
				IsAutoMoving = false;
				stopRequested = false;
				MoveVector = Vector3.zero;
			}
		}
	}
}
