/*
 * Spawns a client object model as a child of this projectile and spins it in flight. Start reads
 * the effect arguments, instantiates the loaded object one unit below the projectile and tints it.
 * Update spins it each frame until DestroyCounter is positive and a target exists, then reparents
 * it to the target. OnDestroy removes it, and for ground throws the target too.
 */
using UnityEngine;

public class ThrownClientObjectEffect : ProjectileEffect
{
	public float initialRotationZ = 90f;

	public AnimationCurve throwGround;

	private float rotationSpeed;

	private GameObject thrownObject;

	private bool throwOnGround;

	private void OnDestroy()
	{
		if (throwOnGround)
		{
			Object.Destroy(TargetObject);
		}
		Object.Destroy(thrownObject);
	}

	private void Start()
	{
		DoStart();
		string text = PositionConverter.ExtractEffectArg(EffectArgs, "ThrowOnGround");
		string text2 = PositionConverter.ExtractEffectArg(EffectArgs, "DestroyDelay");
		if (text2 != null)
		{
			DestroyDelay = float.Parse(text2);
		}
		string text3 = PositionConverter.ExtractEffectArg(EffectArgs, "InitialRotation");
		if (text3 != null)
		{
			initialRotationZ = float.Parse(text3);
		}
		// Any value for ThrowOnGround, even empty, switches to the throwGround curve for curveY.
		if (text != null)
		{
			throwOnGround = true;
			curveY = throwGround;
		}
		string text4 = PositionConverter.ExtractEffectArg(EffectArgs, "RotationSpeed");
		string a = PositionConverter.ExtractEffectArg(EffectArgs, "ClientId");
		string a2 = PositionConverter.ExtractEffectArg(EffectArgs, "Hue");
		if (text4 != null)
		{
			rotationSpeed = float.Parse(text4);
		}
		string effectArg = PositionConverter.ExtractEffectArg(EffectArgs, "CustomAssetBundle");
		// ClientId and Hue must be present, since int.Parse and uint.Parse throw on null.
		GameObject gameObject = Object.Instantiate(ClientObjectManager.Instance.LoadClientObject(int.Parse(a), effectArg), base.gameObject.transform.position - new Vector3(0f, 1f, 0f), default(Quaternion));
		gameObject.transform.parent = base.gameObject.transform;
		// The initial rotation is added to the local Y angle.
		gameObject.transform.localEulerAngles = new Vector3(gameObject.transform.localEulerAngles.x, gameObject.transform.localEulerAngles.y + initialRotationZ, gameObject.transform.localEulerAngles.z);
		thrownObject = gameObject;
		// Hue is read as hex, so "FF0000" parses to 16711680.
		gameObject.GetComponent<DynamicObject>().BaseColor = PositionConverter.ConvertToColor(uint.Parse(a2, System.Globalization.NumberStyles.AllowHexSpecifier));
	}

	private void Update()
	{
		DoUpdate();
		if (DestroyCounter > 0f && TargetObject != null)
		{
			thrownObject.transform.parent = TargetObject.transform;
		}
		else
		{
			// rotationSpeed is degrees per second, so 360 over a 0.016 s frame adds about 5.76
			// degrees.
			thrownObject.transform.localEulerAngles = new Vector3(thrownObject.transform.localEulerAngles.x, thrownObject.transform.localEulerAngles.y + rotationSpeed * Time.deltaTime, thrownObject.transform.localEulerAngles.z);
		}
	}
}
