/*
 * Shows classic slot themes as buttons, of which a leading count is unlocked and more unlock on
 * timers. On Open it reads the unlocked count from PlayerPrefs and asks for server time.
 * ServerTimeCallback compares the expiration dates held by PlayerDataManager with the server's
 * "now", moves the count up and restarts the timers when they have run out, saves the count,
 * updates the button locks and starts a once-per-second local countdown. When the countdown ends,
 * UnlockSlots asks for server time again, which repeats the cycle. Tapping a cached theme runs two
 * coroutines that set up the profile, build the ClassicSlotsHUD and the game controller, and then
 * close the overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using FalconClient;

public class ClassicThemeOverlay : BaseOverlay<ClassicThemeOverlay>
{
	/// <summary>
	/// PlayerPrefs key that keeps the unlock count between sessions.
	/// </summary>
	private const string UNLOCKSLOTS_TAG = "classicUnlockSlots";

	/// <summary>
	/// True until the first server-time response has been handled; it gates the extra unlock and
	/// the first-time button setup.
	/// </summary>
	private bool initial = true;

	private ClassicThemeButton currentThemeButton;

	public ClassicThemeButton[] ThemeButtons;

	[SerializeField] private Image alphaSprite;

	[SerializeField] public Image[] m_DLProgressBar;

	/// <summary>
	/// Number of leading theme buttons that are unlocked. The button at this index shows the first
	/// timer and the one after it shows the second.
	/// </summary>
	[SerializeField] private int unlockSlots;
	[SerializeField] private RectTransform m_openPosition, m_closePosition;
	[SerializeField] private GameObject m_panel, m_alphaRight, m_alphaLeft;
	[SerializeField] private ScrollRect m_messageScrollRect;
	[SerializeField] private RectTransform m_messageHolder;
	/// <summary>
	/// Horizontal threshold for the left fade; on phones Open replaces it with m_phoneAlphaValue.
	/// </summary>
	[SerializeField] private float m_alphaValue, m_phoneAlphaValue;

	/// <summary>
	/// Set once only two buttons are still locked; after that, an expiry no longer restarts the
	/// second timer or adds the extra unlock.
	/// </summary>
	private bool is1Timer;

	/// <summary>
	/// Time left until the next unlocks, counted down locally once per second between server syncs.
	/// </summary>
	public TimeSpan ClassicSlot1TimeSpan;
	public TimeSpan ClassicSlot2TimeSpan;

	private void Start()
	{
		// The theme color is applied only when the remote theme is something other than "none" or
		// empty.
		if (!RemoteSettingsManager.GameTheme.Equals("none") && !RemoteSettingsManager.GameTheme.Equals(string.Empty))
		{
			alphaSprite.color = MonoManager<GameThemeManager>.Instance.currentAlphaColor;
		}
	}

	// ==============================
	//	Public Methods
	// ==============================

	public override void Open()
	{
		base.Open();
		Debug.LogError("======OPEN CLASSIC THEME OVERLAY");
		BaseCanvas<BGOverlay>.Instance.ChangeToBlue();

		// The panel slides to match the drawer state at the moment of opening, and the drawer is
		// then forced active.
		if(BaseCanvas<TopBarHUD>.Instance.GetDrawerActive())
		{
			OpenPanel();
		}
		else
		{
			ClosePanel();
		}

		unlockSlots = GetUnlockSlots();

		BaseCanvas<TopBarHUD>.Instance.SetActiveDrawer(true);
		// The request is asynchronous, so lock states and timers change only when
		// ServerTimeCallback runs.
		FalconClient.Falcon.Setting.LoadServerTime(ServerTimeCallback);

		if (!GameLoader.Instance.isIpad)
		{
			m_alphaValue = m_phoneAlphaValue;
		}
	}

	void OnDestroy()
	{
		BaseCanvas<BGOverlay>.Instance.ChangeToPurple();
		Debug.LogError("=======ClassicThemeOverlay Close");
		// Stops the repeating per-second tick started by UpdateClassicSlotTimer.
		CancelInvoke();
	}

	public override void Close()
	{
		BaseCanvas<TopBarHUD>.Instance.SetActiveDrawer(false);
		base.Close();
	}

	/// <summary>
	/// A cached theme starts loading the game. An uncached one only starts its download, and the
	/// game is not opened from this call.
	/// </summary>
	public void OnClickSlotsTheme(ClassicThemeButton p_themeButton)
	{
		currentThemeButton = p_themeButton;
		// check if cached
		if (MonoManager<ClassicSpriteStorage>.Instance.IsCached(currentThemeButton.Chapter))
		{
			StartCoroutine(LoadingWaitCoroutine());
			Debug.LogError("SpriteStorage");
		}
		else
		{
			// download 
			MonoManager<ClassicSpriteStorage>.Instance.DownloadLevel(currentThemeButton.LineCount, currentThemeButton.Chapter);
			if (currentThemeButton.DLLock)
			{
				return;
			}
		}
	}

	/// <summary>
	/// The left fade is hidden while the holder sits right of the threshold and shown while it sits
	/// left of it; an exact match leaves it as it was.
	/// </summary>
	public void OnDragScrollRect()
	{
		if (m_messageHolder.transform.localPosition.x > m_alphaValue)
		{
			m_alphaLeft.gameObject.SetActive(false);
		}

		if (m_messageHolder.transform.localPosition.x < m_alphaValue)
		{
			m_alphaLeft.gameObject.SetActive(true);
		}
	}

	public void OpenPanel()
	{
		iTween.Stop(m_panel);
		// 0.6 s tween. iTween calls the oncomplete method by name on this gameObject, so renaming
		// OnCompleteOpenPanel would silently drop the resize.
		iTween.MoveTo(m_panel, iTween.Hash("position", m_openPosition.position, "time", 0.6f, "oncomplete", "OnCompleteOpenPanel", "oncompletetarget", gameObject));
	}

	public void ClosePanel()
	{
		iTween.Stop(m_panel);
		iTween.MoveTo(m_panel, iTween.Hash("position", m_closePosition.position, "time", 0.6f, "oncomplete", "OnCompleteClosePanel", "oncompletetarget", gameObject));
	}

	void OnCompleteClosePanel()
	{
		// When the tween finishes, the panel takes on the size of the close marker as well as its
		// position.
		m_panel.gameObject.GetComponent<RectTransform>().sizeDelta = m_closePosition.sizeDelta;
	}

	void OnCompleteOpenPanel()
	{
		m_panel.gameObject.GetComponent<RectTransform>().sizeDelta = m_openPosition.sizeDelta;
	}
	// ==============================
	//	Private Methods
	// ==============================
	IEnumerator LoadingCoroutine()
	{
		BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.ClassicSlot);
		yield return new WaitForSeconds(1f);

		BaseCanvas<TopBarHUD>.Instance.HideFooter(true);

		Profile.SetGameMode(GameMode.ClassicSlot);
		BaseCanvas<TopBarHUD>.Instance.UpdateMode();

		if (BaseCanvas<ClassicSlotsHUD>.Instance == null)
		{
			BaseCanvas<ClassicSlotsHUD>.Create(this.transform.parent);
		}

		BaseCanvas<ClassicSlotsHUD>.Instance.Open();
		// Chapters count from 1 while ClassicThemes counts from 0, so chapter 1 maps to theme 0.
		BaseCanvas<ClassicSlotsHUD>.Instance.SetTheme((ClassicThemes)(currentThemeButton.Chapter - 1));
		BaseCanvas<ClassicSlotsHUD>.Instance.Init();

		if (MonoManager<ClassicSlotsGameController>.Instance == null)
		{
			MonoManager<ClassicSlotsGameController>.Create(this.transform.parent);
		}
		MonoManager<ClassicSlotsGameController>.Instance.Init(currentThemeButton.LineCount, currentThemeButton.Chapter);
		BaseCanvas<BGOverlay>.Instance.ChangeToPurple();

		// Closing comes last, which turns the drawer off only after the game has been built.
		Close();
	}

	/// <summary>
	/// Waits a frame, assigns the cached sprites, switches the audio and writes the line count,
	/// chapter and starting bet to the profile before LoadingCoroutine reads them.
	/// </summary>
	IEnumerator LoadingWaitCoroutine()
	{
		yield return new WaitForSeconds(0);

		MonoManager<ClassicSpriteStorage>.Instance.AssignIfCached(currentThemeButton.LineCount, currentThemeButton.Chapter);

		MonoManager<AudioManager>.Instance.PlaySound("tapbt", false, 0);
		MonoManager<AudioManager>.Instance.StopMusic();
		MonoManager<AudioManager>.Instance.PlayMusic("classicSlotsBGM", true);

		Profile.SetLineCount(currentThemeButton.LineCount);
		Profile.SetCurrentChapter(currentThemeButton.Chapter);
		// With bet category 0 the starting bet comes from integer division of the chapter: chapter
		// 9 gives 0 and chapter 25 gives 2. Every other category starts at 0.
		if (Profile.GetBetCategory() == 0)
		{
			int multiplier = currentThemeButton.Chapter / 10;
			Profile.SetStartingBet(multiplier);
		}
		else
		{
			Profile.SetStartingBet(0);
		}
		BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.ClassicSlot);
		OpenGameMode();
	}

	void OpenGameMode()
	{
		StartCoroutine(LoadingCoroutine());
	}

	void ServerTimeCallback(FalconCallbackReturn p_callback)
	{
		List<FalconCallbackReturn> result = p_callback.GetItems();
		foreach(var item in result)
		{
			// The server's "now" is the reference for all timer arithmetic here, not the device
			// clock.
			var nowDate = DateTime.Parse(item.Get<string>("now"));

			ClassicSlot1TimeSpan = MonoManager<PlayerDataManager>.Instance.ClassicSlot1ExpirationDate - nowDate;
			ClassicSlot2TimeSpan = MonoManager<PlayerDataManager>.Instance.ClassicSlot2ExpirationDate - nowDate;

			// When the first timer has run out, it restarts at now plus one day. While is1Timer is
			// false, the second timer restarts at now plus two days. The count goes up by one for
			// each expiry, plus one more on the first callback while is1Timer is false. Example: a
			// count of 2 on the first open after an expiry becomes 4.
			if(ClassicSlot1TimeSpan.TotalSeconds <= 0)
			{
				MonoManager<PlayerDataManager>.Instance.ClassicSlot1ExpirationDate = nowDate;
				MonoManager<PlayerDataManager>.Instance.ClassicSlot1ExpirationDate = MonoManager<PlayerDataManager>.Instance.ClassicSlot1ExpirationDate.Add(new TimeSpan(1, 0, 0, 0));

				if (!is1Timer)
				{
					MonoManager<PlayerDataManager>.Instance.ClassicSlot2ExpirationDate = nowDate;
					MonoManager<PlayerDataManager>.Instance.ClassicSlot2ExpirationDate = MonoManager<PlayerDataManager>.Instance.ClassicSlot2ExpirationDate.Add(new TimeSpan(2, 0, 0, 0));

					if (initial)
					{
						unlockSlots++;
					}
				}

				unlockSlots++;
			}

			// Saved before the buttons are refreshed, so the next Open reads the new count through
			// GetUnlockSlots.
			PlayerPrefs.SetInt(UNLOCKSLOTS_TAG, unlockSlots);
			InitialSlots();
			UpdateSlots();
			// Cleared after InitialSlots, so unlocking and the cache check run only on the first
			// pass.
			initial = false;
			UpdateClassicSlotTimer(nowDate);
		}
	}

	/// <summary>
	/// Buttons below the count are unlocked only on the first pass, and every later call only locks
	/// those at or past the count.
	/// </summary>
	public void InitialSlots()
	{
		for(int i = 0; i < ThemeButtons.Length; i++)
		{
			if(i < unlockSlots)
			{
				if(initial)
				{
					ThemeButtons[i].CheckIfCached();
					ThemeButtons[i].SetLock(false);
				}
			}
			else
			{
				ThemeButtons[i].SetLock(true);
			}
		}
	}

	public void UpdateClassicSlotTimer(DateTime current)
	{
		// Unity's overloaded == is true for a destroyed component, so a server reply arriving
		// after the overlay is gone does nothing.
		if(this == null)
		{
			return;
		}
		
		ClassicSlot1TimeSpan = MonoManager<PlayerDataManager>.Instance.ClassicSlot1ExpirationDate - current;
		ClassicSlot2TimeSpan = MonoManager<PlayerDataManager>.Instance.ClassicSlot2ExpirationDate - current;

		if(ClassicSlot1TimeSpan.TotalSeconds <= 0)
		{
			CancelInvoke("UpdateClassicSlotTimer");
		}
		else
		{
			// Starts the per-second tick at once when time is left on the first timer.
			InvokeRepeating("UpdateClassicSlotTimer", 0, 1f);
		}

	}

	/// <summary>
	/// Overload called by name through InvokeRepeating. Each call removes one second from both
	/// spans and redraws the labels; at zero or below it unlocks and stops ticking.
	/// </summary>
	public void UpdateClassicSlotTimer()
	{
		ClassicSlot1TimeSpan = ClassicSlot1TimeSpan.Subtract(new TimeSpan(0, 0, 1));
		ClassicSlot2TimeSpan = ClassicSlot2TimeSpan.Subtract(new TimeSpan(0, 0, 1));
		UpdateText();

		if(ClassicSlot1TimeSpan.TotalSeconds <= 0)
		{
			UnlockSlots();
			CancelInvoke("UpdateClassicSlotTimer");
		}
	}

	public void UpdateSlots()
	{
		if(unlockSlots < ThemeButtons.Length)
		{
			ThemeButtons[unlockSlots].SetImageLock(true);
		}

		if(unlockSlots < ThemeButtons.Length - 1)
		{
			ThemeButtons[unlockSlots + 1].SetImageLock(true);
		}
	}

	/// <summary>
	/// The first label uses the Hours component, while the second uses whole TotalHours because its
	/// span can go past a day: 30 h 15 m shows "30:15:00".
	/// </summary>
	public void UpdateText()
	{
		if(unlockSlots < ThemeButtons.Length)
		{
			ThemeButtons[unlockSlots].SetText(ClassicSlot1TimeSpan.Hours.ToString("D2") + ":" + ClassicSlot1TimeSpan.Minutes.ToString("D2") + ":" + ClassicSlot1TimeSpan.Seconds.ToString("D2"));
		}

		if(unlockSlots < ThemeButtons.Length - 1)
		{
			ThemeButtons[unlockSlots + 1].SetText(((int)ClassicSlot2TimeSpan.TotalHours).ToString("D2") + ":" + ClassicSlot2TimeSpan.Minutes.ToString("D2") + ":" + ClassicSlot2TimeSpan.Seconds.ToString("D2"));
		}
	}

	/// <summary>
	/// Plays the unlock animation on the next button and asks for server time again; the callback
	/// then raises and saves the count.
	/// </summary>
	private void UnlockSlots()
	{
		if(unlockSlots < ThemeButtons.Length)
		{
			// At this point exactly two buttons remain locked, so only the first timer is needed
			// from now on.
			if(unlockSlots == ThemeButtons.Length - 2)
			{
				is1Timer = true;
			}

			ThemeButtons[unlockSlots].PlayUnlockAnim();
			FalconClient.Falcon.Setting.LoadServerTime(ServerTimeCallback);
			UpdateText();
		}
		else
		{
			CancelInvoke("UpdateClassicSlotTimer");
		}
	}

	/// <summary>
	/// Returns 0 when nothing has been saved yet.
	/// </summary>
	public int GetUnlockSlots()
	{
		if (!PlayerPrefs.HasKey(UNLOCKSLOTS_TAG))
		{
			return 0;
		}
		
		return PlayerPrefs.GetInt(UNLOCKSLOTS_TAG);
	}
}
