using UnityEngine;

public partial class InputController : MonoBehaviour
{
	/// <summary>
	/// Members number from zero in order, so None is the default value.
	/// </summary>
	public enum TargetRequestType2
	{
		None,
		Attack,
		ServerLoc,
		ServerAnyObj,
		ServerDynObj
	}

	/// <summary>
	/// Private, so only InputController code can name these slots.
	/// </summary>
	private enum QuickKeySlot
	{
		Self,
		Current,
		Last,
		Nearby1,
		Nearby2,
		Nearby3,
		Nearby4
	}

	public enum ControlScheme
	{
		Default,
		WASD
	}
}
