/*
 * Movement directions as combinable bit flags.
 */
using UnityEngine;

public partial class InputController : MonoBehaviour
{
  // Core Movement
  public partial class MovementInput {
    /// <summary>
    /// Distinct bits combine, so Forward|Left equals 5.
    /// </summary>
    [System.FlagsAttribute]
    public enum MoveDirection : int {
      None = 0,
      Forward = 1,
      Back = 2,
      Left = 4,
      Right = 8,
    }
  }

}
