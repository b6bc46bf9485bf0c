/*
 * Drives one reel: it fills the reel's cells with the symbols of the next result and moves the
 * reel with iTween tweens. Init must run before any symbols are produced, since it loads the strip
 * data and theme type that RandomizeSymbols, TutorialSymbols and RiggedSymbols read. One of those
 * fills the visible cells 2 to 4 (and cells 0 and 1 in the ExpandedWild theme). Spin then moves
 * the reel from m_startPosition until CompleteSpinning, after any passes through Respin, settles
 * it and sets DoneSpinning. The flags and positions recorded during a fill are read later through
 * HasBonus, HasScatter, HasWild and CumulativeCount and by the Play and Stop animation methods.
 */
using UnityEngine;
using System.Collections;
using MiniJSON;
using System.Collections.Generic;

[RequireComponent(typeof(SlotsWheel))]
public class SlotsWheelSpin: MonoBehaviour
{
	#region Private Variables

	/// <summary>
	/// Local position the reel is snapped back to at the start of each spin; its x is kept for
	/// every move tween.
	/// </summary>
	[Header("Spin Mechanics")]
	[SerializeField]
	private Vector2 m_startPosition;
	[SerializeField]
	private float m_speed = 1.0f;
	[SerializeField]
	private float m_blurDistance;
	[SerializeField]
	private Material m_blurMaterial;
	[SerializeField]
	private int m_reelNumber = 0;
	/// <summary>
	/// Skips copying the first five cells onto the last five on the very first fill, when there is
	/// no previous result; each of the three fill methods sets it to false.
	/// </summary>
	private bool m_firstSpin = true;


	[SerializeField]
	private float m_readyTime = 0.1f;
	[SerializeField]
	private float m_readyDistance = 0.2f;

	/// <summary>
	/// After the spin tween the reel sits at y = m_stopBounceDistance; the final tween then moves
	/// it to y = 0 over m_stopBounceTime.
	/// </summary>
	[SerializeField]
	private float m_stopBounceTime = 0.1f;
	[SerializeField]
	private float m_stopBounceDistance = 0.3f;


	/// <summary>
	/// Cell indices of the last Bonus, Scatter and Wild recorded by a fill or rig. The Play and
	/// Stop methods animate these cells, and a value carries over from earlier spins when no new
	/// symbol is found.
	/// </summary>
	private int m_bonusPosition = 2;
	private int m_scatterPosition = 2;
	private int m_wildPosition = 2;


	/// <summary>
	/// The visible rows are cells m_startTarget to m_endTarget, inclusive: 2, 3 and 4.
	/// </summary>
	private int m_startTarget = 2;
	private int m_endTarget = 4;

	/// <summary>
	/// Set by Spin. While m_respin is true, each finished spin tween starts another pass through
	/// Respin, which decrements m_respinCount and clears the flag once the count reaches zero.
	/// </summary>
	private bool m_respin = false;
	private int m_respinCount = 0;

	//MULTIPLIER
	private Dictionary<int, float> m_multiplierTable;

	//PROBABILITY
	private ProbabilityTable m_probTable;

	private SlotsWheel m_slotsWheel;

	/// <summary>
	/// False from Spin until CompleteSpinning's settling pass; true before the first spin.
	/// </summary>
	private bool m_doneSpinning = true;

	private bool m_hasBonus = false;
	private bool m_hasScatter = false;
	private bool m_hasWild = false;

	/// <summary>
	/// Number of K symbols (Cumulative theme) drawn into the visible rows by RandomizeSymbols, or
	/// Cumulative symbols drawn by GetRandomSymbol. Only RandomizeSymbols resets it.
	/// </summary>
	private int m_cumulativeCount = 0;

	private ThemeType m_currentThemeType;

	#endregion

	#region Properties

	/// <summary>
	/// Looks up the SlotsWheel once and caches it; RequireComponent keeps one on the same
	/// GameObject.
	/// </summary>
	public SlotsWheel ReelWheel
	{
		get
		{
			if (m_slotsWheel == null)
			{
				m_slotsWheel = GetComponent<SlotsWheel>();
			}
			return m_slotsWheel;
		}
	}

	/// <summary>
	/// Read by callers to know when the reel has settled; it turns true when the final bounce
	/// starts, not when it ends.
	/// </summary>
	public bool DoneSpinning
	{
		get { return m_doneSpinning; }
	}

	public bool HasBonus
	{
		get { return m_hasBonus; }
	}

	public bool HasScatter
	{
		get { return m_hasScatter; }
	}

	public bool HasWild
	{
		get { return m_hasWild; }
	}

	/// <summary>
	/// Count of K symbols from the last RandomizeSymbols call; the tutorial and rigged fills leave
	/// it unchanged.
	/// </summary>
	public int CumulativeCount
	{
		get { return m_cumulativeCount; }
	}

	#endregion

	#region Scriptable Object

	/// <summary>
	/// Serialized, but Init replaces it with the game controller's data holder.
	/// </summary>
	[SerializeField]
	private SlotsStripDataHolder m_stripData;

	#endregion

	/// <summary>
	/// Sets up iTween on this GameObject unless the active scene is the one named TestProbability.
	/// </summary>
	private void Awake()
	{
		if (UnityEngine.SceneManagement.SceneManager.GetActiveScene() != UnityEngine.SceneManagement.SceneManager.GetSceneByName("TestProbability"))
		{
			iTween.Init(gameObject);
		}
	}

	/// <summary>
	/// Must run before any fill. It takes the strip data from the game controller and the theme
	/// type from the data for the profile's current theme. It resets the blur, and for the
	/// WildMultiplier theme it parses the multiplier table from the theme's ExtraData.
	/// </summary>
	public void Init(int p_wheelNumber)
	{
		m_stripData = MonoManager<SlotsGameController>.Instance.m_dataHolder;
		SlotsData data = NonMonoManager<SlotsDataManager>.Instance.GetData(Profile.GetTheme());
		// Resets the shared blur material to no blur before the first spin.
		BlurEffect(0.0f);

		m_currentThemeType = data.SlotsThemeType;

		if (m_currentThemeType == ThemeType.WildMultiplier)
		{
			LoadMultiplierTable(data.ExtraData);
		}
	}

	/// <summary>
	/// Expects a JSON array of objects, each holding a probability and a multiplier under the
	/// SlotsConstants tags; an entry with probability 0.5 and multiplier 2 becomes the pair 2 →
	/// 0.5. The table is rebuilt on every call. A repeated multiplier makes Dictionary.Add throw,
	/// and JSON that is not an array leaves table null, so the loop throws.
	/// </summary>
	private void LoadMultiplierTable(string p_json)
	{
		m_multiplierTable = new Dictionary<int, float>();
		List<object> table = Json.Deserialize(p_json) as List<object>;

		for (int i = 0; i < table.Count; i++)
		{
			Dictionary<string, object> probPair = table[i] as Dictionary<string, object>;
			// Single.Parse and Int32.Parse read the value's string form with the current culture
			// and throw on text they cannot parse.
			float prob = System.Single.Parse(probPair[SlotsConstants.PROBABILITY_TAG].ToString());
			int multiplier = System.Int32.Parse(probPair[SlotsConstants.MULTIPLIER_TAG].ToString());
			m_multiplierTable.Add(multiplier, prob);
		}
	}

