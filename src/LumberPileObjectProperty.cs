/*
 * Switches on a count of stage objects taken from the first digits in a "VisualState" string,
 * which is read from a DynamicObject at Start and again whenever a change notification names that
 * property.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class LumberPileObjectProperty : MonoBehaviour
{
    public GameObject[] stages;

    private void Start()
    {
        var dynamicObject = GetComponent<DynamicObject>();
        if (dynamicObject)
        {
            string visualState = dynamicObject.GetObjectProperty<string>("VisualState");
            SetStage(visualState);
        }
    }

    private void NotifyObjectPropertyChanged(object[] args)
    {
        string b = (string)args[0];
        string a = args[1] as string;
        if (b == "VisualState")
        {
            SetStage(a);
        }
    }

    private void SetStage(string input)
    {
        // For "Stage3" this gives "3", so the first three stages become active and the rest
        // inactive; with no digits, Value is empty, parsing fails and the stages keep their
        // current state.
        string num = Regex.Match(input, "\\d+").Value;
        int stageId = 0;
        if (num != null && int.TryParse(num, out stageId))
        {
            int i2 = 0;
            GameObject[] array = stages;
            foreach (GameObject gameObject in array)
            {
                gameObject.SetActive(i2 < stageId);
                i2++;
            }
        }
    }
}
