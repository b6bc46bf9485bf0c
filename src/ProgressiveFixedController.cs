/*
 * Runs a round-based pick game of up to nine rounds. init sets the bet and lives and deals the
 * first round; each NextRound relabels every tile in m_PlayingField as "Red" or "Green".
 * OnObjectSelected spends a life on Red and ends the game once lives drop below zero; otherwise it
 * advances a round and redeals. Reaching round 9 also ends the game. ProcessResult turns the round
 * reached into a bet multiple in m_ResultValue, and Close resets the values and clears the tiles.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProgressiveFixedController : MonoManager<ProgressiveFixedController>
{
    [SerializeField]
    int m_CurrentRound = 0;
    [SerializeField]
    int m_Life = 0;
    [SerializeField]
    int m_InitialBet = 0;
    [SerializeField]
    int m_ResultValue = 0;
    [SerializeField]
    List<Transform> m_PlayingField = new List<Transform>();

    int enemyTick = 0;
    int enemyBaseCount = 0;

    public void init(int p_bet, int p_Multiplier)
    {
        m_InitialBet = p_bet;
        if (p_Multiplier < 5)
        {
            // Example: a multiplier of 3 gives 2 lives, 4 gives 3, and 5 or more gives the cap of
            // 5; a multiplier of 1 gives 0 lives, so the first Red ends the game.
            m_Life = p_Multiplier - 1;
        }
        else
        {
            m_Life = 5;
        }
        m_CurrentRound = 0;
        enemyTick = 0;
        // Set to 2 because the first NextRound adds one before dealing, so round 0 allows 3 reds.
        enemyBaseCount = 2;
        NextRound();
    }

    private void NextRound()
    {
        if(m_CurrentRound >= 9)
        {
            ProcessResult();
            return;
        }

        // Even rounds raise the cap, so rounds 0, 2, 4, 6 and 8 allow 3, 4, 5, 6 and 7.
        if(m_CurrentRound % 2 == 0)
        {
            enemyBaseCount += 1;
        }

        foreach (Transform obj in m_PlayingField)
        {
            // enemyTick is reset only in init, so it counts reds placed across all rounds, and a
            // round adds reds only while that running total is below the cap.
            if(enemyTick < enemyBaseCount)
            {
                // Each tile under the cap has a one-in-two chance of Red; nothing forces the cap
                // to be reached.
                int rand = UnityEngine.Random.Range(0, 2);
                if(rand > 0)
                {
                    obj.GetComponent<MinigamePrizes>().SetGamePrize("Red");
                    enemyTick++;
                }
                else
                {
                    obj.GetComponent<MinigamePrizes>().SetGamePrize("Green");
                    
                }
            }
            else
            {
                obj.GetComponent<MinigamePrizes>().SetGamePrize("Green");
            }
        }
    }

    public void OnObjectSelected(MinigamePrizes p_Prize)
    {
        if(p_Prize.prize == "Red")
        {
            m_Life--;
            // The check is below zero, so a player with 2 lives survives two Reds and loses on the
            // third.
            if(m_Life < 0)
            {
                ProcessResult();
                return;
            }
        }
        // A green pick, or a red one absorbed by a life, moves to the next round.
        m_CurrentRound++;
        NextRound();
    }

    private void ProcessResult()
    {
        // Pays by rounds cleared, e.g. bet 10 at round 6 gives 500; all nine cleared (round 9) pays
        // as round 8.
        switch(m_CurrentRound)
        {
            case 0:
                m_ResultValue = m_InitialBet * 2;
                break;
            case 1:
                m_ResultValue = m_InitialBet * 4;
                break;
            case 2:
                m_ResultValue = m_InitialBet * 5;
                break;
            case 3:
                m_ResultValue = m_InitialBet * 10;
                break;
            case 4:
                m_ResultValue = m_InitialBet * 15;
                break;
            case 5:
                m_ResultValue = m_InitialBet * 20;
                break;
            case 6:
                m_ResultValue = m_InitialBet * 50;
                break;
            case 7:
                m_ResultValue = m_InitialBet * 75;
                break;
            case 8:
            case 9:
                m_ResultValue = m_InitialBet * 100;
                break;
            default:
                break;

        }
    }

    /// <summary>
    /// enemyTick and enemyBaseCount are left as they are; init sets both again.
    /// </summary>
    private void Cleanup()
    {
        m_ResultValue = 0;
        m_InitialBet = 0;
        m_Life = 0;
        m_CurrentRound = 0;
        foreach(Transform obj in m_PlayingField)
        {
            obj.GetComponent<MinigamePrizes>().SetGamePrize(string.Empty);
        }
    }

    public void Close()
    {
        Cleanup();
        gameObject.SetActive(false);
    }


    private void Start()
    {
		
    }

    private void Update()
    {
		
    }

}
