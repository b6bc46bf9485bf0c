/*
 * Sweeps this object along x from startX to endX at speed units per second, waits delay seconds,
 * then jumps back to startX and repeats forever. speed must be positive for a sweep to finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LogoSpecularityAnimator : MonoBehaviour
{
	public float startX;
	public float endX;
	public float speed;
	public float delay;
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(AnimateSpecularity());
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	IEnumerator AnimateSpecularity()
	{
		while (true) {
			transform.position = new Vector3 (startX, transform.position.y, transform.position.z);
			while (transform.position.x < endX) {
				transform.position += new Vector3 (Time.deltaTime * speed, 0, 0);
				yield return null;
			}

			yield return new WaitForSeconds (delay);
		}
	}
}
