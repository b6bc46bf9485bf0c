/*
 * Runs a pick-until-out-of-lives minigame. init stores the bet and multiplier, gives two lives,
 * and deals each tile in m_PlayingField either "Snek" or a distinct value from a fresh prize list.
 * Each OnObjectSelected either adds a prize's number to m_EndMultiplier or spends a life on
 * "Snek". Losing both lives computes m_ResultValue. Close clears the values and tiles, and it must
 * run before the next init, because init does not reset m_EndMultiplier.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LifeLimitedController : MonoManager<LifeLimitedController>
{
    [SerializeField]
    int m_InitialBet = 0;
    [SerializeField]
    int m_InitialMultiplier = 0;
    [SerializeField]
    int m_EndMultiplier = 0;
    [SerializeField]
    int m_ResultValue = 0;
    [SerializeField]
    List<Transform> m_PlayingField = new List<Transform>();

    int m_LifeCount = 0;
    int snakeTick = 0;
    List<string> prizes;

    public void init(int p_Bet, int p_Multiplier)
    {
        m_InitialBet = p_Bet;
        m_InitialMultiplier = p_Multiplier;
        m_LifeCount = 2;

        snakeTick = 0;
        prizes = new List<string>() { "30", "60", "90", "120", "150", "180", "210", "300", "600" };
        AssignValues();
    }

    private void AssignValues()
    {
        foreach (Transform obj in m_PlayingField)
        {
            // Up to six tiles can become "Snek", each with one-in-two chance while the cap is not
            // reached; the last tiles are snakes when fewer than the two lives' worth are placed.
            if(snakeTick < 6)
            {
                int rand = UnityEngine.Random.Range(0, 2);

                // Example: with 12 tiles and no snake yet, the tile at index 10 leaves 12 - 10 = 2
                // tiles, which is not more than 2 - 0, so it becomes a snake whatever the roll.
                if(rand > 0 || m_PlayingField.Count - m_PlayingField.IndexOf(obj) <= 2 - snakeTick)
                {
                    obj.GetComponent<MinigamePrizes>().SetGamePrize("Snek");
                    snakeTick++;
                }
                else
                {
                    // Range with an int max excludes the max, so passing the count lets every
                    // prize in the list be picked.
                    rand = UnityEngine.Random.Range(0, prizes.Count);
                    obj.GetComponent<MinigamePrizes>().SetGamePrize(prizes[rand]);
                    // Removing the picked value keeps the prizes distinct across tiles within one
                    // deal.
                    prizes.RemoveAt(rand);
                    prizes.TrimExcess();
                }
            }
            else
            {
                int rand = UnityEngine.Random.Range(0, prizes.Count);
                obj.GetComponent<MinigamePrizes>().SetGamePrize(prizes[rand]);
                prizes.RemoveAt(rand);
                prizes.TrimExcess();
            }

        }
    }

    public void OnObjectSelected(MinigamePrizes p_Prize)
    {
        if(p_Prize.prize == "Snek")
        {
            m_LifeCount--;
            // Prize picks never end the game, so the result is computed only on the second Snek.
            if(m_LifeCount <= 0)
            {
                ProcessResults();
            }
        }
        else
        {
            // Every prize other than Snek is a numeric string from the deal, so int.Parse reads
            // the value to add.
            m_EndMultiplier += int.Parse(p_Prize.prize);
        }
    }

    private void ProcessResults()
    {
        // Example: bet 5, multiplier 2 and picks worth 30 and 90 give 5 * 2 * 120 = 1200.
        m_ResultValue = m_InitialBet * m_InitialMultiplier * m_EndMultiplier;
    }

    private void Cleanup()
    {
        m_InitialBet = 0;
        m_InitialMultiplier = 0;
        m_EndMultiplier = 0;
        m_ResultValue = 0;
        foreach (Transform obj in m_PlayingField)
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
