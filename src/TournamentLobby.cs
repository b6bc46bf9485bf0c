using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tournament lobby: lists the running slot tournaments, each on its own theme. Tournaments
/// last RemoteSettingsManager.TournamentDuration minutes and end one after another every
/// TournamentInterval minutes, so Duration / Interval of them run at once; each one that ends is
/// replaced by a new one ending an interval after the last. Picking a tournament makes it the
/// current one (restoring the saved state of one already joined) and opens the machine selection
/// for its theme. A joined tournament that ended while the player was away is settled here with
/// the result overlay.
/// </summary>
public class TournamentLobby : BaseOverlay<TournamentLobby>
{
    #region Fields
    private const int REWARDED = 1;
    private const int MIN_PRIZE_POOL_MILLIONS = 50;
    private const int MAX_PRIZE_POOL_MILLIONS = 100;
    private const int MIN_ACTIVE_PLAYERS = 60;
    private const int MAX_ACTIVE_PLAYERS = 150;
    private const int HISTORY_COUNT = 10;

    [SerializeField] private TournamentItem m_itemTemplate;
    [SerializeField] private Transform m_itemContainer;

    private readonly List<TournamentItem> m_items = new List<TournamentItem>();
    private TournamentItem m_selectedItem;
    private static PlayerDataManager s_listsReadFor;
    #endregion

    #region Public methods
    /// <summary>
    /// Reads the saved tournaments, replaces the ended ones, shows them and starts the one-second
    /// clock of the cards.
    /// </summary>
    public override void Open()
    {
        base.Open();

        PlayerDataManager playerData = MonoManager<PlayerDataManager>.Instance;
        // The saved lists are read once a start: after that the lists in memory are the ones play
        // changes (a tournament's HUD saves its rows only as it closes, after this opens).
        if (s_listsReadFor != playerData)
        {
            s_listsReadFor = playerData;
            playerData.LoadTournamentList();
            playerData.LoadTournamentsJoined();
            playerData.LoadTournamentsHistory();
        }

        RefreshTournaments();
        SettleEndedTournament();

        CancelInvoke("UpdateTimers");
        InvokeRepeating("UpdateTimers", 1.0f, 1.0f);
    }

    public override void Close()
    {
        CancelInvoke("UpdateTimers");
        base.Close();
    }