	/// <summary>
	/// Produces a normal result for this reel. After copying the previous view forward and clearing
	/// the Bonus, Scatter and Wild flags, it picks a random start in this reel's strip. It writes
	/// the next three strip entries into cells 2 to 4 and records where a Bonus, Scatter or Wild
	/// landed; a later one overwrites an earlier position. In the ExpandedWild theme a Wild
	/// stretches down into EmptyWild cells and ends the read. The other branch counts K symbols for
	/// the Cumulative theme.
	/// </summary>
	public void RandomizeSymbols(bool p_isFreeSpin = false)
	{
		m_cumulativeCount = 0;
		int totalCells = ReelWheel.m_cells.Length;

		if (m_firstSpin == false)
		{
			// Copies the first five cells' sprites onto the last five, so the end of the strip
			// shows the previous result while the reel spins from its start position.
			ReelWheel.m_cells[totalCells - 5].CopySprite(ReelWheel.m_cells[0]);
			ReelWheel.m_cells[totalCells - 4].CopySprite(ReelWheel.m_cells[1]);
			ReelWheel.m_cells[totalCells - 3].CopySprite(ReelWheel.m_cells[2]);
			ReelWheel.m_cells[totalCells - 2].CopySprite(ReelWheel.m_cells[3]);
			ReelWheel.m_cells[totalCells - 1].CopySprite(ReelWheel.m_cells[4]);
		}
		m_firstSpin = false;

		m_hasBonus = false;
		m_hasScatter = false;
		m_hasWild = false;

		switch (m_currentThemeType)
		{
			case ThemeType.ExpandedWild:
				int tableIterations = m_stripData.m_mainSymbolStrip[m_reelNumber - 1].Table.Length;
				// Random.Range with ints excludes the maximum, so tableStart runs from 0 to the
				// strip length minus one.
				int tableStart = Random.Range(0, tableIterations);
				for (int i = 0; i < 3; i++)
				{
					// Wraps at the end of the strip by moving the start back a strip's length, so the
					// read goes on from position 0: with a length of 20 and a start of 19, 19, 0, 1.
					if (tableStart + i >= tableIterations)
					{
						tableStart -= tableIterations;
					}

					SlotSymbol symbol = m_stripData.m_mainSymbolStrip[m_reelNumber - 1].Table[tableStart + i];
					ReelWheel.m_cells[i + m_startTarget].SetSymbol(symbol);
					if (symbol == SlotSymbol.Bonus)
					{
						m_hasBonus = true;
						m_bonusPosition = i + m_startTarget;
					}
					else if (symbol == SlotSymbol.Scatter)
					{
						m_hasScatter = true;
						m_scatterPosition = i + m_startTarget;
					}
					else if (symbol == SlotSymbol.Wild)
					{
						m_hasWild = true;
						m_wildPosition = i + m_startTarget;
						// The Wild sits at cell i + 2, and the two cells below it become
						// EmptyWild. With i = 1, cell 3 holds the Wild and cells 4 and 5 become
						// EmptyWild, so the stretch can reach past the visible rows.
						if (i <= 2)
						{
							ReelWheel.m_cells[i + 3].SetSymbol(SlotSymbol.EmptyWild, false);
						}

						if (i <= 3)
						{
							ReelWheel.m_cells[i + 4].SetSymbol(SlotSymbol.EmptyWild, false);
						}
						// Adding 2, then the loop's own increment, takes i to at least 3 for any
						// Wild, so no more strip entries are read. A Wild at i = 0 leaves cells 3
						// and 4 as EmptyWild rather than strip symbols.
						i = i + 2;
					}
				}
				break;
			case ThemeType.Cumulative:
			case ThemeType.WildConverter:
			case ThemeType.WildMultiplier:
			case ThemeType.StickyWild:
			default:
				// Normal, ProgressiveJackpot and any theme not listed above also land here.
				tableIterations = m_stripData.m_mainSymbolStrip[m_reelNumber - 1].Table.Length;
				tableStart = Random.Range(0, tableIterations);
				for (int i = 0; i < 3; i++)
				{
					if (tableStart + i >= tableIterations)
					{
						tableStart -= tableIterations;
					}
					SlotSymbol symbol = m_stripData.m_mainSymbolStrip[m_reelNumber - 1].Table[tableStart + i];
					ReelWheel.m_cells[i + m_startTarget].SetSymbol(symbol);
					if (symbol == SlotSymbol.Bonus)
					{
						m_hasBonus = true;
						m_bonusPosition = i + m_startTarget;
					}
					else if (symbol == SlotSymbol.Scatter)
					{
						m_hasScatter = true;
						m_scatterPosition = i + m_startTarget;
					}
					else if (symbol == SlotSymbol.K && m_currentThemeType == ThemeType.Cumulative)
					{
						// K is counted only in the Cumulative theme; PlayCumulative later clears
						// these same K cells.
						m_cumulativeCount++;
					}
					else if (symbol == SlotSymbol.Wild)
					{
						m_hasWild = true;
						m_wildPosition = i + m_startTarget;
					}
				}
				break;
		}
	}

	/// <summary>
	/// Draws from m_probTable up to five times. For visible rows (p_position at or past
	/// m_startTarget), a Bonus, Scatter or Wild is redrawn when the reel already has one. An
	/// accepted Bonus or Scatter is recorded with its position, but a Wild is not. Rows before
	/// m_startTarget take the first draw unchecked. If all five draws are rejected, the fifth one
	/// is returned anyway.
	/// </summary>
	private SlotSymbol GetRandomSymbol(int p_position)
	{
		int breakout = 5;
		SlotSymbol randomSymbol = SlotSymbol.A;
		while (breakout > 0)
		{
			breakout--;
			randomSymbol = m_probTable.GetRandomSymbol();
			if (p_position >= m_startTarget)
			{
				if (randomSymbol == SlotSymbol.Bonus && m_hasBonus == true)
				{
					continue;
				}

				if (randomSymbol == SlotSymbol.Scatter && m_hasScatter == true)
				{
					continue;
				}

				if (randomSymbol == SlotSymbol.Wild && m_hasWild == true)
				{
					continue;
				}

				if (randomSymbol == SlotSymbol.Cumulative)
				{
					// Cumulative symbols go into the same counter that RandomizeSymbols uses for
					// K.
					m_cumulativeCount++;
				}

				if (randomSymbol == SlotSymbol.Bonus)
				{
					m_hasBonus = true;
					m_bonusPosition = p_position;
				}
				else if (randomSymbol == SlotSymbol.Scatter)
				{
					m_hasScatter = true;
					m_scatterPosition = p_position;
				}
			}
			break;
		}

		return randomSymbol;
	}

	/// <summary>
	/// Picks a multiplier by walking the table and summing probabilities until the sum reaches a
	/// uniform draw in [0, 1]. With entries 2 → 0.5 and 3 → 0.5 and a draw of 0.7, the sum is 0.5
	/// after the first entry and 1.0 after the second, so 3 is returned. If the probabilities sum
	/// to less than the draw, it logs an error and returns 1.
	/// </summary>
	private int GetMultiplier()
	{
		float multiplierRandom = Random.Range(0.0f, 1.0f);
		float tracker = 0.0f;
		foreach (KeyValuePair<int, float> pair in m_multiplierTable)
		{
			tracker += pair.Value;
			if (tracker >= multiplierRandom)
			{
				return pair.Key;
			}
		}
		Debug.LogError("No Multiplier: " + multiplierRandom);
		return 1;
	}

