/*
 * Moves a 2D character left or right from touch input. FixedUpdate turns the screen half of each
 * touch into a direction, and Move sets the Rigidbody2D velocity, mirrors the graphics and picks
 * the walk or idle animation. The graphics root is the Animator's parent, found in Start, so an
 * Animator must exist among the children.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class PlayerControls : MonoBehaviour
{
	enum Direction
	{
		/// <summary>
		/// These values serve both as a velocity multiplier and as the sign of the graphics' x
		/// scale.
		/// </summary>
		None  = 0,
		Left  = -1,
		Right = 1
	}

	private Transform GFX;
	private Rigidbody2D rb;
	private Animator animator;
	private float walkSpeed = 2f;	
	// Use this for initialization
	void Start()
	{
		rb = GetComponent<Rigidbody2D>();
		animator = GetComponentInChildren<Animator>();
		GFX = animator.transform.parent.transform;
	}
	
	// Update is called once per frame
	void FixedUpdate()
	{

		if (Input.touchCount > 0)
		{
			// With several touches each one calls Move, so the last touch processed sets the
			// velocity; a touch exactly at mid-screen sets nothing.
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch Currtouch = Input.GetTouch(i);
				if (Currtouch.position.x < Screen.width / 2)
				{
					Move(Direction.Left);
				}
				else if (Currtouch.position.x > Screen.width / 2)
				{
					Move(Direction.Right);
				}
			}
		}
		else
		{
			Move(Direction.None);
		}
	}

	void Move(Direction Dir)
	{
		rb.velocity = Vector2.right * (int) Dir * walkSpeed;
		SetCharDir(Dir);
		if (Dir != Direction.None && walldetected(Dir) == false)
		{
			WALK();
		}
		else
		{
			IDLE();
		}
	}

	void SetCharDir(Direction Dir)
	{
		if (GFX != null && Dir != Direction.None)
		{
			GFX.localScale = new Vector3((float) Dir, 1, 1);
		}
	}

	void WALK()
	{
		if (animator != null)
		{
			animator.SetBool("Walk", true);
			animator.SetBool("Idle", false);
		}
		else
			IDLE();
	}

	void IDLE()
	{
		if (animator != null)
		{
			animator.SetBool("Idle", true);
			animator.SetBool("Walk", false);
		}
	}

	bool walldetected(Direction Dir)
	{
		// Casts 0.5 units sideways from one unit above the pivot, and any collider it hits counts
		// as a wall and selects the idle animation.
		Vector2 charecterPosition = new Vector2(transform.position.x, transform.position.y + 1);
		Vector2 directionDetect = Vector2.right * (int) Dir;
		float distance = 0.5f;

		RaycastHit2D wallCheck = Physics2D.Raycast(charecterPosition, directionDetect, distance);
		if (wallCheck.collider != null)
		{
			return true;
		}

		return false;
	}
}
