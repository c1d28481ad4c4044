using UnityEngine;

public partial class InputController : MonoBehaviour
{
	private sealed partial class TargetFilter
	{
		internal bool AcceptTarget(MobileInstance mobile)
		{
			// Rejects self, dead mobiles, the current target and the active dynamic object, so
			// cycling never picks one already selected; off-screen mobiles are excluded last.
			return mobile != this.Player && !mobile.IsDead && mobile != this.Controller.currentTarget && mobile != this.Controller.ActiveDynamicObject && !mobile.IsOffScreen();
		}

		internal float DistanceToPlayer10(MobileInstance mobile)
		{
			// Straight-line world distance, so height counts too.
			return Vector3.Distance(mobile.transform.position, this.Player.transform.position);
		}
	}
}
