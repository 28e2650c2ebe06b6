/*
 * Drives a level on a musical clock. checkTiming turns frame time into beat, bar and pattern
 * flags; each beat drops every block in droppingBlocks one ring, and each bar starts the blocks
 * waiting in blocksToDrop and spawns the next set. Between beats, player input slides blocks
 * sideways. StartBlocks begins either the normal game or the tutorial coroutine, and blocks call
 * back through BlocksDestroyed, BlockHitTarget and LevelComplete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
	public float BPM = 100f;
	public int beatsPerBar = 4;
	public int barsPerPattern = 3;
	public bool isTutorial = false;
	public GameObject Block;
	public AudioClip[] soundEffects;

	private float beatTime;
	private float barTime;
	private float patternTime;

	//The amount of time it has been since we last had a beat or bar or pattern triggered - (should be slightly over, so consider that).
	private float timeSinceLastBeat;
	private float timeSinceLastBar;
	private float timeSinceLastPattern;

	private bool beatThisFrame = false;
	private bool barThisFrame = false;
	private bool patternThisFrame = false;
	private bool gameStarted = false;
	private List<BlockController> blocksToDrop = new List<BlockController> ();
	private List<BlockController> droppingBlocks = new List<BlockController> ();
	private bool spawnNewBlock = false;
	private float timeBetweenMoves = 0.2f;
	private float timeSinceLastMove = 0f;
	private int targetBlock = 1;
	private AudioSource audioSource;
	private bool levelCompleteTriggered = false;

	// Use this for initialization
	void Start ()
	{
		Cursor.visible = false;
		audioSource = GetComponent<AudioSource> ();
		GlobalVariables.SCORE = 100;
		// The static grid, falling set and score outlive a scene load, so each level resets them
		// here.
		GlobalVariables.CREATE_NEW_ARRAYS ();
		blocksToDrop.Clear ();
		droppingBlocks.Clear ();
		gameStarted = false;
		spawnNewBlock = false;
		this.timeSinceLastBeat = 0;
		this.timeSinceLastBar = 0;
		this.timeSinceLastPattern = 0;
		// At the default 100 BPM a beat lasts 0.6 s, a bar of 4 beats 2.4 s and a pattern of 3
		// bars 7.2 s.
		beatTime = 60f / BPM;
		barTime = beatsPerBar * beatTime;
		patternTime = barsPerPattern * barTime;

		StartCoroutine (triggerBarFade (barTime));
	}

	IEnumerator triggerBarFade (float time)
	{
		float timer = 0;
		while (timer < time) {
			yield return null;
			timer += Time.deltaTime;
		}
		// One bar in, indicator objects fade over one beat depending on build index: scene 0 fades
		// L3, L2 and L1, scene 1 fades L3 and L2, and scene 2 fades only L3.
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().buildIndex < 3)
			GameObject.Find ("L3").GetComponent<FadeBar> ().fadeBar (beatTime);
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().buildIndex < 2)
			GameObject.Find ("L2").GetComponent<FadeBar> ().fadeBar (beatTime);
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().buildIndex < 1)
			GameObject.Find ("L1").GetComponent<FadeBar> ().fadeBar (beatTime);
	}

	// Update is called once per frame
	void Update ()
	{
		if (gameStarted) {
			Debug.Log ("droppingBlocks: " + droppingBlocks.Count + " | blocksToDrop: " + blocksToDrop.Count);

			// Play stops from the next frame on. CloseMask receives the current build index here,
			// whereas LevelComplete passes the next one.
			if (GlobalVariables.SCORE <= 0) {
				gameStarted = false;
				GameObject.Find ("LoadMask").GetComponent<LoadMaskController> ().CloseMask (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().buildIndex);
			}
			checkTiming ();


			//Tutorial logic
			if (isTutorial) {
				if (beatThisFrame) {
					dropAllBlocksOneRing ();
				}
				// In the tutorial, a new target block appears on the first bar after the previous
				// one reached its side.
				if (barThisFrame && spawnNewBlock) {
					spawnNewBlock = false;
					createNewTutorialBlock ();
				}
				//move the target blocks:
				if (timeSinceLastMove > timeBetweenMoves) {
					if (Input.GetButton ("Left")) {
						moveBlocksLeft ();
						timeSinceLastMove = 0f;
					} else if (Input.GetButton ("Right")) {
						moveBlocksRight ();
						timeSinceLastMove = 0f;
					}
				}
			}
			//Non Tutorial logic
			else {
				// Each block joins the falling set in Start and leaves it when it lands. Blocks
				// waiting at the top therefore count too, so a new set spawns only after all of
				// them have landed.
				if (!spawnNewBlock && !GlobalVariables.ANY_BLOCKS_DROPPING ())
					spawnNewBlock = true;
				//if round start
				if (barThisFrame) {
					//Actually start the dropping of the next blocks:
					if (blocksToDrop.Count > 0) {
						// Blocks spawned on one bar wait at the top ring and start falling only on
						// the next bar; until then input can still move them.
						foreach (BlockController block in blocksToDrop) {
							droppingBlocks.Add (block);
							block.startDrop (this);
						}

						blocksToDrop.Clear ();
					}
					//create ou new blocks if it needs to.
					if (spawnNewBlock) {
						if (blocksToDrop.Count == 0)
							CreateNewBlocks ();

						spawnNewBlock = false;
					}
				}

				//if round
				if (beatThisFrame) {
					//drop all blocks that are dropping.
					dropAllBlocksOneRing ();
				} else {
					//move the dropping blocks
					if (Input.GetButtonDown ("Left") || Input.GetButtonDown ("Right") || timeSinceLastMove > timeBetweenMoves) {
						if (Input.GetButton ("Left")) {
							moveBlocksLeft ();
							timeSinceLastMove = 0f;
						} else if (Input.GetButton ("Right")) {
							moveBlocksRight ();
							timeSinceLastMove = 0f;
						}
					}
				}
			}

			timeSinceLastMove += Time.deltaTime;
		}
	}

	public void LevelComplete ()
	{
		// Stops this controller's coroutines, such as the tutorial spawns or DelayLevelLoad. The
		// flag lets only the first caller act: scenes 0 to 2 pass the next build index to
		// CloseMask, and later scenes quit.
		StopAllCoroutines ();
		if (!levelCompleteTriggered) {
			levelCompleteTriggered = true;
			if (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().buildIndex < 3)
				GameObject.Find ("LoadMask").GetComponent<LoadMaskController> ().CloseMask (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().buildIndex + 1);
			else
				Application.Quit ();
		}
	}

	public void BlocksDestroyed ()
	{
		audioSource.PlayOneShot (soundEffects [0]);
	}

	private void moveBlocksLeft ()
	{
		// Moves are all or nothing: one dropping block with an occupied cell to its left cancels
		// the move for every dropping block. Waiting blocks are not in the grid yet and move
		// regardless.
		bool couldMove = true;

		foreach (BlockController block in droppingBlocks) {
			couldMove &= block.canMoveLeft ();
		}

		if (couldMove) {
			foreach (BlockController block in droppingBlocks) {
				block.moveLeft ();
			}
		}

		foreach (BlockController block in blocksToDrop) {
			block.moveLeft ();
		}
	}

	private void moveBlocksRight ()
	{
		bool couldMove = true;

		foreach (BlockController block in droppingBlocks) {
			couldMove &= block.canMoveRight ();
		}

		if (couldMove) {
			foreach (BlockController block in droppingBlocks) {
				block.moveRight ();
			}
		}

		foreach (BlockController block in blocksToDrop) {
			block.moveRight ();
		}
	}

	private void checkTiming ()
	{
		beatThisFrame = false;
		barThisFrame = false;
		patternThisFrame = false;

		this.timeSinceLastBeat += Time.deltaTime;
		this.timeSinceLastBar += Time.deltaTime;
		this.timeSinceLastPattern += Time.deltaTime;

		if (timeSinceLastBeat >= beatTime) {
			// Subtracting the period keeps the overshoot, so timing does not drift: at 0.61 s a
			// 0.6 s beat fires and 0.01 s carries over. A frame longer than a period still raises
			// the flag only once.
			timeSinceLastBeat -= beatTime;
			beatThisFrame = true;
		}

		if (timeSinceLastBar >= barTime) {
			timeSinceLastBar -= barTime;
			barThisFrame = true;
		}

		if (timeSinceLastPattern >= patternTime) {
			timeSinceLastPattern -= patternTime;
			patternThisFrame = true;
		}
	}

	private void dropAllBlocksOneRing ()
	{
		// Destroyed blocks leave the list. Landed blocks stay, so they fall again when the cells
		// below them are cleared.
		droppingBlocks.RemoveAll (block => block == null);
		foreach (BlockController block in droppingBlocks) {
			block.dropBlockOneRing ();
		}
	}

	public void StartBlocks ()
	{
		if (!isTutorial) {
			StartNormalGame ();
		} else {
			StartCoroutine (CreateBlocks ());
		}

	}

	private void StartNormalGame ()
	{
		GameObject.Find ("BasicBeat").GetComponent<AudioSource> ().Play ();

		gameStarted = true;

		spawnNewBlock = true;
	}

	//Trigger each bar after the main bar starts
	private void CreateNewBlocks ()
	{
		//Decide what blocks to create
		float randomPercent = UnityEngine.Random.Range (0f, 1f);
		// In 20% of cases this spawns three blocks two sides apart, in 10% one block, and
		// otherwise two adjacent blocks. Integer Random.Range excludes its upper bound, so sides
		// run 0 to NUM_SIDES - 1 and colours 1 to 3.
		if (randomPercent > 0.8f) {
			//Create 3 blocks, one on this side, one on the 3rd, one on the 5th (all staggered)
			int pos1 = UnityEngine.Random.Range (0, GlobalVariables.NUM_SIDES);
			int pos2 = pos1 + 2;
			int pos3 = pos2 + 2;
			// pos3 is computed before pos2 wraps. With pos1 = 10 on 12 sides, pos2 = 12 wraps to 0
			// and pos3 = 14 wraps to 2.
			if (pos2 >= GlobalVariables.NUM_SIDES)
				pos2 -= GlobalVariables.NUM_SIDES;
			if (pos3 >= GlobalVariables.NUM_SIDES)
				pos3 -= GlobalVariables.NUM_SIDES;
			CreateSingleBlock (pos1, UnityEngine.Random.Range (1, 4), false);
			CreateSingleBlock (pos2, UnityEngine.Random.Range (1, 4), false);
			CreateSingleBlock (pos3, UnityEngine.Random.Range (1, 4), false);
		} else if (randomPercent < 0.1) {
			//Create 1 block.
			int pos1 = UnityEngine.Random.Range (0, GlobalVariables.NUM_SIDES);
			CreateSingleBlock (pos1, UnityEngine.Random.Range (1, 4), false);
		} else {
			//Create 2 blocks, one on this side, and one on the following side.
			int pos1 = UnityEngine.Random.Range (0, GlobalVariables.NUM_SIDES);
			int pos2 = pos1 + 1;
			if (pos2 >= GlobalVariables.NUM_SIDES)
				pos2 -= GlobalVariables.NUM_SIDES;
			CreateSingleBlock (pos1, UnityEngine.Random.Range (1, 4), false);
			CreateSingleBlock (pos2, UnityEngine.Random.Range (1, 4), false);
		}
	}

	IEnumerator CreateBlocks ()
	{
		float delay = 1f;
		float delayBetweenWaves = 3f / 2;
		float timer = 0;
		gameStarted = true;

		GameObject.Find ("BasicBeat").GetComponent<AudioSource> ().Play ();


		while (timer < delay) {
			timer += Time.deltaTime;
			yield return null;
		}
		// Spawns five waves, 1.5 s apart, of locked colour-0 filler blocks at the top ring. They
		// go straight into droppingBlocks, so beats drop them while input cannot move them.
		for (int numBlocks = 0; numBlocks < 5; numBlocks++) {
			for (int x = 0; x < GlobalVariables.NUM_SIDES; x++) {
				// Side 0 gets only the first NUM_RINGS - 6 waves: two on a board of 5 rings (8 in
				// NUM_RINGS), which leaves its rings 2 to 4 for the three targets.
				if (x == 0 && numBlocks > GlobalVariables.NUM_RINGS - 7)
					continue;
				GameObject blockObj = Instantiate (Block);
				BlockController blockControl = blockObj.GetComponent<BlockController> ();
				blockControl.createIndividualBlock (x, GlobalVariables.NUM_RINGS - 1, 0, true, true);
				droppingBlocks.Add (blockControl);
			}
			timer = 0;
			while (timer < delayBetweenWaves) {
				timer += Time.deltaTime;
				yield return null;
			}
		}
		timer = 0;
		while (timer < delay) {
			timer += Time.deltaTime;
			yield return null;
		}
		// After one more second comes the first target: colour 1 on side 3, to be steered to side
		// 0.
		CreateSingleBlock (3, 1, false, false, 0);
	}

	public void BlockHitTarget (BlockController toDrop)
	{
		// The target falls from the next beat on. After the third target the level ends two
		// seconds later; otherwise the next bar spawns another target.
		droppingBlocks.Add (toDrop);
		if (targetBlock == 3)
			StartCoroutine (DelayLevelLoad ());
		else
			spawnNewBlock = true;
	}

	private void createNewTutorialBlock ()
	{
		// Target colours run 1, 2, 3, and the arrow is retinted to match each one.
		targetBlock++;
		CreateSingleBlock (3, targetBlock, false, false, 0);
		GameObject.Find ("ArrowObject").GetComponent<ArrowController> ().pieceColour = targetBlock;
	}

	private void CreateSingleBlock (int position, int colour, bool fallImmediately, bool isMovementLocked = false, int targetSide = -99)
	{
		GameObject blockObj = Instantiate (Block);
		BlockController blockControl = blockObj.GetComponent<BlockController> ();
		blockControl.createIndividualBlock (position, GlobalVariables.NUM_RINGS - 1, colour, fallImmediately, isMovementLocked, targetSide);
		// New blocks wait in blocksToDrop and enter the grid only when they land.
		blocksToDrop.Add (blockControl);
	}

	IEnumerator DelayLevelLoad ()
	{
		float timer = 0;
		while (timer < 2f) {
			timer += Time.deltaTime;
			yield return null;
		}
		LevelComplete ();
	}

	void OnDrawGizmos ()
	{

	}
}
