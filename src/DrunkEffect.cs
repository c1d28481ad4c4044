/*
 * Blurs the camera view while this component exists: Start adds blur and motion blur to the
 * camera, UpdateStrength needs Start to have run first, and OnDestroy removes both.
 */
using Magica;

public class DrunkEffect : ScreenEffect
{
    private BlurEffect blurEffect;

    private MotionBlur motionBlur;

    private void Start()
    {
        UnityEngine.Debug.Log("Firing");
        // An object named "Main Camera" must exist when Start runs, or the next line throws.
        UnityEngine.GameObject gameObject = UnityEngine.GameObject.Find("Main Camera");
        UnityEngine.Debug.Log("Camera is " + gameObject.name);
        blurEffect = gameObject.AddComponent<BlurEffect>();
        blurEffect.blurShader = UnityEngine.Shader.Find("Hidden/BlurAndFlares");
        blurEffect.iterations = 1;
        blurEffect.enabled = true;
        motionBlur = gameObject.AddComponent<MotionBlur>();
        motionBlur.shader = UnityEngine.Shader.Find("Hidden/MotionBlur");
        motionBlur.blurAmount = 0.5f;
        motionBlur.enabled = true;
    }

    private void OnDestroy()
    {
        UnityEngine.Debug.Log("Destroy");
        UnityEngine.Object.Destroy(blurEffect);
        UnityEngine.Object.Destroy(motionBlur);
    }

    private void UpdateStrength()
    {
        // Math.Round rounds halves to even, so a strength of 2.5 gives 2 iterations.
        blurEffect.iterations = (int)System.Math.Round(strength);
        blurEffect.blurSpread = 0.5f;
    }
}
