/*
 * Waits cameraDelay seconds and plays zoomSound through this object's AudioSource. It then widens
 * the main orthographic camera by zoomOutModifier units per second until the size reaches
 * cameraTarget.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraZoomOut : MonoBehaviour
{
	public float cameraDelay;
	public float cameraTarget;
	public float zoomOutModifier;
	public AudioClip zoomSound;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine (ZoomCamera ());
	}

	void Update ()
	{
		
	}

	IEnumerator ZoomCamera ()
	{
		float timer = 0f;
		while (timer < cameraDelay) {
			yield return null;
			timer += Time.deltaTime;
		}

		GetComponent<AudioSource> ().PlayOneShot (zoomSound);

		while (Camera.main.orthographicSize < cameraTarget) {
			Camera.main.orthographicSize += Time.deltaTime * zoomOutModifier;
			yield return null;
		}
		// The last step overshoots, so the size is set exactly to the target.
		Camera.main.orthographicSize = cameraTarget;
	}
}
