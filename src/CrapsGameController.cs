/*
 * Runs a single-player craps table. It scales the table to the screen, lets the player drag chips
 * onto bet spots and swipe to throw two dice, then settles every bet against the dice total and
 * pays or charges coins. Update routes touches either to chip dragging (HoldChip, PlaceBet,
 * HighlightHover) or to OnSwipe. OnSwipe picks both die values, starts the dice animation and
 * schedules EndRoll by name two seconds later. EndRoll reads those values and the point state left
 * by the previous roll, settles each bet spot, records chips for Rebet, then advances the
 * come-out/point state. m_bIsRolling links these steps: OnSwipe sets it, and while it is set
 * Update ignores all input until EndRoll, Reset or Init clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Holds the table state for one session: point state, die values, the chip being dragged and the
/// chips to repeat on Rebet. The HUD, audio and player-data singletons are reached through their
/// Instance properties rather than stored.
/// </summary>
public class CrapsGameController : BaseBundledOverlay<CrapsGameController>
{

    /// <summary>
    /// Table background; ResizeBG skips all scaling when this is left unassigned.
    /// </summary>
    [SerializeField]
    private SpriteRenderer m_BG;
    [SerializeField]
    private GameObject m_chipRef;
    /// <summary>
    /// Parent whose direct children are the bet spots. ClearChips and BetPlaced call into a
    /// CrapsBetPoint on every child, while EndRoll skips children that have none.
    /// </summary>
    [SerializeField]
    private Transform m_betPoints;
    /// <summary>
    /// A held chip lives under this transform until a bet spot takes it, and ClearExtraChips
    /// destroys whatever is still here after a drop.
    /// </summary>
    [SerializeField]
    private Transform m_chipHolder;
    [SerializeField]
    private List<GameObject> m_highlight;
    /// <summary>
    /// The come and don't-come spots whose chips EndRoll moves onto a ComePoint or NoComePoint spot
    /// when that spot's number rolls.
    /// </summary>
    [SerializeField]
    private CrapsBetPoint m_comeBet;
    [SerializeField]
    private CrapsBetPoint m_noComeBet;

    /// <summary>
    /// Chip currently being dragged; HoldChip sets it and PlaceBet nulls it.
    /// </summary>
    private GameObject m_chip;
    /// <summary>
    /// True from HoldChip until PlaceBet finishes. While it is set, touches move the chip instead
    /// of taking chips back or starting a swipe.
    /// </summary>
    private bool m_bChipOnHand;
    /// <summary>
    /// Bet spot under the dragged chip, or the spot Rebet assigns before calling HoldChip. PlaceBet
    /// drops the chip onto it and then clears it.
    /// </summary>
    private Transform m_targetChipParent;

    /// <summary>
    /// Come point spots keyed by number. CanPlaceBet looks up a ComeOdds spot's SecondaryValue here
    /// and allows the odds only if that come point holds chips.
    /// </summary>
    [SerializeField]
    public Dictionary<int, CrapsBetPoint> m_comeBetPoint;

    [SerializeField]
    public Dictionary<int, CrapsBetPoint> m_noComeBetPoint;

    [SerializeField]
    private CrapsDie m_firstDie;

    [SerializeField]
    private CrapsDie m_secondDie;

    [SerializeField]
    private CrapsHighlightController m_highlightController;

    [SerializeField]
    private CrapsPointChipController m_pointController;

    private ulong m_winAmount = 0;
    /// <summary>
    /// Winnings gathered over one EndRoll; zeroed at its start and again at its end.
    /// </summary>
    private ulong m_score = 0;
    /// <summary>
    /// Sum of the chip values of bets lost this roll, deducted from the player's coins once at the
    /// end of EndRoll.
    /// </summary>
    private ulong m_deduct = 0;

    /// <summary>
    /// Set when a throw starts and cleared by EndRoll, Reset or Init; Update ignores every touch
    /// while it is true.
    /// </summary>
    public bool m_bIsRolling = false;
    /// <summary>
    /// False during the come-out roll and true once a point is set. EndRoll reads it before
    /// changing it, so bets settle against the state the roll was thrown in.
    /// </summary>
    private bool m_bIsPoint = false;
    /// <summary>
    /// The established point total (4, 5, 6, 8, 9 or 10), meaningful only while m_bIsPoint is true.
    /// </summary>
    private int m_pointValue = 0;
    /// <summary>
    /// Chosen in OnSwipe before the dice animation and read by EndRoll; equal values mark a
    /// hard-way roll.
    /// </summary>
    private int m_firstDieValue =0;
    private int m_secondDieValue=0;

    /// <summary>
    /// World position where a swipe began on the swipe area; OnSwipe measures the drag from here.
    /// </summary>
    private Vector2 m_initalSwipePos;
    private bool m_isSwiping = false;


    public SpriteRenderer m_tableFrame;

    public int debugFirstDie;
    public int debugSecondDie;

    /// <summary>
    /// Prepares the table for a new session. The controller is scaled before it is shown, and the
    /// flags and point value start at the come-out roll. The table frame is tinted with a hex
    /// colour chosen by the player's location.
    /// </summary>
    public void Init()
    {
        ResizeGameController();
        gameObject.SetActive(true);
        ResizeBG();
        m_bChipOnHand = false;
        m_bIsRolling = false;
        m_bIsPoint = false;
        m_pointValue = 0;
        m_highlightController.Init();
        #region [SFX & BGM]
        MonoManager<AudioManager>.Instance.StopMusic();
        MonoManager<AudioManager>.Instance.PlayMusic("crapsBGM", true);
        #endregion
        Color color = new Color();
        // The location is cast to an index into Constants.tableFrameHex, so every location value
        // needs an entry there.
        ColorUtility.TryParseHtmlString(Constants.tableFrameHex[(int)Profile.GetLocation()], out color);
        m_tableFrame.color = color;
        // Invoke calls by method name, so renaming WelcomeVoiceOver breaks this call without a
        // compile error. OnDisable's CancelInvoke drops it if the overlay is disabled within the
        // second.
        Invoke("WelcomeVoiceOver", 1f);
    }
    void WelcomeVoiceOver()
    {
        MonoManager<AudioManager>.Instance.PlaySound("crapsWelcome", false, 0f);
    }


    /// <summary>
    /// Picks one of two fixed layouts by camera aspect ratio. At 1920x1080 the ratio is 1.78 and
    /// the wide layout is used; at 2048x1536 it is 1.33 and the smaller, right-shifted layout
    /// applies. Anything at or above 1.7 counts as wide.
    /// </summary>
    public void ResizeGameController()
    {
        Debug.LogError("aspect ratio " + Camera.main.aspect);

        if (Camera.main.aspect >= 1.7) // 16:9 aspect ratio
        {
            Debug.Log("16:9");
            transform.position = new Vector3(0, 0.25f, 0);
            transform.localScale = new Vector3(0.9f, 0.9f, 1);
        }
        else // 4:3 aspect ratio
        {
            Debug.Log("4:3");
            transform.position = new Vector3(0.6f, 0.25f, 0);
            transform.localScale = new Vector3(0.75f, 0.75f, 1);
        }

    }

    public List<Transform> m_rebetChipParents = new List<Transform>();
    public List<int> m_rebetChips = new List<int>();

    /// <summary>
    /// Scales the background uniformly so its height fills 60% of the camera's view height. With
    /// orthographic size 5 the view is 10 units tall, so a sprite 8 units high gets scale 10 / 8 *
    /// 0.6 = 0.75 and draws 6 units tall. The x scale uses the same factor, which keeps the
    /// sprite's proportions.
    /// </summary>
    private void ResizeBG()
    {
        if (m_BG == null)
            return;
        m_BG.transform.localScale = new Vector3(1, 1, 1);
        float width = m_BG.sprite.bounds.size.x;
        float height = m_BG.sprite.bounds.size.y;
        float worldScreenHeight = Camera.main.orthographicSize * 2f;
        float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
        Vector3 scale = m_BG.transform.localScale;

        scale.y = worldScreenHeight / height * 0.6f;
        scale.x = worldScreenHeight / height * 0.6f;

        m_BG.transform.localScale = scale;
        m_BG.transform.localScale = scale;
    }
    /// <summary>
    /// Reset runs before the music switch and base.Close, so chips are cleared as ClearChips
    /// decides: in a point round the line bets stay on their spots.
    /// </summary>
    public override void Close()
    {
        Reset();
        #region [SFX & BGM]
        MonoManager<AudioManager>.Instance.StopMusic();
        MonoManager<AudioManager>.Instance.PlayMusic("home", true);
        #endregion
        base.Close();
    }

    /// <summary>
    /// Drives all table input from the first touch, and does nothing while the dice roll, when the
    /// pointer is over UI, or when more than one finger is down. A tap on a spot with no chip held
    /// takes a chip back, and a touch on the swipe area starts a swipe. Dragging a held chip tracks
    /// the target spot, and lifting it places the bet.
    /// </summary>
    void Update()
    {
        if (m_bIsRolling == true)
            return;

        // Either the pointer or the first touch being over a UI element blocks the table, so a
        // press on a HUD button does not also act on the table beneath it.
        if (EventSystem.current.IsPointerOverGameObject() ==true || (Input.touchCount != 0 && EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId)))
        {
            return;
        }
        for (int i = 0; i < Input.touchCount; ++i)
        {
            // Two or more fingers abandon the whole frame, including the highlight refresh at the
            // end.
            if (Input.touchCount > 1)
                return;

            Touch temp_touch = Input.GetTouch(i);

            switch (temp_touch.phase)
            {
                case TouchPhase.Began:
                    m_targetChipParent = null;
                    // The world position comes from Input.mousePosition, which Unity also drives
                    // from the first touch; a 2D raycast forward finds the collider under it.
                    Vector2 swipeBeginPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    RaycastHit2D swipeBeginHit = Physics2D.Raycast(swipeBeginPos, Vector3.forward);
                    if (!swipeBeginHit)
                        return;
                    else
                    {
                        if (swipeBeginHit.transform.tag == "BetPoint" && !m_bChipOnHand)
                        {
                            CrapsBetPoint temp_betPoint = swipeBeginHit.transform.GetComponent<CrapsBetPoint>();
                            // Tapping a spot that holds chips, with no chip in hand, takes back
                            // its last chip.
                            if (temp_betPoint.HasChild())
                            {
                                temp_betPoint.RemoveLastChip();
                            }
                        }else if (swipeBeginHit.transform.CompareTag("SwipeArea"))
                        {
                            // Only a touch that starts on the swipe area can later end in a throw.
                            m_initalSwipePos = swipeBeginPos;
                            m_isSwiping = true;
                            Debug.LogError(swipeBeginPos);
                        }
                    }
                    break;
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    if (m_bChipOnHand)
                    {
                        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        RaycastHit2D hit = Physics2D.Raycast(pos, Vector3.forward);
                        // The chip follows the finger even when no spot is under it. Hitting a
                        // collider that is not a BetPoint leaves the previous target unchanged.
                        m_chip.transform.position = pos;   // set chip to target position
                        if (!hit)
                        {
                            // With the target cleared, lifting the finger here discards the chip
                            // instead of placing it.
                            m_targetChipParent = null;
                            return;
                        }
                        else if (hit.transform.tag == "BetPoint")
                        {
                            m_targetChipParent = hit.transform;
                        }
                        break;
                    }
                    else if (Input.GetMouseButtonUp(0) && m_isSwiping)
                    {
                        OnSwipe();
                        m_isSwiping = false;
                    }
                    break;
                case TouchPhase.Ended:
                    if (m_bChipOnHand)
                    {
                        // Lifting a held chip hands it to PlaceBet, which decides whether it lands
                        // on m_targetChipParent.
                        PlaceBet();
                    }
                    else if(Input.GetMouseButtonUp(0) && m_isSwiping)
                    {
                        OnSwipe();
                        m_isSwiping = false;
                    }
                    break;
                case TouchPhase.Canceled:
                    if (Input.GetMouseButtonUp(0) && m_isSwiping)
                    {
                        OnSwipe();
                        m_isSwiping = false;
                    }
                    break;
            }
        }

        //Highlight the BetPoint parent of the chip on hand
        HighlightHover();

    }


    #region WagerFunctions

    /// <summary>
    /// Clears chips as ClearChips allows, re-enables HUD input and clears m_bIsRolling. An EndRoll
    /// already scheduled by Invoke is not cancelled here and still runs.
    /// </summary>
    public void Reset()
    {
        ClearChips();
        CrapsHUD.Instance.AllowInput(true);
        m_bIsRolling = false;
    }


    /// <summary>
    /// Starts a drag with a new chip of the given value index. HUD input stays blocked while the
    /// chip is held. The chip is parented under m_chipHolder at local (0, -10) until Update moves
    /// it to the finger. m_targetChipParent is left untouched, which lets Rebet set the target
    /// first.
    /// </summary>
    public void HoldChip(int p_valueIndex)
    {
        CrapsHUD.Instance.AllowInput(false);
        m_bChipOnHand = true;
        // Create chip
        m_chip = Instantiate(m_chipRef);
        m_chip.transform.parent = m_chipHolder;
        m_chip.transform.localPosition = new Vector2(0, -10);
        m_chip.GetComponent<Chip>().initChipValue(p_valueIndex);
    }

    /// <summary>
    /// Empties bet spots between rounds. PassLine and NotPassLine spots are kept during a point
    /// round, and every other spot is emptied only when its Clearable flag allows it.
    /// </summary>
    public void ClearChips()
    {
        foreach (Transform child in m_betPoints)
        {
            CrapsBetPoint temp_betPoint = child.GetComponent<CrapsBetPoint>();
            switch (temp_betPoint.BetType)
            {
                //Do not clear bets if currently point round
                case CrapsBetType.PassLine:
                case CrapsBetType.NotPassLine:
                    if (!m_bIsPoint)
                        temp_betPoint.LoseAllChips();
                    break;
                default:
                    if (temp_betPoint.Clearable)
                    {
                        temp_betPoint.LoseAllChips();
                    }
                    break;
            }
        }
    }
    /// <summary>
    /// Destroys every child of m_chipHolder, which removes the held chip whenever it was not moved
    /// onto a spot.
    /// </summary>
    void ClearExtraChips()
    {
        foreach (Transform child in m_chipHolder)
        {
            GameObject.Destroy(child.gameObject);
        }
    }
    /// <summary>
    /// Returns true at the first bet spot holding any chip. It returns false when none do, or when
    /// m_betPoints has no children.
    /// </summary>
    public bool BetPlaced()
    {
        bool temp_hasBet = false;
        foreach (Transform child in m_betPoints)
        {
            if (child.GetComponent<CrapsBetPoint>().HasChild())
            {
                temp_hasBet = true;
                return temp_hasBet;
            }
        }

        return temp_hasBet;
    }

    void DisableHighlight()
    {
        m_highlightController.ResetAll();
    }

    /// <summary>
    /// Clears all highlights each frame, then highlights the spot under the dragged chip. It passes
    /// whether CanPlaceBet would accept the chip, so the highlight controller can show both cases.
    /// </summary>
    void HighlightHover()
    {
        DisableHighlight();
        if (m_targetChipParent != null)
        {
            CrapsBetPoint temp_betPoint = m_targetChipParent.GetComponent<CrapsBetPoint>();
            m_highlightController.HighlightTarget(temp_betPoint, CanPlaceBet(temp_betPoint));
        }
    }

    /// <summary>
    /// Resolves a dropped chip in order: the table limit, then the target and CanPlaceBet, then the
    /// player's coins. A chip that passes all three is added to the spot, and its value and
    /// experience go into the HUD totals. A chip with no target is destroyed.
    /// </summary>
    void PlaceBet()
    {
        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        m_chip.transform.position = pos;   // set chip to target position

        // Table limit check, with the limit read from Constants.roulletteMax by location index.
        // With a limit of 1000 and 950 already bet, 50 remains, so a 100 chip is destroyed and the
        // drag ends without placing it.
        if (Constants.roulletteMax[(int)Profile.GetLocation()] - CrapsHUD.Instance.TotalBet < m_chip.GetComponent<Chip>().GetValue)
        {
            GameObject.Destroy(m_chip);
            m_targetChipParent = null;
            ClearExtraChips();
            m_bChipOnHand = false;
            m_chip = null;
            CrapsHUD.Instance.AllowInput(true);
            return;
        }

        if (m_targetChipParent != null)  // if there is a target
        {

            CrapsBetPoint targetBet = m_targetChipParent.GetComponent<CrapsBetPoint>();
            bool canPlaceBet = CanPlaceBet(targetBet);
            if (canPlaceBet)
            {
                // Coins are compared with the whole bet plus this chip, not with the chip alone.
                // Holding 500 coins with 450 already bet, a 100 chip fails (500 < 550) and the
                // get-gold overlay opens with 550.
                if(MonoManager<PlayerDataManager>.Instance.Coins < CrapsHUD.Instance.m_totalBet + m_chip.GetComponent<Chip>().GetValue)
                {
                    if (GetGoldOverlay.Instance == null)
                    {
                        // The get-gold overlay is created under this controller's parent only when
                        // no instance exists yet.
                        GetGoldOverlay.Create(this.transform.parent);
                    }
                    Debug.LogError("OPEN GET GOLD ON ROULETTE GAME CONTROLLER");
                    ulong temp_insufficientChipAmt = CrapsHUD.Instance.m_totalBet + m_chip.GetComponent<Chip>().GetValue;
                    GetGoldOverlay.Instance.Open(temp_insufficientChipAmt);
                    return;
                }

                // The chip's value is added to the HUD total only after the chip is on a spot, so
                // the total counts placed chips only.
                targetBet.AddChild(m_chip, false);
                targetBet.UpdateChipCount(m_chip.GetComponent<Chip>());
                CrapsHUD.Instance.IncrementTotalBet(m_chip.GetComponent<Chip>().GetValue);
                CrapsHUD.Instance.AddExpToEarn(m_chip.GetComponent<Chip>().m_expValue);
            }
        }
        else
        {
            // A chip dropped away from any spot is destroyed here. A chip that CanPlaceBet refuses
            // is still under m_chipHolder, so ClearExtraChips below removes it.
            GameObject.Destroy(m_chip);
        }

        m_targetChipParent = null;
        ClearExtraChips();
        m_bChipOnHand = false;
        m_chip = null;
        CrapsHUD.Instance.AllowInput(true);
    }

    /// <summary>
    /// Places the last roll's chips again, each through the same checks as a dropped chip.
    /// </summary>
    public void Rebet()
    {
        Debug.LogError(m_firstDieValue.ToString() + " " + m_secondDieValue.ToString());
        // Each pass sets the target before HoldChip because PlaceBet reads m_targetChipParent. The
        // two lists are parallel, one entry per chip. Each chip faces the current limit, coin and
        // CanPlaceBet checks, so line bets, for example, are refused during a point round.
        for (int i = 0; i < m_rebetChipParents.Count; i++)
        {
            m_targetChipParent = m_rebetChipParents[i];
            HoldChip(m_rebetChips[i]);
            PlaceBet();
        }
    }

    #endregion

    /// <summary>
    /// Decides by bet type whether a spot takes chips now, and any type not listed is allowed. Line
    /// bets take chips only on the come-out roll, and Come and NoCome only in a point round.
    /// ComePoint and NoComePoint never take dropped chips; they get chips only through EndRoll.
    /// Odds are allowed only when the matching come point holds chips.
    /// </summary>
    bool CanPlaceBet(CrapsBetPoint p_betPoint)
    {
        bool temp_valueCanBet = true;

        // If betterpoint is a line bet, check current status if betting phase or point round
        switch (p_betPoint.BetType)
        {
            case CrapsBetType.PassLine:
            case CrapsBetType.NotPassLine:
                if (m_bIsPoint)
                {
                    temp_valueCanBet = false;
                }
                break;

            case CrapsBetType.Come:
            case CrapsBetType.NoCome:
                if(!m_bIsPoint)
                {
                    temp_valueCanBet = false;
                }
                break;

            case CrapsBetType.ComePoint:
            case CrapsBetType.NoComePoint:
                temp_valueCanBet = false;
                break;

            // for Come/Dont come odds
            // Can only place odds to the number if there is a points matching the secondary value of the odds bet
            case CrapsBetType.ComeOdds:
                // The dictionary indexer throws KeyNotFoundException when SecondaryValue has no
                // entry in m_comeBetPoint, so each odds spot's number needs a come point
                // registered; the same holds for m_noComeBetPoint below.
                if (!m_comeBetPoint[p_betPoint.SecondaryValue].HasChild())
                {
                    temp_valueCanBet = false;
                }
                break;
            case CrapsBetType.NoComeOdds:
                if (!m_noComeBetPoint[p_betPoint.SecondaryValue].HasChild())
                {
                    temp_valueCanBet = false;
                }
                break;
        }





        return temp_valueCanBet;
    }

    /// <summary>
    /// Stops coroutines, pending Invoke calls such as EndRoll, and iTween animations on this
    /// object; when PlayerDataManager has no instance it stops nothing. If the overlay is disabled
    /// mid-roll, the cancelled EndRoll leaves m_bIsRolling set until Init or Reset clears it.
    /// </summary>
    private void OnDisable()
    {
        if (MonoManager<PlayerDataManager>.Instance == null)
            return;
        StopAllCoroutines();
        CancelInvoke();
        iTween.Stop(gameObject);
    }

    #region [Game Logic]

    /// <summary>
    /// Settles the roll thrown by OnSwipe. Callouts play first, then each spot in m_betPoints is
    /// recorded for Rebet and judged a win, a loss or still standing. Come chips move onto their
    /// points, the point state advances, and finally coins are paid and deducted. Bets are judged
    /// before m_bIsPoint changes, so a 7 on the come-out is a PassLine win, not a seven-out.
    /// </summary>
    public void EndRoll()
    {
        // Check through all the bets
        int rollTotal = m_firstDieValue + m_secondDieValue;
        // m_score and m_deduct are zeroed here because the bet loop below only adds to them.
        m_score = 0;
        m_deduct = 0;
        m_bIsRolling = false;


        Debug.LogError(rollTotal.ToString() + " " + m_bIsPoint.ToString() + " " + m_pointValue.ToString());

        
        // Callouts use the point state from before this roll, so the same totals are announced as
        // a point on the come-out and as a roll in a point round.
        if (!m_bIsPoint)
        {
            if(rollTotal == 4 || rollTotal == 6 || rollTotal == 8 || rollTotal == 10)
            {
                MonoManager<AudioManager>.Instance.PlaySound("crapsThePoint", false, 0f);
                MonoManager<AudioManager>.Instance.PlaySound(rollTotal.ToString(), false, 0.9f);
                // Equal dice on 4, 6, 8 or 10 are announced hard, otherwise easy; a 3 and a 3, for
                // example, is a hard six.
                if (m_firstDieValue == m_secondDieValue)
                {
                    MonoManager<AudioManager>.Instance.PlaySound("crapsHard", false, 1.5f);
                }
                else
                {
                    MonoManager<AudioManager>.Instance.PlaySound("crapsEasy", false, 1.5f);
                }
                MonoManager<AudioManager>.Instance.PlaySound(rollTotal.ToString(), false, 2);
            }

            else if (rollTotal == 5)
            {
                MonoManager<AudioManager>.Instance.PlaySound("crapsThePoint", false, 0f);
                MonoManager<AudioManager>.Instance.PlaySound(rollTotal.ToString(), false, 0.9f);
                MonoManager<AudioManager>.Instance.PlaySound("viva 5", false, 1.5f);
            }

            else if (rollTotal == 9)
            {
                MonoManager<AudioManager>.Instance.PlaySound("crapsThePoint", false, 0f);
                MonoManager<AudioManager>.Instance.PlaySound(rollTotal.ToString(), false, 0.9f);
            }
        }
        else
        {
            if (rollTotal == 4 || rollTotal == 6 || rollTotal == 8 || rollTotal == 10)
            {
                MonoManager<AudioManager>.Instance.PlaySound("crapsTheRoll", false, 0f);
                MonoManager<AudioManager>.Instance.PlaySound(rollTotal.ToString(), false, 0.9f);
                if(m_firstDieValue == m_secondDieValue)
                {
                    MonoManager<AudioManager>.Instance.PlaySound("crapsHard", false, 1.5f);
                }
                else
                {
                    MonoManager<AudioManager>.Instance.PlaySound("crapsEasy", false, 1.5f);
                }
                MonoManager<AudioManager>.Instance.PlaySound(rollTotal.ToString(), false, 2f);
            }

            else if (rollTotal == 5)
            {
                MonoManager<AudioManager>.Instance.PlaySound("crapsTheRoll", false, 0f);
                MonoManager<AudioManager>.Instance.PlaySound(rollTotal.ToString(), false, 0.9f);
                MonoManager<AudioManager>.Instance.PlaySound("viva 5", false, 1.5f);
            }

            else if (rollTotal == 9)
            {
                MonoManager<AudioManager>.Instance.PlaySound("crapsTheRoll", false, 0f);
                MonoManager<AudioManager>.Instance.PlaySound(rollTotal.ToString(), false, 0.9f);
            }
        }

        
        // 2, 3, 7, 11 and 12 get these callouts in either state, with 11 using its own clip
        // instead of the number.
        if (rollTotal == 2 || rollTotal == 3 || rollTotal == 7 || rollTotal == 11 || rollTotal == 12)
        {
            MonoManager<AudioManager>.Instance.PlaySound("crapsTheRoll", false, 0f);
            if(rollTotal == 11)
            {
                MonoManager<AudioManager>.Instance.PlaySound("yo eleven", false, 0.6f);
            }
            else
            {
                MonoManager<AudioManager>.Instance.PlaySound(rollTotal.ToString(), false, 0.6f);
            }
            
            if (rollTotal == 3 || rollTotal ==12)
            {
                MonoManager<AudioManager>.Instance.PlaySound("crapsCraps", false, 1.2f);
                MonoManager<AudioManager>.Instance.PlaySound(rollTotal.ToString(), false, 1.5f);

            }
            
            if(rollTotal == 2)
            {
                MonoManager<AudioManager>.Instance.PlaySound("crapsSnakeEyes", false, 1.2f);
            }
        }
     




        // The rebet lists are rebuilt on every roll from the chips present before settling. Rebet
        // therefore repeats what was on the table when the dice were thrown, including bets that
        // remain standing.
        m_rebetChipParents.Clear();
        m_rebetChips.Clear();
        foreach (Transform child in m_betPoints)
        {
            CrapsBetPoint temp_betPoint = child.GetComponent<CrapsBetPoint>();
            if (temp_betPoint != null)
            {
                // Check if bet has bet placed
                if (temp_betPoint.HasChild())
                {
                    foreach (Transform childChip in child)
                    {
                        // Every chip of every bet with chips on this roll, for Rebet.
                        m_rebetChipParents.Add(child);
                        m_rebetChips.Add(childChip.GetComponent<Chip>().m_chipValueIndex); 
                    }
                    
                    // Each bet type sets at most one of these flags. When neither is set, the
                    // chips stay on the spot for the next roll. temp_multiplier changes from 1
                    // only for Field and CrapsEleven.
                    bool temp_bWin = false;
                    bool temp_bLost = false;
                    float temp_multiplier = 1;
                    switch (temp_betPoint.BetType)
                    {
                        // Pass Line Bet
                        // WIN: natural 7/11 in comeout roll, OR point roll if equals to point value
                        // LOSE when 7 is rolled in point round OR 2/3/12 rolled in comeout roll
                        case CrapsBetType.PassLine:

                            if (m_bIsPoint)
                            {
                                if (rollTotal == m_pointValue)
                                    temp_bWin = true;
                                else if (rollTotal == 7)
                                    temp_bLost = true;
                            }
                            else
                            {
                                if (rollTotal == 7 || rollTotal == 11)
                                    temp_bWin = true;
                                else if (rollTotal == 2 || rollTotal == 3 || rollTotal == 12)
                                    temp_bLost = true;
                            }
                            break;

                        //Dont Pass
                        // WIN: 2,3,12 in comeout roll OR 7 in point roll
                        // LOSE: 7/11 in comeout round OR point value in point round

                        case CrapsBetType.NotPassLine:

                            if (m_bIsPoint)
                            {
                                if (rollTotal == m_pointValue)
                                    temp_bLost = true;
                                else if (rollTotal == 7)
                                    temp_bWin= true;

                            }
                            else
                            {
                                if (rollTotal == 7 || rollTotal == 11)
                                    temp_bLost = true;
                                else if (rollTotal == 2 || rollTotal == 3 || rollTotal == 12)
                                    temp_bWin = true;
                            }
                            break;

                        // AnyCraps
                        // WIN: 2/3/12 rolled
                        // LOSE: Any other number
                        case CrapsBetType.AnyCraps:
                            switch (rollTotal)
                            {
                                case 2:
                                case 3:
                                case 12:
                                    temp_bWin = true;
                                    break;
                                default:
                                    temp_bLost = true;
                                    break;
                            }

                            break;

                        // Seven
                        // WIN: 7 rolled
                        // LOSE: Any Other number
                        case CrapsBetType.Seven:

                            if (rollTotal == 7)
                            {
                                temp_bWin = true;
                                SevenOverlay.Instance.Open(1.0f);
                                CasinoGPGManager.Instance.UpdatePlayerAchievement("YOUR_ACHIEVEMENT_ID_SEVEN");
                            }
                            else
                                temp_bLost = true;
                            break;

                        // Big
                        // WIN: 6/8 roll if point round, 
                        // LOSE: 7 roll if point round
                        case CrapsBetType.Big:
                            // Outside a point round Big sets neither flag, so its chips stay. A
                            // spot with SecondaryValue 6 wins on a 6 and loses on a 7.
                            if (m_bIsPoint)
                            {
                                if (rollTotal == temp_betPoint.SecondaryValue)
                                    temp_bWin = true;
                                else if (rollTotal == 7)
                                    temp_bLost = true;
                            }
                            break;

                        // Field
                        // WIN: 2(2:1), 12(3:1), 3,4,9,10,11
                        // LOSE: 5/6/7/8
                        case CrapsBetType.Field:

                            switch (rollTotal)
                            {
                                // A 10 chip at Payout 1 on a rolled 2 gives 10 * 1 * 2 * 100 + 0.5
                                // = 2000.5, truncated to 2000, so 20 is added to the score.
                                case 2:
                                    temp_bWin = true;
                                    temp_multiplier = 2;
                                    break;
                                case 12:
                                    temp_bWin = true;
                                    temp_multiplier = 3;
                                    break;
                                case 3:
                                case 4:
                                case 9:
                                case 10:
                                case 11:
                                    temp_bWin = true;
                                    break;
                                default:
                                    temp_bLost = true;

                                    break;
                            }

                            break;

                        // Craps eleven
                        // WIN: 2/3/11/12
                        // LOSE:everything else
                        case CrapsBetType.CrapsEleven:
                            switch (rollTotal)
                            {
                                // A 20 chip at Payout 1 on 11 gives 20 * 1 * 7.5 * 100 + 0.5 =
                                // 15000.5, cast to 15000, so 150 is won.
                                case 11:
                                    temp_bWin = true;
                                    temp_multiplier = 7.5f;
                                    break;
                                case 2:
                                case 3:
                                case 12:
                                    temp_bWin = true;
                                    temp_multiplier = 3.5f;
                                    break;
                                default:
                                    temp_bLost = true;
                                    break;
                            }

                            break;


                        // Craps
                        // WIN: roll matches the bet's number
                        // LOSE: everything else

                        case CrapsBetType.Craps:
                            // SecondaryValue is the number this spot bets on. A win on 2, 3, 11 or
                            // 12 also opens the matching overlay.
                            if (temp_betPoint.SecondaryValue == rollTotal)
                            {
                                temp_bWin = true;
                                if (rollTotal == 2)
                                {
                                    SnakeEyesOverlay.Instance.Open(1.0f);
                                    CasinoGPGManager.Instance.UpdatePlayerAchievement("YOUR_ACHIEVEMENT_ID_SNAKE_EYES");
                                }
                                else if (rollTotal == 3)
                                {
                                    ThreeOverlay.Instance.Open(1.0f);
                                }
                                else if (rollTotal == 11)
                                {
                                    ElevenOverlay.Instance.Open(1.0f);
                                }
                                else if (rollTotal == 12)
                                {
                                    TwelveOverlay.Instance.Open(1.0f);
                                }
                            }
                            else
                                temp_bLost = true;

                            break;

                        // Hard
                        // WIN: 4(if on 2,2),6(if on 3,3),8(if on 4,4),10(if on 5,5)
                        case CrapsBetType.Hard:
                            // Hard bets act only in a point round. With SecondaryValue 8, a 4 and
                            // 4 wins, a 5 and 3 loses as an easy eight, a 7 loses, and any other
                            // total leaves the chips.
                            if (m_bIsPoint)
                            {
                                if (rollTotal == 7)
                                    temp_bLost = true;
                                else if (rollTotal == temp_betPoint.SecondaryValue)
                                {
                                    if (m_firstDieValue == m_secondDieValue)
                                    {
                                        temp_bWin = true;
                                        if (rollTotal == 4)
                                        {
                                            HardFourOverlay.Instance.Open(1f);
                                        }
                                        else if (rollTotal == 6)
                                        {
                                            HardSixOverlay.Instance.Open(1f);
                                        }
                                        else if (rollTotal == 8)
                                        {
                                            HardEightOverlay.Instance.Open(1f);
                                        }
                                        else if (rollTotal == 10)
                                        {
                                            HardTenOverlay.Instance.Open(1f);
                                        }
                                    }
                                    else
                                    {
                                        temp_bLost = true;
                                    }


                                }
                            }
                            break;
                        //Lay
                        // WIN: 7
                        // LOSE: place number
                        case CrapsBetType.LayBet:
                            // Unlike Hard and Big, Lay and Place do not check m_bIsPoint, so they
                            // settle on the come-out roll as well.
                            if (rollTotal == 7)
                                temp_bWin = true;
                            else if (rollTotal == temp_betPoint.SecondaryValue)
                                temp_bLost = true;

                            break;

                        // Place
                        // WIN: Match point value
                        // LOSE: 7
                        case CrapsBetType.PlaceBet:
                            if (rollTotal == temp_betPoint.SecondaryValue)
                                temp_bWin = true;
                            else if (rollTotal == 7)
                            {
                                temp_bLost = true;
                            }
                                

                            break;
                        //Come Odds
                        // WIN: Match point value
                        // LOSE: 7
                        case CrapsBetType.ComePoint:
                        case CrapsBetType.ComeOdds:
                            // ComePoint and ComeOdds share the place-bet rule. A ComePoint spot's
                            // chips are the ones EndRoll moved there from the come spot on an
                            // earlier roll.
                            if (rollTotal == temp_betPoint.SecondaryValue)
                                temp_bWin = true;
                            else if (rollTotal == 7)
                                temp_bLost = true;
                            break;

                        //Don't Come Odds
                        // WIN: 7
                        // LOSE: Match point value
                        case CrapsBetType.NoComePoint:
                        case CrapsBetType.NoComeOdds:
                            if (rollTotal == temp_betPoint.SecondaryValue)
                                temp_bLost = true;
                            else if (rollTotal == 7)
                                temp_bWin = true;
                            break;

                        //Come
                        //WIN: 7/11
                        //LOSE: 2/3/12
                        case CrapsBetType.Come:

                            // Come settles only on 2, 3, 7, 11 and 12. Any other total leaves its
                            // chips standing, and on a point number the ComePoint transfer below
                            // reads them from m_comeBet.
                            switch (rollTotal)
                            {
                                case 7:
                                case 11:
                                    temp_bWin = true;
                                    break;

                                case 2:
                                case 3:
                                case 12:
                                    temp_bLost = true;
                                    break;
                            }
                            break;

                        //Dont Come
                        //WIN: 2/3/12
                        //LOSE: 7/11
                        case CrapsBetType.NoCome:

                            switch (rollTotal)
                            {
                                case 7:
                                case 11:
                                    temp_bLost = true;
                                    break;

                                case 2:
                                case 3:
                                case 12:
                                    temp_bWin = true;
                                    CasinoGPGManager.Instance.UpdatePlayerAchievement("YOUR_ACHIEVEMENT_ID_DONT_COME");
                                    break;
                            }

                            break;
                    }

                    //Count & Give results
                    if (temp_bWin == true)
                    {
                        Debug.LogError("WIN! " + child.gameObject.name);
                        // Payout is rounded to cents then truncated: a 10-coin chip at Payout 1.5
                        // with multiplier 1 gives (10*1.5*1*100+0.5)/100 = 15 added to the score.
                        // The stake was never taken from the coins, so it is not paid back.
                        m_score += (ulong)((double)temp_betPoint.ChipValue * temp_betPoint.Payout * temp_multiplier * 100 + 0.5) /100;
                        Debug.LogError("Win: " + m_score.ToString());
                        MonoManager<AudioManager>.Instance.PlaySound("gen_youwin", false, 1f);
                        // The spot is emptied after a win as well, and its winnings wait in
                        // m_score until coins are paid at the end. Fractions of a coin are
                        // dropped: a 7 chip at Payout 1.5 gives 1050.5, cast to 1050, then divided
                        // to 10.
                        temp_betPoint.LoseAllChips();
                    }

                    if (temp_bLost == true)
                    {
                        Debug.LogError("LOSE! " + child.gameObject.name);
                        // A loss charges the spot's whole ChipValue. The coins are taken once, by
                        // DeductPlayerCoins after every spot is settled.
                        m_deduct += temp_betPoint.ChipValue;
                        temp_betPoint.LoseAllChips();
                    }

                }

                // Check if 7 or a rolled point is in the come/un come tab
                if (temp_betPoint.BetType == CrapsBetType.ComePoint)
                {
                    // Runs for every ComePoint spot, with or without chips. If the spot held chips
                    // and its number rolled, they were already paid and cleared above in this same
                    // pass, so the chips moved from m_comeBet start fresh. Each moved chip is
                    // counted on this spot, and then the come spot is emptied.
                    if (temp_betPoint.SecondaryValue == rollTotal && m_comeBet.HasChild())
                    {
                        //Send Chip back and put into appropariate place
                        int comeChildrenCount = m_comeBet.Children.Count;
                        // transfer bet into place bet
                        for (int i = 0; i < comeChildrenCount; i++)
                        {
                            temp_betPoint.AddChild(m_comeBet.Children[i], true);
                            temp_betPoint.UpdateChipCount(m_comeBet.Children[i].GetComponent<Chip>());
                        }
                        m_comeBet.RemoveAllChips();
                    }

                }
                else if (temp_betPoint.BetType == CrapsBetType.NoComePoint)
                {
                    // The same transfer on the don't-come side: chips on m_noComeBet move onto the
                    // NoComePoint spot for the rolled number.
                    if (temp_betPoint.SecondaryValue == rollTotal && m_noComeBet.HasChild())
                    {
                        //Send Chip back and put into appropariate place
                        int comeChildrenCount = m_noComeBet.Children.Count;
                        // transfer bet into place bet
                        for (int i = 0; i < comeChildrenCount; i++)
                        {
                            temp_betPoint.AddChild(m_noComeBet.Children[i],true);
                            temp_betPoint.UpdateChipCount(m_noComeBet.Children[i].GetComponent<Chip>());
                        }
                        m_noComeBet.RemoveAllChips();
                    }
                }
            }
        }



        // The point state advances only after every bet is settled. On the come-out, 4, 5, 6, 8, 9
        // or 10 sets the point and moves the marker on, while 2, 3, 7, 11 and 12 keep the
        // come-out. In a point round, 7 or the point ends the round: with point 6, rolling 6
        // clears m_bIsPoint and calls MovePointChip(6, false).
        if (!m_bIsPoint)
        {
            switch (rollTotal)
            {
                case 4:
                case 5:
                case 6:
                case 8:
                case 9:
                case 10:
                    m_pointValue = rollTotal;
                    m_bIsPoint = true;
                    m_pointController.MovePointChip(rollTotal, true);
                    break;
            }
        }
        else
        {
            if (rollTotal == 7 || rollTotal == m_pointValue)
            {
                m_bIsPoint = false;
                m_pointController.MovePointChip(rollTotal, false);
            }
               

        }

        // The win display is zeroed on every roll, then set to the winnings when there are any.
        CrapsHUD.Instance.UpdateTotalWin(0);
        if (m_score > 0)
        {
            MonoManager<CasinoQuestManager>.Instance.AddProgress(QuestGames.tableGames, QuestGames.craps, 1, m_score);
            // With the ad bonus active, the winnings are doubled both on the HUD and in the coins
            // added, and the bonus is used up, so 40 won pays 80.
            if (CrapsHUD.Instance.GetAdDouble())
            {
                CrapsHUD.Instance.UpdateTotalWin(m_score * 2);
                MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(m_score * 2, "Craps Won");
                CrapsHUD.Instance.SetAdDouble(false);

                CrapsHUD.Instance.m_adBtn.CheckIfCanShowAd();
                ResultOverlay.Instance.Open("YOU WIN!", Tools.ConvertChips(m_score * 2));
            }
            else
            {
                CrapsHUD.Instance.UpdateTotalWin(m_score);
                MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(m_score, "Craps Won");
                ResultOverlay.Instance.Open("YOU WIN!", Tools.ConvertChips(m_score));
            }
        }
        else
        {
            MonoManager<CasinoQuestManager>.Instance.AddProgress(QuestGames.tableGames, QuestGames.craps, 1, 0);
            // With no winnings, the end overlay opens only when the HUD's m_totalBet is zero or
            // less.
            if (CrapsHUD.Instance.m_totalBet <=0)
            {
                ResultOverlay.Instance.Open("GOOD GAME!", String.Empty);
            }
        }
        // Losses are deducted even on a roll that also paid winnings, and the call is made with 0
        // when nothing was lost.
        MonoManager<PlayerDataManager>.Instance.DeductPlayerCoins(m_deduct, "Craps Lose");


        //Reset Score
        m_score = 0;
    }
    #endregion

    /// <summary>
    /// Throws the dice when a swipe ends at least one world unit left of where it began; shorter or
    /// rightward swipes do nothing. While the info table is shown, neither the throw nor the prompt
    /// happens. With no bet on the HUD total, the player is prompted to bet instead.
    /// </summary>
    void OnSwipe()
    {
        if (!CrapsHUD.Instance.m_infotable.activeSelf)
        {
            if (!m_bIsRolling && CrapsHUD.Instance.m_totalBet > 0)
            {
                Vector2 swipeEndPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                RaycastHit2D swipeEndHit = Physics2D.Raycast(swipeEndPos, Vector3.forward);
                Debug.LogError("End Swipe" + (m_initalSwipePos - swipeEndPos).ToString());
                Vector2 swipeDiff = m_initalSwipePos - swipeEndPos;

                // swipeDiff is start minus end, so an x of 1 or more means the finger moved left
                // by at least one unit.
                if (swipeDiff.x >= 1)
                {
                    m_bIsRolling = true;

                    // Random.Range with int arguments excludes the upper bound, so each die is 1
                    // to 6. The outcome is fixed here, before the animation, and passed to Roll.
                    m_firstDieValue = UnityEngine.Random.Range(1, 7);
                    m_secondDieValue = UnityEngine.Random.Range(1, 7);
                    // z axis on die is between 1 and 2

                    m_firstDie.Roll(Mathf.Max(1, Mathf.Min(swipeDiff.x, 3f)), Mathf.Min(Mathf.Max(m_initalSwipePos.y, -1f), 1f), 0f, m_firstDieValue);
                    // Throw strength follows swipe length, clamped. A 4-unit swipe gives 3 for the
                    // first die and min(3.2, 2.6) = 2.6 for the second, while a 1.2-unit swipe
                    // gives 1.2 and 0.96. Both dice take the swipe's start height clamped to
                    // -1..1.
                    m_secondDie.Roll(Mathf.Max(0.8f, Mathf.Min(swipeDiff.x*0.8f, 2.6f)), Mathf.Min(Mathf.Max(m_initalSwipePos.y, -1f), 1f), 0.02f, m_secondDieValue);
                    MonoManager<AudioManager>.Instance.PlaySound("dice roll",false,0f);
                    // EndRoll is called by name two seconds later. Until then m_bIsRolling keeps
                    // Update from accepting input, so the die values set above stay as chosen.
                    Invoke("EndRoll", 2.0f);
                }
            }
            else
            {
                BaseCanvas<PromptOverlay>.Instance.Open("OOPS", "Please place your bets");
            }
        }

    }
}
