using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A 5 x 5 bingo card stored column by column (B 0-4, I 5-9, N 10-14, G 15-19, O 20-24) with the
/// free square in the middle. It checks the controller's winning lines and pays a claimed bingo.
/// </summary>
public class BingoCard : MonoBehaviour
{
    #region Variables
    private const int CELL_COUNT = 25;
    private const int FREE_CELL = 12;

    public BingoCell[] cells = new BingoCell[0];
    public bool isBingo;
    public bool isUse;
    #endregion

    /// <summary>
    /// Deals new numbers: each column takes five different numbers of its letter's fifteen.
    /// </summary>
    public void Init()
    {
        // A scene card comes with its 25 squares; one built in code gets them here.
        if (cells.Length != CELL_COUNT)
        {
            cells = new BingoCell[CELL_COUNT];
            for (int c = 0; c < CELL_COUNT; c++)
            {
                GameObject cell = new GameObject("Cell" + c);
                cell.transform.SetParent(transform, false);
                cells[c] = cell.AddComponent<BingoCell>();
            }
        }

        for (int column = 0; column < 5; column++)
        {
            List<int> numbers = new List<int>();
            for (int n = 1; n <= 15; n++)
            {
                numbers.Add(column * 15 + n);
            }
            for (int row = 0; row < 5; row++)
            {
                int pick = Random.Range(0, numbers.Count);
                int index = column * 5 + row;
                cells[index].Set(index == FREE_CELL ? new BingoModel() : new BingoModel(numbers[pick], (B_ModelType)column));
                numbers.RemoveAt(pick);
            }
        }
        isBingo = false;
    }

    /// <summary>
    /// The winning lines whose balls have all been drawn, daubed or not; none on a card that is
    /// not played this round.
    /// </summary>
    public List<int> CheckCard()
    {
        return isUse ? CompleteLines(false) : new List<int>();
    }

    /// <summary>
    /// The player's claim: a full line of daubed squares wins; a claim without one counts as
    /// incorrect. Earlier bingos pay more: the card price times 1 + (balls still to draw) / 8 in
    /// whole steps, so 5 times with 32 or 33 balls left and once with fewer than 8 left.
    /// </summary>
    public void Bingo()
    {
        BingoController controller = BaseBundledOverlay<BingoHUD>.Instance.controller;
        if (CompleteLines(true).Count == 0)
        {
            controller.bingoIncorrect++;
            controller.NiceTryBroadcast("No bingo on this card yet!", true);
            return;
        }

        isBingo = true;
        int location = (int)Profile.GetLocation();
        ulong reward = Constants.bingoCardPrice[location] * (ulong)(1 + controller.m_drawCounter / 8);
        controller.total_reward += reward;
        MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(reward, "Bingo Won");
        MonoManager<PlayerDataManager>.Instance.AddPlayerExp(Constants.Bingo_XP[location], "Bingo");

        MonoManager<AudioManager>.Instance.PlaySound("gen_youwin", false, 0f);
        controller.OpenWinWithAnimation(true);
        controller.Broadcast("BINGO!", "You won " + Tools.ConvertChips(reward) + " coins!", true);
    }

    private List<int> CompleteLines(bool p_daubedOnly)
    {
        int[][] lines = BaseBundledOverlay<BingoHUD>.Instance.controller.lines;
        List<int> complete = new List<int>();
        for (int l = 0; l < lines.Length; l++)
        {
            bool full = true;
            for (int i = 0; i < lines[l].Length && full; i++)
            {
                BingoCell cell = cells[lines[l][i]];
                full = p_daubedOnly ? cell.isDaubed : cell.isDrawn || cell.Model.Type == B_ModelType.SPECIAL;
            }
            if (full)
                complete.Add(l);
        }
        return complete;
    }
}
