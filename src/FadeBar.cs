/*
 * Fades this object's material from startColour to endColour over the time given to fadeBar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FadeBar : MonoBehaviour
{
	public Color32 startColour;
	public Color32 endColour;

	Material material;

	public void fadeBar (float time = 1f)
	{
		
		material = gameObject.GetComponent<MeshRenderer> ().material;
		StartCoroutine (animateFadeBar (time));
	}

	IEnumerator animateFadeBar (float time)
	{
		float timer = 0;
		while (timer < time) {
			material.color = Color32.Lerp (startColour, endColour, timer / time);
			timer += Time.deltaTime;
			yield return null;
		}
		// Sets the exact end colour, because the loop's last factor is below 1; a time of 0 skips
		// the loop entirely.
		material.color = endColour;
	}
}
