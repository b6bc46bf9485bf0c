/*
 * Runs a separate four-row prize climb driven by string codes. init stores bet and multiplier,
 * deals each row's codes at random onto its MinigamePrizes components and shows the object. Each
 * pick in OnObjectSelected adds a fixed multiple of the bet to m_EndMultiplier, pays a whole row
 * or ends play. NextRound then swaps rows until they run out and ProcessResults fills
 * m_ResultValue. Close clears the totals and every slot's code, leaving only the first row active;
 * m_EndMultiplier is zeroed only there, so Close must run between games.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProgressiveMultiplierController : MonoManager<ProgressiveMultiplierController>
{
    [SerializeField]
    private int m_InitialMultiplier;
    [SerializeField]
    private int m_InitialBet;
    [SerializeField]
    private float m_ResultValue;
    [SerializeField]
    private int m_EndMultiplier;
    [SerializeField]
    private List<List<Transform>> m_PlayingField;

    private Texture m_StaticPrize;
    private Texture m_SpecialPrize;
    private Texture m_LosingPrize;
    private int m_CurrentRound;
    
    public ProgressiveMultiplierController()
    { }

    /// <summary>
    /// Hidden at start so nothing shows until init activates it.
    /// </summary>
    public void Awake()
    {
        gameObject.SetActive(false);
    }
    
    public void init(int p_bet, int p_Multiplier)
    {
        m_InitialBet = p_bet;
        m_InitialMultiplier = p_Multiplier;
        m_CurrentRound = 0;
        // Codes are dealt before activation so every slot holds its code when the board first
        // appears.
        AssignValues();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Each row deals its seven codes without replacement, so a row needs no more than seven slots;
    /// with fewer, the leftover codes go undealt. Only rows 0 to 2 hold the whole-row code "-1",
    /// and the last row holds one "9" among six ending "0" codes.
    /// </summary>
    public void AssignValues()
    {
        List<string> prizeCodes = new List<string>()
        {
            "-1","1","1","2","3","4","5"
        };
        foreach (Transform item in m_PlayingField[0])
        {
            int rand = Random.Range(0, prizeCodes.Count);
            item.GetComponent<MinigamePrizes>().SetGamePrize(prizeCodes[rand]);
            prizeCodes.RemoveAt(rand);
            prizeCodes.TrimExcess();
        }

        prizeCodes.Clear();


        prizeCodes = new List<string>()
        {
            "-1","6","6","7","0","0","0"
        };

        foreach (Transform item in m_PlayingField[1])
        {
            int rand = Random.Range(0, prizeCodes.Count);
            item.GetComponent<MinigamePrizes>().SetGamePrize(prizeCodes[rand]);
            prizeCodes.RemoveAt(rand);
            prizeCodes.TrimExcess();
        }

        prizeCodes.Clear();

        prizeCodes = new List<string>()
        {
            "-1","8","8","0","0","0","0"
        };
        foreach (Transform item in m_PlayingField[2])
        {
            int rand = Random.Range(0, prizeCodes.Count);
            item.GetComponent<MinigamePrizes>().SetGamePrize(prizeCodes[rand]);
            prizeCodes.RemoveAt(rand);
            prizeCodes.TrimExcess();
        }
        prizeCodes.Clear();

        prizeCodes = new List<string>()
        {
            "9","0","0","0","0","0","0"
        };
        foreach (Transform item in m_PlayingField[3])
        {
            int rand = Random.Range(0, prizeCodes.Count);
            item.GetComponent<MinigamePrizes>().SetGamePrize(prizeCodes[rand]);
            prizeCodes.RemoveAt(rand);
            prizeCodes.TrimExcess();
        }

    }
    
    void Start ()
    {
		
	}
	
	void Update ()
    {
		
	}

    private void NextRound()
    {
        m_CurrentRound++;
        // Reaching or passing the row count ends the game. A "0" pick first pushes m_CurrentRound
        // to Count + 1, so this increment makes it Count + 2 and lands here.
        if(m_CurrentRound >= m_PlayingField.Count)
        {
            ProcessResults();
            return;
        }
        
        // Hides the row just played before showing the next, so only one row is active at a time.
        foreach (Transform item in m_PlayingField[m_CurrentRound-1])
        {
            item.gameObject.SetActive(false);
        }

        foreach (Transform item in m_PlayingField[m_CurrentRound])
        {
            item.gameObject.SetActive(true);
        }
    }

    public void OnObjectSelected(MinigamePrizes p_Prize)
    {
        switch (p_Prize.prize)
        {
            case "-1":
                switch (m_CurrentRound)
                { 
                    case 0://First Round
                        // With a bet of 1 this adds 10 + 10 + 15 + 20 + 25 = 80, the row's prizes
                        // with the 5 counted twice. Rounds 1 and 2 give 120 and 200 the same way.
                        m_EndMultiplier += 5 * m_InitialBet * 2 + 10 * m_InitialBet + 15 * m_InitialBet + 20 * m_InitialBet + 25 * m_InitialBet;
                        break;
                    case 1://2nd Round
                        m_EndMultiplier += 30 * m_InitialBet * 2 + 60 * m_InitialBet;
                        break;
                    case 2://3rd Round
                        m_EndMultiplier += 100 * m_InitialBet * 2;
                        break;
                }
                break;
            case "0":
                m_CurrentRound = m_PlayingField.Count + 1;
                break;
            case "1":
                m_EndMultiplier += 5 * m_InitialBet;
                break;
            case "2":
                m_EndMultiplier += 10 * m_InitialBet;
                break;
            case "3":
                m_EndMultiplier += 15 * m_InitialBet;
                break;
            case "4":
                m_EndMultiplier += 20 * m_InitialBet;
                break;
            case "5":
                m_EndMultiplier += 25 * m_InitialBet;
                break;
            case "6":
                m_EndMultiplier += 30 * m_InitialBet;
                break;
            case "7":
                m_EndMultiplier += 60 * m_InitialBet;
                break;
            case "8":
                m_EndMultiplier += 100 * m_InitialBet;
                break;
            case "9":
                m_EndMultiplier += 900 * m_InitialBet;
                break;
        }
        NextRound();
    }

    private void ProcessResults()
    {
        // The product is computed in int before it is stored as float. m_EndMultiplier already
        // includes the bet, so bet 2, multiplier 3 and one "1" pick (10) give 2 × 3 × 10 = 60.
        m_ResultValue = m_InitialBet * m_InitialMultiplier * m_EndMultiplier;
    }

    private void Cleanup()
    {
        m_InitialBet = 0;
        m_ResultValue = 0f;
        m_EndMultiplier = 0;
        m_CurrentRound = 0;

        foreach (List<Transform> item in m_PlayingField)
        {
            foreach (Transform obj in item)
            {
                obj.GetComponent<MinigamePrizes>().SetGamePrize(string.Empty);
                // Compares list references, so only slots in the first row stay active for the
                // next game.
                obj.gameObject.SetActive(item == m_PlayingField[0]);
            }
        }
    }
    public void Close()
    {
        Cleanup();
        gameObject.SetActive(false);
    }
}
