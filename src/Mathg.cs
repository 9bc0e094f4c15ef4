/*
 * Small integer and float helpers, some written as extension methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class Mathg
{
	public static int mod(int x, int m)
	{
		// C#'s % keeps the sign of x, so mod(-1, 4) gives -1 + 4 = 3; m must not be zero.
		int r = x % m;
		return r < 0 ? r + m : r;
	}
	public static int NumOrOne(this int num)
	{
		return num < 1 ? 1 : num;
	}
	public static int NumOrZero(this int num)
	{
		return num <= 0 ? 0 : num;
	}
	public static float NumOrZero(this float num)
	{
		return num <= 0f ? 0 : num;
	}
	public static int Max3(int v1, int v2, int v3)
	{
		int tmpMax = Math.Max(v1, v2);
		return Math.Max(tmpMax, v3);
	}
	public static int Max(params int[] values)
	{
		return values.Max();
	}

	public static IEnumerable<float> ListOfFloats(float maxNum, float step)
	{
		float result = 0;
		// Yields 0, step, 2 * step and so on up to maxNum inclusive, e.g. (1, 0.25) gives 0, 0.25,
		// 0.5, 0.75, 1. A negative maxNum yields nothing, and a zero step with maxNum of at least
		// 0 never ends.
		for (int i = 0; i * step <= maxNum; i++)
		{
			result = i * step;
			yield return result;
		}
	}
	public static IEnumerable<int> ListOfInts(int maxNum, int step)
	{
		int result = 0;
		for (int i = 0; i * step <= maxNum; i++)
		{
			result = i * step;
			yield return result;
		}
	}
	public static int PlusMinus(this int num, int ammount, System.Random rngesus)
	{
		// Adds or subtracts ammount with equal chance.
		return rngesus.NextDouble() < 0.5 ? num + ammount : num - ammount;
	}

}
