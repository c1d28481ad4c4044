/*
 * Switches between the normal game camera and a free-flying camera, and keeps the server informed
 * of where the flying camera is. Execute flips the shared static IsFlying flag when IsHoldable
 * allows it. It then hands vegetation rendering, the day-night cycle center and the audio listener
 * over to one camera or the other, saving quality settings on entry and restoring them on exit.
 * The static Update reads IsFlying and either reports the fly camera's position or cancels the
 * override.
 */
using AwesomeTechnologies.VegetationStudio;
using FMODUnity;
using UnityEngine;

public class FlyCameraToggle : ToggleAction
{
  public static bool IsFlying;

  private static StudioListener studioListener;

  private static Vector3 lastSentPosition;

  private static int savedQualityLevel;

  private static float savedShadowDistance;

  /// <summary>
  /// Any FlyCameraToggle equals any other, so all instances compare as the same action.
  /// </summary>
  public override bool Equals(object obj)
  {
      return (obj is FlyCameraToggle);
  }

  public override string Caption
  {
    get
    {
      return "Toggle Fly Camera";
    }
    set{
    }
  }

  public override void Execute()
  {
    if (this.IsHoldable)
    {
      IsFlying = !IsFlying;
      if (IsFlying)
      {
        // The listener is found once and cached in a static field, which the leaving branch below
        // reuses.
        if (!studioListener)
        {
          studioListener = Object.FindObjectOfType<StudioListener>();
        }
        studioListener.enabled = false;


        FlyCamera.Instance.SetEnabled(true);
        InputController.Instance.transform.Find("CameraRotationPoint").gameObject.SetActive(false);

        VegetationStudioManager.SetCamera(FlyCamera.Instance.GetComponent<Camera>());
        if (DayNightCycle.Instance != null)
        {
          DayNightCycle.Instance.GameCenter = FlyCamera.Instance.transform;
        }

        // These are saved before being overridden so that leaving fly mode restores exactly these
        // values.
        savedQualityLevel = QualitySettings.GetQualityLevel();
        savedShadowDistance = QualitySettings.shadowDistance;

        QualitySettings.SetQualityLevel(5);
        QualitySettings.shadowDistance = 500f;
        return;
      }
      studioListener.enabled = true;


      FlyCamera.Instance.SetEnabled(false);

      VegetationStudioManager.SetCamera(ApplicationController.Instance.GameCamera);
      InputController.Instance.transform.Find("CameraRotationPoint").gameObject.SetActive(true);

      if (DayNightCycle.Instance != null)
      {
        DayNightCycle.Instance.GameCenter = ApplicationController.Instance.Player.transform;
      }

      QualitySettings.SetQualityLevel(savedQualityLevel);
      QualitySettings.shadowDistance = savedShadowDistance;
    }
  }

  public static void Update()
  {
    if (IsFlying)
    {
      Vector3 position = FlyCamera.Instance.transform.position;
      // For example, a move from (0,0,0) to (3,4,0) is exactly 5 and sends nothing, while a move
      // to (0,0,6) sends.
      if (Vector3.Distance(lastSentPosition, position) > 5f)
      {
        lastSentPosition = position;
        ApplicationController.Instance.GameClient.SendUpdateRangeOverrideMessage(true, position);
        return;
      }
    }
    else
    {
      // Resetting to float max makes the first distance check after flying starts exceed 5, so a
      // position goes out at once.
      lastSentPosition = new Vector3(3.40282347E+38F, 3.40282347E+38F, 3.40282347E+38F);
      ApplicationController.Instance.GameClient.SendUpdateRangeOverrideMessage(false, Vector3.zero);
    }
  }

  public override bool IsEnabled
  {
    get
    {
      return true;
    }
  }

  public override string Label
  {
    get
    {
      return "";
    }
  }

  public override string Category
  {
    get
    {
      return "";
    }
    set
    {
    }
  }

  public override bool IsHoldable
  {
    get
    {
      // When this is false, Execute leaves every setting unchanged.
      return ApplicationController.Instance.CharacterClass != "Mortal" && !GodModeCommand.IsFreeCameraActive;
    }
  }
}
