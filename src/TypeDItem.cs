using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TypeDItem : MonoBehaviour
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
	/// Animator for Controlling the Opening/PLusPick/Multiplier/Score Animation of Data.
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
	/// Start PlusPick Animation
	/// </summary>
	public void OnTapPlusPicks()
	{
		// These flags are only ever set to true here; resetting them is left to the animator or to
		// other code.
		m_animator.SetBool("pluspick", true);
	}
	/// <summary>
	/// Start Multiplier Animation.
	/// </summary>
	public void OnTapMultiplier()
	{
		m_animator.SetBool("multiplier", true);
	}
	/// <summary>
	/// Start Score Animation
	/// </summary>
	/// <param name="p_score">number in Int</param>
	/// <param name="p_numberStripe">Text Stripe in Image</param>
	public void OnTapScore(int p_score, List<Sprite> p_numberStripe)
	{
		// Same digit split as TypeCItem. Example: 47 hides the hundreds and shows 4 and 7, and
		// values of 1000 or more overrun the digit sprite list.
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
		m_onesImage.sprite = p_numberStripe[p_score % 10];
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
