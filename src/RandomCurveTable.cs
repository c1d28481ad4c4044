using System;
using UnityEngine;

public class RandomCurveTable
{
	private readonly float[] randomValues = new float[10000];

	private readonly int seed;

	private void SetupRandomNumbers()
	{
		// Seeding the shared generator makes equal seeds produce identical tables.
		UnityEngine.Random.InitState(seed);
		int num = 0;
		while (num <= 9999)
		{
			randomValues[num] = UnityEngine.Random.Range(0f, 1f);
			num++;
		}
		// Reseeds from the clock so later Random calls elsewhere stop following the fixed seed.
		UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
	}

	public float RandomRange(int index, float min, float max)
	{
		int num = index;
		// Wraps large indices, e.g. 12345 becomes 2345.
		while (num > 9999)
		{
			num -= 10000;
		}
		// Maps the stored fraction linearly into min..max.
		return Mathf.Lerp(min, max, randomValues[num]);
	}

	public RandomCurveTable(int seed)
	{
		this.seed = seed;
		SetupRandomNumbers();
	}
}
