using UnityEngine;

public class ParralaxScrolling : MonoBehaviour
{
	private CameraSmoothFollow mainCam;
	public float ParallaxScale = -0.3f;
	public float xOffset;
	// Use this for initialization
	void Start()
	{
		// Stays null if the main camera has no CameraSmoothFollow, and the layer then never moves.
		mainCam = Camera.main.gameObject.GetComponent<CameraSmoothFollow>();
	}


	// Update is called once per frame
	void Update()
	{
		if (mainCam != null)
		{
			// Moves by ParallaxScale times the camera target x; a negative scale moves opposite
			// the camera.
			transform.position = new Vector3(mainCam.targetPos.x * ParallaxScale + xOffset, transform.position.y, transform.position.z);
		}

	}
}
