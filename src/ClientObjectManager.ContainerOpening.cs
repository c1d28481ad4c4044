/*
 * Coroutine that, over ten frames, looks up an object by id and opens its container each frame it
 * is found.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

/**
 *  Manages all ClientObjects in the game.
 */
public partial class ClientObjectManager : MonoBehaviour
{
  public IEnumerator TheShotInTheDarkness(ulong objectId)
  {
    for (int frame = 0; frame < 10; frame++)
    {
      GameObject target = ClientObjectManager.Instance.GetObjectById(objectId);
      if (target != null)
      {
        var container = target.GetComponent<ContainerObject>();
        if (container != null)
        {
          container.SetOpen(true);
        }
      }
      // Waiting here spreads the ten attempts over ten frames instead of one.
      yield return new WaitForEndOfFrame();
    }
  }
}
