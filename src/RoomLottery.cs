/*
 * Draws a weighted random index from integer weights.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoomLottery
{
	private List<int> zones;

	public RoomLottery ()
	{
		this.zones = new List<int>();
	}

	public int Execute (params int[] seeds)
	{
		this.zones.Clear();

		int max = 0;
		for (int i = 0; i < seeds.Length; i ++)
		{
			max += seeds[i];
			this.zones.Add(max);
		}

		if (max <= 0) return 0;

		int rnd = UnityEngine.Random.Range(0, max);

		int result = 0;
		for (int i = 0; i < this.zones.Count; i ++)
		{
			// Counts the cumulative bounds at or below the roll. For weights 3,5,2, a roll of 4
			// returns 1. With no positive total, it returns 0.
			if (this.zones[i] <= rnd) result ++;
		}

		return result;
	}
}
