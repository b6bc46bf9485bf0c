using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable container for the data of different minigames.
/// </summary>
[System.Serializable]
public class MinigameData
    {
        /// <summary>
        /// Prize pools for minigames; one is picked at random.
        /// </summary>
        public PrizePool[] Prizes = new PrizePool[4];
        /// <summary>
        /// Multipliers applied to the standard bet value. Use this multiplied 
        /// bet value for paytable`s index 0 Prize scores of minigames(Except contest).
        /// </summary>
        public List<long> m_multiplier = new List<long>();

        public List<long> GetRandomPool()
        {
            // Picks one of the pools with equal chance. The list is returned by reference, so
            // changing it changes the stored pool, and an unfilled pool slot gives null.
            return Prizes[Random.Range(0,Prizes.Length)].m_prizes;
        }
    }
    
    [System.Serializable]
    public class PrizePool
    {
        public List<long> m_prizes;
    }
