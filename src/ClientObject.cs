using UnityEngine;

public class ClientObject : MonoBehaviour
{
}
