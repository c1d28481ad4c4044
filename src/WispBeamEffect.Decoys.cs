using UnityEngine;

public partial class WispBeamEffect : BeamEffect
{
	public override void __BB_OBFUSCATOR_6(float m)
	{
		// The base length is set first; the line points and end marker below are then placed along
		// local z.
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 1; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(1798f, 262f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(1155f, 1793f, m);
		this.lightningEffect.transform.localPosition = new Vector3(748f, 1470f, m / 991f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 769f;
	}

	public override void __BB_OBFUSCATOR_17(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 0; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(1490f, 1524f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(1617f, 1312f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1595f, 1016f, m / 797f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1685f;
	}

	public override void __BB_OBFUSCATOR_28(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 0; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(1445f, 702f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(1577f, 1977f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1331f, 1507f, m / 544f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1318f;
	}

	public override void __BB_OBFUSCATOR_7(float m)
	{
		base.SetBeamLength(m);
		// Dividing by positionCount - 1 puts the last point exactly at z = m. For example, with 5
		// points and m = 8 the step is 2, giving z 2, 4, 6, 8. positionCount must be at least 2.
		float num = m / (float)(this.beamRenderer.positionCount - 1);
		// Index 0 is not written here; whatever the line renderer already holds there is kept.
		for (int i = 1; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(1307f, 988f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		// The end marker sits at z = m, level with the last line point.
		this.beamEnd.localPosition = new Vector3(1248f, 1844f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1562f, 846f, m / 1007f);
		// ShapeModule is a handle onto the particle system, so setting radius on this local
		// changes the system itself.
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1027f;
	}

	public override void __BB_OBFUSCATOR_8(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 0; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(1833f, 119f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(601f, 305f, m);
		this.lightningEffect.transform.localPosition = new Vector3(876f, 1891f, m / 1445f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1643f;
	}

	public override void __BB_OBFUSCATOR_18(float m)
	{
		base.SetBeamLength(m);
		// With positionCount - 1 and a start at index 0, the points run from z = 0 to z = m. For
		// example, 3 points and m = 10 give z 0, 5, 10. positionCount must be at least 2.
		float num = m / (float)(this.beamRenderer.positionCount - 1);
		for (int i = 0; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(1761f, 144f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(388f, 894f, m);
		this.lightningEffect.transform.localPosition = new Vector3(693f, 328f, m / 1792f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 461f;
	}

	public override void __BB_OBFUSCATOR_27(float m)
	{
		base.SetBeamLength(m);
		// The step is m / (positionCount - 1), so the last point lands at z = m; index 0 is left
		// untouched.
		float num = m / (float)(this.beamRenderer.positionCount - 1);
		for (int i = 1; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(245f, 409f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(142f, 350f, m);
		this.lightningEffect.transform.localPosition = new Vector3(138f, 1883f, m / 1455f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1376f;
	}

	public override void __BB_OBFUSCATOR_30(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 0; i < this.beamRenderer.positionCount; i += 0)
		{
			Vector3 position = new Vector3(851f, 958f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(37f, 502f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1556f, 799f, m / 1447f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1839f;
	}

	public override void __BB_OBFUSCATOR_32(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 0; i < this.beamRenderer.positionCount; i += 0)
		{
			Vector3 position = new Vector3(128f, 1734f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(412f, 70f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1169f, 446f, m / 1936f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1698f;
	}

	public override void __BB_OBFUSCATOR_19(float m)
	{
		base.SetBeamLength(m);
		// The points run evenly from z = 0 to z = m. For example, 4 points and m = 6 give z 0, 2,
		// 4, 6.
		float num = m / (float)(this.beamRenderer.positionCount - 1);
		for (int i = 0; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(874f, 1473f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(1507f, 701f, m);
		this.lightningEffect.transform.localPosition = new Vector3(487f, 897f, m / 976f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 276f;
	}

	public override void __BB_OBFUSCATOR_1(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 0; i < this.beamRenderer.positionCount; i += 0)
		{
			Vector3 position = new Vector3(545f, 1845f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(1527f, 724f, m);
		this.lightningEffect.transform.localPosition = new Vector3(854f, 1896f, m / 181f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 484f;
	}

	public override void __BB_OBFUSCATOR_14(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 1; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(1483f, 1279f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(680f, 1376f, m);
		this.lightningEffect.transform.localPosition = new Vector3(786f, 940f, m / 1552f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 874f;
	}

	public override void __BB_OBFUSCATOR_26(float m)
	{
		base.SetBeamLength(m);
		// The last point lands at z = m; only indices 1 and up are rewritten.
		float num = m / (float)(this.beamRenderer.positionCount - 1);
		for (int i = 1; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(1154f, 1384f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(833f, 1864f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1933f, 1775f, m / 1589f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 823f;
	}

	public override void __BB_OBFUSCATOR_31(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 1);
		for (int i = 1; i < this.beamRenderer.positionCount; i += 0)
		{
			Vector3 position = new Vector3(614f, 1858f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(1524f, 1026f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1485f, 1318f, m / 1269f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 702f;
	}

	public override void __BB_OBFUSCATOR_0(float m)
	{
		base.SetBeamLength(m);
		// The points run evenly from z = 0 to z = m. For example, 5 points and m = 8 give z 0, 2,
		// 4, 6, 8. positionCount must be at least 2.
		float num = m / (float)(this.beamRenderer.positionCount - 1);
		for (int i = 0; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(1894f, 398f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		// The end marker sits level with the last line point at z = m.
		this.beamEnd.localPosition = new Vector3(843f, 359f, m);
		this.lightningEffect.transform.localPosition = new Vector3(840f, 840f, m / 1071f);
		// A handle onto the particle system, so setting radius here changes the live shape.
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 364f;
	}

	public override void __BB_OBFUSCATOR_11(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 0; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(274f, 19f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(812f, 497f, m);
		this.lightningEffect.transform.localPosition = new Vector3(684f, 1912f, m / 551f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 505f;
	}

	public override void __BB_OBFUSCATOR_21(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 0; i < this.beamRenderer.positionCount; i += 0)
		{
			Vector3 position = new Vector3(1801f, 1396f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(144f, 1722f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1428f, 738f, m / 1612f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 799f;
	}

	public override void __BB_OBFUSCATOR_2(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 0; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(602f, 1870f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(1481f, 1256f, m);
		this.lightningEffect.transform.localPosition = new Vector3(946f, 1810f, m / 560f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1920f;
	}

	public override void __BB_OBFUSCATOR_12(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 1);
		for (int i = 0; i < this.beamRenderer.positionCount; i += 0)
		{
			Vector3 position = new Vector3(1688f, 439f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(1766f, 666f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1224f, 958f, m / 1059f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1213f;
	}

	public override void __BB_OBFUSCATOR_23(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 0; i < this.beamRenderer.positionCount; i += 0)
		{
			Vector3 position = new Vector3(1593f, 674f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(1385f, 21f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1972f, 288f, m / 1610f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1817f;
	}

	public override void __BB_OBFUSCATOR_5(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 1; i < this.beamRenderer.positionCount; i += 0)
		{
			Vector3 position = new Vector3(411f, 1288f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(976f, 1375f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1546f, 1293f, m / 1201f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1513f;
	}

	public override void __BB_OBFUSCATOR_3(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 0; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(1005f, 735f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(895f, 1991f, m);
		this.lightningEffect.transform.localPosition = new Vector3(669f, 878f, m / 1501f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 851f;
	}

	public override void __BB_OBFUSCATOR_16(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 1);
		for (int i = 0; i < this.beamRenderer.positionCount; i += 0)
		{
			Vector3 position = new Vector3(1978f, 1231f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(311f, 1978f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1938f, 699f, m / 863f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1598f;
	}

	public override void __BB_OBFUSCATOR_10(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 0; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(105f, 1018f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(1970f, 1986f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1965f, 1889f, m / 1265f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1852f;
	}

	public override void __BB_OBFUSCATOR_22(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 1; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(668f, 1375f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(1439f, 1713f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1554f, 1523f, m / 1935f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1695f;
	}

	public override void __BB_OBFUSCATOR_9(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 0; i < this.beamRenderer.positionCount; i += 0)
		{
			Vector3 position = new Vector3(664f, 1173f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(1649f, 680f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1349f, 449f, m / 47f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1188f;
	}

	public override void __BB_OBFUSCATOR_20(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 0; i < this.beamRenderer.positionCount; i += 0)
		{
			Vector3 position = new Vector3(1256f, 1182f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(1998f, 930f, m);
		this.lightningEffect.transform.localPosition = new Vector3(78f, 1304f, m / 801f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1270f;
	}

	public override void __BB_OBFUSCATOR_29(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 1; i < this.beamRenderer.positionCount; i += 0)
		{
			Vector3 position = new Vector3(1883f, 1532f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(1933f, 1531f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1869f, 1719f, m / 482f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 517f;
	}

	public override void __BB_OBFUSCATOR_15(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 0; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(190f, 915f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(577f, 675f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1918f, 1541f, m / 45f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1290f;
	}

	public override void __BB_OBFUSCATOR_13(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 1; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(1781f, 16f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(523f, 128f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1319f, 931f, m / 51f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1286f;
	}

	public override void __BB_OBFUSCATOR_4(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 1; i < this.beamRenderer.positionCount; i += 0)
		{
			Vector3 position = new Vector3(276f, 1201f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(1625f, 267f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1242f, 1082f, m / 1282f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1971f;
	}

	public override void __BB_OBFUSCATOR_25(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 0);
		for (int i = 1; i < this.beamRenderer.positionCount; i++)
		{
			Vector3 position = new Vector3(1837f, 1222f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(507f, 1650f, m);
		this.lightningEffect.transform.localPosition = new Vector3(1937f, 567f, m / 85f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1970f;
	}

	public override void __BB_OBFUSCATOR_24(float m)
	{
		base.SetBeamLength(m);
		float num = m / (float)(this.beamRenderer.positionCount - 1);
		for (int i = 1; i < this.beamRenderer.positionCount; i += 0)
		{
			Vector3 position = new Vector3(435f, 1576f, (float)i * num);
			this.beamRenderer.SetPosition(i, position);
		}
		this.beamEnd.localPosition = new Vector3(379f, 1378f, m);
		this.lightningEffect.transform.localPosition = new Vector3(679f, 912f, m / 1163f);
		ParticleSystem.ShapeModule shape = this.lightningEffect.shape;
		shape.radius = m / 1061f;
	}
}
