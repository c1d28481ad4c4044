using UnityEngine;

/// <summary>
/// A source of world objects; TileObjectGroup holds the objects of one source for one tile.
/// </summary>
public class ObjectSource : MonoBehaviour
{
}
