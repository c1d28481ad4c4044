/// <summary>
/// Binds one movement direction to a holdable input action. Each HoldKey call applies the stored
/// direction to the input controller's movement, and Execute reports the direction as released. The
/// direction also supplies the action name, label and caption, and two commands count as equal only
/// when they hold the same direction.
/// </summary>
public class MoveDirectionCommand : ToggleAction
{
	public InputController.MovementInput.MoveDirection direction;

	public MoveDirectionCommand(InputController.MovementInput.MoveDirection moveDirection)
	{
		direction = moveDirection;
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

	public override string Label
	{
		get
		{
			return "[0099FF]Move Player " + direction.ToString() + CheckShortcut() + "[-]";
		}
	}

	public override string ActionName
	{
		get
		{
			return direction.ToString();
		}
	}

	public override string Caption
	{
		get
		{
			return "Move Player " + direction.ToString();
		}
		set
		{
		}
	}

	public override bool IsEnabled
	{
		get
		{
			return true;
		}
	}

	public override bool IsHoldable
	{
		get
		{
			return true;
		}
	}

	public override bool Equals(object Obj)
	{
		return Obj is MoveDirectionCommand && ((MoveDirectionCommand)Obj).direction == direction;
	}

	public override void Execute()
	{
		GameObjectSingleton<ApplicationController>.Instance.InputController.Movement.DirectionReleased();
	}

	public override void HoldKey()
	{
		GameObjectSingleton<ApplicationController>.Instance.InputController.Movement.ApplyDirection(direction);
	}
}
