/*
 * Unity component holding a public prefab array and page integer, both editable in the Inspector.
 */
using UnityEngine;

public class ClientObjectLibrary : MonoBehaviour
{
    public GameObject[] ClientIdPrefabs;

    public int page;
}
