/*
 * Runs an in-game transform session for one DynamicObject. BeginTransform stores the target, and
 * at the end of the frame StartTransform selects it, shows the translation gizmo and the panel,
 * and records its starting transform. The panel buttons switch the gizmo mode. Commit and cancel
 * both go through CompleteTransform, which sends a script command to the game client and then
 * either ends the session or, for client sessions, keeps the object selected. Target, ClientId,
 * ScriptName and IsClient are set by BeginTransform and read by every later step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClientObjectTransformEditor : MonoBehaviour
{
	// Singleton instance
	private static ClientObjectTransformEditor Singleton;

	public GameObject TransformPanel;
	private DynamicObject Target;
	private ulong ClientId;
	private string ScriptName;
	private bool IsClient;
	/// <summary>
	/// Captured in StartTransform and written back on cancel. Position is stored in world space,
	/// while rotation and scale are local.
	/// </summary>
	private Vector3 BeginPos;
	private Quaternion BeginRot;
	private Vector3 BeginScale;

	// Singleton instance access
	public static ClientObjectTransformEditor Instance
	{
		get { return Singleton; }
	}

	public void Start()
	{
		// Instance returns null until this component's Start has run.
		Singleton = this;
		TransformPanel.SetActive(false);
	}

	public bool HasSelectedObjects
	{
		get { return RTEditor.EditorObjectSelection.Instance.NumberOfSelectedObjects > 0; }
	}

	public bool IsEditable
	{
		get
		{
			return gameObject.activeInHierarchy && RTEditor.EditorGizmoSystem.Instance.TransformGizmo != null && RTEditor.EditorGizmoSystem.Instance.TransformGizmo.IsReadyForObjectManipulation();
		}
	}

	public HashSet<GameObject> SelectedObjects
	{
		get { return RTEditor.EditorObjectSelection.Instance.SelectedGameObjects; }
	}

	public void StartTransform()
	{
		RTEditor.EditorObjectSelection.Instance.SelectGameObject(Target.gameObject);

		RTEditor.EditorGizmoSystem.Instance.Type = TransformChannel.Translation;
		ObjectSelectionMessage.SendToInterestedListeners();

		// The gizmos are detached from this object while editing, and CompleteTransform parents
		// them back when a session ends.
		RTEditor.EditorGizmoSystem.Instance.PositionGizmo.transform.parent = null;
		RTEditor.EditorGizmoSystem.Instance.RotationGizmo.transform.parent = null;
		RTEditor.EditorGizmoSystem.Instance.ScaleGizmo.transform.parent = null;

		TransformPanel.SetActive(true);
		TransformPanel.transform.Find("TranslateButton").GetComponent<UIImageButton>().IsActive = true;
		TransformPanel.transform.Find("ScaleButton").GetComponent<UIImageButton>().IsActive = false;
		TransformPanel.transform.Find("RotateButton").GetComponent<UIImageButton>().IsActive = false;

		// The snapshot is taken after selection, so cancel restores the object to how it was when
		// editing began.
		BeginPos = Target.transform.position;
		BeginRot = Target.transform.localRotation;
		BeginScale = Target.transform.localScale;
	}

	public void OnTranslateButtonClick(GameObject go)
	{
		// Each mode handler sets the gizmo type and marks only its own button as active.
		RTEditor.EditorGizmoSystem.Instance.Type = TransformChannel.Translation;

		TransformPanel.transform.Find("TranslateButton").GetComponent<UIImageButton>().IsActive = true;
		TransformPanel.transform.Find("ScaleButton").GetComponent<UIImageButton>().IsActive = false;
		TransformPanel.transform.Find("RotateButton").GetComponent<UIImageButton>().IsActive = false;
	}

	public void OnRotateButtonClick(GameObject go)
	{
		RTEditor.EditorGizmoSystem.Instance.Type = TransformChannel.Rotation;

		TransformPanel.transform.Find("TranslateButton").GetComponent<UIImageButton>().IsActive = false;
		TransformPanel.transform.Find("ScaleButton").GetComponent<UIImageButton>().IsActive = false;
		TransformPanel.transform.Find("RotateButton").GetComponent<UIImageButton>().IsActive = true;
	}

	public void OnScaleButtonClick(GameObject go)
	{
		RTEditor.EditorGizmoSystem.Instance.Type = TransformChannel.Scale;

		TransformPanel.transform.Find("TranslateButton").GetComponent<UIImageButton>().IsActive = false;
		TransformPanel.transform.Find("ScaleButton").GetComponent<UIImageButton>().IsActive = true;
		TransformPanel.transform.Find("RotateButton").GetComponent<UIImageButton>().IsActive = false;
	}

	public void OnCommitButtonClick(GameObject button)
	{
		CompleteTransform(false, false);
	}

	public void OnCancelButtonClick(GameObject button)
	{
		CompleteTransform(true, false);
	}

	public void BeginTransform(DynamicObject obj, ulong clientId, string scriptName, bool isClient)
	{
		// A running session with a ClientId of zero is not cancelled here. Its fields are simply
		// overwritten.
		if (Target != null && this.ClientId != 0)
		{
			// Passing startNew as true forces full cleanup, even for a client session, before the
			// new target is stored.
			CompleteTransform(true, true);
		}

		Target = obj;
		this.ClientId = clientId;
		ScriptName = scriptName;
		IsClient = isClient;

		// StartTransform is deferred to the end of the frame instead of running inside this call.
		StartCoroutine(WaitStartTransform());
	}

	public void RefreshTransform()
	{
		if (Target != null)
		{
			// Calling BeginTransform with the same target cancels the current edit when ClientId
			// is nonzero, restoring the starting transform, and then starts a fresh session.
			BeginTransform(Target, ClientId, ScriptName, IsClient);
		}
	}

	public IEnumerator WaitStartTransform()
	{
		// Wait 1 frames
		yield return new WaitForEndOfFrame();

		StartTransform();
	}

	public void CompleteTransform(bool cancel, bool startNew = false)
	{
		if (cancel)
		{
			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("transform " + Target.ObjectId + " " + ScriptName + " cancel", ClientId);

			// Finally set back the original transform
			if (Target != null)
			{
				Target.transform.position = BeginPos;
				Target.transform.localRotation = BeginRot;
				Target.transform.localScale = BeginScale;
			}
		}
		else
		{
			// The confirm message sends localPosition converted to server coordinates, Euler
			// rotation angles and local scale, space-separated after the word confirm.
			CoreUtil.ShardEngineMath.Vec3 serverPosition = PositionConverter.ConvertToServerPos(Target.transform.localPosition, false);
			Vector3 newRotation = Target.transform.localRotation.eulerAngles;
			Vector3 newScale = Target.transform.localScale;

			GameObjectSingleton<ApplicationController>.Instance.GameClient.SendScriptCommand("transform " + Target.ObjectId + " " + ScriptName + " confirm " + serverPosition.X + " " + serverPosition.Y + " " + serverPosition.Z + " " + newRotation.x + " " + newRotation.y + " " + newRotation.z + " " + newScale.x + " " + newScale.y + " " + newScale.z, ClientId);
		}

		// A non-client session ends on either commit or cancel. A client session stays selected
		// for further edits unless a new session is replacing it.
		if (!IsClient || startNew)
		{
			RTEditor.EditorObjectSelection.Instance.DeselectGameObject(Target.gameObject);
			ObjectSelectionMessage.SendToInterestedListeners();

			RTEditor.EditorGizmoSystem.Instance.PositionGizmo.transform.parent = transform;
			RTEditor.EditorGizmoSystem.Instance.RotationGizmo.transform.parent = transform;
			RTEditor.EditorGizmoSystem.Instance.ScaleGizmo.transform.parent = transform;
			RTEditor.EditorGizmoSystem.Instance.TurnOffGizmos();

			// Clearing Target ends the session, so RefreshTransform and BeginTransform's cancel
			// check do nothing until a new target is set.
			Target = null;

			TransformPanel.SetActive(false);
		}
		else
		{
			RTEditor.EditorObjectSelection.Instance.SelectGameObject(Target.gameObject);
			ObjectSelectionMessage.SendToInterestedListeners();
		}
	}
}
