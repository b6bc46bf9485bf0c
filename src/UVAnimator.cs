using UnityEngine;

public class UVAnimator : MonoBehaviour
{
	public float USpeed;
	public float VSpeed;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector2 mainTextureOffset =
			GetComponent<Renderer> ().material.mainTextureOffset + new Vector2 (USpeed * Time.deltaTime, VSpeed * Time.deltaTime);
		// Wrapping keeps the offsets inside (-1, 1) so they stay small; C# % keeps the sign of
		// negative speeds.
		mainTextureOffset.x = mainTextureOffset.x % 1;
		mainTextureOffset.y = mainTextureOffset.y % 1;
		GetComponent<Renderer> ().material.mainTextureOffset = mainTextureOffset;
	}
}