	/// <summary>
	/// Writes fixed symbols into cells 2 to 4 for tutorial screens 2, 5 and 8, chosen by
	/// p_reelNumber from 1 to 5. Other screens or reel numbers keep whatever the cells held after
	/// the copy. Unlike the other fills, it neither clears nor sets the Bonus, Scatter, Wild or
	/// cumulative state, so those keep their last values.
	/// </summary>
	public void TutorialSymbols(int p_reelNumber)
	{
		int totalCells = ReelWheel.m_cells.Length;

		if (m_firstSpin == false)
		{
			ReelWheel.m_cells[totalCells - 5].CopySprite(ReelWheel.m_cells[0]);
			ReelWheel.m_cells[totalCells - 4].CopySprite(ReelWheel.m_cells[1]);
			ReelWheel.m_cells[totalCells - 3].CopySprite(ReelWheel.m_cells[2]);
			ReelWheel.m_cells[totalCells - 2].CopySprite(ReelWheel.m_cells[3]);
			ReelWheel.m_cells[totalCells - 1].CopySprite(ReelWheel.m_cells[4]);
		}
		m_firstSpin = false;

		switch (BaseCanvas<TutorialOverlay>.Instance.m_currentScreen)
		{
			case 2:
				switch (p_reelNumber)
				{
					case 1:
						ReelWheel.m_cells[2].SetSymbol(SlotSymbol.Lemon);
						ReelWheel.m_cells[3].SetSymbol(SlotSymbol.Ten);
						ReelWheel.m_cells[4].SetSymbol(SlotSymbol.Lemon);
						break;
					case 2:
						ReelWheel.m_cells[2].SetSymbol(SlotSymbol.Q);
						ReelWheel.m_cells[3].SetSymbol(SlotSymbol.J);
						ReelWheel.m_cells[4].SetSymbol(SlotSymbol.J);
						break;
					case 3:
						ReelWheel.m_cells[2].SetSymbol(SlotSymbol.Ten);
						ReelWheel.m_cells[3].SetSymbol(SlotSymbol.Lemon);
						ReelWheel.m_cells[4].SetSymbol(SlotSymbol.A);
						break;
					case 4:
						ReelWheel.m_cells[2].SetSymbol(SlotSymbol.Diamond);
						ReelWheel.m_cells[3].SetSymbol(SlotSymbol.Lemon);
						ReelWheel.m_cells[4].SetSymbol(SlotSymbol.Apple);
						break;
					case 5:
						ReelWheel.m_cells[2].SetSymbol(SlotSymbol.Q);
						ReelWheel.m_cells[3].SetSymbol(SlotSymbol.Star);
						ReelWheel.m_cells[4].SetSymbol(SlotSymbol.Wild);
						break;
				}
				break;
			case 5:
				switch (p_reelNumber)
				{
					case 1:
						ReelWheel.m_cells[2].SetSymbol(SlotSymbol.Wild);
						ReelWheel.m_cells[3].SetSymbol(SlotSymbol.Apple);
						ReelWheel.m_cells[4].SetSymbol(SlotSymbol.A);
						// In ExpandedWild the Wild in cell 2 covers the column, so cells 3 and 4
						// become EmptyWild and the symbols just set there are overwritten.
						if (m_currentThemeType == ThemeType.ExpandedWild)
						{
							ReelWheel.m_cells[3].SetSymbol(SlotSymbol.EmptyWild, false);
							ReelWheel.m_cells[4].SetSymbol(SlotSymbol.EmptyWild, false);
						}
						break;
					case 2:
						ReelWheel.m_cells[2].SetSymbol(SlotSymbol.Lemon);
						ReelWheel.m_cells[3].SetSymbol(SlotSymbol.Apple);
						ReelWheel.m_cells[4].SetSymbol(SlotSymbol.A);
						break;
					case 3:
						ReelWheel.m_cells[2].SetSymbol(SlotSymbol.Wild);
						ReelWheel.m_cells[3].SetSymbol(SlotSymbol.Apple);
						ReelWheel.m_cells[4].SetSymbol(SlotSymbol.A);
						if (m_currentThemeType == ThemeType.ExpandedWild)
						{
							ReelWheel.m_cells[3].SetSymbol(SlotSymbol.EmptyWild, false);
							ReelWheel.m_cells[4].SetSymbol(SlotSymbol.EmptyWild, false);
						}
						break;
					case 4:
						ReelWheel.m_cells[2].SetSymbol(SlotSymbol.Q);
						ReelWheel.m_cells[3].SetSymbol(SlotSymbol.Apple);
						ReelWheel.m_cells[4].SetSymbol(SlotSymbol.A);
						break;
					case 5:
						ReelWheel.m_cells[2].SetSymbol(SlotSymbol.Wild);
						ReelWheel.m_cells[3].SetSymbol(SlotSymbol.Q);
						ReelWheel.m_cells[4].SetSymbol(SlotSymbol.A);
						if (m_currentThemeType == ThemeType.ExpandedWild)
						{
							ReelWheel.m_cells[3].SetSymbol(SlotSymbol.EmptyWild, false);
							ReelWheel.m_cells[4].SetSymbol(SlotSymbol.EmptyWild, false);
						}
						break;
				}
				break;
			case 8:
				switch (p_reelNumber)
				{
					case 1:
						ReelWheel.m_cells[2].SetSymbol(SlotSymbol.Diamond);
						ReelWheel.m_cells[3].SetSymbol(SlotSymbol.Star);
						ReelWheel.m_cells[4].SetSymbol(SlotSymbol.J);
						break;
					case 2:
						ReelWheel.m_cells[2].SetSymbol(SlotSymbol.J);
						ReelWheel.m_cells[3].SetSymbol(SlotSymbol.Star);
						ReelWheel.m_cells[4].SetSymbol(SlotSymbol.J);
						break;
					case 3:
						// On screen 8 the ExpandedWild theme gets an A in place of the Wild, here
						// and on reel 5.
						if (m_currentThemeType == ThemeType.ExpandedWild)
						{
							ReelWheel.m_cells[2].SetSymbol(SlotSymbol.A);
						}
						else
						{
							ReelWheel.m_cells[2].SetSymbol(SlotSymbol.Wild);
						}
						ReelWheel.m_cells[3].SetSymbol(SlotSymbol.Star);
						ReelWheel.m_cells[4].SetSymbol(SlotSymbol.J);
						break;
					case 4:
						ReelWheel.m_cells[2].SetSymbol(SlotSymbol.Diamond);
						ReelWheel.m_cells[3].SetSymbol(SlotSymbol.A);
						ReelWheel.m_cells[4].SetSymbol(SlotSymbol.J);
						break;
					case 5:
						if (m_currentThemeType == ThemeType.ExpandedWild)
						{
							ReelWheel.m_cells[2].SetSymbol(SlotSymbol.A);
						}
						else
						{
							ReelWheel.m_cells[2].SetSymbol(SlotSymbol.Wild);
						}
						ReelWheel.m_cells[3].SetSymbol(SlotSymbol.Seven);
						ReelWheel.m_cells[4].SetSymbol(SlotSymbol.K);
						break;
				}
				break;
		}
	}

