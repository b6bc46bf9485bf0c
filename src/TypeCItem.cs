using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TypeCItem : MonoBehaviour
{
	#region Serialized Variables
	/// <summary>
	/// Item Button.
	/// </summary>
	[SerializeField] Button m_button;
	/// <summary>
	/// Image for displaying Hundreds Text.
	/// </summary>
	[SerializeField] Image m_hundredsImage;
	/// <summary>
	/// Image for displaying Tens Text.
	/// </summary>
	[SerializeField] Image m_tensImage;
	/// <summary>
	/// Image for displaying Ones Text.
	/// </summary>
	[SerializeField] Image m_onesImage;
	/// <summary>
	/// Animator for Controlling the Opening/Fail/Score Animation of Data.
	/// </summary>
	[SerializeField] Animator m_animator;
	#endregion
	#region API
	/// <summary>
	/// Start Opening Animation;
	/// </summary>
	public void OpeningAnimation()
	{
		m_animator.SetBool("opening", true);
	}
	/// <summary>
	/// Start Fail Animation
	/// </summary>
	public void OnTapFail()
	{
		m_animator.SetBool("fail", true);
	}
	/// <summary>
	/// Start Score Animation
	/// </summary>
	/// <param name="p_score">number in Int</param>
	/// <param name="p_numberStripe">Text Stripe in Image</param>
	public void OnTapScore(int p_score, List<Sprite> p_numberStripe)
	{
		// Scores up to 999 are supported; at 1000 or more the hundreds index goes past 9. Example:
		// 305 shows 3, 0 and 5.
		if (p_score >= 100)
		{
			m_hundredsImage.gameObject.SetActive(true);
			m_hundredsImage.sprite = p_numberStripe[p_score / 100];
		}
		else
		{
			m_hundredsImage.gameObject.SetActive(false);
		}

		if (p_score >= 10)
		{
			m_tensImage.gameObject.SetActive(true);
			m_tensImage.sprite = p_numberStripe[(p_score % 100) / 10];
		}
		else
		{
			m_tensImage.gameObject.SetActive(false);
		}
		// The ones image is never hidden, so a score of 0 shows a single 0.
		m_onesImage.sprite = p_numberStripe[p_score % 10];
		// The bool is never cleared here, so the animator stays in the score state until something
		// else resets it.
		m_animator.SetBool("score", true);
	}
	/// <summary>
	/// Toggling Button to enbale or disable ont tap interaction.
	/// </summary>
	/// <param name="flag"><c>true</c> if button acknowledges OnTapInteraction; otherwise, <c>false</c>.</param>
	public void ToggleButtonInteractable(bool flag)
	{
		m_button.interactable = flag;
	}
	#endregion
}
