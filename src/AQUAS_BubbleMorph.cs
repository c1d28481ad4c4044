using UnityEngine;

/// <summary>
/// Cycles blend shapes 0 and 1 in four quarter-phases over a full cycle of twice tTarget seconds.
/// </summary>
public class AQUAS_BubbleMorph : MonoBehaviour
{
    private float cycleTime;

    private float elapsedTime;

    [Space(5f)]
    [Header("Duration of a full morphing cycle")]
    public float tTarget;

    private SkinnedMeshRenderer skinnedMeshRenderer;

    private void Update()
    {
        this.cycleTime += Time.deltaTime;
        this.elapsedTime += Time.deltaTime;
        // First quarter: weight 0 rises 0 to 50 while weight 1 falls 50 to 0. With tTarget 2 and
        // cycleTime 0.5, both read 25.
        if (this.cycleTime < this.tTarget / 2f)
        {
            this.skinnedMeshRenderer.SetBlendShapeWeight(0, Mathf.Lerp(0f, 50f, this.cycleTime / (this.tTarget / 2f)));
            this.skinnedMeshRenderer.SetBlendShapeWeight(1, Mathf.Lerp(50f, 0f, this.cycleTime / (this.tTarget / 2f)));
            return;
        }
        if (this.cycleTime >= this.tTarget / 2f && this.cycleTime < this.tTarget)
        {
            this.skinnedMeshRenderer.SetBlendShapeWeight(0, Mathf.Lerp(50f, 100f, (this.cycleTime - this.tTarget / 2f) / (this.tTarget / 2f)));
            this.skinnedMeshRenderer.SetBlendShapeWeight(1, Mathf.Lerp(0f, 50f, (this.cycleTime - this.tTarget / 2f) / (this.tTarget / 2f)));
            return;
        }
        if (this.cycleTime >= this.tTarget && this.cycleTime < this.tTarget * 1.5f)
        {
            this.skinnedMeshRenderer.SetBlendShapeWeight(0, Mathf.Lerp(100f, 50f, (this.cycleTime - this.tTarget) / (this.tTarget / 2f)));
            this.skinnedMeshRenderer.SetBlendShapeWeight(1, Mathf.Lerp(50f, 100f, (this.cycleTime - this.tTarget) / (this.tTarget / 2f)));
            return;
        }
        if (this.cycleTime >= this.tTarget * 1.5f && this.cycleTime < this.tTarget * 2f)
        {
            this.skinnedMeshRenderer.SetBlendShapeWeight(0, Mathf.Lerp(50f, 0f, (this.cycleTime - this.tTarget * 1.5f) / (this.tTarget / 2f)));
            this.skinnedMeshRenderer.SetBlendShapeWeight(1, Mathf.Lerp(100f, 50f, (this.cycleTime - this.tTarget * 1.5f) / (this.tTarget / 2f)));
            return;
        }
        // Past twice tTarget the cycle restarts. Any overshoot is dropped, so the next frame
        // starts near zero.
        this.cycleTime = 0f;
    }

    private void Start()
    {
        // Start runs before the first Update, so the renderer is assigned before any weights are
        // set.
        this.skinnedMeshRenderer = base.GetComponent<SkinnedMeshRenderer>();
    }
}
