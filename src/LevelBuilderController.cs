/*
 * Builds a level's concentric polygon rings over several frames, then hands control to the game
 * controller. Awake copies the inspector settings into GlobalVariables, and Start fetches the
 * AudioSource and launches BuildLevelBasics. That coroutine waits, spawns a centre fill and
 * border, waits again, then adds one fill-and-border pair per ring with a sound each time. When
 * every ring is built it calls StartBlocks on the object named "GameController".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelBuilderController : MonoBehaviour
{
    //Public Variables
    public Color32[] pieceColours;
    public Color32 backgroundColour;
    public Color32 lineColour;

    public Material polygonMaterial;
    public int numRings;
    public int numSectors;
    public float centreSize;
    public float ringSize;
    public float buildDelay;
    public float buildDelay2;
    public float gapBetweenRings;
    public AudioClip[] soundEffects;


    //Private Variables
    AudioSource audioSource;




    //Built-In Unity Methods
    void Awake()
    {
        GlobalVariables.pieceColours = pieceColours;
        GlobalVariables.BACKGROUND_COLOUR = backgroundColour;

        GlobalVariables.NUM_RINGS = numRings + 3;

        GlobalVariables.NUM_SIDES = numSectors;

        GlobalVariables.SEGMENT_WIDTH = ringSize;

        GlobalVariables.CENTRE_SIZE = centreSize;
    }

    void Start()
    {
        audioSource = GetComponent<AudioSource>();

        StartCoroutine(BuildLevelBasics());
    }

    void Update()
    {
    }

    //Custom Methods
    IEnumerator BuildLevelBasics()
    {
        float timer = 0;
        int ringDone = 0;
        // Each new polygon sits 0.01 further along z than the one before, so every fill and its
        // border have separate depths.
        float distance = 1;

        // Counts frame time one frame per yield; a buildDelay of zero or less skips the wait.
        while (timer < buildDelay)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        audioSource.PlayOneShot(soundEffects[0]);

        RegularPolygonCreator creator = new RegularPolygonCreator("CentralBlock", numSectors, GlobalVariables.CENTRE_SIZE - 0.1f, polygonMaterial, backgroundColour);
        creator.gameObject.transform.position = new Vector3(0, 0, distance);
        distance += 0.01f;

        // The border is 0.1 wider than the fill, so only a 0.1 rim of lineColour shows around it.
        creator = new RegularPolygonCreator("CentralBorder", numSectors, GlobalVariables.CENTRE_SIZE, polygonMaterial, lineColour);
        creator.gameObject.transform.position = new Vector3(0, 0, distance);
        distance += 0.01f;

        timer = 0;
        while (timer < buildDelay2)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        while (ringDone < numRings)
        {
            timer = 0;

            while (timer < gapBetweenRings)
            {
                timer += Time.deltaTime;
                yield return null;
            }

            audioSource.PlayOneShot(soundEffects[0]);
            // Ring radius grows by one SEGMENT_WIDTH per ring: with CENTRE_SIZE 1 and
            // SEGMENT_WIDTH 0.5, ring 0 has a fill of 1.4 and a border of 1.5.
            creator = new RegularPolygonCreator("RingCentre" + ringDone, numSectors, GlobalVariables.CENTRE_SIZE + GlobalVariables.SEGMENT_WIDTH * (ringDone + 1) - 0.1f, polygonMaterial, backgroundColour);
            creator.gameObject.transform.position = new Vector3(0, 0, distance);
            distance += 0.01f;

            creator = new RegularPolygonCreator("RingBorder" + ringDone, numSectors, GlobalVariables.CENTRE_SIZE + GlobalVariables.SEGMENT_WIDTH * (ringDone + 1), polygonMaterial, lineColour);
            creator.gameObject.transform.position = new Vector3(0, 0, distance);
            distance += 0.01f;

            ringDone++;

            // With numRings 5, soundEffects[1] plays right after the fourth ring; with numRings 1
            // it never plays.
            if (ringDone == numRings -1)
            {
                audioSource.PlayOneShot(soundEffects[1]);
            }
        }

        //Let the game controller know the level is built
        GameController gc = GameObject.Find("GameController").GetComponent<GameController>();
        // Runs only after the last ring, so blocks start on a finished board.
        gc.StartBlocks();
    }
}
