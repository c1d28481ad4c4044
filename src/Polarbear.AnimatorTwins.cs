using System.Collections;
using UnityEngine;

public partial class Polarbear : MonoBehaviour
{
	/// <summary>
	/// Unity serializes this public field; it is assigned in the Inspector.
	/// </summary>
	public Animator polarbear;
}
