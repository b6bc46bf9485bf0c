/*
 * A die that slides across the table while an animation plays, then shows a chosen face. Roll
 * stores the target face and starts a coroutine. The coroutine moves the die to its start point
 * plus a vertical offset, hides the face sprite, optionally waits, then triggers "Roll" and pushes
 * the die left. DoneAnimation stops the die and shows the target face.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CrapsDie : MonoBehaviour {

	[SerializeField] private SpriteRenderer m_sprite;
	[SerializeField] private Sprite[] m_diceSprites;

	private Rigidbody2D m_rigid;
	private Vector2 m_startingPosition;
	private Animator m_animator;
	private bool m_doneAnimating;
	private int m_rollTarget;
	
	void Awake()
	{
		if (m_rigid == null)
		{
			m_rigid = gameObject.GetComponent<Rigidbody2D> ();
			if (m_rigid == null)
				m_rigid = gameObject.AddComponent<Rigidbody2D> ();
		}

		// With no gravity and some drag, the impulse becomes a sliding throw that slows down.
		m_rigid.gravityScale = 0;
		m_rigid.drag = 1.5f;
		// Saved once, so each roll starts from the same base plus its y offset.
		m_startingPosition = transform.position;
		m_animator = GetComponent<Animator> ();
	}

	public void Roll(float p_forceMultiplier, float p_yPosition, float p_delay, int p_rollValue)
	{
		m_rollTarget = p_rollValue;
		StartCoroutine(RollCoroutine(p_forceMultiplier, p_yPosition, p_delay));
	}

	IEnumerator RollCoroutine(float p_forceMultiplier, float p_yPosition, float p_delay = 0)
	{
		m_doneAnimating = false;
		transform.position = m_startingPosition + new Vector2(0, p_yPosition);
		m_sprite.gameObject.SetActive (false);
		if (p_delay != 0)
			yield return new WaitForSeconds (p_delay);

		m_animator.SetTrigger ("Roll");
		m_rigid.AddForce (new Vector2(-20 * p_forceMultiplier, 0.1f), ForceMode2D.Impulse);
		
	}

	public void DoneAnimation()
	{
		m_sprite.gameObject.SetActive(true);
		Debug.LogError("Done Animating " + m_rollTarget);
		m_rigid.velocity = Vector2.zero;
		m_doneAnimating = true;
		// Faces 1–6 map to indices 0–5, so a target of 4 uses m_diceSprites[3].
		m_sprite.sprite = m_diceSprites [m_rollTarget - 1];
	}
}
