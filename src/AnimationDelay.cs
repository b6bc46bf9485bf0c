/*
 * Fires an Animator trigger again and again at random times. Start schedules the first firing
 * within 0 to m_max seconds, and each firing reschedules itself with a new delay of 3 to m_max
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationDelay : MonoBehaviour
{
	[SerializeField] private Animator m_animator;
	[SerializeField] private float    m_max;
	[SerializeField] private string   m_triggerName;

	
	private void Start()
	{
		Invoke("TriggerAnimation", Random.Range(0.0f,m_max));
	}

	private void TriggerAnimation()
	{
		float delay = Random.Range(3.0f,m_max);
		m_animator.SetTrigger(m_triggerName);
		Invoke("TriggerAnimation", delay);
	}

	private IEnumerator Delay()
	{
		yield return new WaitForSeconds(2.3f);
		
		
	}
}
