/// <summary>
/// Sets the camera rotator's rotation to 315 when executed, reading InputController.Instance on the
/// first call and caching it in a field. If that instance is still null, Execute does nothing and
/// tries again on the next call. Any two instances of this type count as equal.
/// </summary>
public class ResetCameraRotationAction : ToggleAction
{
    public override string Caption
    {
        get => "Reset Camera Rotation";
        set { }
    }

    public override string Category
    {
        get => "";
        set { }
    }

    public override bool IsEnabled => true;
    public override string ActionName => "ResetCameraRotation";
    public override string Label => "";

    public override bool IsHoldable { get; } = true;

    private InputController inputController;

    public override bool Equals(object obj) => obj is ResetCameraRotationAction;

    public override void Execute()
    {
        if (inputController == null)
        {
            inputController = InputController.Instance;
        }

        if (IsHoldable && inputController != null)
        {
            inputController.CameraRotator2.SetRotation(315);
        }
    }
}
