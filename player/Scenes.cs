// The host's part of the scenes: Unity loads them from scene files, which this project does not
// have, so each is built here in code with the inspector values that the scripts need.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

/// <summary>
/// Program assigns Build to Engine.BuildScene, so it runs on every Engine.LoadScene after the old
/// scene's objects are destroyed. That covers the first load and each load a script asks for
/// through SceneManager.LoadScene, which takes effect at the end of a frame.
/// </summary>
public static class Scenes
{
	/// <summary>The wheel scene's build index, after the tutorial (0) and the three levels.</summary>
	public const int Wheel = 4;

	const string PolygonShader = "Custom/Polygon";
	const string LoadMaskShader = "Custom/LoadMask";
	const string MotionShader = "Custom/MotionVectors";

	static readonly Color32 white = new Color32 (255, 255, 255, 255);
	static readonly Color32 grey = new Color32 (128, 128, 128, 255);
	static readonly Color32 red = new Color32 (230, 60, 60, 255);
	static readonly Color32 green = new Color32 (60, 200, 90, 255);
	static readonly Color32 blue = new Color32 (60, 120, 230, 255);
	static readonly Color32 dark = new Color32 (20, 20, 30, 255);

	/// <summary>
	/// Shader.Find in these stubs gives null for a name the host has not made known, so the three
	/// shader names are registered before the factory is created. Program disposes this factory
	/// once its frame loop ends.
	/// </summary>
	public static readonly MaterialFactory Materials = MakeMaterialFactory ();

	static MaterialFactory MakeMaterialFactory ()
	{
		Engine.MakeShaderKnown (PolygonShader);
		Engine.MakeShaderKnown (LoadMaskShader);
		Engine.MakeShaderKnown (MotionShader);
		return new MaterialFactory ();
	}

	/// <summary>Builds the scene of a build index: 0 the tutorial, 1 to 3 the levels, Wheel the wheel.</summary>
	public static void Build (int index)
	{
		// Objects made with Make stay out of the scene until the loop at the end, so every
		// inspector field below is set before their Awake runs. Adding a component to an object
		// already in the scene would call Awake at once.
		List<GameObject> objects = new List<GameObject> ();
		if (index == Wheel) {
			GameObject wheel = Make (objects, "Wheel");
			Add<Rigidbody> (wheel);
			ExampleWheelController controller = Add<ExampleWheelController> (wheel);
			controller.acceleration = 50f;
			controller.motionVectorRenderer = Add<MeshRenderer> (wheel);
			controller.motionVectorRenderer.sharedMaterial = Materials.Get (MotionShader);
		} else {
			Material polygon = Materials.Get (PolygonShader);
			// BlockPiece and Block are prefabs only: they never enter the scene, so they get no
			// Awake and serve as originals for Instantiate. A copy takes the public fields as they
			// are, so every Block copy refers to this same BlockPiece.
			GameObject piece = Engine.MakePrefab ("BlockPiece");
			Add<MeshFilter> (piece);
			Add<MeshRenderer> (piece).sharedMaterial = polygon;
			GameObject block = Engine.MakePrefab ("Block");
			Add<BlockController> (block).BlockPrefab = piece;

			GameObject gameObject = Make (objects, "GameController");
			Add<AudioSource> (gameObject);
			GameController game = Add<GameController> (gameObject);
			// Build index 0 is the tutorial, and the same index also adds the ArrowObject below.
			game.isTutorial = index == 0;
			game.Block = block;
			game.soundEffects = new AudioClip[] { new AudioClip ("clear") };

			GameObject board = Make (objects, "LevelBuilder");
			Add<AudioSource> (board);
			LevelBuilderController builder = Add<LevelBuilderController> (board);
			builder.pieceColours = new Color32[] { grey, red, green, blue };
			builder.backgroundColour = dark;
			builder.lineColour = white;
			builder.polygonMaterial = polygon;
			builder.numRings = 5;
			builder.numSectors = 12;
			builder.centreSize = 1f;
			builder.ringSize = 1f;
			builder.buildDelay = 0.5f;
			builder.buildDelay2 = 0.5f;
			builder.gapBetweenRings = 0.3f;
			builder.soundEffects = new AudioClip[] { new AudioClip ("ring"), new AudioClip ("board built") };

			LoadMaskController mask = Add<LoadMaskController> (Make (objects, "LoadMask"));
			mask.isOpening = true;
			mask.maskSize = 25f;
			mask.LoadMaskMaterial = Materials.Get (LoadMaskShader);

			foreach (string name in new string[] { "L1", "L2", "L3" }) {
				GameObject bar = Make (objects, name);
				Add<MeshRenderer> (bar).sharedMaterial = polygon;
				FadeBar fade = Add<FadeBar> (bar);
				fade.startColour = white;
				fade.endColour = dark;
			}
			Add<AudioSource> (Make (objects, "BasicBeat")).clip = new AudioClip ("beat");

			GameObject scoreBar = Make (objects, "ScoreBar");
			Add<MeshRenderer> (scoreBar).sharedMaterial = polygon;
			LoseBarController loseBar = Add<LoseBarController> (scoreBar);
			loseBar.goodColour = green;
			loseBar.badColour = red;

			GameObject camera = Make (objects, "Main Camera");
			Add<Camera> (camera).orthographicSize = 6.5f;
			Add<AudioSource> (camera);
			CameraZoomOut zoom = Add<CameraZoomOut> (camera);
			zoom.cameraDelay = 2f;
			zoom.cameraTarget = 10.5f;
			zoom.zoomOutModifier = 2f;
			zoom.zoomSound = new AudioClip ("zoom");

			if (index == 0)
				Add<ArrowController> (Make (objects, "ArrowObject")).ArrowMaterial = polygon;
		}
		// AddToScene calls Awake in list order, and Start and Update later run in the order
		// behaviours were added. As a result, GameController comes before LevelBuilderController
		// each frame.
		foreach (GameObject obj in objects)
			Engine.AddToScene (obj);
	}

	static GameObject Make (List<GameObject> objects, string name)
	{
		GameObject obj = Engine.MakePrefab (name);
		objects.Add (obj);
		return obj;
	}

	/// <summary>
	/// AddComponent returns the base type, so the cast hands the caller the concrete component to
	/// set fields on.
	/// </summary>
	static T Add<T> (GameObject obj) where T : Component
	{
		return (T)obj.AddComponent (typeof(T));
	}
}
