/*
 * Adds a debug "Test" menu with two buttons. One runs a loop that samples ZMath.PlayRandom_0_1 at
 * chances from 0 to 1 in steps of 0.1, with 1000 trials per step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JalriNor;
using JalriNor.Global.Dhud;

internal class ZGDfiDhudModuleTest : ZDhudModule
{
	public ZGDfiImpactState impactToTest1;

	public ZGDfiImpactState impactToTest2;

	protected override void DoSetup()
	{
		menuBuilder.AddButton("Test/Test Random", null, new Action<object>(TestRandom));
		menuBuilder.AddButton("Test/Check is jailbreak", null, delegate
		{
		});
	}

	private IEnumerator CoTest()
	{
		yield return null;
	}

	private void TestRandom(object context)
	{
		// The 1.05 bound lets the pass near 1.0 run even when repeated 0.1 additions land slightly
		// above 1. The clamp then pulls that chance back to exactly 1.
		for (float chance = 0f; chance <= 1.05f; chance += 0.1f)
		{
			chance = Mathf.Clamp(chance, 0f, 1f);
			int trials = 1000;
			int hits = 0;
			for (int i = 0; i < trials; i++)
			{
				if (ZMath.PlayRandom_0_1(chance))
				{
					hits++;
				}
			}
		}
	}
}
