// Stand-in for the RotateAround effect component (origin unknown): the game only switches it on and off.
using UnityEngine;

public class RotateAround : MonoBehaviour
{
}
