// Stand-in for Runtime Transform Gizmos' EditorObjectSelection: selected set (each change an undoable step), selection
// mask, snapshots, selection box.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RTEditor
{
    public class EditorObjectSelection : MonoSingletonBase<EditorObjectSelection>
    {
        private readonly HashSet<GameObject> selected = new HashSet<GameObject>();
        private readonly HashSet<GameObject> masked = new HashSet<GameObject>();
        private readonly ObjectSelectionSettings settings = new ObjectSelectionSettings();

        public bool AppendOrDeselectOnClick { get; set; }

        public bool MultiDeselect { get; set; }

        public SingleObjectClickHandler CustomObjectClickedHandler { get; set; }

        public ObjectCollectionClickHandler CustomObjectsEnteredSelectionShapeHandler { get; set; }

        public ObjectSelectionCalculator CustomObjectSelectionBoxCalculator { get; set; }

        public ObjectSelectionSettings ObjectSelectionSettings
        {
            get { return settings; }
        }

        internal HashSet<GameObject> Selected
        {
            get { selected.RemoveWhere(IsGone); return selected; }
        }

        internal HashSet<GameObject> Mask
        {
            get { masked.RemoveWhere(IsGone); return masked; }
        }

        // A copy: changing it leaves the selection as it is.
        public HashSet<GameObject> SelectedGameObjects
        {
            get { return new HashSet<GameObject>(Selected); }
        }

        public int NumberOfSelectedObjects
        {
            get { return Selected.Count; }
        }

        public bool IsGameObjectSelected(GameObject gameObject)
        {
            return gameObject != null && Selected.Contains(gameObject);
        }

        // Each call below returns whether the selection changed; a change is recorded as one undoable step.
        public bool SelectGameObject(GameObject gameObject)
        {
            return Record(() => Add(gameObject));
        }

        public bool DeselectGameObject(GameObject gameObject)
        {
            return Record(() => gameObject != null && Selected.Remove(gameObject));
        }

        public bool ClearAndSelectGameObject(GameObject gameObject)
        {
            return Record(() => Replace(new[] { gameObject }));
        }

        public bool SelectGameObjectCollection(List<GameObject> gameObjects)
        {
            return Record(() =>
            {
                bool changed = false;
                foreach (GameObject gameObject in gameObjects) changed |= Add(gameObject);
                return changed;
            });
        }

        public bool DeselectGameObjectCollection(List<GameObject> gameObjects)
        {
            return Record(() =>
            {
                bool changed = false;
                foreach (GameObject gameObject in gameObjects) changed |= gameObject != null && Selected.Remove(gameObject);
                return changed;
            });
        }

        public bool ClearAndSelectGameObjectCollection(List<GameObject> gameObjects)
        {
            return Record(() => Replace(gameObjects));
        }

        // Masked objects leave the selection.
        public bool AddGameObjectCollectionToSelectionMask(List<GameObject> gameObjects)
        {
            bool changed = false;
            foreach (GameObject gameObject in gameObjects)
            {
                if (gameObject == null) continue;
                Mask.Add(gameObject);
                changed |= Selected.Remove(gameObject);
            }
            return changed;
        }

        public void RemoveGameObjectCollectionFromSelectionMask(List<GameObject> gameObjects)
        {
            foreach (GameObject gameObject in gameObjects) Mask.Remove(gameObject);
        }

        public void ApplySnapshot(SelectionSnapshot snapshot)
        {
            selected.Clear();
            foreach (GameObject gameObject in snapshot.Objects) if (!IsGone(gameObject)) selected.Add(gameObject);
        }

        public void ApplyMaskSnapshot(SelectionMaskSnapshot snapshot)
        {
            masked.Clear();
            foreach (GameObject gameObject in snapshot.Objects) if (!IsGone(gameObject)) masked.Add(gameObject);
        }

        // The world box round every selected object that has one; invalid when none has.
        public Bounds GetWorldAABB()
        {
            Bounds result = BoundsValidator.GetInvalidBoundsInstance();
            foreach (GameObject gameObject in Selected)
            {
                Bounds box = GameObjectHierarchyUtility.GetWorldAABB(gameObject);
                if (!BoundsValidator.IsValid(box)) continue;
                if (BoundsValidator.IsValid(result)) result.Encapsulate(box);
                else result = box;
            }
            return result;
        }

        private bool Add(GameObject gameObject)
        {
            return gameObject != null && !Mask.Contains(gameObject) && Selected.Add(gameObject);
        }

        private static bool Record(Func<bool> change)
        {
            SelectionSnapshot before = new SelectionSnapshot();
            before.TakeSnapshot();
            if (!change()) return false;
            SelectionSnapshot after = new SelectionSnapshot();
            after.TakeSnapshot();
            new SelectionCommand(before, after).Execute();
            return true;
        }

        private bool Replace(IEnumerable<GameObject> gameObjects)
        {
            HashSet<GameObject> next = new HashSet<GameObject>();
            foreach (GameObject gameObject in gameObjects) if (gameObject != null && !Mask.Contains(gameObject)) next.Add(gameObject);
            if (next.SetEquals(Selected)) return false;
            selected.Clear();
            selected.UnionWith(next);
            return true;
        }

        private static bool IsGone(GameObject gameObject)
        {
            return gameObject == null;
        }
    }
}
