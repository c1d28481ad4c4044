using UnityEngine;

/// <summary>
/// A sound played on an object without an FMOD Studio event; AudioMapping names the sound it plays.
/// </summary>
public class AudioObject : MonoBehaviour
{
    public class Mapping
    {
        public string Name;
    }

    public Mapping AudioMapping = new Mapping();
}
