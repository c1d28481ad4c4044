using UnityEngine;

public partial class Polarbear : MonoBehaviour
{
  /// <summary>
  /// Must be assigned in the Inspector; every key handler calls SetBool on it, so a missing
  /// reference throws on the first key pressed.
  /// </summary>
  public Animator polarbear;
}
