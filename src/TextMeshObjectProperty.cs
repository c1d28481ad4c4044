/*
 * Expects data as a name and value pair; only the "Text" name has any effect, and it copies the
 * string into every assigned TextMesh, skipping a missing or empty array.
 */
using UnityEngine;

public class TextMeshObjectProperty : MonoBehaviour
{
    void NotifyObjectPropertyChanged(object[] data) {
		if((string)data[0] == "Text") {
			string text = (string)data[1];
			ChangeText(text);
		}
	}

    void ChangeText(string text) {
		if(textMeshes == null || textMeshes.Length == 0) {
			return;
		}
		
		foreach(TextMesh tMesh in textMeshes) {
			tMesh.text = text;
		}
	}

    [SerializeField]
    private TextMesh[] textMeshes;
}
