/*
 * Runs a three-reel classic slot game. Init loads the tables and art for a given line count. Spin
 * rolls a 3x3 result and loads it into the spinning reels. Control then goes Spin →
 * CoroutineSpinWheel (charges the bet and starts SpinWheelSequence) → CheckResult →
 * ShowResultSequence, which pays out, shows the overlays and, during auto-spin, calls Spin again.
 * The result lives in m_reels and the per-spin tallies in m_totalWin and m_winningLines, which
 * ResetSpin clears; Init must run first, since the tables and m_totalLines come from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClassicSlotsGameController : MonoManager<ClassicSlotsGameController>
{
	/// <summary>
	/// Result grid indexed [reel, row]; rows 0 to 2 are the first three cells of each spin reel and
	/// the row numbers held in SlotsConstants.ClassicLinePatterns.
	/// </summary>
	private ClassicSlotSymbol[,] m_reels = new ClassicSlotSymbol[3, 3];
	/// <summary>
	/// Indexes into ClassicLinePatterns of the lines that paid this spin; ShowWinningLines animates
	/// exactly these.
	/// </summary>
	private List<int> m_winningLines = new List<int>();
	/// <summary>
	/// Per-line payouts, appended by CheckResult in the same order as m_winningLines.
	/// </summary>
	private List<long> m_winningAmount = new List<long>();

	[SerializeField]
	private SlotsBGAdjuster m_bgAdjuster;

	[SerializeField]
	private SpriteRenderer m_BG;

	[SerializeField]
	private SpriteRenderer m_container;

	[SerializeField]
	private SpriteRenderer m_title;

	[SerializeField]
	private SpriteRenderer m_titleAnimation;

	[SerializeField]
	private SpriteMask m_titleMask;

	[SerializeField]
	private SpriteRenderer m_payline;

	/// <summary>
	/// Paired with m_slotsWheel by reel index; Spin writes results into cells 0 to 2 of these
	/// spinning reels.
	/// </summary>
	[SerializeField]
	private ClassicSlotsWheelSpin[] m_spinWheel;

	/// <summary>
	/// Display wheels whose cells are animated for wins and whose cell count places the previous
	/// result; Init loops over this array's length and indexes m_spinWheel alike, so both need at
	/// least three entries.
	/// </summary>
	[SerializeField]
	private ClassicSlotsWheel[] m_slotsWheel;

	[SerializeField]
	private Animator m_borderReelLights;

	[SerializeField]
	private Animator m_puro;

	[SerializeField]
	private GameObject m_subtleReelLights;

	[SerializeField]
	private ParticleSystem m_particle1;

	[SerializeField]
	private ParticleSystem m_particle2;

	/// <summary>
	/// One table per reel, read as table[i] for reel i, so three entries are needed.
	/// </summary>
	private ClassicProbabilityTable[] m_probabilityTables;

	private ClassicPayoutTable m_payoutTable;

	private bool m_isAutoSpin;

	private int m_autoSpinAmount;

	private int m_totalLines;

	[HideInInspector]
	public long m_totalWin;

	/// <summary>
	/// True when any scored line shows Jackpot on all three reels.
	/// </summary>
	private bool m_bIsJackpotMega;

	/// <summary>
	/// ChangeColor tints entries 0 and 1 of each of these three arrays.
	/// </summary>
	[SerializeField]
	private SpriteRenderer[] light;

	[SerializeField]
	private SpriteRenderer[] medium;

	[SerializeField]
	private SpriteRenderer[] dark;

	/// <summary>
	/// Three shades each: entry 0 for light renderers, 1 for medium, 2 for dark and for both
	/// particle systems.
	/// </summary>
	[SerializeField]
	public Color32[] blue;
	[SerializeField]
	public Color32[] red;
	[SerializeField]
	public Color32[] yellow;

	/// <summary>
	/// Set from outside; ShowResultSequence waits while it is true before big-win and auto-spin
	/// handling.
	/// </summary>
	public bool IsInLevelUp { get { return m_bIsInLevelUp; } set { m_bIsInLevelUp = value; } }

	private bool m_bIsInLevelUp;

	/// <summary>
	/// True until the first Spin after Init, so that spin skips copying a previous result into the
	/// spin reels.
	/// </summary>
	private bool m_firstSpin = true;

	/// <summary>
	/// Loads the line-count tables and the art, scales the background, initialises every wheel,
	/// applies chapter colours and shows the game with spin state reset.
	/// </summary>
	public virtual void Init(int p_totalLines, int p_level)
	{
		// Spin and CheckResult use these tables directly, so Init must run before the first spin.
		m_probabilityTables = MonoManager<ClassicSlotsManager>.Instance.GetProbabilityTable(p_totalLines);
		m_payoutTable = MonoManager<ClassicSlotsManager>.Instance.GetPayoutTable(p_totalLines);

        if (m_probabilityTables != null)
            Debug.LogError("probability table active");

        if (m_payoutTable != null)
            Debug.LogError("payoutTable table active");

        m_totalLines = p_totalLines;

		m_BG.sprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicSlotsBG;
		m_container.sprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicSlotsContainer;
		m_title.sprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicSlotsTitle;
		m_titleAnimation.sprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicSlotsTitle;
		m_titleMask.sprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicSlotsTitle;

		// Only the single-line game gets a payline sprite; Close clears it again.
		if (p_totalLines == 1) {
			m_payline.sprite = MonoManager<ClassicSpriteStorage>.Instance.m_classicPayline;
        }

        // The background is scaled so its height matches the view height (orthographicSize times
        // 2), overscaled by 2.05 on screens of aspect 1.7 or wider and by 1.95 otherwise.
        m_BG.transform.localScale = new Vector3(1f, 1f, 1f);

		//SCALE BG TO CAMERA
		if (Camera.main.aspect >= 1.7f) {
            Debug.Log("16:9");
            // 16:9
            float size = m_BG.sprite.bounds.size.y;
			// Example: orthographicSize 5 and a sprite 10 units tall give 10.25 / 10 = 1.025.
			float scaleHeight = (Camera.main.orthographicSize * 2.05f) / size;

			m_BG.transform.localScale = Vector3.one * scaleHeight;
        }
        else 
        {
			// 16:10
			float size = m_BG.sprite.bounds.size.y;
			float scaleHeight = (Camera.main.orthographicSize * 1.95f) / size;

            m_BG.transform.localScale = Vector3.one * scaleHeight;
        }
        

        for (int i = 0; i < m_slotsWheel.Length; i++) {
			m_slotsWheel[i].Init();
			m_spinWheel[i].Init();
		}

		ChangeColor();
		gameObject.SetActive(true);
		m_firstSpin = true;
		m_bIsInLevelUp = false;
	}

	/// <summary>
	/// Returns to home music, stops any running spin sequence, hides the reel lights and the game
	/// object, and clears the payline sprite.
	/// </summary>
	public void Close()
	{
		MonoManager<AudioManager>.Instance.StopMusic();
		MonoManager<AudioManager>.Instance.PlayMusic("home");
		ResetSpin();
		m_subtleReelLights.SetActive(false);
		m_borderReelLights.gameObject.SetActive(false);
		m_puro.gameObject.gameObject.SetActive(false);
		gameObject.SetActive(false);
		m_payline.sprite = null;
	}

	/// <summary>
	/// Starts a spin. The spinning reels first get the last result, then a fresh 3x3 result, and
	/// then CoroutineSpinWheel plays it out.
	/// </summary>
	public virtual void Spin()
	{
		// The spin reel's last three cells get the previous result, so it starts scrolling from
		// what is on screen; the cell count comes from the matching display wheel.
		if (!m_firstSpin) {
			// Set currently spinning wheel to  last result - 3 produced symbol first
			for (int i = 0; i < 3; i++) {
				ClassicSlotsCell[] cells = m_spinWheel[i].ReelWheel.m_cells;
				int cell_count = m_slotsWheel[i].GetCellCount();

				cells [cell_count - 3].SetSymbol (m_reels [i, 0], true);
				cells[cell_count - 2].SetSymbol(m_reels[i, 1], true);
				cells[cell_count - 1].SetSymbol(m_reels[i, 2], true);
			}
		}
		m_firstSpin = false;
		// ResetSpin stops every coroutine, so a ShowResultSequence that called Spin for auto-spin
		// ends here.
		ResetSpin();

		ClassicProbabilityTable[] table = m_probabilityTables;

		// Each reel shows either one symbol in row 1 with blanks above and below it, or a blank
		// row 1 with symbols in rows 0 and 2. A roll above m_middleBlankProbability picks the
		// first layout: at 0.3, about 70% of reels show a middle symbol.
		for (int i = 0; i < 3; i++) {
			// middle reel has a chance to have no symbol
			if (UnityEngine.Random.Range (0f, 1f) > table [i].m_middleBlankProbability) {
				m_reels [i, 0] = ClassicSlotSymbol.Blank;
				m_reels [i, 1] = table [i].GetRandomSymbol ();
				m_reels [i, 2] = ClassicSlotSymbol.Blank;
			} else {
				m_reels [i, 0] = table [i].GetRandomSymbol();
				m_reels [i, 1] = ClassicSlotSymbol.Blank;
				m_reels [i, 2] = table [i].GetRandomSymbol();
			}

			ClassicSlotsCell[] cells = m_spinWheel[i].ReelWheel.m_cells;

			for (int j = 0; j < 3; j++) {
				// Define the next 3 symbols ( acts as the result )
				cells[j].SetSymbol(m_reels[i, j], true);
			}
		}
        
        // Called as a plain method; it charges the bet and starts the coroutine that plays the
        // spin.
        CoroutineSpinWheel();
    }

	/// <summary>
	/// Tints the light, medium and dark renderers and both particle systems by chapter: red for
	/// chapter 3, blue for 2, 4, 7, 9, 17, 18 and 20, yellow for the rest.
	/// </summary>
	void ChangeColor()
	{
		switch (Profile.GetCurrentChapter ()) {
		    case 3:
			    for (int i = 0; i < 2; i++) {
				    light[i].color = red[0];
				    medium[i].color = red[1];
				    dark[i].color = red[2];
				    m_particle1.startColor = red[2];
				    m_particle2.startColor = red[2];
			    }
			    break;
		    case 2:
		    case 4:
		    case 7:
		    case 9:
		case 17:
		case 18:
		case 20:
			for (int i = 0; i < 2; i++) {
				    light[i].color = blue[0];
				    medium[i].color = blue[1];
				    dark[i].color = blue[2];
				    m_particle1.startColor = blue[2];
				    m_particle2.startColor = blue[2];
			    }
			    break;
		    default:
			    for (int i = 0; i < 2; i++) {
				    light[i].color = yellow[0];
				    medium[i].color = yellow[1];
				    dark[i].color = yellow[2];
				    m_particle1.startColor = yellow[2];
				    m_particle2.startColor = yellow[2];
			    }
			    break;
		}
	}

	public void CoroutineSpinWheel()
	{
		// Cancels any pending Invoke of this method, so a queued call does not run after this one.
		CancelInvoke("CoroutineSpinWheel");
        float scale = 0f;

				// Subtle lights turn on only for chapters below 7 and chapters 10 and 19; they are
				// hidden later by the result sequence or Close.
				if (Profile.GetCurrentChapter() < 7 || Profile.GetCurrentChapter ()== 10 || Profile.GetCurrentChapter() == 19)
        {
			m_subtleReelLights.gameObject.SetActive(true);
		}
		// Turning the border lights off and on again makes their animation start over for each
		// spin.
		m_borderReelLights.gameObject.SetActive(false);
		m_borderReelLights.gameObject.SetActive(true);

        

		switch (Profile.GetBetCategory()) {
		    case 0:
				scale = ((float)(BaseCanvas<ClassicSlotsHUD>.Instance.TotalBet / SlotsConstants.SLOTS_BET_VALUES[0, SlotsConstants.SLOTS_BET_VALUES.GetLength(1)-1]) * 0.05f);
				break;
		    case 1:
				scale = ((float)( BaseCanvas<ClassicSlotsHUD>.Instance.TotalBet / SlotsConstants.SLOTS_BET_VALUES[1, SlotsConstants.SLOTS_BET_VALUES.GetLength(1) - 1]) * 0.075f);
				break;
		    case 2:
				scale = ((float)(BaseCanvas<ClassicSlotsHUD>.Instance.TotalBet / SlotsConstants.SLOTS_BET_VALUES[2, SlotsConstants.SLOTS_BET_VALUES.GetLength(1) - 1]) * 0.1f);
				break;
		}
        // The full TotalBet is taken before the reels move, and again on every auto-spin, since
        // each one goes through Spin.
        MonoManager<PlayerDataManager>.Instance.DeductPlayerCoins(BaseCanvas<ClassicSlotsHUD>.Instance.TotalBet, "Slots");

        // StopAllCoroutines and ResetSpin end any running sequence, leaving the new
        // SpinWheelSequence as the only one.
        StopAllCoroutines();
		ResetSpin();
        StartCoroutine("SpinWheelSequence");
		MonoManager<AudioManager>.Instance.StopSoundEffects();
		MonoManager<AudioManager>.Instance.PlaySound("classicSpinning", true);
	}

	private IEnumerator SpinWheelSequence()
	{
		m_isAutoSpin = false;
		if (BaseCanvas<ClassicSlotsHUD>.Instance.AutoSpinCount > 0)
			m_isAutoSpin = true;

		int respin = 0;
		bool isPuro = false;

		// Each line whose first two reels match on a non-blank symbol adds 2 respins for the third
		// reel. With three lines and two such matches, respin is 4.
		for (int i = 0; i < m_totalLines; i++) {
			ClassicSlotSymbol[] rows = new ClassicSlotSymbol[2];
			rows [0] = m_reels [0, SlotsConstants.ClassicLinePatterns [i, 0]];
			rows [1] = m_reels [1, SlotsConstants.ClassicLinePatterns [i, 1]];

			if (rows [0] == rows [1] && rows [0] != ClassicSlotSymbol.Blank) {
				isPuro = true;
				respin += 2;
                Debug.LogError("PURO");
            }
		}

		for (int i = 0; i < 2; i++)
			m_spinWheel [i].Spin (m_isAutoSpin, false, 0);

		m_spinWheel [2].Spin (m_isAutoSpin, respin > 0, respin);

		// The puro effect shows once reel 1 stops, while reel 2 still spins; the FadeOut trigger
		// later fires even if it never showed.
		while (!m_spinWheel [1].DoneSpinning) {
			yield return null;
		}

		if (isPuro) {
			m_puro.gameObject.SetActive (true);
			MonoManager<AudioManager>.Instance.PlaySound ("puro34");
		}

		while (!m_spinWheel [2].DoneSpinning) {
			yield return null;
		}

		m_puro.SetTrigger ("FadeOut");
		MonoManager<AudioManager>.Instance.StopSoundEffects();
		// Scoring waits for the last reel; ShowResultSequence then reads the tallies CheckResult
		// built.
		CheckResult ();
		StartCoroutine("ShowResultSequence");
	}

	/// <summary>
	/// Clears the per-spin tallies and stops every coroutine on this component, including one that
	/// calls it.
	/// </summary>
	private void ResetSpin()
	{
		m_totalWin = 0;
		m_bIsJackpotMega = false;
		m_winningLines.Clear ();

		StopAllCoroutines();
	}

	/// <summary>
	/// Scores each active line into m_totalWin, m_winningLines and m_winningAmount and sets the
	/// mega-jackpot flag.
	/// </summary>
	protected virtual void CheckResult()
	{
		for (int i = 0; i < m_totalLines; i++) {
			// Create Pattern for Evaluating
			ClassicSlotSymbol[] rows = new ClassicSlotSymbol[3];
		
			// ClassicLinePatterns[i, reel] gives the row read on each reel for line i.
			rows[0] = m_reels[0, SlotsConstants.ClassicLinePatterns[i, 0]];
			rows[1] = m_reels[1, SlotsConstants.ClassicLinePatterns[i, 1]];
			rows[2] = m_reels[2, SlotsConstants.ClassicLinePatterns[i, 2]];

			long payout = m_payoutTable.GetPayout(rows).Payout;

			// Each wild on a paying line multiplies again: base 10 with two Wild1 at multiplier 2
			// gives 40, and Wild1 plus Wild2 at 3 gives 60.
			if (payout > 0) {
				for (int j = 0; j < 3; j++) {
					if (rows [j] == ClassicSlotSymbol.Wild1) {
						payout *= m_payoutTable.m_wild1Multiplier;
					}
                    else if (rows[j] == ClassicSlotSymbol.Wild2)
                    {
                        payout *= m_payoutTable.m_wild2Multiplier;
                    }
				}
				Debug.LogError (payout);
				m_totalWin += payout;
				m_winningLines.Add (i);
				m_winningAmount.Add(payout);
			}

			// Once a line shows Jackpot on all three reels the flag stays set and later lines skip
			// the check; this does not depend on the line paying.
			if (!m_bIsJackpotMega) {
				m_bIsJackpotMega = true;
				for (int j = 0; j < 3; j++) {
					if (rows [j] != ClassicSlotSymbol.Jackpot) {
						m_bIsJackpotMega = false;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Pays out, awards experience, then runs the big-win and mega-jackpot overlays and either ends
	/// the session or continues auto-spin.
	/// </summary>
	private IEnumerator ShowResultSequence()
	{
		int totalBet = (int)BaseCanvas<ClassicSlotsHUD>.Instance.TotalBet;
		// Table payouts are per unit of BetValue: a raw sum of 40 at BetValue 5 pays 200 coins.
		m_totalWin *= BaseCanvas<ClassicSlotsHUD>.Instance.BetValue;

        Debug.LogError("Total Win:" + m_totalWin);
        // won
        if (m_totalWin > 0)
        {
            MonoManager<PlayerDataManager>.Instance.AddPlayerCoins((ulong)m_totalWin, "Classic Slots");

            BaseCanvas<ClassicSlotsHUD>.Instance.UpdateWinnings((ulong)m_totalWin);
            MonoManager<PlayerDataManager>.Instance.SetStatistics(totalBet, (ulong)m_totalWin - (ulong)totalBet);

            // The 1.8 seconds of win animation finish before experience and overlays.
            yield return ShowWinningLines();
        }
        else
        {
            BaseCanvas<ClassicSlotsHUD>.Instance.UpdateWinnings(0);
        }

        MonoManager<PlayerDataManager>.Instance.ComputeExperience(totalBet, "Classic Slots");

		// Holds here while a level-up is in progress, as set through IsInLevelUp.
		while (m_bIsInLevelUp) {
			yield return null;
		}

		Debug.LogError("WINNINGS: " + m_totalWin + " FOR BIG WIN: " + (10f * m_totalLines * BaseCanvas<ClassicSlotsHUD>.Instance.BetValue));

        // A big win needs ten times lines times BetValue, compared after the scaling above: 5
        // lines at BetValue 100 need 5000 coins.
        if (m_totalWin >= 10f * m_totalLines * BaseCanvas<ClassicSlotsHUD>.Instance.BetValue)
        {
            Debug.LogError("BIG WIN!!!!!!!");
            MonoManager<AudioManager>.Instance.PlaySound("Bonus");
			MonoManager<AudioManager>.Instance.PlaySound("BigWin");
			BaseCanvas<BigWinOverlay>.Instance.Open((ulong)m_totalWin, BaseCanvas<ClassicSlotsHUD>.Instance.TotalBet);

            // Waits until the overlay is gone or inactive before logging the event.
            while (BaseCanvas<BigWinOverlay>.Exist() && BaseCanvas<BigWinOverlay>.Instance.gameObject.activeInHierarchy)
            {
                yield return null;
            }
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("Amount", m_totalWin.ToString());
            AppsFlyer.trackRichEvent("Big Win Trigger", eventValue);
        }

		// The mega jackpot overlay shows for four seconds before auto-spin goes on, as the next
		// spin's ResetSpin stops this coroutine and clears the flag.
		if (m_bIsJackpotMega) {
			Dictionary<string, string> eventValue = new Dictionary<string, string>();
			eventValue.Add("Jackpot Type", "Mega");
			MonoManager<AudioManager>.Instance.PlaySound ("slotsjackpot");
			BaseBundledOverlay<MegaJackpotOverlay>.Instance.Open();
			// The theme index is the chapter minus one, and the tier is the bet category.
			MonoManager<ProgressiveJackpotManager>.Instance.WinClassicSlotsJackpot((ClassicThemes)(Profile.GetCurrentChapter() - 1), (BettingTier)Profile.GetBetCategory());
            CasinoGPGManager.Instance.UpdatePlayerAchievement("MEGA_JACKPOT_ACHIEVEMENT_ID");
			yield return new WaitForSeconds (4);
			BaseBundledOverlay<MegaJackpotOverlay>.Instance.Close ();
		}

        // With no auto-spins left, the HUD takes input again and the reel lights fade.
        if (BaseCanvas<ClassicSlotsHUD>.Instance.AutoSpinCount <= 0)
        {
            BaseCanvas<ClassicSlotsHUD>.Instance.EnableInput(true);

            m_subtleReelLights.SetActive(false);
            m_borderReelLights.SetTrigger("FadeOut");

            m_puro.SetTrigger("FadeOut");
        }
        else
        {
            yield return new WaitForSeconds(1f);

            // Compares the cost of all remaining auto-spins, not only the next one, with the
            // coins.
            if ((long)BaseCanvas<ClassicSlotsHUD>.Instance.TotalBet * (long)BaseCanvas<ClassicSlotsHUD>.Instance.AutoSpinCount > (long)MonoManager<PlayerDataManager>.Instance.Coins)
            {
                // At bet index 0 there is no cheaper bet, so auto-spin is stopped, the get-gold
                // overlay opens and StopAllCoroutines ends this sequence.
                if (Profile.GetBetIndex() == 0)
                {
					BaseCanvas<ClassicSlotsHUD>.Instance.AutoSpinCount = 0;

					BaseBundledOverlay<GetGoldOverlay>.Instance.Open((ulong)BaseCanvas<ClassicSlotsHUD>.Instance.TotalBet * (ulong)BaseCanvas<ClassicSlotsHUD>.Instance.AutoSpinCount);

					StopAllCoroutines();
					BaseCanvas<ClassicSlotsHUD>.Instance.OnClickStop();
					BaseCanvas<ClassicSlotsHUD>.Instance.EnableInput(true);

					m_subtleReelLights.SetActive(false);
					m_borderReelLights.SetTrigger("FadeOut");

					m_puro.SetTrigger("FadeOut");
				}
                else
                {
                    // The bet is lowered one step at a time through the HUD until one spin fits
                    // the coins or the bet index reads 0. If TotalBet already fits, the bet is
                    // kept even though the whole remaining run does not fit.
                    while (BaseCanvas<ClassicSlotsHUD>.Instance.TotalBet > MonoManager<PlayerDataManager>.Instance.Coins)
                    {
                        if (Profile.GetBetIndex() == 0)
						{
							BaseCanvas<ClassicSlotsHUD>.Instance.AutoSpinCount = 0;

							BaseBundledOverlay<GetGoldOverlay>.Instance.Open((ulong)BaseCanvas<ClassicSlotsHUD>.Instance.TotalBet * (ulong)BaseCanvas<ClassicSlotsHUD>.Instance.AutoSpinCount);

							StopAllCoroutines();
							BaseCanvas<ClassicSlotsHUD>.Instance.OnClickStop();
							BaseCanvas<ClassicSlotsHUD>.Instance.EnableInput(true);

							m_subtleReelLights.SetActive(false);
							m_borderReelLights.SetTrigger("FadeOut");

							m_puro.SetTrigger("FadeOut");
							break;
						}
                        else
                        {
                            BaseCanvas<ClassicSlotsHUD>.Instance.OnClickLessBet();
                        }
                    }

                    // Spins only if the current bet is affordable.
                    if (BaseCanvas<ClassicSlotsHUD>.Instance.TotalBet <= MonoManager<PlayerDataManager>.Instance.Coins)
                    {
                        Spin();
                        m_totalWin = 0;
                    }
                }
				
			    yield return null;
            }
            else
            {
                Spin();
                m_totalWin = 0;
            }
        }
	}

	/// <summary>
	/// Returns true as soon as any symbol is Seven, High1, High2 or High3; an empty set gives
	/// false.
	/// </summary>
	protected bool CheckIfHighSymbol(ClassicSlotSymbol[] p_set)
	{
		for (int i = 0; i < p_set.Length; i++) {
			if (p_set[i] == ClassicSlotSymbol.Seven
				|| p_set[i] == ClassicSlotSymbol.High1
				|| p_set[i] == ClassicSlotSymbol.High2
				|| p_set[i] == ClassicSlotSymbol.High3) {

				return true;
			}
			
		}
		return false;
	}

	/// <summary>
	/// Sets to null the sprites Init and Close manage on the six renderers.
	/// </summary>
	private void ClearImage()
	{
		m_BG.sprite = null;
		m_container.sprite = null;
		m_title.sprite = null;
		m_payline.sprite = null;
		m_titleAnimation.sprite = null;
		m_titleMask.sprite = null;
	}



	/// <summary>
	/// Lights every winning line's cells at once, holds 1.8 seconds, then stops the animators of
	/// all cells on the three display wheels.
	/// </summary>
	private IEnumerator ShowWinningLines()
	{
		for (int i = 0; i < m_winningLines.Count; i++) {
			PlayWinningCells (m_winningLines [i]);
		}
			
		yield return new WaitForSeconds (1.8f);
		StopCellAnimations ();
	}

	/// <summary>
	/// Animates the cell at the line's row on each display wheel; these rows match m_reels, since
	/// both come from ClassicLinePatterns.
	/// </summary>
	private void PlayWinningCells(int line)
	{
		for (int wheel = 0; wheel < 3; wheel++) {
			ClassicSlotsCell[] cells = m_slotsWheel [wheel].m_cells;

			int index = SlotsConstants.ClassicLinePatterns [line, wheel];
			cells [index].SetAnimator (true);
        }
    }

	/// <summary>
	/// Turns off every cell, not just the winning ones, so no cell animation is left running.
	/// </summary>
	private void StopCellAnimations()
	{
		for (int wheel = 0; wheel < 3; wheel++) {
			ClassicSlotsCell[] cells = m_slotsWheel [wheel].m_cells;
			foreach (ClassicSlotsCell cell in cells)
				cell.SetAnimator (false);
		}
	}
}
