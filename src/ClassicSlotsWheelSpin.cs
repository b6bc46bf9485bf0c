/*
 * Animates one reel's spin with iTween: a short lift, a linear run up to the stop height, then
 * either a bounce to rest or further respin passes. Spin sets DoneSpinning to false and starts the
 * tweens. Each run ends in CompleteSpinning, which either restarts the run through Respin or plays
 * the stop sound and settles the reel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent (typeof (ClassicSlotsWheel))]
public class ClassicSlotsWheelSpin : MonoBehaviour 
{
	[Header("Spin Mechanics")]
	[SerializeField] private Vector2 m_startPosition;
	[SerializeField] private float m_blurDistance;

    [SerializeField] private float m_speed = 1f;
    [SerializeField] private float m_readyTime = 0.1f;
    [SerializeField] private float m_readyDistance = 0.2f;
    [SerializeField] private float m_stopBounceTime = 0.1f;
    [SerializeField] private float m_stopBounceDistance = 0.3f;
                          
    private ClassicSlotsWheel m_slotsWheel;

	bool m_doneSpinning = true;
	bool m_respin = false;
    private int m_respinCount;

	public ClassicSlotsWheel ReelWheel 
	{
		get 
		{
			if (m_slotsWheel == null) {
                m_slotsWheel = GetComponent<ClassicSlotsWheel> ();
			}		
			return m_slotsWheel;
		}
	}

	public bool DoneSpinning
	{
		get 
		{
			return m_doneSpinning;
		}
	}

	public void Init()
	{
		transform.localPosition = m_startPosition;
	}

    public void Spin(bool p_autoSpin = false, bool p_respin = false, int p_respinCount = 0)
	{
        float l_speed = m_speed;
        if (p_autoSpin) {
			l_speed = m_speed * 1.3f;
		}

        // The blur fades from m_blurDistance to 0 after the lift and lasts 0.8 seconds per pass,
        // so a respin count of 2 gives 2.4 seconds.
        iTween.ValueTo(gameObject, iTween.Hash("delay", m_readyTime, "from", m_blurDistance, "to", 0, "time", (0.8f * (p_respinCount + 1)), "onupdate", "BlurEffect"));
        transform.localPosition = m_startPosition;
        m_doneSpinning = false;
        m_respin = p_respin;
        m_respinCount = p_respinCount;

		iTween.MoveTo(gameObject, iTween.Hash("x", m_startPosition.x, "y", transform.localPosition.y + m_readyDistance, "time", m_readyTime, "easetype", iTween.EaseType.linear, "islocal", true)); 
		// Passing speed instead of time makes iTween derive the duration from the distance; auto
		// spin runs at 1.3 times m_speed.
		iTween.MoveTo(gameObject, iTween.Hash("delay", m_readyTime, "x", m_startPosition.x, "y", m_stopBounceDistance, 
			"speed", l_speed, "oncomplete", "CompleteSpinning", "easetype", iTween.EaseType.linear, "islocal", true));
	}
	
    private void CompleteSpinning()
	{
        // For a respin, the first four cells' symbols are copied into the last four so the end of
        // the strip matches its start before the reel jumps back.
        if (m_respin) {
            int l_count = ReelWheel.m_cells.Length;

            ReelWheel.m_cells[l_count - 4].SetSymbol(ReelWheel.m_cells[0].Symbol, true, true);
            ReelWheel.m_cells[l_count - 3].SetSymbol(ReelWheel.m_cells[1].Symbol, true, true);
            ReelWheel.m_cells[l_count - 2].SetSymbol(ReelWheel.m_cells[2].Symbol, true, true);
            ReelWheel.m_cells[l_count - 1].SetSymbol(ReelWheel.m_cells[3].Symbol, true, true);

            StartCoroutine(Respin());

        } else {
			MonoManager<AudioManager>.Instance.PlaySound ("finishedspin");
			iTween.MoveTo(gameObject, iTween.Hash("x", m_startPosition.x, "y", 0, "time", m_stopBounceTime, "islocal", true, "easetype", iTween.EaseType.easeOutCubic));
			// DoneSpinning turns true as the bounce starts, not when it ends.
			m_doneSpinning = true;
        }
	}

    IEnumerator Respin()
    {
        transform.localPosition = new Vector2(m_startPosition.x, m_startPosition.y + m_stopBounceDistance - 0.2f);

        float speed = m_speed * 1.5f;
        iTween.MoveTo(gameObject, iTween.Hash("x", m_startPosition.x, "y", m_stopBounceDistance,
           "speed", speed, "oncomplete", "CompleteSpinning", "easetype", iTween.EaseType.linear, "islocal", true));
        // Each pass lowers the count, and once it reaches zero the next CompleteSpinning stops the
        // reel, so Spin with a count of 2 runs three passes in all.
        m_respinCount--;

        if (m_respinCount <= 0) {
            m_respin = false;
        }

        yield return null;
        // After one frame, the reel is placed 0.6 below the start plus the stop height.
        transform.localPosition = new Vector2(m_startPosition.x, m_startPosition.y + m_stopBounceDistance - 0.6f);
    }
}
