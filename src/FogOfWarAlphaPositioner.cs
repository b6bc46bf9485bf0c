using UnityEngine;

public class FogOfWarAlphaPositioner : MonoBehaviour {

	public Transform dungeonCharacter;

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () 
	{
		// Follows the character in x and y but keeps its own depth.
		transform.position = new Vector3(dungeonCharacter.position.x, dungeonCharacter.position.y, transform.position.z);
	}
}
