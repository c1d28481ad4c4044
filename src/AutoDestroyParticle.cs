/*
 * Destroys a particle-effect GameObject either after a fixed Lifetime or once every child particle
 * system has died. When Lifetime is positive, Start schedules destruction, stops each emitter
 * early, and rescales child fade and shader-curve timings so they fit that lifetime. Update polls
 * the particle systems cached in Start each frame. KillEffect stops emission and destroys after a
 * chosen delay, and OnEnable uses it when the object is re-enabled after its end time.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroyParticle : MonoBehaviour
{
	public float Lifetime;
	/// <summary>
	/// Fraction of Lifetime after which emitters stop; a value of 1 or more skips the early stop.
	/// </summary>
	public float EmitterLifetimePct = 0.5f;

    private ParticleSystem[] ParticleSystems;

    private float StartTime;
    /// <summary>
    /// Lets OnEnable skip the first activation and check for expiry only on later ones.
    /// </summary>
    private bool HasBeenSetActive;

    float EndTime
    {
        get
        {
            // StartTime is set in Start only when Lifetime is positive.
            return StartTime + Lifetime;
        }
    }

    /// <summary>
    /// Particles already emitted play out. Update may destroy the object before the delay ends,
    /// once every system is dead.
    /// </summary>
    public void KillEffect( float lifetime  )
    {
        foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
        {
            ps.enableEmission = false;
            ps.loop = false;
        }

        StartCoroutine(_WaitForSecondsThenDestroy(lifetime));

        FMODPlayEnvironmentSound soundScript = GetComponent<FMODPlayEnvironmentSound>();
        if (soundScript != null)
        {
            soundScript.StopSound();
        }
    }

	void Start () {
        ParticleSystems = transform.GetComponentsInChildren<ParticleSystem>();
        if (Lifetime > 0)
        {

			StartTime = Time.time;
            StartCoroutine(_WaitForSecondsThenDestroy(Lifetime));
            if (EmitterLifetimePct < 1.0f)
            {
                foreach (ParticleSystem ps in transform.GetComponentsInChildren<ParticleSystem>())
                {
                    // Stopping at Lifetime minus particle lifetime lets the last particles expire
                    // before destruction. Example: Lifetime 4, startLifetime 1, pct 0.5 gives
                    // min(3, 2) = 2 seconds.
                    var actionTime = Mathf.Min(Lifetime - ps.startLifetime, Lifetime*EmitterLifetimePct);
                    StartCoroutine(_WaitForSecondsThenStopEmitter(actionTime, ps));
                }
            }

            foreach (FadeInOutShaderColor fio in transform.GetComponentsInChildren<FadeInOutShaderColor>())
            {
                if (fio.FadeOutSpeed != 0.0f)
                {
                    // Example: FadeIn 1, FadeOut 1, Lifetime 5 gives a delay of 3, so the fade-out
                    // ends at 5. If the fades don't fit, Lifetime is split into equal halves.
                    if (fio.FadeInSpeed+fio.FadeOutSpeed < Lifetime)
                        fio.FadeOutDelay = Lifetime - (fio.FadeInSpeed + fio.FadeOutSpeed);

                    else
                    {

                        fio.FadeInSpeed = Lifetime/2;
                        fio.FadeOutSpeed = Lifetime/2;
                        fio.FadeOutDelay = 0;
                    }
                }
            }

            foreach (LineRendererFadeInOut lrfio in transform.GetComponentsInChildren<LineRendererFadeInOut>())
            {
                if (lrfio.FadeOutSpeed != 0.0f)
                {
                    if (lrfio.FadeInSpeed + lrfio.FadeOutSpeed < Lifetime)
                        lrfio.FadeOutDelay = Lifetime - (lrfio.FadeInSpeed + lrfio.FadeOutSpeed);
                    else
                    {
                        lrfio.FadeInSpeed = Lifetime/2;
                        lrfio.FadeOutSpeed = Lifetime/2;
                        lrfio.FadeOutDelay = 0;
                    }
                    // Re-initialises the renderer so it picks up the changed timings.
                    lrfio.Init();
                }
            }

            RFX4_ShaderFloatCurve[] shaderFloatCurves = GetComponentsInChildren<RFX4_ShaderFloatCurve>();
            for (int i = 0; i < shaderFloatCurves.Length; i++)
            {
                shaderFloatCurves[i].GraphTimeMultiplier = Lifetime;
            }
            RFX4_ShaderColorGradient[] shaderGradients = GetComponentsInChildren<RFX4_ShaderColorGradient>();
            for (int i = 0; i < shaderGradients.Length; i++)
            {
                shaderGradients[i].TimeMultiplier = Lifetime;
            }

        }
	}
	void Update () {
        if (ParticleSystems != null && ParticleSystems.Length > 0)
		{
			// One living system keeps the object alive, and an empty array never reaches this
			// check.
			bool allDead = true;
			for (int i = 0; i < ParticleSystems.Length; i ++)
			{
				if (ParticleSystems[i].IsAlive())
				{
					allDead = false;
				}
			}
			if (allDead)
			{
				GameObject.Destroy(gameObject);
			}
		}
	}

    private IEnumerator _WaitForSecondsThenDestroy(float time)
	{
		yield return new WaitForSeconds(time);
		GameObject.Destroy(gameObject);
	}

    private IEnumerator _WaitForSecondsThenStopEmitter(float time, ParticleSystem particleSystem)
    {
        yield return new WaitForSeconds(time);
        particleSystem.enableEmission = false;
    }

    void OnEnable()
    {
        if (!HasBeenSetActive)
        {
            HasBeenSetActive = true;
            return;
        }
        else
        {
            // Unity stops coroutines when a GameObject is deactivated, so the timed destroy is
            // lost. If the end time has already passed, destruction is restarted with no delay.
            if (Lifetime > 0 && Time.time > EndTime)
            {
            StopAllCoroutines();
            KillEffect((0.0f));
            }
        }
    }
}
