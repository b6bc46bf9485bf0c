/*
 * Manages a theme button's locks and status displays. A regular lock is tied to the button being
 * interactable. A separate DL lock has its own image. An icon shows whether ClassicSpriteStorage
 * reports the chapter as cached, and the button also updates its timer text, progress text and
 * unlock animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClassicThemeButton : MonoBehaviour 
{
	[SerializeField] private Image m_lockImage;
	[SerializeField] private Image m_DLlockImage;
	[SerializeField] private int m_lineCount;
	[SerializeField] private int m_chapter;
	[SerializeField] private GameObject m_dlImage;
	[SerializeField] private Text m_progressText;
	[SerializeField] private Text m_timerText;
	[SerializeField] private Text m_UnlockText;
    [SerializeField] private GameObject m_lock;
    [SerializeField] private Animator m_animUnlockController;

    [SerializeField] private bool m_bIsLocked;
	[SerializeField] private bool m_bIsDLLocked;

    public int Chapter {
        get { return m_chapter; }
    }

	public int LineCount {
		get { return m_lineCount; }
	}

	/// <summary>
	/// Without a lock image nothing changes. Unlocking hides the lock image and enables the button,
	/// while locking only clears the DL lock and leaves the image to SetImageLock.
	/// </summary>
	public void SetLock(bool p_bool)
	{
		if(!m_lockImage)
		{
			return;
		}

		m_bIsLocked = p_bool;
		if (!m_bIsLocked)
		{
			m_lockImage.gameObject.SetActive (false);
			SetInteractable (true);
		}
		else
        {
			SetDLLock (false);
		}
	}

    /// <summary>
    /// Showing the lock image also shows the unlock and timer texts; hiding it leaves those texts
    /// as they are.
    /// </summary>
    public void SetImageLock(bool p_bool)
    {
        if (p_bool)
        {
            m_UnlockText.gameObject.SetActive(true);
            m_timerText.gameObject.SetActive(true);
        }
        m_lockImage.gameObject.SetActive(p_bool);
    }

	public void SetDLLock(bool p_bool)
	{
		if(!m_DLlockImage)
		{
			return;
		}
		m_bIsDLLocked = p_bool;
		// Setting the DL lock shows its image and hides m_dlImage, so the two are never shown
		// together by this method.
		if (m_bIsDLLocked)
		{
			m_DLlockImage.gameObject.SetActive (true);
			if (m_dlImage != null)
			{
				m_dlImage.SetActive(false);
			}
		}
		else
		{
			m_DLlockImage.gameObject.SetActive (false);
		}
	}

	public void SetInteractable (bool p_value)
	{
		gameObject.GetComponent<Button> ().interactable = p_value;
	}

    public void PlayUnlockAnim() { 
        Debug.LogError("PlayUnlockAnim" + m_chapter);
		m_animUnlockController.SetTrigger("unlock");
    }

    public void SetText(string p_text) {
		m_timerText.text = p_text;
    }

	public bool Lock
	{
		get
		{
			return m_bIsLocked;
		}
	}

	public bool DLLock
	{
		get
		{
			return m_bIsDLLocked;
		}
	}

	public float ProgressBar
	{
		set
		{
			// Formatted as a whole percent, so 0.456 shows as 46 percent in the current culture's
			// style.
			m_progressText.text = value.ToString("P0");
		}
	}
		
	/// <summary>
	/// m_dlImage shows only while the chapter is not cached.
	/// </summary>
	public void CheckIfCached()
	{
		if (!MonoManager<ClassicSpriteStorage>.Instance.IsCached (m_chapter)) {

			if (m_dlImage != null) {
				m_dlImage.SetActive(true);
			}
		} else {
			if (m_dlImage != null) {
				m_dlImage.SetActive(false);
			}
		}
	}

}
