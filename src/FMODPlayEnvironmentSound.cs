/*
 * Plays one FMOD Studio event positioned on this object's transform and Rigidbody. Awake checks
 * once that FMODPath names a real event and records the result in hasEvent, and every other method
 * does nothing unless it is set. PlaySound and EnableEnvironmentSound replace any existing
 * instance with a freshly started one, while StopSound, DisableEnvironmentSound and OnDestroy stop
 * it with fade-out, detach it and release it.
 */
using UnityEngine;

public class FMODPlayEnvironmentSound : MonoBehaviour
{
	public void Awake()
	{
		FMOD.Studio.EventDescription eventDescription;
		// An empty path is rejected before the lookup, and a failed lookup leaves hasEvent false.
		if (this.FMODPath != "" && FMODUnity.RuntimeManager.StudioSystem.getEvent(this.FMODPath, out eventDescription) == FMOD.RESULT.OK)
		{
			this.hasEvent = true;
			this.soundInstance = FMODUnity.RuntimeManager.CreateInstance(this.FMODPath);
			FMODUnity.RuntimeManager.AttachInstanceToGameObject(this.soundInstance, base.gameObject.transform, base.gameObject.GetComponent<Rigidbody>());
			this.soundInstance.start();
		}
	}

	public void EnableEnvironmentSound()
	{
		if (this.hasEvent)
		{
			// Stops the previous instance first so that replaying does not leave the old one
			// playing alongside the new one.
			if (this.soundInstance.isValid())
			{
				this.StopSound();
			}
			this.soundInstance = FMODUnity.RuntimeManager.CreateInstance(this.FMODPath);
			FMODUnity.RuntimeManager.AttachInstanceToGameObject(this.soundInstance, base.gameObject.transform, base.gameObject.GetComponent<Rigidbody>());
			this.soundInstance.start();
		}
	}

	public void DisableEnvironmentSound()
	{
		if (this.hasEvent)
		{
			this.soundInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
			FMODUnity.RuntimeManager.DetachInstanceFromGameObject(this.soundInstance);
			this.soundInstance.release();
		}
	}

	public void StopSound()
	{
		if (this.hasEvent)
		{
			this.soundInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
			FMODUnity.RuntimeManager.DetachInstanceFromGameObject(this.soundInstance);
			this.soundInstance.release();
		}
	}

	public void PlaySound()
	{
		if (this.hasEvent)
		{
			if (this.soundInstance.isValid())
			{
				this.StopSound();
			}
			this.soundInstance = FMODUnity.RuntimeManager.CreateInstance(this.FMODPath);
			FMODUnity.RuntimeManager.AttachInstanceToGameObject(this.soundInstance, base.gameObject.transform, base.gameObject.GetComponent<Rigidbody>());
			this.soundInstance.start();
		}
	}

	public void OnDestroy()
	{
		// The isValid check skips an instance that an earlier stop already released.
		if (this.hasEvent && this.soundInstance.isValid())
		{
			this.soundInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
			FMODUnity.RuntimeManager.DetachInstanceFromGameObject(this.soundInstance);
			this.soundInstance.release();
		}
	}

	public string FMODPath;

	/// <summary>
	/// Replaced by each play call.
	/// </summary>
	private FMOD.Studio.EventInstance soundInstance;

	/// <summary>
	/// Set only in Awake.
	/// </summary>
	private bool hasEvent;
}
