/*
 * Hides a mesh while the dynamic object's IsOpen property is true and shows it otherwise, setting
 * it once at start and again when told of an IsOpen change.
 */
using System;

using UnityEngine;

public class HideMeshOnDoorOpen : MonoBehaviour {
    public GameObject HideMesh;

    /// <summary>
    /// Expects args[0] as the property name and args[1] as its boolean value; other property names
    /// are ignored.
    /// </summary>
    private void NotifyObjectPropertyChanged(object[] args) {
        String propertyName = (string)args[0];
        bool value = (bool)args[1];
        if (propertyName == "IsOpen")
        {
          if (value) {
            {
              HideMesh.SetActive(false);
              return;
            }
          }
          {
            HideMesh.SetActive(true);
          }
        }
    }
    protected void Start() {
      DynamicObject DynamicObject_ = GetComponent<DynamicObject>();
      // A zero id skips the initial sync, leaving HideMesh in its current state.
      if (DynamicObject_.ObjectId != 0ul) {
        if (DynamicObject_.GetObjectProperty<bool>("IsOpen")) {
          HideMesh.SetActive(false);
        } else {
          HideMesh.SetActive(true);
        }
      }
    }
}
