/*
 * Result overlay that writes the title to both pages and shows page 1 when a message is given or
 * page 2 when it is null or empty, then plays the ResultsOverlay animation; FadeIn and Close set
 * the CanvasGroup alpha straight to 1 and 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultOverlay : BaseBundledOverlay<ResultOverlay>
{
	[SerializeField] private GameObject m_page1;
	[SerializeField] private GameObject m_page2;
	[SerializeField] private Text m_titleText;
	[SerializeField] private Text m_titleText2;
	[SerializeField] private Text m_messageText;
	[SerializeField] private Animator m_anim;

	protected override void FadeIn()
	{
		GetComponent<CanvasGroup>().alpha = 1;
	}

	public void Open(string p_title, string p_message)
	{
		base.Open();
		m_titleText.text = p_title;
		m_titleText2.text = p_title;
		m_messageText.text = p_message;
		if (string.IsNullOrEmpty(p_message))
		{
			m_page1.SetActive(false);
			m_page2.SetActive(true);
		}
		else
		{
			m_page1.SetActive(true);
			m_page2.SetActive(false);
		}
		m_anim.Play("ResultsOverlay");
	}

	public override void Close()
	{
		base.Close();
		GetComponent<CanvasGroup>().alpha = 0;
	}
}
