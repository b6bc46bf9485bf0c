/*
 * Holds one challenge's slot position, game mode, numeric id, goal and progress, and turns them
 * into a JSON object. The id is a plain integer read against the stored mode: each Get*Challenge
 * accessor casts it to that mode's enum only when the mode matches, and otherwise returns that
 * enum's None. Callers update progress through CurrentValue and HasCollected, and IsDone compares
 * progress against the fixed goal.
 */
using UnityEngine;
using MiniJSON;
using System.Collections.Generic;

public class ChallengeData
{
	/// <summary>
	/// Key names written by ToJson; any code that reads the JSON back has to use the same strings.
	/// </summary>
	public const string POSITION_TAG      = "position";
	public const string MODE_TAG      = "mode";
	public const string ID_TAG      = "id";
	public const string GOAL_TAG      = "goal";
	public const string VALUE_TAG      = "value";
	public const string COLLECTED_TAG      = "collected";

	private int    		 	m_position;
	private ChallengeGameMode		 	m_mode;
	/// <summary>
	/// Raw id whose meaning depends on m_mode; the same number names different challenges in
	/// different modes.
	/// </summary>
	private int    		 	m_challengeId;
	private int    		 	m_currentValue;
	private int             m_goal;
	private bool            m_hasCollected;

	/// <summary>
	/// A new challenge always starts with zero progress and not collected.
	/// </summary>
	public ChallengeData(int p_position, ChallengeGameMode p_mode, int p_challengeId, int p_Goal)
	{
		m_position         = p_position;
		m_mode             = p_mode;
		m_challengeId      = p_challengeId;
		m_goal             = p_Goal; 
		m_currentValue     = 0;
		m_hasCollected     = false;
	}  
	
	/// <summary>
	/// Example: mode Slots with id 3 gives (SlotsChallenges)3, while mode Roulette gives
	/// SlotsChallenges.None. The cast does not check that the id is a defined member of the enum.
	/// </summary>
	public SlotsChallenges GetSlotsChallenge()
	{
		if (m_mode == ChallengeGameMode.Slots)
		{
			return (SlotsChallenges)m_challengeId;
		}

		return SlotsChallenges.None;
	}

	public BlackJackChallenges GetBlackJackChallenge()
	{
		if (m_mode == ChallengeGameMode.Blackjack)
		{
			return (BlackJackChallenges)m_challengeId;
		}
		
		return BlackJackChallenges.None;
	}

	public RouletteChallenges GetRouletteChallenge()
	{
		if (m_mode == ChallengeGameMode.Roulette)
		{
			return (RouletteChallenges)m_challengeId;
		}
		
		return RouletteChallenges.None;
	}

	public VideoPokerChallenges GetVideoPokerChallenge()
	{
		if (m_mode == ChallengeGameMode.VideoPoker)
		{
			return (VideoPokerChallenges)m_challengeId;
		}
		
		return VideoPokerChallenges.None;
	}

	public int Goal{

		get {
			return m_goal;
		}
	}

	public int CurrentValue
	{
		get {
			return m_currentValue;
		}
		set {
			m_currentValue = value;
		}
	}

	/// <summary>
	/// True once progress reaches or passes the goal. Goal 10 with value 12 is done, and a goal of
	/// 0 is done at once.
	/// </summary>
	public bool IsDone {
	
		get {		
			return CurrentValue >= Goal;
		}
	}

	public ChallengeGameMode Mode {
		
		get {
			return m_mode;
		}
	}

	public int ChallengeId {
		
		get {
			return m_challengeId;
		}
	}

	public bool HasCollected {
		
		get {
			return m_hasCollected;
		}
		set {
			m_hasCollected = value;
		}
	}

	/// <summary>
	/// Every field is stored as its string form, not as a number: the bool becomes "True" or
	/// "False", and the mode becomes its enum name, such as "Slots".
	/// </summary>
	public string ToJson()
	{
		Dictionary<string,object> values = new Dictionary<string,object>();
		values[POSITION_TAG] = m_position.ToString();
		values[MODE_TAG]   = m_mode.ToString();
		values[ID_TAG] = m_challengeId.ToString();
		values[GOAL_TAG] = m_goal.ToString();
		values[VALUE_TAG] = m_currentValue.ToString();
		values[COLLECTED_TAG] = m_hasCollected.ToString();
		
		return Json.Serialize(values);
	}
}
