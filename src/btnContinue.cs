using UnityEngine;

public class btnContinue : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}

	public void onContinue()
	{
		// Loads the scene at build index 3.
		Application.LoadLevel(3);

	}

	// Update is called once per frame
	void Update () {
	
	}
}
