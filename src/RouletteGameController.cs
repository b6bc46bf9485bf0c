/*
 * Runs a roulette overlay in which touch input picks up a chip, drags it over bet points and drops
 * it on one, subject to a per-location table limit and the player's coins. OnSpin clears any held
 * chip, plays the spin animations and blocks input. RandomizeResult picks the pocket and turns the
 * wheel, and StopSpin then scores every bet point against that pocket, records the bets for Rebet,
 * fires challenges and achievements, and shows and voices the result. RandomizeResult must run
 * before StopSpin, since scoring reads the m_spinValue it sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RouletteGameController : BaseBundledOverlay<RouletteGameController> {

	[SerializeField] private SpriteRenderer m_BG;
	[SerializeField] private List<GameObject> m_cities = new List<GameObject>();
	[SerializeField] private GameObject m_chipRef;
	[SerializeField] private Transform m_betPoints;
	[SerializeField] private Transform m_spinWheel;
	[SerializeField] private Transform m_chipHolder;

	[SerializeField] private RuntimeAnimatorController m_refController = null;

	[SerializeField] private Animator KrisController;
	[SerializeField] private GameObject krisGameObj;
	[SerializeField] private Transform m_KrisRotate;
	[SerializeField] private List<GameObject> m_highlight;
	[SerializeField] private SpriteRenderer m_ball;

	private GameObject m_chip;
	private bool m_bChipOnHand;

	private Transform m_targetChipParent;

	private Animator m_animController;

	private int m_indexOnRoulette;
	private float m_wheelSlice;

	private float m_spinValue;
	private ulong m_winAmount;
	private ulong m_score;
	public bool m_bIsSpinning;

	private int toAnnounceNumber;
	private int toAnnounceColor;

	private RouletteBetPoint.RateType m_highestRateType;

	/// <summary>
	/// Pocket values in wheel order, indexed by the position RandomizeResult draws; there are 38
	/// entries, and 37 is voiced as "double o" in AnnounceSequence. For example, index 0 gives 26
	/// and index 10 gives 15.
	/// </summary>
	private int[] m_rouletteValue = {26,30,11,7,20,32,17,5,22,34,15,3,24,36,13,1,37,27,
		10,25,29,12,8,19,31,18,6,21,33,16,4,23,35,14,2,0,28,9};

	/// <summary>
	/// AnnounceResult looks a number up in these two tables to choose the red or black voice line;
	/// 0 and 37 appear in neither.
	/// </summary>
	private int[] redNumbers = {1,3,5,7,9,12,14,16,18,19,21,23,25,27,30,32,34,36};
	private int[] blackNumbers = {2,4,6,8,10,11,13,15,17,20,22,24,26,28,29,31,33,35};

	/// <summary>
	/// Parallel lists: entry i of m_rebetChips is the chip value index of a chip that sat on bet
	/// point i of m_rebetChipParents. Both are rebuilt while a spin is scored and read by Rebet.
	/// </summary>
	public List<Transform> m_rebetChipParents = new List<Transform>();
	public List<int> m_rebetChips = new List<int>();

    /// <summary>
    /// Counts chips placed through PlaceBet in the current round and is reset to 0 after scoring;
    /// consecutiveFullPayout counts rounds in a row where this equals the number of winning bet
    /// points.
    /// </summary>
    int rouletteBetCount = 0;
    int consecutiveFullPayout = 0;

    /// <summary>
    /// Keeps the overlay hidden until init activates it.
    /// </summary>
    public void Awake()
    {
        gameObject.SetActive(false);
    }

	public void init()
	{
        gameObject.SetActive(true);
		ResizeBG();
		m_bChipOnHand = false;

		m_animController = GetComponent<Animator>();
		// The controller is reassigned here and again in OnSpin, so every spin starts from
		// m_refController.
		m_animController.runtimeAnimatorController = m_refController;
		m_wheelSlice = 9.73f;
		
		m_bIsSpinning = false;

		//add other games fx
		MonoManager<AudioManager>.Instance.StopMusic();
		MonoManager<AudioManager>.Instance.PlayMusic("OtherGamesBGM",true);
        MonoManager<AudioManager>.Instance.PlaySound("Roulette", false, 0f);
		if(GameLoader.Instance.isIpad)
			m_animController.Play("4_3_idle");		
	}


	public void Close()
	{
		m_rebetChips.Clear ();
		m_rebetChipParents.Clear ();
		Reset();
		MonoManager<AudioManager>.Instance.StopMusic();
		MonoManager<AudioManager>.Instance.PlayMusic("home",true);
		base.Close();
	}

	void Update () {
		// While a spin is running, all touch input and hover highlighting are skipped; only Reset
		// or init clear this flag.
		if(m_bIsSpinning){
			return;
		}

		for (int i = 0; i < Input.touchCount; ++i) {
			// A second finger aborts the whole frame, including HighlightHover below.
			if (Input.touchCount > 1) {
				return;
			}
			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Began) {
				m_targetChipParent = null;
				// The world position is taken from Input.mousePosition rather than touch.position,
				// and the raycast is a point test at that position.
				Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint (Input.mousePosition);
				RaycastHit2D hit= Physics2D.Raycast (mousePos, (Vector2)Vector3.forward);
				if (!hit) {
					return;
				}
				// A tap on a bet point while no chip is held removes that point's last chip.
				if (hit.transform.tag == "BetPoint" && !m_bChipOnHand) {
					RouletteBetPoint betPoint = hit.transform.GetComponent<RouletteBetPoint> ();
					if (betPoint.HasChild ()) {
						betPoint.RemoveLastChip ();	
					}
				}
			} else if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) {
				if (m_bChipOnHand) {
					Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint (Input.mousePosition);
					RaycastHit2D hit= Physics2D.Raycast (mousePos, (Vector2)Vector3.forward);
					m_chip.transform.position = mousePos;
					// Over empty space the drop target is cleared; over a collider not tagged
					// BetPoint the previous target is kept.
					if (!hit) {
						m_targetChipParent = null;
						return;
					}
					if (hit.transform.tag == "BetPoint") {
						m_targetChipParent = hit.transform;
					}
					
				}
			} else if (touch.phase == TouchPhase.Ended) {
				if (m_bChipOnHand) {
					// Lifting the finger always resolves the held chip through PlaceBet, which
					// drops it on the target or discards it.
					PlaceBet ();
				}
			}
		}
		HighlightHover ();


	}

	public void PreReset()
	{
		// Clears chips from the table without resetting the HUD total bet, unlike Reset.
		m_animController.SetTrigger("backtoIdle");
		ClearChips();
	}

	public void Reset()
	{
		ClearChips();
		RouletteHUD.Instance.ResetTotalbet();
		m_bIsSpinning = false;
	}

	public void HoldChip(int p_valueIndex)
	{
		// Input stays blocked until PlaceBet or a rejected drop turns it back on.
		RouletteHUD.Instance.AllowInput(false);
		m_bChipOnHand = true;
		m_chip = Instantiate(m_chipRef);
		// Parenting the new chip to m_chipHolder lets ClearExtraChips destroy it if it is still
		// held there.
		m_chip.transform.parent = m_chipHolder;

		m_chip.transform.localPosition = new Vector2(0f,-10f);
		m_chip.GetComponent<Chip>().initChipValue(p_valueIndex);
	}

	public void ClearChips()
	{
		foreach(Transform child in m_betPoints){
			child.GetComponent<RouletteBetPoint>().RemoveAllChips();
		}
	}

	public void DebugChips()
	{
		foreach(Transform child in m_betPoints){
			child.GetComponent<RouletteBetPoint>().AddChild(Instantiate(m_chipRef));
		}
	}

	/// <summary>
	/// Destroys every object still under m_chipHolder, meaning chips that were never handed to a
	/// bet point.
	/// </summary>
	private void ClearExtraChips()
	{
		foreach(Transform child in m_chipHolder){
			Destroy(child.gameObject);
		}
	}

	public bool BetPlaced()
	{
		bool bBet = false;
		foreach(Transform child in m_betPoints){
			// Returns true at the first bet point holding a chip; false only when none do.
			if(child.GetComponent<RouletteBetPoint>().HasChild()){
				bBet = true;
				return bBet;
			}
		}
		return bBet;
	}

	void ResizeBG()
	{
		if (m_BG == null) {
			return;
		}
		for(int i = 0; i < m_cities.Count; i++) {
			m_cities[i].SetActive(false);
		}
		// m_cities is indexed by the location enum, so it needs one entry per location value.
		m_cities[(int)Profile.GetLocation()].SetActive(true);
	}

	#region SPIN
	public void OnSpin()
	{
		Destroy(m_chip);
		m_targetChipParent = null;
		ClearExtraChips();
		m_bChipOnHand = false;
		m_chip = null;
		DisableHighlight();

		if(m_animController){
			m_animController.runtimeAnimatorController = m_refController;
			// The iPad layout uses the "4_3" state, matching the "4_3_idle" state chosen in init.
			if(!GameLoader.Instance.isIpad)
				m_animController.Play("Spin");
			else
				m_animController.Play("4_3");
			RouletteHUD.Instance.AllowInput(false);
			m_bIsSpinning = true;

			KrisController.speed = 1;
			KrisController.SetTrigger("Spin");
		}

		RouletteHUD.Instance.UpdateTotalWin(0);
	}

	/// <summary>
	/// Scores first so DisplayResult can show the win amount just computed.
	/// </summary>
	public void StopSpin()
	{
		GetResult();
		DisplayResult();
	}

	IEnumerator StopSpinCoroutine()
	{
		int fromRotation = m_indexOnRoulette-72;
		float targetRot = m_indexOnRoulette*m_wheelSlice;
		m_spinWheel.transform.localRotation = Quaternion.Euler(0, 0, fromRotation * m_wheelSlice);
		float elapsedTime = 0f;
		float targetTime = 8f;
		while (elapsedTime < targetTime ) {
			Quaternion rot = Quaternion.identity;

			yield return new WaitForSeconds(0f);
			float t = elapsedTime / targetTime;
			t = Mathf.Sin(t * Mathf.PI * 0.5f);
			rot.eulerAngles = new Vector3(0, 0, Mathf.Lerp( fromRotation*m_wheelSlice, targetRot,  t ));
			m_spinWheel.transform.localRotation = rot;
			elapsedTime += Time.deltaTime;
		}
		DisplayResult();
	}

	void DisplayResult()
	{
		Debug.Log("Spin Value : " + m_spinValue + "\nWin amount : " + m_winAmount);
		RouletteHUD.Instance.DisplayResult((int)m_spinValue, m_winAmount);
		AnnounceResult((int)m_spinValue);

		RouletteHUD.Instance.AddHistory ((int)m_spinValue);
		
		// Chips are cleared only after WinAmountWithSpinValue has copied them into the rebet
		// lists.
		PreReset();

		KrisController.speed = 0f;
		KrisController.SetTrigger("Stop");
	}

	void GetResult()
	{
		m_winAmount = WinAmountWithSpinValue((int)m_spinValue);
	}

	/// <summary>
	/// Walks every bet point holding chips, recording each chip for Rebet and extending the HUD's
	/// bet-type string whether or not the point wins. Winning points add stake times rate plus
	/// stake to m_score, which is returned.
	/// </summary>
	ulong WinAmountWithSpinValue(int p_value){
		m_score = 0;
		ulong tempBet = 0;

		m_rebetChipParents.Clear ();
		m_rebetChips.Clear ();

		m_highestRateType = RouletteBetPoint.RateType.RATE_TYPE_COUNT;
        int numberOfOverlappingBets = 0;

		foreach(Transform betPoint in m_betPoints){
			RouletteBetPoint spot = betPoint.GetComponent<RouletteBetPoint>();
			if(spot == null || !spot.HasChild()){
				continue;
			} else {
				RouletteHUD.Instance.ChangeTextRebet();
				foreach (Transform chip in betPoint) {
					m_rebetChipParents.Add (betPoint);
					m_rebetChips.Add (chip.GetComponent<Chip> ().m_chipValueIndex);
				}

				// Bets on six numbers or fewer append type, first and last number, e.g. a point on
				// 17 and 20 adds "type-17-20,"; larger bets append only the type.
				if (spot.m_betNumbers.Count <= 6) {
					RouletteHUD.Instance.betTypes += spot.betTypeTrack.ToString () + "-";
					RouletteHUD.Instance.betTypes += spot.m_betNumbers [0].ToString () + "-";
					RouletteHUD.Instance.betTypes += spot.m_betNumbers [spot.m_betNumbers.Count - 1].ToString () + ",";
				} else {
					RouletteHUD.Instance.betTypes += spot.betTypeTrack.ToString () + ",";
				}

                if (spot.m_rateType == RouletteBetPoint.RateType.RATE_TYPE_REDBLACK)
                {
                    // Red and black bets fire separate challenges; a point whose numbers include 1
                    // is treated as red, since 1 is in redNumbers.
                    if (spot.m_betNumbers.Contains(1))
                    {
						NonMonoManager<DailyChallengesManager>.Instance.TriggerChallenge (ChallengeGameMode.Roulette, 1, 1, true);
                    }
                    else
                    {
						NonMonoManager<DailyChallengesManager>.Instance.TriggerChallenge (ChallengeGameMode.Roulette, 2, 1, true);
                    }
                }
				if (!spot.m_betNumbers.Contains(p_value))
					continue;

				ResolveHighestRateType(spot.m_rateType);
				// Worked example: ChipValue 100 at Rate 35 adds 3600, the 3500 winnings plus the
				// 100 stake.
				m_score += spot.ChipValue*spot.Rate + spot.ChipValue;
				tempBet += spot.ChipValue;
                numberOfOverlappingBets++;

			}
		}
        // Equal counts mean every placed chip is matched by a winning point; zero bets and zero
        // winners also compare equal.
        if (numberOfOverlappingBets == rouletteBetCount)
        {
            if(rouletteBetCount == 1)
            {
                CasinoGPGManager.Instance.UpdatePlayerAchievement("YOUR_ACHIEVEMENT_ID_ROULETTE");
            }

            consecutiveFullPayout++;

            if (consecutiveFullPayout == 5)
            {
                CasinoGPGManager.Instance.UpdatePlayerAchievement("YOUR_ACHIEVEMENT_ID_5_CONSECUTIVE");
            }
            else if (consecutiveFullPayout == 10)
            {
                CasinoGPGManager.Instance.UpdatePlayerAchievement("YOUR_ACHIEVEMENT_ID_10_CONSECUTIVE");
            }
        }
        else
        {
            consecutiveFullPayout = 0;
        }
        rouletteBetCount = 0;

        ulong totalBet = RouletteHUD.Instance.TotalBet;
        // Challenge 3 receives the total returned and challenge 4 the net gain over the total bet,
        // both cast to int.
        if (m_score >= totalBet)
		{
			NonMonoManager<DailyChallengesManager>.Instance.TriggerChallenge( ChallengeGameMode.Roulette, 3, (int)m_score, true );
			NonMonoManager<DailyChallengesManager>.Instance.TriggerChallenge( ChallengeGameMode.Roulette, 4, (int)(m_score - totalBet), true);
		}

		if (m_score > 0) {
			// m_score minus tempBet leaves only the winnings without returned stakes.
			MonoManager<PlayerDataManager>.Instance.SetStatistics((int)totalBet, m_score - tempBet);
		} else {
			MonoManager<PlayerDataManager>.Instance.SetStatistics((int)totalBet, 0);
		}


		// m_highestRateType ends as the lowest enum value among winning points, or RATE_TYPE_COUNT
		// when nothing won, and only types A, B and H open an overlay.
		if(m_highestRateType == RouletteBetPoint.RateType.RATE_TYPE_A)
		{
			StraightOverlay.Instance.Open(2);
		} 
		else if(m_highestRateType == RouletteBetPoint.RateType.RATE_TYPE_B)
		{
			SplitOverlay.Instance.Open(2);
		} 
		else if(m_highestRateType == RouletteBetPoint.RateType.RATE_TYPE_H)
		{
			StreetOverlay.Instance.Open(2);
		} 
		return m_score;
	}

	void ResolveHighestRateType(RouletteBetPoint.RateType p_type)
	{
		// Keeps the minimum: any type at or below the current one replaces it.
		if(m_highestRateType >= p_type) {
			m_highestRateType = p_type;
		}
	}

	void DisableHighlight()
	{
		for(int i = 0; i < m_highlight.Count; i++)
		{
			m_highlight[i].SetActive(false);
		}
	}

	void HighlightHover()
	{
		DisableHighlight();
		if(m_targetChipParent != null) {
			RouletteBetPoint betPoint = m_targetChipParent.GetComponent<RouletteBetPoint>();
			for(int i = 0; i < betPoint.m_betNumbers.Count; i++)
			{
				// m_highlight is indexed directly by bet number, so it needs an entry for every
				// number a bet point can cover.
				m_highlight[betPoint.m_betNumbers[i]].SetActive(true);
			}
		}
	}

	void PlaceBet()
	{
		Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint (Input.mousePosition);
		m_chip.transform.position = mousePos;

		// Rejects a chip that would push the total past the location's table maximum; e.g. a
		// maximum of 1000, a total of 900 and a chip of 200 leaves room for 100, so the chip is
		// destroyed.
		if (Constants.roulletteMax[(int)Profile.GetLocation()] - RouletteHUD.Instance.TotalBet < m_chip.GetComponent<Chip>().GetValue) {
			Destroy(m_chip);
			m_targetChipParent = null;
			ClearExtraChips();
			m_bChipOnHand = false;
			m_chip = null;
			RouletteHUD.Instance.AllowInput(true);
			return;
		}

		if(m_targetChipParent != null) {
            // If coins cannot cover the current total plus this chip, the get-gold overlay is
            // created under this object's parent when absent, opened with the required amount, and
            // the chip is discarded.
            if (PlayerDataManager.Instance.Coins < RouletteHUD.Instance.m_totalBet + m_chip.GetComponent<Chip>().GetValue)
            {
                if (BaseBundledOverlay<GetGoldOverlay>.Instance == null)
                {
                    BaseBundledOverlay<GetGoldOverlay>.Create(transform.parent);
                }
                Debug.LogError("OPEN GET GOLD ON ROULETTE GAME CONTROLLER");
                BaseBundledOverlay<GetGoldOverlay>.Instance.Open(RouletteHUD.Instance.m_totalBet + m_chip.GetComponent<Chip>().GetValue);

                Destroy(m_chip);
                m_targetChipParent = null;
                ClearExtraChips();
                m_bChipOnHand = false;
                m_chip = null;
                RouletteHUD.Instance.AllowInput(true);
                return;
            }

			m_targetChipParent.GetComponent<RouletteBetPoint>().AddChild(m_chip);
			m_targetChipParent.GetComponent<RouletteBetPoint>().UpdateChipCount(m_chip.GetComponent<Chip>());

			RouletteHUD.Instance.IncrementTotalBet(m_chip.GetComponent<Chip>().GetValue);
			RouletteHUD.Instance.AddExpToEarn(m_chip.GetComponent<Chip>().m_expValue);

            // This counts chips, not bet points, so two chips on one point add 2.
            rouletteBetCount++;
		} else {
			Destroy(m_chip);
		}

		m_targetChipParent = null;
		ClearExtraChips();
		m_bChipOnHand = false;
		m_chip = null;
		RouletteHUD.Instance.AllowInput(true);


	}

	/// <summary>
	/// Replays last round's chips in order by holding each one and placing it at once on its
	/// recorded point; each still passes the table-limit and coin checks, so some may be dropped.
	/// </summary>
	public void Rebet(){
		if(m_rebetChipParents.Count < 1)
		{
			Debug.LogError ("NO BETS LAST ROUND");
			return;
		}
		for (int i = 0; i < m_rebetChipParents.Count; i++) {
			Debug.LogError (m_rebetChips [i]);
			m_targetChipParent = m_rebetChipParents [i];
			HoldChip (m_rebetChips [i]);
			PlaceBet ();
		}
	}
	#endregion

	#region Sound

	private void AnnounceResult(int number){
		toAnnounceNumber = number;
		bool bFound = false;
		// Colour code: 0 means none, 1 red, 2 black; 0 and 37 skip the lookup and stay 0.
		toAnnounceColor = 0;

		if(toAnnounceNumber != 0 && toAnnounceNumber != 37){
			for (int i = 0; i < redNumbers.Length; i++) {
				if (toAnnounceNumber == redNumbers [i]) {
					toAnnounceColor = 1;
					bFound = true;
					break;
				}
			}

			if(!bFound){
				for (int i = 0; i < blackNumbers.Length; i++) {
					if (toAnnounceNumber == blackNumbers [i]) {
						toAnnounceColor = 2;
						bFound = true;
						break;
					}
				}
			}
		}


		StartCoroutine (AnnounceSequence ());
	}

	IEnumerator AnnounceSequence(){
		Debug.LogError("AnnounceSequence");
		if (toAnnounceColor == 1) {
			//red
			MonoManager<AudioManager>.Instance.PlaySound("red", false, 0f);
		} else if (toAnnounceColor == 2) {
			//black
			MonoManager<AudioManager>.Instance.PlaySound("black", false, 0f);
		}

		// The number is voiced 0.6 seconds after the colour, using the number's decimal text as
		// the sound name.
		yield return new WaitForSeconds (0.6f);

		if (toAnnounceNumber == 0) {
			MonoManager<AudioManager>.Instance.PlaySound("o", false, 0f);
		} else if (toAnnounceNumber == 37) {
			MonoManager<AudioManager>.Instance.PlaySound("double o", false, 0f);
		} else {
			MonoManager<AudioManager>.Instance.PlaySound(toAnnounceNumber.ToString(), false, 0f);
		}
	}
	#endregion

	/// <summary>
	/// Starts the HUD timer and hides the ball sprite two seconds later through WaitDisableBall.
	/// </summary>
	public void GetBall(){
		RouletteHUD.Instance.StartTimer();
		StartCoroutine(WaitDisableBall());
		Debug.LogError("m_ball sprite enabled false");
	}


	public IEnumerator WaitDisableBall()
	{
		yield return new WaitForSeconds(2f);
		m_ball.enabled = false;
	}

    void OnDisable()
    {
        // When no PlayerDataManager instance exists, coroutines and invokes are left running.
        if (PlayerDataManager.Instance == null)
            return;
        StopAllCoroutines();
        CancelInvoke();
    }

	public void OnEnableBall()
	{
		m_ball.enabled = true;
	}

	public void RandomizeResult(){
		// The integer overload excludes the maximum, so positions run 0 to 37, one per pocket.
		m_indexOnRoulette = Random.Range(0, 38);
		m_spinValue = m_rouletteValue[m_indexOnRoulette];
		float wheelAngle = 5f;
		m_spinWheel.localRotation = Quaternion.identity;
		// 9.473684 is 360 divided by 38 pockets; e.g. position 10 turns the wheel about 94.7
		// degrees and sets the value 15.
		wheelAngle = 9.473684f * m_indexOnRoulette;
		m_spinWheel.localRotation = Quaternion.Euler(0,0,wheelAngle);
	}

	public void EndOfPan()
	{
		// Re-enables HUD input, which OnSpin had turned off.
		RouletteHUD.Instance.AllowInput(true);
	}

}
