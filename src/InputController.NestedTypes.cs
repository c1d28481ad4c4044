/*
 * Nested input types: a key binding that picks the active key, a cursor icon with offset, and
 * movement state whose pending stop flag CancelStop clears.
 */
using System.Linq;
using UnityEngine;

public partial class InputController : MonoBehaviour
{
    public partial class KeyMapping
    {
        public KeyCode ActiveKey
        {
            get
            {
                if (UseCustomKey)
                {
                    return CustomKey;
                }
                // DefaultKey is returned only when UseCustomKey is false and CustomKey is
                // KeyCode.None (0).
                if (CustomKey != 0)
                {
                    return CustomKey;
                }
                return DefaultKey;
            }
        }
    }

    public class CursorEntry
    {
        public Texture2D Icon;

        public Vector2 Offset;
    }

    public partial class MovementInput
    {
        private bool IsAutoMoving;

        private bool stopRequested;

        private Vector3 MoveVector;

        public void CancelStop()
        {
            stopRequested = false;
        }

    }
}
