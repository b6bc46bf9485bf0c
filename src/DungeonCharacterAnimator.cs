/*
 * Walks a character back and forth along x between -3 and 3 on a cosine path, with a random phase
 * and speed per instance so copies drift out of step. It flips the sign of its x scale at each
 * turn, positive while moving toward -x.
 */
using UnityEngine;

public class DungeonCharacterAnimator : MonoBehaviour {

	private float _initialRandomTime;
	private float _randomSpeed;

	// Use this for initialization
	void Start () {

		_initialRandomTime = Random.Range(0.0f, 3.0f);
		_randomSpeed = Random.Range(1.0f, 1.7f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		float totalTime = Time.time * _randomSpeed + _initialRandomTime;
		
		transform.position = new Vector3(
			Mathf.Cos(totalTime) * 3.0f,
			transform.position.y,
			transform.position.z
			);
		
		if (totalTime % (Mathf.PI * 2) < Mathf.PI)
			transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		else
			transform.localScale = new Vector3(-0.5f, 0.5f, 0.5f);
	}
}
