/*
 * Serializable quest record holding its definition and numeric goal, UI text and reward, and the
 * player's progress plus done and claimed flags.
 */
using UnityEngine;

[System.Serializable]
public class Quest
{
    public int questId;
    public QuestMode mode;
    public QuestType type;
    public QuestGames game;
    public ulong goal;

    // For UI Purpose.
    public string title;
    public string desc;
    public string reward;
    public QuestReward rewardValue;

    // For Player Stuff.
    public ulong progress;
    public bool isDone;
    public bool isClaimed;
}
