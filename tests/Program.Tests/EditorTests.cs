using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using RTEditor;
using UnityEngine;
using Xunit;

/// <summary>
/// The runtime editor's commands (§13) over the selection, gizmo and undo/redo systems, and the admin transform editor.
/// </summary>
public class EditorTests
{
    static EditorObjectSelection Selection => EditorObjectSelection.Instance;
    static EditorGizmoSystem Gizmos => EditorGizmoSystem.Instance;
    static EditorUndoRedoSystem History => EditorUndoRedoSystem.Instance;

    public EditorTests()
    {
        EngineHost.Reset();
    }

    [Fact]
    public void SelectionAndMaskCommandsUndoAndRedoWholeStates()
    {
        GameObject a = new GameObject("A"), b = new GameObject("B");
        Selection.SelectGameObjectCollection(new List<GameObject> { a, b });
        var before = new SelectionSnapshot();
        before.TakeSnapshot();
        Selection.ClearAndSelectGameObject(b);
        var after = new SelectionSnapshot();
        after.TakeSnapshot();
        new SelectionCommand(before, after).Execute();
        new GameObjectSelectionAction(new List<GameObject> { b }).Execute();
        Assert.Equal(0, Selection.NumberOfSelectedObjects);
        new GameObjectSelectionAction(new List<GameObject>()).Execute();
        History.Undo();
        Assert.True(Selection.IsGameObjectSelected(b));
        History.Undo();
        Assert.True(Selection.IsGameObjectSelected(a) && Selection.IsGameObjectSelected(b));
        History.Redo();
        History.Redo();
        Assert.Equal(0, Selection.NumberOfSelectedObjects);
        Assert.False(Selection.SelectGameObject(b));
        new RemoveFromSelectionCommand(new List<GameObject> { b }).Execute();
        History.Undo();
        Assert.False(Selection.SelectGameObject(b));
        History.Redo();
        Assert.True(Selection.SelectGameObject(b));
    }

    [Fact]
    public void GizmoSpacePivotAndModeCommandsRecordOnlyRealChanges()
    {
        new TransformEditCommand(CoordinateSpace.Local, CoordinateSpace.Global).Execute();
        new TransformEditCommand(CoordinateSpace.Global, CoordinateSpace.Global).Execute();
        new ValueChangeCommand(PivotMode.MeshPivot, PivotMode.Center).Execute();
        new ValueChangeCommand(PivotMode.Center, PivotMode.Center).Execute();
        new SetSelectionModeCommand(ApplyScope.EntireHierarchy).Execute();
        new SetSelectionModeCommand(ApplyScope.EntireHierarchy).Execute();
        new GizmoTargetCommand(TransformChannel.Scale).Execute();
        Assert.True(Gizmos.AreGizmosTurnedOff);
        new GizmoTargetCommand(TransformChannel.Rotation).Execute();
        new GizmoStateCommand(TransformChannel.Translation, TransformChannel.Translation).Execute();
        Assert.False(Gizmos.AreGizmosTurnedOff);
        new GizmoStateCommand(TransformChannel.Translation, TransformChannel.Rotation).Execute();
        Assert.Equal(TransformChannel.Rotation, Gizmos.ActiveTransformChannel);
        History.Undo();
        Assert.Equal(TransformChannel.Translation, Gizmos.ActiveTransformChannel);
        History.Undo();
        Assert.Equal(TransformChannel.Translation, Gizmos.ActiveTransformChannel);
        History.Undo();
        Assert.Equal(TransformChannel.Scale, Gizmos.ActiveTransformChannel);
        History.Undo();
        Assert.Equal(ApplyScope.IndividualObjects, Selection.ObjectSelectionSettings.ObjectSelectionMode);
        History.Undo();
        Assert.Equal(PivotMode.MeshPivot, Gizmos.ActivePivotMode);
        History.Undo();
        Assert.Equal(CoordinateSpace.Local, Gizmos.TransformSpace);
        History.Redo();
        History.Redo();
        History.Redo();
        Assert.Equal((CoordinateSpace.Global, PivotMode.Center, ApplyScope.EntireHierarchy),
            (Gizmos.TransformSpace, Gizmos.ActivePivotMode, Selection.ObjectSelectionSettings.ObjectSelectionMode));
    }

