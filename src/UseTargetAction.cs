/*
 * Sends a "use" script command for the player's current target through the game client, but only
 * when a target exists.
 */
using UnityEngine;

public class UseTargetAction : ToggleAction
{
		public override string Caption
		{
				get { return "Use your current target"; }
				set { }
		}
		
		public override string Label => "[0099FF]Use Current Target" + base.CheckShortcut() + "[-]\nAttempt to use your current target. In the case of an npc this will attempt to interact with them.";
		
		public override bool IsEnabled => true;
		
		public override string Category
		{
				get { return ""; }
				set { }
		}

		/// <summary>
		/// True only when the controller singleton, its input controller and a current target all
		/// exist; Execute relies on this check before dereferencing the chain.
		/// </summary>
		public override bool IsHoldable => GameObjectSingleton<ApplicationController>.Instance != null && GameObjectSingleton<ApplicationController>.Instance.InputController != null && GameObjectSingleton<ApplicationController>.Instance.InputController.CurrentTarget != null;

		public override void Execute()
		{
				if (IsHoldable)
				{
						// Object id 42 gives the command text "use 42".
						GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("use " + GameObjectSingleton<ApplicationController>.Instance.InputController.CurrentTarget.ObjectId, 0ul);
				}
		}

		/// <summary>
		/// Any two UseTargetAction instances compare equal.
		/// </summary>
		public override bool Equals(object other)
		{
				return other is UseTargetAction;
		}
}
