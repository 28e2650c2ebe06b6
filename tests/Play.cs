using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and GlobalVariables are static state.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Drives the scenes that the start builds, at a fixed delta time, and keeps what they print.</summary>
static class Play
{
	public const float DeltaTime = 0.02f;
	public static StringWriter Output;

	public static void Scene (int index)
	{
		Output = new StringWriter ();
		Console.SetOut (Output);
		Engine.Quitting = false;
		Engine.BuildScene = Scenes.Build;
		Engine.LoadScene (index);
	}

	public static void Seconds (float seconds)
	{
		for (float time = 0; time < seconds; time += DeltaTime)
			Engine.RunFrame (DeltaTime);
	}

	/// <summary>Runs frames until the condition holds, failing after a minute of game time.</summary>
	public static void Until (Func<bool> condition)
	{
		for (int frame = 0; !condition (); frame++) {
			Assert.True (frame < 60 / DeltaTime, "timed out");
			Engine.RunFrame (DeltaTime);
		}
	}

	public static T Find<T> (string name) where T : Component
	{
		return GameObject.Find (name).GetComponent<T> ();
	}

	public static int Side (BlockController block)
	{
		return (int)Math.Round (block.getCurAngle () / Mathf.Deg2Rad * GlobalVariables.NUM_SIDES / 360 + 0.5f);
	}

	public static int Ring (BlockController block)
	{
		return (int)Math.Round ((block.getCurDist () - GlobalVariables.CENTRE_SIZE) / GlobalVariables.SEGMENT_WIDTH);
	}
}
