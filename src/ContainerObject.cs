using UnityEngine;

public class ContainerObject : MonoBehaviour
{
}
