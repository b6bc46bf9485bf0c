/*
 * Declares serializable sprite groups for target objects and coin series, plus the prize
 * collection that SaveManager stores in UserData.PrizeCollection. PrizeRootTypeList holds a list
 * of PrizeSubTypelist entries, and each entry carries four integer counters. A new root list comes
 * pre-filled with ten entries.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class ViewTargetObject
{
    public Sprite Coin;                                        // синий
    public Sprite BonusCoin;                                   // зеленый
    public Sprite CoinsWall;                                   // стена
    public Sprite GiantCoins;                                  // гигант
    public Sprite Gift;                                        // подарок
    public Sprite BonusXP;                                     // призма
    public Sprite Prize;                                       // делюкс коробка
    public Sprite Shower;                                      // фонтан
}

[System.Serializable]
public class CoinsSeries
{
    public Sprite DubleCoins;                               // 2 монетки
    public Sprite TripleCoins;                              // три монетки
    public Sprite CoinsParty;                               // фумфу
}

public class PrizeRootTypeList
{
   public List<PrizeSubTypelist> SubTypeList = new List<PrizeSubTypelist>();

    public PrizeRootTypeList()
    {
        // The list initializer has just run, so Count is 0 here and the check always passes; the
        // loop then adds ten fresh entries, each with all four counters at 0.
        if (SubTypeList.Count < 10) // NumCoinType
        {
            for (int i = 0; i < 10; i++)
            {
                PrizeSubTypelist PrizeSubTypeList = new PrizeSubTypelist();
                SubTypeList.Add(PrizeSubTypeList);
            }
        }
    }

}

public class PrizeSubTypelist
{
    public int SubType1List;
    public int SubType2List;
    public int SubType3List;
    public int SubType4List;
}