	/// <summary>
	/// Starts the reel's motion; the symbols must already be in the cells. The reel snaps to
	/// m_startPosition and rises by m_readyDistance over m_readyTime. After that same delay it
	/// moves linearly to y = m_stopBounceDistance, and CompleteSpinning is called on arrival.
	/// iTween's speed option derives the duration from the distance, and an autospin multiplies the
	/// speed by 1.3.
	/// </summary>
	public void Spin(bool p_autoSpin = false, bool p_respin = false, int p_respinCount = 0)
	{
		float passedSpeed = m_speed;
		if (p_autoSpin)
		{
			passedSpeed = m_speed * 1.3f;
		}

		// The blur runs from m_blurDistance to 0 through BlurEffect and lasts longer with each
		// respin: 0.8 s with none, 2.4 s with p_respinCount = 2.
		iTween.ValueTo(this.gameObject, iTween.Hash("delay", m_readyTime, "from", m_blurDistance, "to", 0, "time", 0.8f * (p_respinCount + 1), "onupdate", "BlurEffect"));
		transform.localPosition = m_startPosition;
		// The respin settings are stored for CompleteSpinning and Respin to read on each completed
		// tween.
		m_doneSpinning = false;
		m_respin = p_respin;
		m_respinCount = p_respinCount;

		//Ready
		iTween.MoveTo
			(
				this.gameObject,
				iTween.Hash("x", m_startPosition.x, "y", transform.localPosition.y + m_readyDistance,
					"time", m_readyTime,
					"islocal", true
				)
			);
		//Spin
		iTween.MoveTo
			(
				this.gameObject,
				iTween.Hash("delay", m_readyTime,
									"x", m_startPosition.x, "y", m_stopBounceDistance,
									"speed", passedSpeed,
									"oncomplete", "CompleteSpinning",
									"easetype", iTween.EaseType.linear,
									"islocal", true
							)
			);
	}

	/// <summary>
	/// Called by iTween, by name, when a spin or respin tween ends. If a respin is pending, it
	/// copies the symbols of cells 0 to 3 onto the last four cells and starts another pass.
	/// Otherwise it plays the finish sound and eases the reel from m_stopBounceDistance to y = 0.
	/// DoneSpinning turns true as soon as that bounce tween starts.
	/// </summary>
	private void CompleteSpinning()
	{
		if (m_respin)
		{
			int totalCells = ReelWheel.m_cells.Length;
			// Copies the symbols through SetSymbol, not just the sprites as the fills do, so the
			// strip end shows the landed result during the respin.
			ReelWheel.m_cells[totalCells - 4].SetSymbol(ReelWheel.m_cells[0].Symbol);
			ReelWheel.m_cells[totalCells - 3].SetSymbol(ReelWheel.m_cells[1].Symbol);
			ReelWheel.m_cells[totalCells - 2].SetSymbol(ReelWheel.m_cells[2].Symbol);
			ReelWheel.m_cells[totalCells - 1].SetSymbol(ReelWheel.m_cells[3].Symbol);
			StartCoroutine(Respin());
		}
		else
		{
			MonoManager<AudioManager>.Instance.PlaySound("finishedspin", false, 0f);
			iTween.MoveTo
			(
				this.gameObject,
				iTween.Hash(
					"x", m_startPosition.x, "y", 0,
					"time", m_stopBounceTime,
					"islocal", true,
					"easetype", iTween.EaseType.easeOutCubic
				)
			);
			m_doneSpinning = true;
		}
	}

	/// <summary>
	/// Runs one extra pass. It places the reel 0.2 below m_startPosition.y + m_stopBounceDistance
	/// and tweens it back to y = m_stopBounceDistance at 1.5 times the speed, with CompleteSpinning
	/// as the callback again. With p_respinCount = 2 there are two respins before the reel settles.
	/// With 0 and p_respin true there is still one, as the count drops to -1.
	/// </summary>
	private IEnumerator Respin()
	{
		this.transform.localPosition = new Vector2(m_startPosition.x, m_startPosition.y + m_stopBounceDistance - 0.2f);
		float passedSpeed = m_speed * 1.5f;
		iTween.MoveTo(this.gameObject,
					iTween.Hash("x", m_startPosition.x, "y", m_stopBounceDistance,
						"speed", passedSpeed,
						"oncomplete", "CompleteSpinning",
						"easetype", iTween.EaseType.linear,
						"islocal", true
					)
				);
		m_respinCount--;

		// Once the count reaches zero, the next CompleteSpinning settles the reel instead of
		// starting another respin.
		if (m_respinCount <= 0)
		{
			m_respin = false;
		}
		yield return null;
		// One frame later the reel is moved again, to 0.6 below that same sum.
		this.transform.localPosition = new Vector2(m_startPosition.x, m_startPosition.y + m_stopBounceDistance - 0.6f);
	}

	/// <summary>
	/// Turns the cell at p_pos into an EmptyWild unless it already holds a Wild. If the cell held a
	/// Scatter or Bonus, that flag is cleared first, so PlayScatter or PlayBonus will not animate
	/// it. m_hasWild is left as it was. p_changeSprite picks which SetSymbol call is used.
	/// </summary>
	public void ConvertToWild(int p_pos, bool p_changeSprite = true)
	{
		SlotSymbol symbol = ReelWheel.m_cells[p_pos].Symbol;
		if (symbol == SlotSymbol.Scatter)
		{
			m_hasScatter = false;
		}
		else if (symbol == SlotSymbol.Bonus)
		{
			m_hasBonus = false;
		}

		if (symbol != SlotSymbol.Wild)
		{
			if (p_changeSprite)
			{
				ReelWheel.m_cells[p_pos].SetSymbol(SlotSymbol.EmptyWild, true);
			}
			else
			{
				ReelWheel.m_cells[p_pos].SetSymbol(SlotSymbol.EmptyWild, false, false);
			}
		}
	}

	/// <summary>
	/// Target of the blur tween's onupdate callback and of Init's reset; it writes the value to the
	/// material's _Distance property.
	/// </summary>
	private void BlurEffect(float p_value)
	{
		m_blurMaterial.SetFloat("_Distance", p_value);
	}

	/// <summary>
	/// Animates the Bonus cell recorded by the last fill or rig, if the reel has one.
	/// </summary>
	public void PlayBonus()
	{
		if (m_hasBonus)
		{
			ReelWheel.m_cells[m_bonusPosition].CellAnimation.PlayBonus();
		}

	}

	public void PlayScatter()
	{
		if (m_hasScatter)
		{
			ReelWheel.m_cells[m_scatterPosition].CellAnimation.PlayScatter();
		}

	}

	public void PlayWild()
	{
		if (m_hasWild)
		{
			ReelWheel.m_cells[m_wildPosition].CellAnimation.PlayWild(1);
		}
	}

	/// <summary>
	/// The Stop methods do not check the flags, so they act on the stored position even when the
	/// current result has no such symbol; before any Bonus is recorded, that is cell 2.
	/// </summary>
	public void StopBonus()
	{
		ReelWheel.m_cells[m_bonusPosition].CellAnimation.StopBonus();
	}

	public void StopScatter()
	{
		ReelWheel.m_cells[m_scatterPosition].CellAnimation.StopScatter();
	}

	/// <summary>
	/// Cells 0 and 1 are stopped only for ExpandedWild, whose rigged wild positions can be 0 or 1.
	/// </summary>
	public void StopWilds()
	{
		if (m_currentThemeType == ThemeType.ExpandedWild)
		{
			ReelWheel.m_cells[0].CellAnimation.StopWild();
			ReelWheel.m_cells[1].CellAnimation.StopWild();
		}
		ReelWheel.m_cells[2].CellAnimation.StopWild();
		ReelWheel.m_cells[3].CellAnimation.StopWild();
		ReelWheel.m_cells[4].CellAnimation.StopWild();
	}

	/// <summary>
	/// Stops all three jackpot animations on the visible cells 2 to 4, whatever symbols they show.
	/// </summary>
	public void StopJackpots()
	{
		ReelWheel.m_cells[2].CellAnimation.StopMegaJackpot();
		ReelWheel.m_cells[3].CellAnimation.StopMegaJackpot();
		ReelWheel.m_cells[4].CellAnimation.StopMegaJackpot();

		ReelWheel.m_cells[2].CellAnimation.StopMajorJackpot();
		ReelWheel.m_cells[3].CellAnimation.StopMajorJackpot();
		ReelWheel.m_cells[4].CellAnimation.StopMajorJackpot();

		ReelWheel.m_cells[2].CellAnimation.StopMinorJackpot();
		ReelWheel.m_cells[3].CellAnimation.StopMinorJackpot();
		ReelWheel.m_cells[4].CellAnimation.StopMinorJackpot();
	}

