/*
 * Tests three parts on their own, with the Engine test helpers as the backdrop: the mesh built by
 * RegularPolygonCreator, the per-shader material cache in MaterialFactory, and the static ring
 * grid and score in GlobalVariables. Each test sets up static state before it builds anything,
 * such as registering a shader or sizing the grid.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class PartsTests
{
	[Fact]
	public void RegularPolygonIsAFanClosingOnTheFirstRimVertex ()
	{
		// The shader is made known first so that Shader.Find can resolve it.
		Engine.MakeShaderKnown ("Test/Plain");
		Material material = new Material (Shader.Find ("Test/Plain"));
		RegularPolygonCreator hexagon = new RegularPolygonCreator ("Hexagon", 6, 2f, material, Color.black);
		Assert.Equal (7, hexagon.vertices.Length);
		// Six sides give 7 vertices (the centre plus 6 rim points) and 18 indices. Slicing from
		// index 15 takes the last triangle, 0, 6, 1, which closes the fan back on rim vertex 1.
		Assert.Equal (new int[] { 0, 6, 1 }, hexagon.triangles [15..]);
		Assert.Same (hexagon.vertices, hexagon.gameObject.GetComponent<MeshFilter> ().sharedMesh.vertices);

		// Standard error is captured to check that two sides are rejected with a message and leave
		// gameObject null.
		StringWriter errors = new StringWriter ();
		Console.SetError (errors);
		Assert.Null (new RegularPolygonCreator ("Line", 2, 2f, material, Color.black).gameObject);
		Assert.Contains ("numSides TO BE 3 OR GREATER", errors.ToString ());
	}

	[Fact]
	public void MaterialFactoryMakesOneMaterialPerShaderUntilDisposed ()
	{
		Engine.MakeShaderKnown ("Hidden/Post FX/Blur");
		MaterialFactory factory = new MaterialFactory ();
		Material blur = factory.Get ("Hidden/Post FX/Blur");
		Assert.Same (blur, factory.Get ("Hidden/Post FX/Blur"));
		Assert.Equal ("PostFX - Blur", blur.name);
		Assert.Throws<ArgumentException> (() => factory.Get ("Hidden/Unknown"));

		// After Dispose, the material counts as null only once a frame has run. Get then builds a
		// new material.
		factory.Dispose ();
		Engine.RunFrame (Play.DeltaTime);
		Assert.True (blur == null);
		Assert.NotSame (blur, factory.Get ("Hidden/Post FX/Blur"));
	}

	[Fact]
	public void TheGridWrapsSidesAndKeepsItsCells ()
	{
		GlobalVariables.NUM_SIDES = 12;
		GlobalVariables.NUM_RINGS = 8;
		GlobalVariables.CREATE_NEW_ARRAYS ();
		BlockController first = (BlockController)Engine.MakePrefab ("First").AddComponent (typeof(BlockController));
		BlockController second = (BlockController)Engine.MakePrefab ("Second").AddComponent (typeof(BlockController));

		// With 12 sides, side -1 wraps to 11. The second set keeps the first block in that cell.
		GlobalVariables.SET_BLOCK_AT (first, 11, 0);
		GlobalVariables.SET_BLOCK_AT (second, 11, 0);
		Assert.Same (first, GlobalVariables.GET_BLOCK_AT (-1, 0));
		Assert.True (GlobalVariables.IS_POS_FILLED (-1, 0));
		// Side 12 wraps to side 0, which is empty. Rings outside 0 to 7 count as filled but hold
		// no block.
		Assert.False (GlobalVariables.IS_POS_FILLED (12, 0));
		Assert.True (GlobalVariables.IS_POS_FILLED (0, -1));
		Assert.True (GlobalVariables.IS_POS_FILLED (0, 8));
		Assert.Null (GlobalVariables.GET_BLOCK_AT (0, -1));
		Assert.Null (GlobalVariables.GET_BLOCK_AT (0, 8));

		for (int side = 0; side < 12; side++)
			GlobalVariables.SET_BLOCK_AT (first, side, 0);
		// With all 12 sides of ring 0 filled, the check passes for 1 and fails for 2.
		Assert.True (GlobalVariables.CHECK_FOR_FULL_RINGS (1));
		Assert.False (GlobalVariables.CHECK_FOR_FULL_RINGS (2));

		// The score is clamped to the range 0 to 100: 95 + 10 gives 100, and 100 - 150 gives 0.
		GlobalVariables.SCORE = 95;
		GlobalVariables.ALTER_SCORE (10);
		Assert.Equal (100, GlobalVariables.SCORE);
		GlobalVariables.ALTER_SCORE (-150);
		Assert.Equal (0, GlobalVariables.SCORE);
	}
}
