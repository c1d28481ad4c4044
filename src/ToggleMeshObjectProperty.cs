/*
 * Activates or deactivates every GameObject in Meshes to match a named boolean property: Start
 * applies the DynamicObject's current value, and change messages with a matching name reapply it.
 */
using UnityEngine;

public class ToggleMeshObjectProperty : MonoBehaviour
{
	public string propertyName;

    void Start()
    {
		DynamicObject self = GetComponent<DynamicObject>();
		// Without a DynamicObject, the meshes keep their scene state until a matching message
		// arrives.
		if(self)
		{
			var enable = self.GetObjectProperty<bool>(propertyName);
			Toggle(enable);
		}
    }

    void Toggle(bool enable)
	{
		foreach (var mesh in Meshes)
		{
			mesh.SetActive(enable);
		}
	}

    private void NotifyObjectPropertyChanged(object[] data) {
		string newName = (string)data[0];
		bool enable = (bool)data[1];
		if(newName == propertyName) {
			Toggle(enable);
		}
	}

	public GameObject[] Meshes;
}
