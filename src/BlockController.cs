/*
 * Represents one block on the circular board, addressed by side (curPos, wrapping round NUM_SIDES)
 * and ring (curRing, 0 innermost). GameController sets it up with createIndividualBlock, steers it
 * with the canMove/move pairs and calls dropBlockOneRing on every beat. The block is written into
 * GlobalVariables.BLOCK_ARRAY only when it lands. One frame after landing it flood-fills for
 * same-coloured neighbours and clears groups of three or more. It also removes a block left above
 * ring 4 and reports level completion once rings 0 to 4 are full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlockController : MonoBehaviour
{
	public GameObject BlockPrefab;

	private GameObject block;
	//Current position in the pie.
	private int curPos;
	private float timer;
	/// <summary>
	/// With 12 sides, angleStep is 30 degrees and angleAdjust is -15, so side 0 spans -15 to 15
	/// degrees, centred straight up.
	/// </summary>
	private float angleStep = 360f / GlobalVariables.NUM_SIDES;
	private float angleAdjust = -180f / GlobalVariables.NUM_SIDES;
	private int curRing = 11;
	private bool isFreeToMove = true;
	private bool isFalling = false;
	private bool isMovementLocked = false;
	private bool addedScore = false;
	private int colourNum = -1;
	private GameController gameController;
	private float inputTimer = 0f;
	/// <summary>
	/// The moves keep curPos within 0 to NUM_SIDES - 1, so the default -99 can never match and only
	/// blocks given a real target side report a hit.
	/// </summary>
	private int targetSide = -99;
	private float inputDelay = 0.1f;

	private BlockController[] surroundingBlocks = new BlockController[4];

	void Start ()
	{
		GlobalVariables.CURRENTLY_FALLING.Add (this);
	}

	public void startDrop (GameController gameController)
	{
		this.gameController = gameController;
		isFalling = true;
		isFreeToMove = true;
	}

	void Update ()
	{
		// A tutorial target block locks itself and hands itself to GameController on the frame the
		// player steers it onto targetSide. Locking stops this from firing twice.
		if (!isMovementLocked && curPos == targetSide) {
			isMovementLocked = true;
			isFalling = true;
			isFreeToMove = true;
			GameObject.Find ("GameController").GetComponent<GameController> ().BlockHitTarget (this);
		}
	}

	public bool canMoveLeft ()
	{
		// Locked blocks answer true so they never veto a group move, and their moveLeft does
		// nothing.
		if (isMovementLocked)
			return true;

		return !GlobalVariables.IS_POS_FILLED (curPos - 1, curRing);
	}

	public bool canMoveRight ()
	{
		if (isMovementLocked)
			return true;

		return !GlobalVariables.IS_POS_FILLED (curPos + 1, curRing);
	}

	public void moveLeft ()
	{
		if (isMovementLocked)
			return;
		
		curPos--;
		if (curPos < 0) {
			curPos += GlobalVariables.NUM_SIDES;
		}
		updateVerticies (curPos, curRing);
		return;
	}

	public void moveRight ()
	{
		if (isMovementLocked)
			return;
		
		curPos++;
		
		if (curPos >= GlobalVariables.NUM_SIDES) {
			curPos -= GlobalVariables.NUM_SIDES;
		}
		updateVerticies (curPos, curRing);
		return;
	}

	public void dropBlockOneRing ()
	{
		// Ring -1 counts as filled, so ring 0 is the floor. A landed block stays in
		// GameController's list and repeats the landing branch on each beat while the cell below
		// is occupied, which reruns the match test. addedScore limits the +2 to its first landing.
		if (!GlobalVariables.IS_POS_FILLED (curPos, curRing - 1)) {
			GlobalVariables.DELETE_BLOCK_AT (curPos, curRing);
			curRing--;
			updateVerticies (curPos, curRing);
			// The falling set is a HashSet, so adding a block that is already in it changes
			// nothing.
			GlobalVariables.CURRENTLY_FALLING.Add (this);
		} else {
			isMovementLocked = true;
			GlobalVariables.SET_BLOCK_AT (this, curPos, curRing);
			isFalling = false;
			GlobalVariables.CURRENTLY_FALLING.Remove (this);
			testMatches ();
			if (!addedScore) {
				GlobalVariables.ALTER_SCORE (2);
				addedScore = true;
			}
		}
		timer = 0f;
	}

	void testMatches ()
	{
		// Unity's overloaded equality makes a destroyed block compare equal to null, so no
		// coroutine is started on it.
		if (this != null)
			StartCoroutine (testMatchesDelay ());
	}

	IEnumerator testMatchesDelay ()
	{
		// Waiting one frame lets every block handled in this beat's drop loop be stored in
		// BLOCK_ARRAY before the flood fill reads it.
		yield return null;
        
		//Check blocks around of the same colour;
		if (colourNum != 0) {
			List<BlockController> allBlocks = new List<BlockController> ();

			allBlocks = GetSurroundingOfSameColour (allBlocks, this.colourNum);


			Debug.Log ("Number Touching: " + allBlocks.Count);

			// More than two means three or more connected cells, and each cleared block costs 10
			// points.
			if (allBlocks.Count > 2) {
				foreach (BlockController block in allBlocks) {
					block.tellBlockToDestroy (10);
				}
				gameController.BlocksDestroyed ();
			}
		}

		//decrement score, unless a match has already cleared this block
		if (curRing > 4 && GlobalVariables.GET_BLOCK_AT (curPos, curRing) == this) {
			tellBlockToDestroy (10);
		}

		// Blocks that never received startDrop have a null gameController and skip this check.
		if (gameController != null && GlobalVariables.CHECK_FOR_FULL_RINGS (5)) {
			gameController.LevelComplete ();
			StopAllCoroutines ();
		}
	}

	/// <summary>
	/// Runs a depth-first flood fill over four neighbours: one ring out, one ring in, and the sides
	/// either way, with sides wrapping through GET_BLOCK_AT. The shared list is both the result and
	/// the visited set, which ends the recursion. For example, same-coloured blocks at (2,0), (2,1)
	/// and (3,0) yield all three.
	/// </summary>
	public List<BlockController> GetSurroundingOfSameColour (List<BlockController> currentBlocks, int colour)
	{
		//if is contained in the currentBlocks list return;
		if (currentBlocks.Contains (this))
			return currentBlocks;

		//if is not the correct colour return
		if (colourNum != colour)
			return currentBlocks;

		//if we are here its the correct colour and not checked already

		//add myself to the checked blocks list;
		currentBlocks.Add (this);

		BlockController possBlock;

		//get those around me.
		possBlock = GlobalVariables.GET_BLOCK_AT (curPos, curRing + 1);

		//check if they are the same colour - if they are call this function and pass on the list. Returned list will add itself to the list and return
		if (possBlock != null)
			currentBlocks = possBlock.GetSurroundingOfSameColour (currentBlocks, colour);

		possBlock = GlobalVariables.GET_BLOCK_AT (curPos, curRing - 1);
		if (possBlock != null)
			currentBlocks = possBlock.GetSurroundingOfSameColour (currentBlocks, colour);

		possBlock = GlobalVariables.GET_BLOCK_AT (curPos + 1, curRing);
		if (possBlock != null)
			currentBlocks = possBlock.GetSurroundingOfSameColour (currentBlocks, colour);

		possBlock = GlobalVariables.GET_BLOCK_AT (curPos - 1, curRing);
		if (possBlock != null)
			currentBlocks = possBlock.GetSurroundingOfSameColour (currentBlocks, colour);


		return currentBlocks;
	}

	public void tellBlockToDestroy (int scoreHit)
	{
		// Lowers the clamped score, frees the grid cell so blocks above can fall into it, and
		// destroys the whole GameObject including its mesh child.
		GlobalVariables.ALTER_SCORE (-scoreHit);
		GlobalVariables.DELETE_BLOCK_AT (curPos, curRing);
		Destroy (this.gameObject);
	}

	//Setup a new block.
	public void createIndividualBlock (int startPos, int startRing, int colourNumber, bool fallImmediately, bool isMovementLocked = false, int targetSide = -99)
	{
		// Callers run this right after Instantiate, which sets the cell, colour and target before
		// the first Update reads targetSide.
		curPos = startPos;
		curRing = startRing;
		colourNum = colourNumber;
		this.targetSide = targetSide;

		//spawn the physical GameObject
		block = Instantiate (BlockPrefab, this.transform);
		block.GetComponent<MeshRenderer> ().material.color = GlobalVariables.pieceColours [colourNumber];
		updateVerticies (curPos, curRing);
		isFalling = fallImmediately;
		isFreeToMove = fallImmediately;
		this.isMovementLocked = isMovementLocked;
	}

	private void updateVerticies (int position, int ring)
	{
		if (this == null)
			return;
		
		if (this.gameObject == null)
			return;
		
		// The four vertices bound an annular sector from innerR to outerR between the side's two
		// edge angles. x uses sine and y uses cosine, so angles run clockwise from straight up.
		// With the defaults, ring 0 spans radius 6 to 8.
		Mesh mesh = block.GetComponent<MeshFilter> ().mesh;

		//Add one because these verticies should be close to the next ring (visually)
		float outerR = GlobalVariables.CENTRE_SIZE + ((ring + 1) * GlobalVariables.SEGMENT_WIDTH);
		//Being at 0 is the position basically at 2... so it looks like it should basically be in the position, and not below it.
		float innerR = GlobalVariables.CENTRE_SIZE + (ring * GlobalVariables.SEGMENT_WIDTH);

		Vector3[] verticies = new Vector3[4];
		verticies [0] = new Vector3 (Mathf.Sin ((position * angleStep + angleAdjust) * Mathf.Deg2Rad) * outerR, Mathf.Cos ((position * angleStep + angleAdjust) * Mathf.Deg2Rad) * outerR, 0);
		verticies [1] = new Vector3 (Mathf.Sin (((position + 1) * angleStep + angleAdjust) * Mathf.Deg2Rad) * outerR, Mathf.Cos (((position + 1) * angleStep + angleAdjust) * Mathf.Deg2Rad) * outerR, 0);
		verticies [2] = new Vector3 (Mathf.Sin ((position * angleStep + angleAdjust) * Mathf.Deg2Rad) * innerR, Mathf.Cos ((position * angleStep + angleAdjust) * Mathf.Deg2Rad) * innerR, 0);
		verticies [3] = new Vector3 (Mathf.Sin (((position + 1) * angleStep + angleAdjust) * Mathf.Deg2Rad) * innerR, Mathf.Cos (((position + 1) * angleStep + angleAdjust) * Mathf.Deg2Rad) * innerR, 0);

		mesh.vertices = verticies;

		// The two triangles use vertices 0 outer-start, 1 outer-end, 2 inner-start and 3
		// inner-end, and both are wound the same way.
		mesh.triangles = new int[]{ 1, 2, 0, 1, 3, 2 };

		mesh.RecalculateNormals ();
	}

	public int getColourNum ()
	{
		return colourNum;
	}

	public float getCurAngle ()
	{
		// Returns the radians of the side's starting edge, not its centre; getCurDist gives the
		// ring's inner radius.
		return (curPos * angleStep + angleAdjust) * Mathf.Deg2Rad;
	}

	public float getCurDist ()
	{
		return GlobalVariables.CENTRE_SIZE + (curRing * GlobalVariables.SEGMENT_WIDTH);
	}
}