	public void StopAnimations()
	{
		if (m_currentThemeType == ThemeType.ExpandedWild)
		{
			ReelWheel.m_cells[0].StopAnimation();
			ReelWheel.m_cells[1].StopAnimation();
		}
		ReelWheel.m_cells[2].StopAnimation();
		ReelWheel.m_cells[3].StopAnimation();
		ReelWheel.m_cells[4].StopAnimation();
	}

	/// <summary>
	/// Clears every K in the visible rows and places an object from the game controller's
	/// cumulative pool at each cleared cell's world position. These are the K cells counted by
	/// RandomizeSymbols in the Cumulative theme.
	/// </summary>
	public void PlayCumulative()
	{
		for (int i = m_startTarget; i <= m_endTarget; i++)
		{
			if (ReelWheel.m_cells[i].Symbol == SlotSymbol.K)
			{
				ReelWheel.m_cells[i].RemoveSprite();
				MonoManager<SlotsGameController>.Instance.SlotsCumulativePool.PlaceObject(ReelWheel.m_cells[i].transform.position);
			}
		}
	}

	#region Rigging

	/// <summary>
	/// Fills the reel with a predetermined result instead of a strip draw. Like RandomizeSymbols,
	/// it first copies the previous view and clears the flags. BigWin reads a table chosen by
	/// theme, and for some themes by p_lineNumber. SmallWin reads a table chosen by the data
	/// holder's asset name. The Bonus and Scatter types fill plain symbols and may add one special
	/// symbol. Each table is indexed as [p_combination, row, reel - 1], with row 0 going to cell 2.
	/// It always returns false.
	/// </summary>
	public bool RiggedSymbols(int p_lineNumber, SlotsRigType p_rigType, int p_combination)
	{
		bool quickStop = false;
		int totalCells = ReelWheel.m_cells.Length;
		Debug.LogError("RIGGED: " + p_rigType + " " + p_lineNumber + " " + p_combination);

		if (m_firstSpin == false)
		{
			ReelWheel.m_cells[totalCells - 5].CopySprite(ReelWheel.m_cells[0]);
			ReelWheel.m_cells[totalCells - 4].CopySprite(ReelWheel.m_cells[1]);
			ReelWheel.m_cells[totalCells - 3].CopySprite(ReelWheel.m_cells[2]);
			ReelWheel.m_cells[totalCells - 2].CopySprite(ReelWheel.m_cells[3]);
			ReelWheel.m_cells[totalCells - 1].CopySprite(ReelWheel.m_cells[4]);
		}
		m_firstSpin = false;

		m_hasBonus = false;
		m_hasScatter = false;
		m_hasWild = false;

		switch (p_rigType)
		{
			case SlotsRigType.BigWin:
				// A is the fallback: a theme or line count with no matching table leaves all three
				// cells as A.
				SlotSymbol top = SlotSymbol.A;
				SlotSymbol middle = SlotSymbol.A;
				SlotSymbol bottom = SlotSymbol.A;

				switch (m_currentThemeType)
				{
					case ThemeType.StickyWild:
						top = GetRiggedSymbol(SlotsConstants.RIGGED_STICKYWILD_15[p_combination, 0, m_reelNumber - 1]);
						middle = GetRiggedSymbol(SlotsConstants.RIGGED_STICKYWILD_15[p_combination, 1, m_reelNumber - 1]);
						bottom = GetRiggedSymbol(SlotsConstants.RIGGED_STICKYWILD_15[p_combination, 2, m_reelNumber - 1]);
						break;
					case ThemeType.Normal:
						top = GetRiggedSymbol(SlotsConstants.RIGGED_NORMAL_50[p_combination, 0, m_reelNumber - 1]);
						middle = GetRiggedSymbol(SlotsConstants.RIGGED_NORMAL_50[p_combination, 1, m_reelNumber - 1]);
						bottom = GetRiggedSymbol(SlotsConstants.RIGGED_NORMAL_50[p_combination, 2, m_reelNumber - 1]);
						break;
					case ThemeType.Cumulative:
						switch (p_lineNumber)
						{
							case 25:
								top = GetRiggedSymbol(SlotsConstants.RIGGED_CUMULATIVE_25[p_combination, 0, m_reelNumber - 1]);
								middle = GetRiggedSymbol(SlotsConstants.RIGGED_CUMULATIVE_25[p_combination, 1, m_reelNumber - 1]);
								bottom = GetRiggedSymbol(SlotsConstants.RIGGED_CUMULATIVE_25[p_combination, 2, m_reelNumber - 1]);
								break;
							case 35:
								top = GetRiggedSymbol(SlotsConstants.RIGGED_CUMULATIVE_35[p_combination, 0, m_reelNumber - 1]);
								middle = GetRiggedSymbol(SlotsConstants.RIGGED_CUMULATIVE_35[p_combination, 1, m_reelNumber - 1]);
								bottom = GetRiggedSymbol(SlotsConstants.RIGGED_CUMULATIVE_35[p_combination, 2, m_reelNumber - 1]);
								break;
							case 40:
								top = GetRiggedSymbol(SlotsConstants.RIGGED_CUMULATIVE_40[p_combination, 0, m_reelNumber - 1]);
								middle = GetRiggedSymbol(SlotsConstants.RIGGED_CUMULATIVE_40[p_combination, 1, m_reelNumber - 1]);
								bottom = GetRiggedSymbol(SlotsConstants.RIGGED_CUMULATIVE_40[p_combination, 2, m_reelNumber - 1]);
								break;
							case 50:
								top = GetRiggedSymbol(SlotsConstants.RIGGED_CUMULATIVE_50[p_combination, 0, m_reelNumber - 1]);
								middle = GetRiggedSymbol(SlotsConstants.RIGGED_CUMULATIVE_50[p_combination, 1, m_reelNumber - 1]);
								bottom = GetRiggedSymbol(SlotsConstants.RIGGED_CUMULATIVE_50[p_combination, 2, m_reelNumber - 1]);
								break;
						}
						break;
					case ThemeType.ExpandedWild:
						switch (p_lineNumber)
						{
							case 15:
								top = GetRiggedSymbol(SlotsConstants.RIGGED_EXPANDED_15[p_combination, 0, m_reelNumber - 1]);
								middle = GetRiggedSymbol(SlotsConstants.RIGGED_EXPANDED_15[p_combination, 1, m_reelNumber - 1]);
								bottom = GetRiggedSymbol(SlotsConstants.RIGGED_EXPANDED_15[p_combination, 2, m_reelNumber - 1]);
								break;
							case 20:
								top = GetRiggedSymbol(SlotsConstants.RIGGED_EXPANDED_20[p_combination, 0, m_reelNumber - 1]);
								middle = GetRiggedSymbol(SlotsConstants.RIGGED_EXPANDED_20[p_combination, 1, m_reelNumber - 1]);
								bottom = GetRiggedSymbol(SlotsConstants.RIGGED_EXPANDED_20[p_combination, 2, m_reelNumber - 1]);
								break;
							case 30:
								top = GetRiggedSymbol(SlotsConstants.RIGGED_EXPANDED_30[p_combination, 0, m_reelNumber - 1]);
								middle = GetRiggedSymbol(SlotsConstants.RIGGED_EXPANDED_30[p_combination, 1, m_reelNumber - 1]);
								bottom = GetRiggedSymbol(SlotsConstants.RIGGED_EXPANDED_30[p_combination, 2, m_reelNumber - 1]);
								break;
							case 40:
								top = GetRiggedSymbol(SlotsConstants.RIGGED_EXPANDED_40[p_combination, 0, m_reelNumber - 1]);
								middle = GetRiggedSymbol(SlotsConstants.RIGGED_EXPANDED_40[p_combination, 1, m_reelNumber - 1]);
								bottom = GetRiggedSymbol(SlotsConstants.RIGGED_EXPANDED_40[p_combination, 2, m_reelNumber - 1]);
								break;
							case 50:
								top = GetRiggedSymbol(SlotsConstants.RIGGED_EXPANDED_50[p_combination, 0, m_reelNumber - 1]);
								middle = GetRiggedSymbol(SlotsConstants.RIGGED_EXPANDED_50[p_combination, 1, m_reelNumber - 1]);
								bottom = GetRiggedSymbol(SlotsConstants.RIGGED_EXPANDED_50[p_combination, 2, m_reelNumber - 1]);
								break;
						}
						break;
					case ThemeType.ProgressiveJackpot:
						switch (p_lineNumber)
						{
							case 50:
								top = GetRiggedSymbol(SlotsConstants.RIGGED_JACKPOT_50[p_combination, 0, m_reelNumber - 1]);
								middle = GetRiggedSymbol(SlotsConstants.RIGGED_JACKPOT_50[p_combination, 1, m_reelNumber - 1]);
								bottom = GetRiggedSymbol(SlotsConstants.RIGGED_JACKPOT_50[p_combination, 2, m_reelNumber - 1]);
								break;
							case 100:
								top = GetRiggedSymbol(SlotsConstants.RIGGED_JACKPOT_100[p_combination, 0, m_reelNumber - 1]);
								middle = GetRiggedSymbol(SlotsConstants.RIGGED_JACKPOT_100[p_combination, 1, m_reelNumber - 1]);
								bottom = GetRiggedSymbol(SlotsConstants.RIGGED_JACKPOT_100[p_combination, 2, m_reelNumber - 1]);
								break;
						}
						break;
					case ThemeType.WildConverter:
						top = GetRiggedSymbol(SlotsConstants.RIGGED_WILDCONVERTER_50[p_combination, 0, m_reelNumber - 1]);
						middle = GetRiggedSymbol(SlotsConstants.RIGGED_WILDCONVERTER_50[p_combination, 1, m_reelNumber - 1]);
						bottom = GetRiggedSymbol(SlotsConstants.RIGGED_WILDCONVERTER_50[p_combination, 2, m_reelNumber - 1]);
						break;
					case ThemeType.WildMultiplier:
						top = GetRiggedSymbol(SlotsConstants.RIGGED_WILDMULTIPLIER_50[p_combination, 0, m_reelNumber - 1]);
						middle = GetRiggedSymbol(SlotsConstants.RIGGED_WILDMULTIPLIER_50[p_combination, 1, m_reelNumber - 1]);
						bottom = GetRiggedSymbol(SlotsConstants.RIGGED_WILDMULTIPLIER_50[p_combination, 2, m_reelNumber - 1]);
						break;
				}

				ReelWheel.m_cells[2].SetSymbol(top);
				ReelWheel.m_cells[3].SetSymbol(middle);
				ReelWheel.m_cells[4].SetSymbol(bottom);

				if (m_currentThemeType == ThemeType.ExpandedWild)
				{
					// ExpandedWild also fills cells 0 and 1, with one of Diamond, Lemon or Ten and
					// one of Seven, Star or Q.
					ReelWheel.m_cells[0].SetSymbol(GetRiggedSymbol(FlagSlotSymbol.Diamond | FlagSlotSymbol.Lemon | FlagSlotSymbol.Ten));
					ReelWheel.m_cells[1].SetSymbol(GetRiggedSymbol(FlagSlotSymbol.Seven | FlagSlotSymbol.Star | FlagSlotSymbol.Q));
				}

				if (ReelWheel.m_cells[4].Symbol == SlotSymbol.Wild || ReelWheel.m_cells[3].Symbol == SlotSymbol.Wild || ReelWheel.m_cells[2].Symbol == SlotSymbol.Wild)
				{
					m_hasWild = true;

					if (m_currentThemeType == ThemeType.ExpandedWild)
					{
						// The key marks which of cells 2, 3 and 4 hold a Wild, top first: a Wild
						// only in cell 2 gives "100". Only the five listed patterns reshape the
						// column; "010" and "101" keep the Wilds as they were set.
						string key = string.Empty;
						key += ReelWheel.m_cells[2].Symbol == SlotSymbol.Wild ? "1" : "0";
						key += ReelWheel.m_cells[3].Symbol == SlotSymbol.Wild ? "1" : "0";
						key += ReelWheel.m_cells[4].Symbol == SlotSymbol.Wild ? "1" : "0";
						switch (key)
						{
							// All three Wild: cell 2 keeps the Wild and cells 3 and 4 become
							// EmptyWild, as RandomizeSymbols marks the cells below a Wild.
							case "111":
								m_wildPosition = 2;
								ReelWheel.m_cells[3].SetSymbol(SlotSymbol.EmptyWild, false);
								ReelWheel.m_cells[4].SetSymbol(SlotSymbol.EmptyWild, false);
								break;
							case "100":
								// A lone Wild in cell 2 is redrawn as EmptyWild across cells 0 to
								// 2, and the recorded position moves to 0. Cell 0 uses SetSymbol's
								// default second argument, and the cells below it pass false.
								m_wildPosition = 0;
								ReelWheel.m_cells[0].SetSymbol(SlotSymbol.EmptyWild);
								ReelWheel.m_cells[1].SetSymbol(SlotSymbol.EmptyWild, false);
								ReelWheel.m_cells[2].SetSymbol(SlotSymbol.EmptyWild, false);
								break;
							case "110":
								m_wildPosition = 1;
								ReelWheel.m_cells[1].SetSymbol(SlotSymbol.EmptyWild);
								ReelWheel.m_cells[2].SetSymbol(SlotSymbol.EmptyWild, false);
								ReelWheel.m_cells[3].SetSymbol(SlotSymbol.EmptyWild, false);
								break;
							case "011":
								m_wildPosition = 3;
								ReelWheel.m_cells[3].SetSymbol(SlotSymbol.EmptyWild);
								ReelWheel.m_cells[4].SetSymbol(SlotSymbol.EmptyWild, false);
								break;
							case "001":
								// A lone Wild in cell 4 is replaced by EmptyWild in the same cell,
								// with the default second argument, and the position becomes 4.
								m_wildPosition = 4;
								ReelWheel.m_cells[4].SetSymbol(SlotSymbol.EmptyWild);
								break;
						}
					}
				}
				break;
			case SlotsRigType.SmallWin:
				SlotSymbol topRes = SlotSymbol.A;
				SlotSymbol middleRes = SlotSymbol.A;
				SlotSymbol bottomRes = SlotSymbol.A;

				// The table is chosen by the name of the controller's data holder asset; any other
				// name leaves all three cells as A.
				switch (MonoManager<SlotsGameController>.Instance.m_dataHolder.name)
				{
					case "Machine1":
						topRes = GetRiggedSymbol(SlotsConstants.MACHINE_1[p_combination, 0, m_reelNumber - 1]);
						middleRes = GetRiggedSymbol(SlotsConstants.MACHINE_1[p_combination, 1, m_reelNumber - 1]);
						bottomRes = GetRiggedSymbol(SlotsConstants.MACHINE_1[p_combination, 2, m_reelNumber - 1]);
						break;
					case "Machine2":
						topRes = GetRiggedSymbol(SlotsConstants.MACHINE_2[p_combination, 0, m_reelNumber - 1]);
						middleRes = GetRiggedSymbol(SlotsConstants.MACHINE_2[p_combination, 1, m_reelNumber - 1]);
						bottomRes = GetRiggedSymbol(SlotsConstants.MACHINE_2[p_combination, 2, m_reelNumber - 1]);
						break;
					case "Machine3":
						topRes = GetRiggedSymbol(SlotsConstants.MACHINE_3[p_combination, 0, m_reelNumber - 1]);
						middleRes = GetRiggedSymbol(SlotsConstants.MACHINE_3[p_combination, 1, m_reelNumber - 1]);
						bottomRes = GetRiggedSymbol(SlotsConstants.MACHINE_3[p_combination, 2, m_reelNumber - 1]);
						break;
					case "Machine4":
						topRes = GetRiggedSymbol(SlotsConstants.MACHINE_4[p_combination, 0, m_reelNumber - 1]);
						middleRes = GetRiggedSymbol(SlotsConstants.MACHINE_4[p_combination, 1, m_reelNumber - 1]);
						bottomRes = GetRiggedSymbol(SlotsConstants.MACHINE_4[p_combination, 2, m_reelNumber - 1]);
						break;
					case "Machine5":
						topRes = GetRiggedSymbol(SlotsConstants.MACHINE_5[p_combination, 0, m_reelNumber - 1]);
						middleRes = GetRiggedSymbol(SlotsConstants.MACHINE_5[p_combination, 1, m_reelNumber - 1]);
						bottomRes = GetRiggedSymbol(SlotsConstants.MACHINE_5[p_combination, 2, m_reelNumber - 1]);
						break;
					case "Machine6":
						topRes = GetRiggedSymbol(SlotsConstants.MACHINE_6[p_combination, 0, m_reelNumber - 1]);
						middleRes = GetRiggedSymbol(SlotsConstants.MACHINE_6[p_combination, 1, m_reelNumber - 1]);
						bottomRes = GetRiggedSymbol(SlotsConstants.MACHINE_6[p_combination, 2, m_reelNumber - 1]);
						break;
					case "Machine7":
						topRes = GetRiggedSymbol(SlotsConstants.MACHINE_7[p_combination, 0, m_reelNumber - 1]);
						middleRes = GetRiggedSymbol(SlotsConstants.MACHINE_7[p_combination, 1, m_reelNumber - 1]);
						bottomRes = GetRiggedSymbol(SlotsConstants.MACHINE_7[p_combination, 2, m_reelNumber - 1]);
						break;
					case "Machine8":
						topRes = GetRiggedSymbol(SlotsConstants.MACHINE_8[p_combination, 0, m_reelNumber - 1]);
						middleRes = GetRiggedSymbol(SlotsConstants.MACHINE_8[p_combination, 1, m_reelNumber - 1]);
						bottomRes = GetRiggedSymbol(SlotsConstants.MACHINE_8[p_combination, 2, m_reelNumber - 1]);
						break;
				}

				ReelWheel.m_cells[2].SetSymbol(topRes);
				ReelWheel.m_cells[3].SetSymbol(middleRes);
				ReelWheel.m_cells[4].SetSymbol(bottomRes);

				if (m_currentThemeType == ThemeType.ExpandedWild)
				{
					ReelWheel.m_cells[0].SetSymbol(GetRiggedSymbol(FlagSlotSymbol.Diamond | FlagSlotSymbol.Lemon | FlagSlotSymbol.Ten));
					ReelWheel.m_cells[1].SetSymbol(GetRiggedSymbol(FlagSlotSymbol.Seven | FlagSlotSymbol.Star | FlagSlotSymbol.Q));
				}

				// Same Wild handling as BigWin: any Wild sets the flag, and ExpandedWild reshapes
				// the column by pattern.
				if (ReelWheel.m_cells[4].Symbol == SlotSymbol.Wild || ReelWheel.m_cells[3].Symbol == SlotSymbol.Wild || ReelWheel.m_cells[2].Symbol == SlotSymbol.Wild)
				{
					m_hasWild = true;

					if (m_currentThemeType == ThemeType.ExpandedWild)
					{
						string key = string.Empty;
						key += ReelWheel.m_cells[2].Symbol == SlotSymbol.Wild ? "1" : "0";
						key += ReelWheel.m_cells[3].Symbol == SlotSymbol.Wild ? "1" : "0";
						key += ReelWheel.m_cells[4].Symbol == SlotSymbol.Wild ? "1" : "0";
						switch (key)
						{
							case "111":
								m_wildPosition = 2;
								ReelWheel.m_cells[3].SetSymbol(SlotSymbol.EmptyWild, false);
								ReelWheel.m_cells[4].SetSymbol(SlotSymbol.EmptyWild, false);
								break;
							case "100":
								m_wildPosition = 0;
								ReelWheel.m_cells[0].SetSymbol(SlotSymbol.EmptyWild);
								ReelWheel.m_cells[1].SetSymbol(SlotSymbol.EmptyWild, false);
								ReelWheel.m_cells[2].SetSymbol(SlotSymbol.EmptyWild, false);
								break;
							case "110":
								m_wildPosition = 1;
								ReelWheel.m_cells[1].SetSymbol(SlotSymbol.EmptyWild);
								ReelWheel.m_cells[2].SetSymbol(SlotSymbol.EmptyWild, false);
								ReelWheel.m_cells[3].SetSymbol(SlotSymbol.EmptyWild, false);
								break;
							case "011":
								m_wildPosition = 3;
								ReelWheel.m_cells[3].SetSymbol(SlotSymbol.EmptyWild);
								ReelWheel.m_cells[4].SetSymbol(SlotSymbol.EmptyWild, false);
								break;
							case "001":
								m_wildPosition = 4;
								ReelWheel.m_cells[4].SetSymbol(SlotSymbol.EmptyWild);
								break;
						}
					}
				}
				break;
			case SlotsRigType.BonusThree:
				// chance is 6 minus the reel number: 5 for reel 1 down to 1 for reel 5. A reel
				// always gets a Bonus when p_combination is at least its chance, and otherwise
				// gets one a third of the time. With p_combination = 3, reels 3, 4 and 5 always
				// get one and reels 1 and 2 a third of the time; p_combination 0 gives none.
				int chance = 6 - m_reelNumber;

				// The visible cells first get regular symbols other than Wild, Bonus and Scatter,
				// so the Bonus placed below is the only special symbol.
				ReelWheel.m_cells[4].SetSymbol(GetRiggedSymbol(~(FlagSlotSymbol.Wild | FlagSlotSymbol.Bonus | FlagSlotSymbol.Scatter)));
				ReelWheel.m_cells[3].SetSymbol(GetRiggedSymbol(~(FlagSlotSymbol.Wild | FlagSlotSymbol.Bonus | FlagSlotSymbol.Scatter)));
				ReelWheel.m_cells[2].SetSymbol(GetRiggedSymbol(~(FlagSlotSymbol.Wild | FlagSlotSymbol.Bonus | FlagSlotSymbol.Scatter)));

				if (m_currentThemeType == ThemeType.ExpandedWild)
				{
					ReelWheel.m_cells[0].SetSymbol(GetRiggedSymbol(FlagSlotSymbol.Diamond | FlagSlotSymbol.Lemon | FlagSlotSymbol.Ten));
					ReelWheel.m_cells[1].SetSymbol(GetRiggedSymbol(FlagSlotSymbol.Seven | FlagSlotSymbol.Star | FlagSlotSymbol.Q));
				}

				if (p_combination != 0)
				{
					if (chance <= p_combination)
					{
						Debug.LogError("LESS THAN");
						// Random.Range excludes its int maximum, hence m_endTarget + 1 so that
						// cell 4 can be chosen.
						int randomPos = Random.Range(m_startTarget, m_endTarget + 1);
						ReelWheel.m_cells[randomPos].SetSymbol(SlotSymbol.Bonus);
						m_bonusPosition = randomPos;
						m_hasBonus = true;
					}
					else
					{
						// Random.Range(0, 3) gives 0, 1 or 2, so matching 1 is a one-in-three
						// chance.
						int random = Random.Range(0, 3);
						if (random == 1)
						{
							int randomPos = Random.Range(m_startTarget, m_endTarget + 1);
							ReelWheel.m_cells[randomPos].SetSymbol(SlotSymbol.Bonus);
							m_bonusPosition = randomPos;
							m_hasBonus = true;
						}
					}
				}
				break;


			case SlotsRigType.ScatterThree:
			case SlotsRigType.ScatterFour:
				// Same rule as BonusThree, but it places a Scatter; ScatterFour shares it
				// unchanged.
				chance = 6 - m_reelNumber;

				ReelWheel.m_cells[4].SetSymbol(GetRiggedSymbol(~(FlagSlotSymbol.Wild | FlagSlotSymbol.Bonus | FlagSlotSymbol.Scatter)));
				ReelWheel.m_cells[3].SetSymbol(GetRiggedSymbol(~(FlagSlotSymbol.Wild | FlagSlotSymbol.Bonus | FlagSlotSymbol.Scatter)));
				ReelWheel.m_cells[2].SetSymbol(GetRiggedSymbol(~(FlagSlotSymbol.Wild | FlagSlotSymbol.Bonus | FlagSlotSymbol.Scatter)));

				if (m_currentThemeType == ThemeType.ExpandedWild)
				{
					ReelWheel.m_cells[0].SetSymbol(GetRiggedSymbol(FlagSlotSymbol.Diamond | FlagSlotSymbol.Lemon | FlagSlotSymbol.Ten));
					ReelWheel.m_cells[1].SetSymbol(GetRiggedSymbol(FlagSlotSymbol.Seven | FlagSlotSymbol.Star | FlagSlotSymbol.Q));
				}

				if (p_combination != 0)
				{
					if (chance <= p_combination)
					{
						Debug.LogError("LESS THAN");
						int randomPos = Random.Range(m_startTarget, m_endTarget + 1);
						ReelWheel.m_cells[randomPos].SetSymbol(SlotSymbol.Scatter);
						m_scatterPosition = randomPos;
						m_hasScatter = true;
					}
					else
					{
						int random = Random.Range(0, 3);
						if (random == 1)
						{
							int randomPos = Random.Range(m_startTarget, m_endTarget + 1);
							ReelWheel.m_cells[randomPos].SetSymbol(SlotSymbol.Scatter);
							m_scatterPosition = randomPos;
							m_hasScatter = true;
						}
					}
				}
				break;
		}
		return quickStop;
	}