    /// <summary>
    /// Makes the card's tournament the current one and opens its theme's machines. A tournament
    /// already joined continues from its saved state (prize pool, players, last visit).
    /// </summary>
    public void SelectTournament(TournamentItem p_item)
    {
        PlayerDataManager playerData = MonoManager<PlayerDataManager>.Instance;
        m_selectedItem = p_item;

        Tournaments current = p_item.Tournament;
        for (int i = 0; i < playerData.PlayerTournamentJoined.Count; i++)
        {
            if (playerData.PlayerTournamentJoined[i].currentTourney.themeIndex == current.themeIndex)
            {
                current = playerData.PlayerTournamentJoined[i].currentTourney;
                break;
            }
        }
        // A copy, so that play changes the current tournament and not the lobby's list.
        playerData.CurrentTournament = JsonUtility.FromJson<Tournaments>(JsonUtility.ToJson(current));

        int theme = NonMonoManager<SlotsDataManager>.Instance.GetThemeLevelByIndex(current.themeIndex);
        // The machine selection starts the theme through the themes overlay, open beneath it as
        // in the slots menu.
        BaseCanvas<ThemesOverlay>.Instance.Open();
        BaseCanvas<MachineSelectionOverlay>.Instance.Open(theme);
        BaseCanvas<MachineSelectionOverlay>.Instance.InitializeTournamentData(p_item);
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Drops the ended tournaments, adds new ones up to Duration / Interval (at least one), saves
    /// and redraws the cards.
    /// </summary>
    private void RefreshTournaments()
    {
        PlayerDataManager playerData = MonoManager<PlayerDataManager>.Instance;
        playerData.CheckExpiredTournaments();

        int count = Mathf.Max(1, RemoteSettingsManager.TournamentDuration / RemoteSettingsManager.TournamentInterval);
        DateTime lastExpiry = DateTime.Now;
        for (int i = 0; i < playerData.PlayerTournaments.Count; i++)
        {
            DateTime expiry = DateTime.Parse(playerData.PlayerTournaments[i].expriteDate);
            if (expiry > lastExpiry)
            {
                lastExpiry = expiry;
            }
        }

        while (playerData.PlayerTournaments.Count < count)
        {
            lastExpiry = lastExpiry.AddMinutes(RemoteSettingsManager.TournamentInterval);
            playerData.PlayerTournaments.Add(CreateTournament(lastExpiry));
        }
        playerData.SaveTournamentList();

        BuildItems();
    }

    private Tournaments CreateTournament(DateTime p_expiry)
    {
        Tournaments tournament = new Tournaments();
        tournament.themeIndex = PickThemeIndex();
        tournament.expriteDate = p_expiry.ToString();
        tournament.lastLogin = DateTime.Now.ToString();
        tournament.prizePool = UnityEngine.Random.Range(MIN_PRIZE_POOL_MILLIONS, MAX_PRIZE_POOL_MILLIONS + 1) * 1000000d;
        tournament.activePlayers = UnityEngine.Random.Range(MIN_ACTIVE_PLAYERS, MAX_ACTIVE_PLAYERS + 1);
        tournament.betTier = 0;
        return tournament;
    }

    /// <summary>
    /// A random theme that no listed tournament, no joined tournament and not the last settled
    /// one uses, so that a theme always names one tournament. When every theme is taken, any
    /// theme but the listed ones' is allowed again.
    /// </summary>
    private int PickThemeIndex()
    {
        PlayerDataManager playerData = MonoManager<PlayerDataManager>.Instance;
        List<int> taken = new List<int>();
        for (int i = 0; i < playerData.PlayerTournaments.Count; i++)
        {
            taken.Add(playerData.PlayerTournaments[i].themeIndex);
        }
        for (int i = 0; i < playerData.PlayerTournamentJoined.Count; i++)
        {
            taken.Add(playerData.PlayerTournamentJoined[i].currentTourney.themeIndex);
        }
        taken.Add(playerData.lastTourneyExpired);

        List<int> free = new List<int>();
        int themeCount = Enum.GetValues(typeof(Themes)).Length;
        for (int theme = 0; theme < themeCount; theme++)
        {
            int themeIndex = NonMonoManager<SlotsDataManager>.Instance.GetThemeIndex(theme);
            if (!taken.Contains(themeIndex))
            {
                free.Add(themeIndex);
            }
        }

        if (free.Count == 0)
        {
            for (int theme = 0; theme < themeCount; theme++)
            {
                int themeIndex = NonMonoManager<SlotsDataManager>.Instance.GetThemeIndex(theme);
                if (!playerData.PlayerTournaments.Exists(t => t.themeIndex == themeIndex))
                {
                    free.Add(themeIndex);
                }
            }
        }

        return free[UnityEngine.Random.Range(0, free.Count)];
    }

    private void BuildItems()
    {
        PlayerDataManager playerData = MonoManager<PlayerDataManager>.Instance;

        for (int i = 0; i < m_items.Count; i++)
        {
            Destroy(m_items[i].gameObject);
        }
        m_items.Clear();

        for (int i = 0; i < playerData.PlayerTournaments.Count; i++)
        {
            Tournaments tournament = playerData.PlayerTournaments[i];
            bool isJoined = playerData.PlayerTournamentJoined.Exists(j => j.currentTourney.themeIndex == tournament.themeIndex);

            TournamentItem item = Instantiate(m_itemTemplate, m_itemContainer);
            item.gameObject.SetActive(true);
            item.Init(tournament, isJoined);
            m_items.Add(item);
        }
    }

    /// <summary>
    /// Ticks the cards' clocks and the open machine selection's. When a tournament ends the list
    /// is refreshed, and the machine selection closes if it was showing that tournament.
    /// </summary>
    private void UpdateTimers()
    {
        bool anyEnded = false;
        bool selectedEnded = false;
        for (int i = 0; i < m_items.Count; i++)
        {
            if (!m_items[i].UpdateTime())
            {
                anyEnded = true;
                selectedEnded |= m_items[i] == m_selectedItem;
            }
        }

        if (BaseCanvas<MachineSelectionOverlay>.Exist())
        {
            BaseCanvas<MachineSelectionOverlay>.Instance.UpdateTimeText();
        }

        if (!anyEnded)
        {
            return;
        }

        if (selectedEnded)
        {
            m_selectedItem = null;
            if (BaseCanvas<MachineSelectionOverlay>.Exist() && BaseCanvas<MachineSelectionOverlay>.Instance.gameObject.activeInHierarchy)
            {
                BaseCanvas<MachineSelectionOverlay>.Instance.Close();
            }
        }
        RefreshTournaments();
        SettleEndedTournament();
    }

    /// <summary>
    /// Gives the result of one joined tournament that ended without one (the player left before
    /// it ended): the place from its saved, sorted rows, and for the top five the reward and a
    /// history entry. Collecting in the result overlay marks it rewarded; any other is settled on
    /// a later pass.
    /// </summary>
    private void SettleEndedTournament()
    {
        if (BaseCanvas<TournamentResultOverlay>.Exist() && BaseCanvas<TournamentResultOverlay>.Instance.gameObject.activeInHierarchy)
        {
            return;
        }

        PlayerDataManager playerData = MonoManager<PlayerDataManager>.Instance;
        for (int i = 0; i < playerData.PlayerTournamentJoined.Count; i++)
        {
            TournamentJoined joined = playerData.PlayerTournamentJoined[i];
            if (joined.isRewarded == REWARDED || DateTime.Now < DateTime.Parse(joined.currentTourney.expriteDate))
            {
                continue;
            }

            TournamentRanking player = joined.currentRankings.Find(r => r.m_isPlayer);
            int rank = player != null ? player.m_ranking : 0;

            BaseCanvas<TournamentResultOverlay>.Instance.Open();
            BaseCanvas<TournamentResultOverlay>.Instance.DisplayNameAndRank(rank, joined.currentTourney.themeIndex);

            int slot = TournamentResultOverlay.GetRewardSlot(rank);
            if (slot >= 0)
            {
                ulong reward = TournamentResultOverlay.GetReward(joined.currentTourney.prizePool, rank);
                BaseCanvas<TournamentResultOverlay>.Instance.DisplayReward(reward, slot);

                TourneyHistory history = new TourneyHistory();
                history.themeIndex = joined.currentTourney.themeIndex;
                history.name = NonMonoManager<SlotsDataManager>.Instance.GetThemeNameByIndex(joined.currentTourney.themeIndex);
                history.rank = rank;
                history.coins = reward;

                if (playerData.PlayerTournamentHistory.Count == HISTORY_COUNT)
                {
                    playerData.PlayerTournamentHistory.RemoveAt(0);
                }
                playerData.PlayerTournamentHistory.Add(history);
                playerData.SaveTournamentsHistory();
            }
            return;
        }
    }
    #endregion
}
