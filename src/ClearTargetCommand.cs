/// <summary>
/// 清空面对（选定）的目标。
/// </summary>
public class ClearTargetCommand : ToggleAction
{
    public override void Execute()
    {
        // Passes null as the new target, with no check of whether one is set.
        InputController.Instance.SetCurrentTarget(null);
    }

    public override string Label
    {
        // CheckShortcut's text is appended inside the bracketed markup, so the caption and
        // shortcut share it.
        get { return "[0099FF]Clear Target" + CheckShortcut() + "[-]"; }
    }

    public override string Caption
    {
        get { return "Clear Target"; }
        // Assignments are ignored, so the getter's fixed text always stands.
        set { }
    }

    public override string Category
    {
        get { return ""; }
        set { }
    }

    public override bool IsHoldable
    {
        get { return true; }
    }

    public override bool IsEnabled
    {
        get { return true; }
    }

    public override bool Equals(object other)
    {
        // The class holds no state, so any two instances compare equal.
        return other is ClearTargetCommand;
    }
}
