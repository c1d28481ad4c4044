/*
 * Shows the child named Hover while the entry is selected or under the pointer, re-evaluating
 * after either flag changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerEntryWidget : MonoBehaviour
{
    public bool Selected
    {
        get { return mSelected; }
        set { mSelected = value; UpdateHighlight(); }
    }

    bool mSelected = false;

    bool mMouseOver = false;

    void OnEntryMouseOver()
    {
        mMouseOver = true;
        UpdateHighlight();
    }

    void OnEntryMouseOut()
    {
        mMouseOver = false;
        UpdateHighlight();
    }

    void UpdateHighlight()
    {
        // Either flag keeps Hover on; deselecting while hovered leaves it shown.
        if (mSelected || mMouseOver)
        {
            // Requires a direct child named Hover.
            transform.Find("Hover").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("Hover").gameObject.SetActive(false);
        }
    }
}
