// Stand-in for Runtime Transform Gizmos' EditorUndoRedoSystem: undo and redo stacks of executed commands, Ctrl+Z and
// Ctrl+Y.
using System.Collections.Generic;
using UnityEngine;

namespace RTEditor
{
    public class EditorUndoRedoSystem : MonoSingletonBase<EditorUndoRedoSystem>
    {
        private readonly Stack<CommandBase> undoStack = new Stack<CommandBase>();
        private readonly Stack<CommandBase> redoStack = new Stack<CommandBase>();

        // A newly executed command ends the redo history.
        public void RegisterAction(CommandBase action)
        {
            undoStack.Push(action);
            redoStack.Clear();
        }

        private void Update()
        {
            if (!Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.RightControl)) return;
            if (Input.GetKeyDown(KeyCode.Z)) Undo();
            else if (Input.GetKeyDown(KeyCode.Y)) Redo();
        }

        public void Undo()
        {
            if (undoStack.Count == 0) return;
            CommandBase action = undoStack.Pop();
            IUndoable undoable = action as IUndoable;
            if (undoable != null) undoable.Undo();
            redoStack.Push(action);
        }

        public void Redo()
        {
            if (redoStack.Count == 0) return;
            CommandBase action = redoStack.Pop();
            IRedoable redoable = action as IRedoable;
            if (redoable != null) redoable.Redo();
            undoStack.Push(action);
        }
    }
}