	/// <summary>
	/// A mask whose base-2 logarithm comes out whole, that is a single flag, is converted directly.
	/// Any other mask picks among the ten regular symbols it contains by drawing an index and
	/// discarding misses. For Diamond | Lemon | Ten, each of the three comes out a third of the
	/// time. The mask must include at least one of the ten, or the list empties and indexing it
	/// throws.
	/// </summary>
	private SlotSymbol GetRiggedSymbol(FlagSlotSymbol p_flagSlotSymbol)
	{
		SlotSymbol riggedSymbol = SlotSymbol.A;
		float logValue = Mathf.Log((int)p_flagSlotSymbol, 2);
		if (logValue == (int)logValue)
		{
			riggedSymbol = ConvertFlagToSymbol(p_flagSlotSymbol);
		}
		else
		{
			List<FlagSlotSymbol> symbols = new List<FlagSlotSymbol>();
			symbols.Add(FlagSlotSymbol.A);
			symbols.Add(FlagSlotSymbol.Apple);
			symbols.Add(FlagSlotSymbol.Diamond);
			symbols.Add(FlagSlotSymbol.J);
			symbols.Add(FlagSlotSymbol.K);
			symbols.Add(FlagSlotSymbol.Lemon);
			symbols.Add(FlagSlotSymbol.Q);
			symbols.Add(FlagSlotSymbol.Seven);
			symbols.Add(FlagSlotSymbol.Star);
			symbols.Add(FlagSlotSymbol.Ten);

			switch (m_currentThemeType)
			{
				case ThemeType.Cumulative:
					break;
				case ThemeType.ProgressiveJackpot:
					break;
			}

			int selected = UnityEngine.Random.Range(0, symbols.Count);
			// Each miss is removed, so when the mask holds one of the ten the loop ends within ten
			// draws.
			while ((symbols[selected] & p_flagSlotSymbol) == 0)
			{
				symbols.RemoveAt(selected);
				selected = UnityEngine.Random.Range(0, symbols.Count);
			}
			riggedSymbol = ConvertFlagToSymbol(symbols[selected]);
		}

		return riggedSymbol;
	}

