/*
 * Loads a ranking table from the Falcon settings category "ranking" and maps a player level to a
 * title and sprite. The callback builds a dictionary keyed by ranking id, keeps the first row for
 * each id, and sets DoneLoading; on failure it logs and opens the no-internet overlay. Both
 * lookups index ids from Count down to 1, so they need loading finished and ids numbered 1..Count.
 */
using System.Collections.Generic;
using UnityEngine;
using FalconClient;
public class PlayerRankingManager : NonMonoManager<PlayerRankingManager> {

public const string RANKING_TAG = "ranking";
public const string RANKING_PATH = "Sprites/Ranking/";

Dictionary<int, RankingTitleData> m_rankingTitle;

public bool DoneLoading = false;

	public void LoadRankingTable() {
		Falcon.Setting.LoadByCategory(RANKING_TAG, LoadRankingTableCallback);
	}

	void LoadRankingTableCallback(FalconCallbackReturn p_result) {
		if (p_result.GetCallbackType() == CallbackType.SUCCESS) {
			m_rankingTitle = new Dictionary<int, RankingTitleData>();
			foreach( FalconCallbackReturn info in p_result.GetItems() ) {
				int id = info.Get<int>("rankingid");
				int rankingLevel = info.Get<int>("rankinglevel");
				string rankingTitle = info.Get<string>("rankingtitle");

				// Sprite file names use underscores for spaces, so a title "Gold Star" loads
				// "Sprites/Ranking/Gold_Star".
				Sprite sprite = Resources.Load<Sprite>(RANKING_PATH+(rankingTitle.Replace(" ", "_")));

				if( !m_rankingTitle.ContainsKey(id) ) {
					RankingTitleData data = new RankingTitleData(rankingLevel, rankingTitle, sprite); 

					if( !m_rankingTitle.ContainsKey(id) ) {
						m_rankingTitle.Add(id, data);
					}
				}
			}
			DoneLoading = true;
		}
		else {
			Debug.LogError("Loading Ranking Table Callback Error: " + p_result.GetError());
			BaseCanvas<NoInternetOverlay>.Instance.Open();
		}
	}

	public string GetRankingTitle(int p_level = -1) {
		if(p_level == -1)
		{
			p_level = MonoManager<PlayerDataManager>.Instance.Level;
		}

		// Example: ids 1..3 with levels 1, 10, 20 and level 15 skip id 3 and return id 2; a level
		// below every entry falls through to id 1.
		for(int i=m_rankingTitle.Count; i>=1; i--)
		{
			if(m_rankingTitle[i].Level <= p_level)
			{
				return m_rankingTitle[i].Title;
			}
		}
		return m_rankingTitle[1].Title;
	}

	public Sprite GetRankingSprite(int p_level = -1) {
		if(p_level == -1)
		{
			p_level = MonoManager<PlayerDataManager>.Instance.Level;
		}

		for(int i=m_rankingTitle.Count; i>=1; i--)
		{
			if(m_rankingTitle[i].Level <= p_level)
			{
				return m_rankingTitle[i].RankingSprite;
			}
		}
		return m_rankingTitle[1].RankingSprite;
	}
}
