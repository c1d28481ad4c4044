using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class BootScene
{
    /// <summary>
    /// The staff tools' parts: beside CameraPosition the RTS camera of god mode (with its mouse control) and the fly
    /// camera, each seeing through a camera of its own while it runs; the admin transform editor with its panel on the
    /// game UI; a world marker drawn only while no-draws are shown.
    /// </summary>
    static partial void BuildStaff(InputController input, ClientObjectManager objects)
    {
        GameObject rts = Child(input.gameObject, "RtsCamera");
        rts.tag = "MainCamera";
        rts.AddComponent<Camera>().enabled = false;
        rts.AddComponent<RtsCamera>().enabled = false;
        rts.AddComponent<RtsCameraMouse>();
        // The listener that god mode finds to turn back on while CameraPosition (with the game camera's) is off.
        rts.AddComponent<FMODUnity.StudioListener>();

        // It turns itself off at its start, once it has made itself the instance.
        GameObject fly = Child(input.gameObject, "FlyCamera");
        fly.tag = "MainCamera";
        fly.AddComponent<Camera>();
        FlyCamera flyCamera = fly.AddComponent<FlyCamera>();
        flyCamera.CameraFlyOvers = new CameraSpline[0];
        flyCamera.LookAtObj = new Transform[0];
        fly.AddComponent<MouseOrbit>().enabled = false;
        fly.AddComponent<SimpleSmoothMouseLook>();

        GameUI ui = ((GameObject)Resources.Load("Prefabs/UI/GameUI")).GetComponent<GameUI>();
        GameObject host = Child(ui.gameObject, "ClientObjectTransformEditor");
        ClientObjectTransformEditor editor = host.AddComponent<ClientObjectTransformEditor>();
        ui.ClientObjectTransformEditorParent = editor;
        editor.TransformPanel = Child(host, "TransformPanel");
        Button(editor.TransformPanel, "TranslateButton", "Move", host, "OnTranslateButtonClick");
        Button(editor.TransformPanel, "RotateButton", "Rotate", host, "OnRotateButtonClick");
        Button(editor.TransformPanel, "ScaleButton", "Scale", host, "OnScaleButtonClick");
        Button(editor.TransformPanel, "CommitButton", "Confirm", host, "OnCommitButtonClick");
        Button(editor.TransformPanel, "CancelButton", "Cancel", host, "OnCancelButtonClick");

        GameObject marker = ClientPrefab(objects, "Prefabs/WorldObjects/Marker");
        marker.AddComponent<ClientObject>();
        marker.AddComponent<NoDraw>().VisualTrans = Child(marker, "Visual").transform;
    }

    /// <summary>
    /// A region's day and night: the cycle with its sun and sky dome (which the skybox toggle shows and hides).
    /// </summary>
    static partial void BuildDayNight(Scene scene)
    {
        GameObject cycle = new GameObject("DayNightCycle");
        DayNightCycle dayNight = cycle.AddComponent<DayNightCycle>();
        dayNight.Sun = Add<Light>(cycle, "Sun");
        dayNight.SkyDome = Child(cycle, "SkyDome");
        SceneManager.MoveGameObjectToScene(cycle, scene);
    }
}
