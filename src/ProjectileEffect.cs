/*
 * Moves a projectile effect from a start point toward a target each frame, lifting it by curveY
 * and turning it on the Y axis to face the target. Start fixes the launch point, which is the
 * spawn position or a source bone hit point, and resolves the target hit point. It also starts an
 * optional FMOD flight sound attached to the object. Update advances the projectile, and
 * destruction stops the sound. The object is destroyed after Lifetime seconds, or at once when the
 * target hit point no longer exists.
 */
using System.Collections;
using System.Collections.Generic;
using CoreUtil.ShardEngineMath;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

public class ProjectileEffect : MonoBehaviour
{
		/// <summary>
		/// The default curve is flat at zero, so there is no arc until it is edited. It is sampled
		/// with the fraction of the trip covered, from 0 to 1.
		/// </summary>
		public AnimationCurve curveY = AnimationCurve.Linear(0f, 0f, 1f, 0f);

		public float VelocityUnitsPerSecond = 20f;

		public float DestroyDelay = 1f;

		public float Lifetime = 5f;

		public string FlightSound = "";

		public GameObject SourceObject;

		public GameObject TargetObject;

		public string EffectArgs;

		private EventInstance flightSoundInstance;

		private Vector3 currentPosition;

		private Vector3 startPosition = Vector3.zero;

		private float startPitch;

		private float startYaw;

		/// <summary>
		/// Adds up the seconds spent after the projectile passes 90% of its trip.
		/// </summary>
		public float DestroyCounter;

		private Transform targetHitPoint;

		private void Start()
		{
			DoStart();
		}

		private void Update()
		{
			DoUpdate();
		}

		private void OnDestroy()
		{
			DoOnDestroy();
		}

		protected void DoStart()
		{
			// A Lifetime of zero or less turns off the timed destroy.
			if (Lifetime > 0f)
			{
				StartCoroutine(_WaitForSecondsThenDestroy(Lifetime));
			}
			if (FlightSound != "")
			{
				PlaySoundAtLoc(FlightSound);
			}
			// The spawn position is used unless a source hit point is found below, which moves the
			// object and both stored positions there.
			currentPosition = (startPosition = base.transform.position);
			Vec3 vec = PositionConverter.CreateFromVector3(TargetObject.transform.position);
			if (SourceObject != null)
			{
				DynamicObject component = SourceObject.GetComponent<DynamicObject>();
				if (component != null)
				{
					Transform effectHitPoint = component.GetEffectHitPoint(SourceObject.transform, PositionConverter.ExtractEffectArg(EffectArgs, "Bone"));
					if ((bool)effectHitPoint)
					{
						currentPosition = (startPosition = (base.transform.position = effectHitPoint.position));
					}
				}
			}
			if ((bool)GetComponent<EffectSettings>())
			{
				base.GetComponent<EffectSettings>().Target = TargetObject;
			}
			Vec3 vec2 = PositionConverter.CreateFromVector3(base.transform.position);
			startYaw = base.transform.localEulerAngles.y;
			startPitch = base.transform.localEulerAngles.x;
			float num = vec2.YAngleTo(vec) % 360f;
			DynamicObject component2 = TargetObject.GetComponent<DynamicObject>();
			if ((bool)component2)
			{
				// The hit point looked up without an argument name is the fallback. One named by
				// the "Target" effect argument replaces it when found.
				targetHitPoint = component2.GetEffectHitPoint(base.transform, null);
				Transform effectHitPoint2 = component2.GetEffectHitPoint(TargetObject.transform, PositionConverter.ExtractEffectArg(EffectArgs, "Target"));
				if ((bool)effectHitPoint2)
				{
					targetHitPoint = effectHitPoint2;
				}
			}
			else
			{
				targetHitPoint = TargetObject.transform;
			}
			base.transform.rotation = Quaternion.Euler(0f, num, 0f);
		}

		protected void DoUpdate()
		{
			if ((bool)targetHitPoint)
			{
				Vector3 position = targetHitPoint.position;
				// MoveTowards never overshoots. At 20 units per second and a 0.05 s frame, the
				// step is 1 unit.
				currentPosition = Vector3.MoveTowards(currentPosition, position, VelocityUnitsPerSecond * Time.deltaTime);
				float num = Vector3.Distance(TargetObject.transform.position, startPosition);
				float num2 = Vector3.Distance(startPosition, currentPosition);
				// The height offset comes from the fraction travelled. Covering 5 of 10 units
				// gives 0.5, and curveY at 0.5 is added to Y.
				base.transform.position = new Vector3(currentPosition.x, currentPosition.y + curveY.Evaluate(num2 / num), currentPosition.z);
				Vec3 vec = PositionConverter.CreateFromVector3(base.transform.position);
				Vec3 vec2 = PositionConverter.CreateFromVector3(TargetObject.transform.position);
				float num3 = vec.YAngleTo(vec2) % 360f;
				// Past 90% of the distance, the facing stays fixed and DestroyCounter runs
				// instead.
				if (!(num2 / num > 0.9f))
				{
					base.transform.rotation = Quaternion.Euler(0f, num3, 0f);
				}
				else
				{
					DestroyCounter += Time.deltaTime;
				}
			}
			else
			{
				// Losing the target hit point ends the projectile.
				Object.Destroy(base.gameObject);
			}
		}

		protected void DoOnDestroy()
		{
			if (FlightSound != "")
			{
				StopFlightSound(0.5f);
			}
		}

		private IEnumerator _WaitForSecondsThenDestroy(float _Delay)
		{
			yield return new WaitForSeconds(_Delay);
			Object.Destroy(base.gameObject);
		}

		private void PlaySoundAtLoc(string soundStr, float Timer = 0f, string unitybug = "", bool IsAttached = false, Dictionary<string, float> Params = null)
		{
			EventDescription eventDescription;
			if (unitybug != "")
			{
				RuntimeManager.StudioSystem.getEvent(soundStr, out eventDescription);
			}
			// The instance is only created when ClientObjectManager exists and the event lookup
			// succeeds.
			if (ClientObjectManager.Instance != null && RuntimeManager.StudioSystem.getEvent(soundStr, out eventDescription) == FMOD.RESULT.OK)
			{
				flightSoundInstance = RuntimeManager.CreateInstance(soundStr);
				if (Params != null)
				{
					foreach (KeyValuePair<string, float> Param in Params)
					{
						flightSoundInstance.setParameterByName(Param.Key, Param.Value, false);
					}
				}
				flightSoundInstance.start();
				RuntimeManager.AttachInstanceToGameObject(flightSoundInstance, base.transform, GetComponent<Rigidbody>());
			}
		}

		private void StopFlightSound(float FadeDurationSeconds)
		{
			EventDescription eventDescription;
			// The event lookup is repeated before the instance is detached, faded out and
			// released.
			if (RuntimeManager.StudioSystem.getEvent(FlightSound, out eventDescription) == FMOD.RESULT.OK)
			{
				RuntimeManager.DetachInstanceFromGameObject(flightSoundInstance);
				flightSoundInstance.stop(STOP_MODE.ALLOWFADEOUT);
				flightSoundInstance.release();
			}
		}
}
