using UnityEngine;

public class NightAndDayMaskAnimator : MonoBehaviour
{
	public float speed;

	public float maxScale = 1;
	// Use this for initialization
	void Start ()
	{
		transform.localScale = new Vector3 (0, 0, 0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Shifting the sine by -π/2 starts the scale at 0 at time zero, peaking at maxScale.
		float currentScale = (Mathf.Sin(Time.time * speed - Mathf.PI / 2) + 1) * 0.5f * maxScale;
		transform.localScale = new Vector3(currentScale,currentScale,currentScale);
	}
}
