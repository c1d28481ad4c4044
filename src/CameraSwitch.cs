/*
 * Cycles through the objects so only one is active at a time, and shows the active one's name in
 * the text.
 */
using UnityEngine;
using UnityEngine.UI;
public class CameraSwitch : MonoBehaviour
{
    public GameObject[] objects;
    public Text text;
    int current;
   

	void OnEnable()
	{
		text.text = objects[current].name;
	}
	public void NextCamera()
	{
		// Wraps back to index 0 after the last object.
		int next = ((current+1) >= objects.Length) ? 0 : current + 1;
		for (int x = 0; x < objects.Length; x++)
		{
			objects[x].SetActive( x == next );
		}
		current = next;
		text.text = objects[current].name;
	}
}
