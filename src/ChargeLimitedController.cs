/*
 * Runs a limited-pick bonus round over the playing-field slots. init sets four charges and the
 * bet, then AssignValues deals the prize list onto the slots, and each OnObjectSelected call
 * applies the chosen prize and spends one charge. Numbers add to the end multiplier, "pick" adds
 * charges and "up" raises the initial multiplier. When charges run out, ProcessResults multiplies
 * both multipliers by the bet, and Close clears the state and hides the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChargeLimitedController : MonoManager<ChargeLimitedController>
{
    [SerializeField] private int m_Charges = 0;
    [SerializeField] private int m_InitialMultilplier = 0;
    [SerializeField] private int m_EndMultiplier = 0;

    [SerializeField] private float m_BettingValue = 0f;
    [SerializeField] private float m_ResultValue = 0f;

    [SerializeField] private List<Transform> m_PlayingField;

    // list of prizes
    private List<string> m_Prizes;

    public void Awake()
    {
        gameObject.SetActive( false );
    }

    public void init(float p_Bet, int p_Multiplier)
    {
        // Every round starts with four selections, whatever a previous round left behind.
        m_Charges = 4;
        m_InitialMultilplier = p_Multiplier;
        m_BettingValue = p_Bet;
        m_EndMultiplier = 0;
       
        // Ten entries, each dealt at most once per round; the numeric ones are end-multiplier
        // amounts.
        m_Prizes = new List<string>{ "pick", "up", "25", "50", "75", "100", "125", "150", "175", "200" };
        AssignValues();
    }

    private void AssignValues()
    {
        foreach (Transform slot in m_PlayingField)
        {
            GameObject go = slot.gameObject;
            if( m_Prizes.Count > 0 )
            {
                // Drawn without replacement: the chosen entry is removed, so no prize repeats
                // until the list is empty.
                int l_Random = UnityEngine.Random.Range( 0, m_Prizes.Count );
                go.GetComponent<MinigamePrizes>().SetGamePrize( m_Prizes[ l_Random ] );
                m_Prizes.RemoveAt( l_Random );
                m_Prizes.TrimExcess();
                go.SetActive( true );
            }
            else
            {
                // assign a pick or an up
                int l_Pick = UnityEngine.Random.Range( 0, 2 );
                if( l_Pick == 0 )
                {
                    go.GetComponent<MinigamePrizes>().SetGamePrize("pick");
                }
                else
                {
                    go.GetComponent<MinigamePrizes>().SetGamePrize("up");
                }
                go.SetActive( true );
            }
        }
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnObjectSelected( MinigamePrizes p_Prize)
    {
        int l_Prize;

        // figure out what was selected
        if( Int32.TryParse(p_Prize.prize, out l_Prize) )
        {
            m_EndMultiplier += l_Prize;
        }
        else
        {
            switch( p_Prize.prize )
            {
                case "pick":
                    // Adds two before the shared decrement below, so a "pick" nets one extra
                    // charge.
                    m_Charges+=2;
                    break;
                case "up":
                    m_InitialMultilplier++;
                    break;
                default:
                    break;
            }
        }

        m_Charges--;
        if( m_Charges <= 0 )
        {
            ProcessResults();
        }
    }

    private void ProcessResults()
    {
        // calculate the results
        m_ResultValue = m_InitialMultilplier * m_EndMultiplier * m_BettingValue;
    }

    private void Cleanup()
    {
        m_Charges = 0;
        m_EndMultiplier = 0;
        m_BettingValue = 0f;
        m_ResultValue = 0f;

        foreach (Transform slot in m_PlayingField)
        {
            GameObject go = slot.gameObject;
            go.GetComponent<MinigamePrizes>().SetGamePrize( string.Empty );
        }
    }

    private void Close()
    {
        Cleanup();
        gameObject.SetActive( false );
    }
}