	/// <summary>
	/// Maps each single flag to the SlotSymbol of the same name; None, and any value not listed
	/// such as a combination of flags, gives A.
	/// </summary>
	private SlotSymbol ConvertFlagToSymbol(FlagSlotSymbol p_flag)
	{
		SlotSymbol returnSymbol = SlotSymbol.A;
		switch (p_flag)
		{
			case FlagSlotSymbol.A:
				returnSymbol = SlotSymbol.A;
				break;
			case FlagSlotSymbol.Apple:
				returnSymbol = SlotSymbol.Apple;
				break;
			case FlagSlotSymbol.Bonus:
				returnSymbol = SlotSymbol.Bonus;
				break;
			case FlagSlotSymbol.Cumulative:
				returnSymbol = SlotSymbol.Cumulative;
				break;
			case FlagSlotSymbol.Diamond:
				returnSymbol = SlotSymbol.Diamond;
				break;
			case FlagSlotSymbol.J:
				returnSymbol = SlotSymbol.J;
				break;
			case FlagSlotSymbol.K:
				returnSymbol = SlotSymbol.K;
				break;
			case FlagSlotSymbol.Lemon:
				returnSymbol = SlotSymbol.Lemon;
				break;
			case FlagSlotSymbol.Major:
				returnSymbol = SlotSymbol.Major;
				break;
			case FlagSlotSymbol.Mega:
				returnSymbol = SlotSymbol.Mega;
				break;
			case FlagSlotSymbol.Minor:
				returnSymbol = SlotSymbol.Minor;
				break;
			case FlagSlotSymbol.None:
				returnSymbol = SlotSymbol.A;
				break;
			case FlagSlotSymbol.Q:
				returnSymbol = SlotSymbol.Q;
				break;
			case FlagSlotSymbol.Scatter:
				returnSymbol = SlotSymbol.Scatter;
				break;
			case FlagSlotSymbol.Seven:
				returnSymbol = SlotSymbol.Seven;
				break;
			case FlagSlotSymbol.Star:
				returnSymbol = SlotSymbol.Star;
				break;
			case FlagSlotSymbol.Ten:
				returnSymbol = SlotSymbol.Ten;
				break;
			case FlagSlotSymbol.Wild:
				returnSymbol = SlotSymbol.Wild;
				break;
		}

		return returnSymbol;
	}

	#endregion
}
