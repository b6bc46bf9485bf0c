/*
 * Keeps a per-chapter jackpot counter that is loaded from and saved to PlayerDataManager, and
 * shows it in a label with thousand separators and a trailing period. Init must run first, because
 * it sets the Animator and the chapter that the other methods use.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotsJackpot : MonoBehaviour
{
	#region Properties
	public int JackPotValue
	{
		get
		{
			return m_jackpotVal;
		}
	}
	#endregion

	#region Member Variables
	[SerializeField]
	private Text m_jackpotLabel;

	private int m_jackpotVal;
	private int m_chapter;
	private Animator m_animator;
	#endregion

	#region Init
	public void Init()
	{
		m_animator = GetComponent<Animator>();
		m_chapter = Profile.GetCurrentChapter();
		m_jackpotVal = MonoManager<PlayerDataManager>.Instance.GetChapterBonus(m_chapter);
		m_jackpotLabel.text = string.Format("{0:n0}", m_jackpotVal) + ".";
		m_animator.Play("JackpotIdle");
	}
	#endregion

	#region Jackpot Methods
	public void AddJackpotCount()
	{
		// Each increment is saved at once under the chapter read in Init.
		m_jackpotVal++;
		m_jackpotLabel.text = string.Format("{0:n0}", m_jackpotVal) + ".";
		MonoManager<PlayerDataManager>.Instance.SaveChapterBonus(m_chapter, m_jackpotVal);
	}

	public void ClaimJackpot()
	{
		m_animator.Play("JackpotClaim");
	}
	#endregion
}
