/*
 * Makes an undoable command that adds game objects to the editor's selection mask. Execute
 * snapshots the mask and the selection before and after the change, notifies listeners, and
 * registers the command with the undo-redo system; Undo and Redo then reapply the stored
 * snapshots.
 */
using RTEditor;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectSelectionAction : CommandBase, IUndoable, IRedoable, ICommand {
    SelectionMaskSnapshot _maskSnapshotBefore;
    SelectionMaskSnapshot _maskSnapshotAfter;
    List<GameObject> _gameObjects;

    bool _selectionChanged;
    SelectionSnapshot _selectionSnapshotBefore;
    SelectionSnapshot _selectionSnapshotAfter;

    public GameObjectSelectionAction(List<GameObject> gameObjects) {
        // Copies the list so later changes to the caller's list don't alter what this command acts
        // on.
        _gameObjects = new List<GameObject>(gameObjects);
    }

    public void Execute() {
        // An empty list does nothing and registers nothing, leaving the snapshots null so Undo and
        // Redo skip.
        if (_gameObjects.Count == 0) {
            return;
        }

        _maskSnapshotBefore = new SelectionMaskSnapshot();
        _maskSnapshotBefore.TakeSnapshot();

        _selectionSnapshotBefore = new SelectionSnapshot();
        _selectionSnapshotBefore.TakeSnapshot();

        EditorObjectSelection objectSelection = EditorObjectSelection.Instance;

        _selectionChanged = objectSelection.AddGameObjectCollectionToSelectionMask(_gameObjects);
        // The after-selection snapshot is taken only when the call reports a change; otherwise
        // Undo and Redo apply just the mask snapshots.
        if (_selectionChanged) {
            _selectionSnapshotAfter = new SelectionSnapshot();
            _selectionSnapshotAfter.TakeSnapshot();
        }

        _maskSnapshotAfter = new SelectionMaskSnapshot();
        _maskSnapshotAfter.TakeSnapshot();

        SelectionAddedMessage.SendToInterestedListeners(_gameObjects);

        EditorUndoRedoSystem.Instance.RegisterAction(this);
    }

    public void Undo() {
        // Null only when Execute returned early or never ran.
        if (_maskSnapshotBefore != null) {
            EditorObjectSelection objectSelection = EditorObjectSelection.Instance;
            objectSelection.ApplyMaskSnapshot(_maskSnapshotBefore);
            if (_selectionChanged) {
                objectSelection.ApplySnapshot(_selectionSnapshotBefore);
            }
        }
    }

    public void Redo() {
        if (_maskSnapshotAfter != null) {
            EditorObjectSelection objectSelection = EditorObjectSelection.Instance;
            objectSelection.ApplyMaskSnapshot(_maskSnapshotAfter);
            if (_selectionChanged) {
                objectSelection.ApplySnapshot(_selectionSnapshotAfter);
            }
        }
    }
}