    [Fact]
    public void AGizmoTransformIsUndoneAndRedoneFromItsSnapshots()
    {
        Transform parent = new GameObject("Parent").transform;
        parent.localScale = new Vector3(2f, 2f, 2f);
        GameObject box = new GameObject("Box");
        box.transform.SetParent(parent, false);
        var before = new TransformSnapshot();
        before.TakeSnapshot(box);
        box.transform.position = new Vector3(4f, 5f, 6f);
        box.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        box.transform.localScale = new Vector3(3f, 3f, 3f);
        var after = new TransformSnapshot();
        after.TakeSnapshot(box);
        new GizmoUndoCommand(new List<TransformSnapshot> { before }, new List<TransformSnapshot> { after }, Gizmos.PositionGizmo).Execute();
        History.Undo();
        Assert.Equal(Vector3.zero, box.transform.position);
        Assert.Equal(Vector3.one, box.transform.localScale);
        History.Redo();
        Assert.Equal(new Vector3(4f, 5f, 6f), box.transform.position);
        Assert.Equal(90f, box.transform.eulerAngles.y, 3);
        Assert.Equal(new Vector3(3f, 3f, 3f), box.transform.localScale);
    }

    [Fact]
    public void TheAdminTransformEditorSendsConfirmOrCancelAndRestoresACancelledObject()
    {
        using var session = new ClientSession();
        session.EnterWorld();
        Assert.True(session.Until(() => ClientObjectManager.Instance.GetDynamicObjectById(GameServer.Server.ChestId) != null));
        DynamicObject chest = ClientObjectManager.Instance.GetDynamicObjectById(GameServer.Server.ChestId);
        GameObject panel = new GameObject("TransformPanel");
        foreach (string button in new[] { "TranslateButton", "RotateButton", "ScaleButton" })
        {
            new GameObject(button).AddComponent<UIImageButton>().transform.SetParent(panel.transform, false);
        }
        var editor = new GameObject("Editor").AddComponent<ClientObjectTransformEditor>();
        editor.TransformPanel = panel;
        session.Until(() => !panel.activeSelf);
        Vector3 start = chest.transform.position;
        editor.BeginTransform(chest, 0, "mover", false);
        Assert.True(session.Until(() => panel.activeSelf));
        Assert.True(Selection.IsGameObjectSelected(chest.gameObject));
        chest.transform.position = start + new Vector3(3f, 0f, 0f);
        var log = new StringWriter();
        TextWriter console = System.Console.Out;
        System.Console.SetOut(log);
        try
        {
            editor.OnCancelButtonClick(null);
            Assert.Equal(start, chest.transform.position);
            Assert.False(panel.activeSelf || Selection.IsGameObjectSelected(chest.gameObject));
            editor.BeginTransform(chest, 0, "mover", true);
            Assert.True(session.Until(() => panel.activeSelf));
            chest.transform.localRotation = Quaternion.identity;
            chest.transform.localScale = new Vector3(2f, 2f, 2f);
            editor.OnCommitButtonClick(null);
            Assert.True(panel.activeSelf && Selection.IsGameObjectSelected(chest.gameObject));
            Assert.True(session.Until(() => log.ToString().Contains("not handled: transform 2002 mover confirm ")));
        }
        finally
        {
            System.Console.SetOut(console);
        }
        Assert.Contains("not handled: transform 2002 mover cancel", log.ToString());
        Assert.Matches(new Regex("transform 2002 mover confirm \\S+ \\S+ \\S+ 0 0 0 2 2 2"), log.ToString());
    }
}
