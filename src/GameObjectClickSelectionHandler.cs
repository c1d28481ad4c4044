/*
 * Applies a click on one game object to the shared editor selection, toggling it when
 * append-or-deselect mode is on and otherwise making it the only selection.
 */
using RTEditor;
using UnityEngine;

public class GameObjectClickSelectionHandler : SingleObjectClickHandler
{
    public override bool Handle(GameObject gameObject)
    {
        var editorSceneManager = MonoSingletonBase<EditorObjectSelection>.Instance;
        // The returned bool is whatever the chosen selection call reports.
        if (editorSceneManager.AppendOrDeselectOnClick)
        {
            if (editorSceneManager.IsGameObjectSelected(gameObject))
            {
                return editorSceneManager.DeselectGameObject(gameObject);
            }

            return editorSceneManager.SelectGameObject(gameObject);
        }

        return editorSceneManager.ClearAndSelectGameObject(gameObject);
    }
}
