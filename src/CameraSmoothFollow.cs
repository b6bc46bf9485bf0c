/*
 * Eases the camera toward a target each frame while ignoring depth. The step grows with distance
 * (five times the gap per second), x is clamped between MaxLeftPos and MaxRightPos, and the camera
 * then moves 30% of the way to that point plus a small upward offset.
 */
using UnityEngine;

public class CameraSmoothFollow : MonoBehaviour
{

	public GameObject target;
	public float MaxLeftPos;
	public float MaxRightPos;
	public Vector3 targetPos;
	Vector3 offset = new Vector3(0f,0.13f,0f);
	float delta = 0;
	// Update is called once per frame
	void Update () 
	{
		if(target)
		{
			Vector3 currentPos = transform.position;
			currentPos.z = target.transform.position.z;
			Vector3 direction = target.transform.position - currentPos;
			delta = direction.magnitude * 5f;
			targetPos = transform.position + direction.normalized * delta * Time.deltaTime;
			targetPos = new Vector3(Mathf.Clamp(targetPos.x, MaxLeftPos, MaxRightPos), targetPos.y, targetPos.z);
			transform.position = Vector3.Lerp(transform.position, targetPos + offset, 0.3f);
		}
	}
}
