/*
 * Serializable data pairing an effect name with a Vector3 offset and sound name.
 */
using UnityEngine;

[System.Serializable]
public class PropsEffectOffsets
{
   public string EffectName;
   public Vector3 Offset;
   public string EffectSound;
}
