/*
 * Fills the paytable panel for the current chapter and lets the player page through it. Init shows
 * one line marker per payline, copies the theme's sprites into the cells and icons, and then
 * writes the payout and bonus texts. OnEnable and the left and right buttons move through three
 * pages. The middle page shows one of three panels, chosen by the controller's theme type. Payout
 * rows whose value is zero are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlotsPaytable : MonoBehaviour
{
	#region Initialization
	[SerializeField]
	private Button m_left;
	[SerializeField]
	private Button m_right;
	[SerializeField]
	private GameObject[] m_line;
	[SerializeField]
	private Image m_lineCount;
	[SerializeField]
	private Text m_bonusText;
	[SerializeField]
	private Text m_bonusExpandedText;
	[SerializeField]
	private Text m_bonusJackpotText;
	[SerializeField]
	private Text m_bonusCumulativeText;
	[SerializeField]
	private Text[] m_payoutDiamondTexts;
	[SerializeField]
	private Text[] m_payoutSevenTexts;
	[SerializeField]
	private Text[] m_payoutStarTexts;
	[SerializeField]
	private Text[] m_payoutLemonTexts;
	[SerializeField]
	private Text[] m_payoutAppleTexts;
	[SerializeField]
	private Text[] m_payoutATexts;
	[SerializeField]
	private Text[] m_payoutKTexts;
	[SerializeField]
	private Text[] m_payoutQTexts;
	[SerializeField]
	private Text[] m_payoutJTexts;
	[SerializeField]
	private Text[] m_payoutTenTexts;
    [SerializeField]
    private Text[] m_payoutWildTexts;

    [SerializeField]
	private Image bonusIcon;
	[SerializeField]
	private Image wildIcon;
	[SerializeField]
	private Image scatterIcon;
	[SerializeField]
	private Image[] jackpotIcon;
	[SerializeField]
	private Image  scatterExpandIcon;
	[SerializeField]
	private Image  bonusExpandIcon;
	[SerializeField]
	private Image  wildExpandIcon;
	[SerializeField]
	private Text[] wildJackpotDesc;
	[SerializeField]
	private Text[] wildExpandedDesc;
	[SerializeField]
	private Image wildExpandedScatter;
	[SerializeField]
	private Image scatterCumulativeIcon;
	[SerializeField]
	private Image bonusCumulativeIcon;
	[SerializeField]
	private Image wildCumulativeIcon;
	[SerializeField]
	private Image cumulativeIcon;
	#endregion

	#region Member Variables
	[SerializeField]
	private List<GameObject> m_display = new List<GameObject>();
	[SerializeField]
	private List<Transform> m_cells = new List<Transform>();

	private int m_displayIndex;
	#endregion

	#region Initialization
	public void Init()
	{
		// Chapters are numbered from 1, so one is subtracted to index the per-theme sprite arrays.
		Sprite[] sprites = MonoManager<SpriteStorage>.Instance.m_themeCell[Profile.GetCurrentChapter() - 1];
		// GetLength(1) is the size of the second dimension of the payline array. Markers 0 to
		// paylines-1 are turned on, so m_line needs at least that many entries.
		int paylines = MonoManager<SlotsGameController>.Instance.m_dataHolder.m_paylines.GetLength(1);

		// Every marker is switched off first, so only the first paylines markers end up active
		// whatever state they were in before.
		for (int i = 0; i < m_line.Length; i++)
		{
			m_line[i].SetActive(false);
		}

		for (int i = 0; i < paylines; i++)
		{
			m_line[i].SetActive(true);
		}

		// Cell i gets sprite i, so the cells follow the order of the theme's sprite array, which
		// must hold at least m_cells.Count sprites.
		for(int i = 0; i < m_cells.Count; i++)
		{
			m_cells[i].GetComponent<Image>().sprite = sprites[i];
		}


		// The special icons index the same sprite array by their SlotSymbol value, so the enum
		// order has to match the sprite order.
		bonusIcon.sprite = sprites[(int)SlotSymbol.Bonus];
		wildIcon.sprite = sprites[(int)SlotSymbol.Wild];
		scatterIcon.sprite =  sprites[(int)SlotSymbol.Scatter];

		// jackpotIcon slots 0, 1 and 2 hold the Minor, Major and Mega sprites, in that order.
		jackpotIcon [ 0 ].sprite = sprites [ (int)SlotSymbol.Minor ];
		jackpotIcon [ 1 ].sprite = sprites [ (int)SlotSymbol.Major ];
		jackpotIcon [ 2 ].sprite = sprites [ (int)SlotSymbol.Mega ];
		
		scatterExpandIcon.sprite = sprites[(int)SlotSymbol.Scatter];
		wildExpandIcon.sprite = sprites[(int)SlotSymbol.Wild];
		bonusExpandIcon.sprite =sprites[(int)SlotSymbol.Bonus];

		wildExpandedScatter.sprite = sprites[(int)SlotSymbol.Scatter];

		wildCumulativeIcon.sprite = sprites[(int)SlotSymbol.Wild];
		bonusCumulativeIcon.sprite = sprites[(int)SlotSymbol.Bonus];
		scatterCumulativeIcon.sprite = sprites[(int)SlotSymbol.Scatter];

		cumulativeIcon.sprite = sprites [ (int)SlotSymbol.K ];
		SetPayoutDescription();
		SetBonusDescription();
	}

	private void OnEnable()
	{
		// Reopening the panel always starts on the first page.
		m_displayIndex = 0;
		UpdateDisplay();
	}

	/// <summary>
	/// The index may step past either end here; UpdateDisplay clamps it back into 0 to 2.
	/// </summary>
	public void OnLeftClick()
	{
		m_displayIndex--;
		UpdateDisplay();
	}

	public void OnRightClick()
	{
		m_displayIndex++;
		UpdateDisplay();
	}

	public void OnCloseClick()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt");
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Maps the chapter index to a display name through the ThemeType integer values, then writes
	/// the bonus line into the label for the current theme type. Chapters past VivaLaPuebla get a
	/// generic free-spins line instead.
	/// </summary>
	private void SetBonusDescription()
	{
		string chapterName = "DefaultName";
		string freeSpinDescription = "DefaultDescription";
		string payoutMultipliers = "DefaultMultipliers";

		Debug.LogError("Profile.GetCurrentChapter () " + MonoManager<SlotsGameController>.Instance.CurrentThemeType);

		// Chapter n gives index n-1, which is compared with the ThemeType values. An index with no
		// match keeps "DefaultName".
		switch (Profile.GetCurrentChapter() - 1)
		{
		case (int)ThemeType.WitchForest:
			chapterName = "Witch Forest";
			break;
		case (int)ThemeType.HighNoon:
			chapterName = "High Noon";
			break;
		case (int)ThemeType.SurfsUp:
			chapterName = "Surf's Up!";
			break;
		case (int)ThemeType.MysteryOfTheNile:
			chapterName = "Mystery of the Nile";
			break;
		case (int)ThemeType.KnightsQuest:
			chapterName = "Knight's Quest";
			break;
		case (int)ThemeType.TheBlackPearl:
			chapterName = "The Black Pearl";
			break;
		case (int)ThemeType.GemSearch:
			chapterName = "Gem Search";
			break;
		case (int)ThemeType.MonsterHatcher:
			chapterName = "Monster Hatcher";
			break;
		case (int)ThemeType.WasabiBlitz:
			chapterName = "Wasabi Blitz";
			break;
		case ( int )ThemeType.SugarRush:
			chapterName = "Sugar Rush";
			break;
		case ( int )ThemeType.FaerieMagic:
			chapterName = "Faerie Magic";
			break;
		case ( int )ThemeType.TavernBrawl:
			chapterName = "Tavern Brawl";
			break;
		case ( int )ThemeType.TowerBombers:
			chapterName = "Tower Bombers";
			break;
		case ( int )ThemeType.CSI:
			chapterName = "CSI";
			break;
		case ( int )ThemeType.ClownfishCatch:
			chapterName = "Clownfish Catch";
			break;
		case ( int )ThemeType.RedHood:
			chapterName = "Red Hood";
			break;
		case ( int )ThemeType.BunnyBop:
			chapterName = "Bunny Bop";
			break;
		case ( int )ThemeType.VivaLaPuebla:
			chapterName = "Viva La Puebla";
			break;
		}

		// An index above VivaLaPuebla's value always writes to m_bonusText, whatever the theme
		// type.
		if (Profile.GetCurrentChapter() - 1 <= (int)ThemeType.VivaLaPuebla)
		{
			// The label chosen here matches the panel that UpdateDisplay shows on page 1:
			// ExpandedWild uses m_display[4], Cumulative uses m_display[5], and every other type
			// uses m_display[1].
			if (MonoManager<SlotsGameController>.Instance.CurrentThemeType == ThemeType.ExpandedWild)
			{
				m_bonusExpandedText.text = "Get 3 or more bonus symbols to play " + chapterName + "!";

			}
			else if (MonoManager<SlotsGameController>.Instance.CurrentThemeType == ThemeType.Cumulative)
			{
				m_bonusCumulativeText.text = "Get 3 or more bonus symbols to play " + chapterName + "!";
			}
			else
			{
				m_bonusText.text = "Get 3 or more bonus symbols to play " + chapterName + "!";
			}
		}
		else
		{
			m_bonusText.text = "Get 3 or more bonus symbols to obtain free spins!";
		}
	}

	#endregion

	#region Paytable
	/// <summary>
	/// Pages 0 and 2 set all six panels, so m_display needs at least six entries. Page 1 only hides
	/// panels 0 and 2. Since page 1 is reached only from page 0 or page 2, that is enough to leave
	/// just the chosen panel active.
	/// </summary>
	private void UpdateDisplay()
	{
		switch (m_displayIndex)
		{
		case 0:
			m_display[0].SetActive(true);
			m_display[1].SetActive(false);
			m_display[2].SetActive(false);
			m_display[3].SetActive(false);
			m_display[4].SetActive(false);
			m_display[5].SetActive(false);
			break;
		case 1:
			m_display[0].SetActive(false);
			if (MonoManager<SlotsGameController>.Instance.CurrentThemeType == ThemeType.ExpandedWild)
			{
				m_display[4].SetActive(true);
			}
			else if (MonoManager<SlotsGameController>.Instance.CurrentThemeType == ThemeType.Cumulative)
			{
				m_display[5].SetActive(true);
			}
			else
			{
				m_display[1].SetActive(true);
			}

			m_display[2].SetActive(false);
			break;
		case 2:
			m_display[0].SetActive(false);
			m_display[1].SetActive(false);
			m_display[2].SetActive(true);
			m_display[3].SetActive(false);
			m_display[4].SetActive(false);
			m_display[5].SetActive(false);
			break;
		}

		// Both buttons are re-enabled, and then the index is clamped and the button at an end is
		// disabled. Example: stepping right from 2 gives 3, which matches no case, so the panels
		// stay as they are; the index is then set back to 2 and the right button is disabled.
		m_left.interactable = true;
		m_right.interactable = true;

		if (m_displayIndex <= 0)
		{
			m_displayIndex = 0;
			m_left.interactable = false;
		}
		else if (m_displayIndex >= 2)
		{
			m_displayIndex = 2;
			m_right.interactable = false;
		}
	}

	/// <summary>
	/// Writes the Wild payouts for 5, 4, 3 and 2 matches, in that slot order, with "N0" thousand
	/// separators. The same values go into both the jackpot and the expanded description texts.
	/// Init does not call this method.
	/// </summary>
	public void SetWildPayOut()
	{
		wildJackpotDesc[0].text = MonoManager<SlotsGameController>.Instance.m_payout5[(int)SlotSymbol.Wild].ToString("N0");
		wildJackpotDesc[1].text = MonoManager<SlotsGameController>.Instance.m_payout4[(int)SlotSymbol.Wild].ToString("N0");
		wildJackpotDesc[2].text = MonoManager<SlotsGameController>.Instance.m_payout3[(int)SlotSymbol.Wild].ToString("N0");
		wildJackpotDesc[3].text = MonoManager<SlotsGameController>.Instance.m_payout2[(int)SlotSymbol.Wild].ToString("N0");

		wildExpandedDesc[0].text = MonoManager<SlotsGameController>.Instance.m_payout5[(int)SlotSymbol.Wild].ToString("N0");
		wildExpandedDesc[1].text = MonoManager<SlotsGameController>.Instance.m_payout4[(int)SlotSymbol.Wild].ToString("N0");
		wildExpandedDesc[2].text = MonoManager<SlotsGameController>.Instance.m_payout3[(int)SlotSymbol.Wild].ToString("N0");
		wildExpandedDesc[3].text = MonoManager<SlotsGameController>.Instance.m_payout2[(int)SlotSymbol.Wild].ToString("N0");
	}

	/// <summary>
	/// Fills the payout texts for each of the ten regular symbols. Each array is ordered from the
	/// highest match count down to the lowest.
	/// </summary>
	private void SetPayoutDescription()
	{

			SetPayoutText(m_payoutDiamondTexts, SlotSymbol.Diamond);
			SetPayoutText(m_payoutSevenTexts, SlotSymbol.Seven);
			SetPayoutText(m_payoutStarTexts, SlotSymbol.Star);
			SetPayoutText(m_payoutLemonTexts, SlotSymbol.Lemon);
			SetPayoutText(m_payoutAppleTexts, SlotSymbol.Apple);
			SetPayoutText(m_payoutATexts, SlotSymbol.A);
			SetPayoutText(m_payoutKTexts, SlotSymbol.K);
			SetPayoutText(m_payoutQTexts, SlotSymbol.Q);
			SetPayoutText(m_payoutJTexts, SlotSymbol.J);
			SetPayoutText(m_payoutTenTexts, SlotSymbol.Ten);

	}

	/// <summary>
	/// Slot i shows the payout for 5-i matching symbols, so slot 0 is five of a kind and slot 3 is
	/// two. Slots past index 3 are left unchanged.
	/// </summary>
	private void SetPayoutText(Text[] p_text, SlotSymbol p_payoutSymbol)
	{
		for (int i = 0; i < p_text.Length; i++)
		{
			switch (i)
			{
			case 0:
				p_text[i].text = MonoManager<SlotsGameController>.Instance.m_dataHolder.m_payoutTable.GetPayout(p_payoutSymbol).Payout5.ToString();
				break;
			case 1:
				p_text[i].text = MonoManager<SlotsGameController>.Instance.m_dataHolder.m_payoutTable.GetPayout(p_payoutSymbol).Payout4.ToString();
				break;
			case 2:
				p_text[i].text = MonoManager<SlotsGameController>.Instance.m_dataHolder.m_payoutTable.GetPayout(p_payoutSymbol).Payout3.ToString();
				break;
			case 3:
				p_text[i].text = MonoManager<SlotsGameController>.Instance.m_dataHolder.m_payoutTable.GetPayout(p_payoutSymbol).Payout2.ToString();
				break;
			}

			// Payouts use plain ToString here, so a zero payout is exactly "0". That row's parent
			// is then hidden, and nothing in this method shows it again.
			if (p_text[i].text == "0")
			{
				p_text[i].transform.parent.gameObject.SetActive(false);
			}
		}
	}
	#endregion
}
