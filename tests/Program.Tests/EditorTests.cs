using System.Collections.Generic;
using RTEditor;
using UnityEngine;
using Xunit;

/// <summary>
/// The runtime editor's commands (§13) over the selection, gizmo and undo/redo systems, and the admin transform editor.
/// </summary>
public class EditorTests
{
    /// <summary>
    /// The three systems are single shared instances, so each test resets the host first; the undo
    /// and redo counts below assume a history holding only the running test's commands.
    /// </summary>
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
        // Recorded as a selection command.
        Selection.ClearAndSelectGameObject(b);
        new GameObjectSelectionAction(new List<GameObject> { b }).Execute();
        Assert.Equal(0, Selection.NumberOfSelectedObjects);
        // Selecting an empty list over an empty selection is not recorded: the next undo goes back
        // to B alone, the one after to A and B.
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
        // A command whose old and new values match is not recorded; the six undos below, one per
        // real change, reach the starting state.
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
        // Three redos reapply only the space, pivot and selection mode, which the tuple assert
        // checks together.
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
        // A parent scale of 2 makes world and local values differ: world position (4,5,6) is local
        // (2,2.5,3). The asserts therefore check that world position and local scale both come
        // back exactly.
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
        // The box already holds the after state when the command runs; only the undo and redo
        // below move it.
        new GizmoUndoCommand(new List<TransformSnapshot> { before }, new List<TransformSnapshot> { after }, Gizmos.PositionGizmo).Execute();
        History.Undo();
        Assert.Equal(Vector3.zero, box.transform.position);
        Assert.Equal(Vector3.one, box.transform.localScale);
        History.Redo();
        Assert.Equal(new Vector3(4f, 5f, 6f), box.transform.position);
        Assert.Equal(90f, box.transform.eulerAngles.y, 3);
        Assert.Equal(new Vector3(3f, 3f, 3f), box.transform.localScale);
    }

    // A left drag from the object's place on the screen, DX DY pixels.
    static void Drag(ClientSession session, string path, string by)
    {
        session.Do("move " + path, "hold Mouse0", "move " + path + " " + by, "release Mouse0", "wait 0.05");
    }

    [Fact]
    public void AnEditTheServerStartsIsDraggedUndoneRedoneAndConfirmedOrCancelled()
    {
        using var session = new ClientSession(new GameServer.ServerOptions { CharacterClass = "God" });
        session.EnterWorld();
        const string Panel = "/MapData/GameUI/ClientObjectTransformEditor/TransformPanel/";
        DynamicObject chest = null;
        Assert.True(session.Until(() => (chest = ClientObjectManager.Instance.GetDynamicObjectById(GameServer.Server.ChestId)) != null));
        Assert.Same(GameObjectSingleton<ApplicationController>.Instance.GameUI.ClientObjectTransformEditorParent, ClientObjectTransformEditor.Instance);
        GameObject panel = ClientObjectTransformEditor.Instance.TransformPanel;
        Assert.False(panel.activeSelf);
        Vector3 start = chest.transform.position;
        // The server starts the edit: the panel opens and the chest is selected only after the
        // /edit line is sent.
        session.Do("type " + ClientSession.Hud + "ChatWindow/Input /edit 2002 mover", "key Return");
        Assert.True(session.Until(() => panel.activeSelf));
        Assert.True(Selection.IsGameObjectSelected(chest.gameObject));
        Drag(session, "/Object2002-Chest", "100 0");
        Vector3 moved = chest.transform.position;
        Assert.True(moved.x > start.x + 0.5f);
        // Control stays held across Z and Y, so both act as undo and redo shortcuts; it is
        // released only after the redo.
        session.Do("hold LeftControl", "key Z", "wait 0.05");
        Assert.Equal(start, chest.transform.position);
        session.Do("key Y", "release LeftControl", "wait 0.05");
        Assert.Equal(moved, chest.transform.position);
        session.Do("click " + Panel + "CommitButton");
        Assert.True(session.Shows("Chest moved to "));
        Assert.False(panel.activeSelf || Selection.IsGameObjectSelected(chest.gameObject));
        Assert.True(Vector3.Distance(moved, chest.transform.position) < 0.01f);

        // Turned with the rotate gizmo, then cancelled: it goes back.
        session.Do("type " + ClientSession.Hud + "ChatWindow/Input /edit 2002 mover", "key Return");
        Assert.True(session.Until(() => panel.activeSelf));
        Quaternion facing = chest.transform.rotation;
        session.Do("click " + Panel + "RotateButton");
        Drag(session, "/Object2002-Chest", "60 0");
        Assert.NotEqual(facing, chest.transform.rotation);
        session.Do("click " + Panel + "CancelButton");
        Assert.True(session.Shows("Edit of Chest cancelled."));
        Assert.Equal(facing, chest.transform.rotation);
        // The cancel reverts only the rotation; the move committed earlier stays.
        Assert.True(Vector3.Distance(moved, chest.transform.position) < 0.01f);
    }
}
