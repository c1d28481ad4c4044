/*
 * Shows only the mesh group whose name matches a string property on the attached DynamicObject, at
 * start and whenever a change notification names that property.
 */
using System;
using UnityEngine;

public class AlternateMeshObjectProperty : MonoBehaviour {
	[Serializable]
	public class MeshState {
		public string Name;
		public GameObject[] Meshes;
	}

	public string propertyName;
	public MeshState[] meshStates;

	private void Start() {
		DynamicObject obj = GetComponent<DynamicObject>();
		if(obj) {
			string iValue = obj.GetObjectProperty<string>(propertyName);
			Toggle(iValue);
		}
	}

	private void NotifyObjectPropertyChanged(object[] args) {
		string iName = (string)args[0];
		// A non-string value becomes null and so hides every group unless a state's Name is null.
		string iValue = args[1] as string;
		
		if(iName == propertyName) {
			Toggle(iValue);
		}
	}

	private void Toggle(string id) {
		foreach(MeshState meshState in meshStates) {
			// A mesh listed in several states ends with the setting of the last of them.
			bool active = meshState.Name == id;
			foreach(GameObject mesh in meshState.Meshes) {
				mesh.SetActive(active);
			}
		}
	}
}
