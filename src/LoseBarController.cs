/*
 * Each frame, sizes and tints a bar from GlobalVariables.SCORE.
 */
using UnityEngine;

public class LoseBarController : MonoBehaviour
{
    //Public Variables
    public Color32 goodColour;
    public Color32 badColour;

    //Private Variables
    Material material;

    //Built-In Unity Methods
    void Start()
    {
        material = GetComponent<MeshRenderer>().material;
    }

    void Update()
    {
        // A SCORE of 50 gives width 1; a SCORE of 100 gives 2.
        gameObject.transform.localScale = new Vector3(GlobalVariables.SCORE / 50f, 0.05f, 1);
        // Color32.Lerp clamps its factor, so a SCORE of 100 or more is fully goodColour.
        material.color = Color32.Lerp(badColour, goodColour, GlobalVariables.SCORE / (100f));
    }
}
