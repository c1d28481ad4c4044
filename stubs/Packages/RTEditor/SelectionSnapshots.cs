// Stand-ins for Runtime Transform Gizmos' selection snapshots: copies of the selected set and of the selection mask.
using System.Collections.Generic;
using UnityEngine;
using RTEditor;

public class SelectionSnapshot
{
    internal List<GameObject> Objects = new List<GameObject>();

    public void TakeSnapshot()
    {
        Objects = new List<GameObject>(EditorObjectSelection.Instance.Selected);
    }
}

public class SelectionMaskSnapshot
{
    internal List<GameObject> Objects = new List<GameObject>();

    public void TakeSnapshot()
    {
        Objects = new List<GameObject>(EditorObjectSelection.Instance.Mask);
    }
}
