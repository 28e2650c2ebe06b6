using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Covers the screen with a black hexagon that shrinks to reveal a scene or grows to close it and
/// then loads LevelToLoad.
/// </summary>
public class LoadMaskController : MonoBehaviour
{
    //Public Variables
    public bool isOpening;
    public int LevelToLoad;
    public float maskSize; //This is the radius

    public Material LoadMaskMaterial;

    //Private Variables
    GameObject polygonMask;

    //Built-In Unity Methods
    void Start()
    {
        createHexagon();

        // The cutoff is set before the animation starts, on the mask's own copy of the material,
        // which the polygon's renderer made when it set the colour.
        if (isOpening)
        {
            polygonMask.GetComponent<MeshRenderer>().material.SetFloat("_Cutoff", 0);
            OpenMask();
        }
        else
        {
            polygonMask.GetComponent<MeshRenderer>().material.SetFloat("_Cutoff", 1);
            CloseMask();
        }
    }

    //Custom Methods
    void createHexagon()
    {
        RegularPolygonCreator creator = new RegularPolygonCreator("Mask", 6, maskSize, LoadMaskMaterial, Color.black);
        polygonMask = creator.gameObject;

        // Moved 6 units toward negative z so it sits apart in depth from the board polygons.
        polygonMask.transform.position += Vector3.back * 6;
    }

    void CloseMask()
    {
        StartCoroutine(AnimateCloseMask());
    }

    //Mirroring the methods for compatibility with the button animate "OnReleasePerformEvent" class
    public void CloseMask(int LevelToLoad)
    {
        this.LevelToLoad = LevelToLoad;

        CloseMask();
    }

    public void OpenMask()
    {
        StartCoroutine(AnimateOpenMask());
    }

    IEnumerator AnimateCloseMask()
    {
        float alpha = 0; 

        polygonMask.transform.localScale = new Vector3(alpha, alpha, 1);

        // Scale grows by elapsed seconds, so closing takes about one second at any frame rate.
        while (alpha < 1)
        {
            polygonMask.transform.localScale = new Vector3(alpha, alpha, 1);

            alpha += Time.deltaTime;

            yield return null;
        }

        // The last step may stop short of 1, so full size is set before loading.
        polygonMask.transform.localScale = new Vector3(1, 1, 1);

        SceneManager.LoadScene(LevelToLoad);
    }

    IEnumerator AnimateOpenMask()
    {
        float alpha = 1;

        polygonMask.transform.localScale = new Vector3(alpha, alpha, 1);

        while (alpha > 0)
        {
            polygonMask.transform.localScale = new Vector3(alpha, alpha, 1);

            alpha -= Time.deltaTime;

            yield return null;
        }

        // Ends at zero width and height so nothing of the mask stays visible.
        polygonMask.transform.localScale = new Vector3(0, 0, 1);
    }

}
