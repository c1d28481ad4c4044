using UnityEngine;
public partial class WispBeamEffect : BeamEffect
{
	[SerializeField]
	private LineRenderer beamRenderer;
	[SerializeField]
	private Transform beamEnd;
	[SerializeField]
	private ParticleSystem lightningEffect;

	public override void SetBeamLength(float m)
	{
		base.SetBeamLength(m);
		// Points are spread evenly over positionCount - 1 segments; e.g. length 10 with 5 points
		// gives spacing 2.5, placing points at z = 0, 2.5, 5, 7.5, 10.
		float num = m / (float)(this.beamRenderer.positionCount - 1);
		for (int i = 0; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(0f, 0f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(0f, 0f, m);
		// The lightning sits at the beam's midpoint, and its emitter radius of half the length
		// reaches both ends.
		this.lightningEffect.transform.localPosition = new Vector3(0f, 0f, m / 2f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 2f;
	}

}
