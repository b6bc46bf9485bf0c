using UnityEngine;

public class ShipMover : MonoBehaviour
{
	private Vector3 _primaryPosition = Vector3.zero;
	// Use this for initialization
	void Start ()
	{
		_primaryPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Bobs ±0.2 around the start position and tilts ±5 degrees, both at 2 radians per second.
		transform.position = _primaryPosition + new Vector3(0.0f, 
			Mathf.Sin(Time.time * 2.0f) * 0.2f, 0);
		
		transform.eulerAngles = new Vector3(0, 0, Mathf.Cos(-Time.time * 2.0f) * 5.0f);
	}
}
