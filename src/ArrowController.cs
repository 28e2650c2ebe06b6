/*
 * Creates an arrow mesh above the board and keeps it in the background colour until delayTime
 * seconds have passed. After that it pulses between the background colour and the colour picked by
 * pieceColour. pieceColour is read every frame, so a change from outside retints the very next
 * frame.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour
{
	public float delayTime = 15f;
	public int pieceColour = 1;
	public Material ArrowMaterial;

	private bool toPieceColour = true;
	private float countToDelay;
	private Material assignedMaterial;
	private float lerpValue;

	// Use this for initialization
	void Start ()
	{
		RegularPolygonCreator rpCreator = new RegularPolygonCreator ("Arrow", 3, 0.5f, ArrowMaterial, GlobalVariables.pieceColours [pieceColour]); 
		rpCreator.gameObject.transform.position = new Vector2 (0, 9.5f);
		assignedMaterial = rpCreator.gameObject.GetComponent<MeshRenderer> ().material;
		assignedMaterial.color = GlobalVariables.BACKGROUND_COLOUR;
	}
	
	// Update is called once per frame
	void Update ()
	{
		countToDelay += Time.deltaTime;

		if (countToDelay >= delayTime) {
			if (toPieceColour) {
				// lerpValue moves one unit per second, so each half of a pulse lasts about a
				// second. Color32.Lerp clamps its factor, so a small overshoot past 0 or 1 adds
				// nothing.
				lerpValue += Time.deltaTime;
				assignedMaterial.color = Color32.Lerp(GlobalVariables.BACKGROUND_COLOUR, GlobalVariables.pieceColours[pieceColour], lerpValue);
				if (lerpValue >= 1f) {
					toPieceColour = false;
				}
			} else {
				lerpValue -= Time.deltaTime;
				assignedMaterial.color = Color32.Lerp(GlobalVariables.BACKGROUND_COLOUR, GlobalVariables.pieceColours[pieceColour], lerpValue);
				if (lerpValue <= 0f) {
					toPieceColour = true;
				}
			}
		}
	}
}
