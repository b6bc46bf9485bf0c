/*
 * Shows the city picker for a table game. Open resets every CityButton, locks cities above the
 * player's level, picks the best affordable city and rolls the carousel onto it. A Scrollbar
 * drives the carousel and rests at 0.5; an iTween tween moves it to 0 or 1 while AnimateCity lays
 * out five cities from its value, then EndUpdateScroll shifts m_currentCity by one with wraparound
 * and returns the bar to 0.5. Tapping the centred unlocked city sets the location and, in a
 * coroutine, closes this overlay and opens the matching game HUD.
 */
using UnityEngine.Purchasing;
using System.Collections.Generic;
using System;
using TMPro;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class CitiesOverlay : BaseBundledOverlay<CitiesOverlay>
{
    [SerializeField]
    private RectTransform m_content;

    /// <summary>
    /// One card per city; index i has to match m_cities[i] and m_toggles[i].
    /// </summary>
    [SerializeField]
    private CityButton[] buttons;

    [Header("Logo")]
    [SerializeField]
    private Image m_logo;
    [SerializeField]
    private Sprite[] m_sprites;

    [Header("Scroll Functionality")]
    [SerializeField]
    private RectTransform[] m_cities;
    [SerializeField]
    private RectTransform[] m_points;
    [SerializeField]
    private Vector3[] m_scales;
    [SerializeField]
    private Toggle[] m_toggles;
    [SerializeField]
    private Scrollbar m_scroll;

    private float m_division = 1f;
    /// <summary>
    /// Index of the centred city, 0 to 5.
    /// </summary>
    private int m_currentCity;
    private bool m_isAnimating = false;
    /// <summary>
    /// True when the next tween moves to the previous city (scroll 0); false moves to the next city
    /// (scroll 1).
    /// </summary>
    private bool m_goingRight;
    public int startBalance;

    private float m_duration = 0.3f;
    /// <summary>
    /// Passed to iTween as the tween speed.
    /// </summary>
    public float m_speed = 2f;

    #region Open/Close
    public void Open(int p_city = 0)
    {
        base.Open();
        BaseCanvas<BGOverlay>.Instance.Open();

        if (m_cities.Length > 0)
        {
            // With no cities the default of 1 is kept; one city gives 1/0, infinity. m_division is
            // not read anywhere in this class.
            m_division = 1f / (m_cities.Length - 1);
        }

        // UpdateLocks has to run before UpdateBestCity, because Reset clears the lock state that
        // ShowLevelRequirement then applies again.
        UpdateTitle();
        UpdateLocks();
        // With the bar at 0.5, AnimateCity places the cities at their rest points before the
        // roll-in tween starts.
        m_scroll.value = 0.5f;
        UpdateBestCity();
        AnimateCity();
        // The tween started in UpdateBestCity is still running here, so this switches on the
        // stepped-back index; EndUpdateScroll later switches on the best city.
        m_toggles[m_currentCity].isOn = true;

    }

    //automatically goes to the last unlocked city, shows which is the best city to play
    void UpdateBestCity()
    {
        // Modes not listed below keep these all-zero arrays, so every city counts as unlocked and
        // affordable.
        ulong[] mins = new ulong[6];
        int[] levels = new int[6];

        if (Profile.GetGameMode() == GameMode.BaccaratMenu)
        {
            mins = Constants.baccaratMin;
            levels = Constants.baccaratLvls;
        }

        else if (Profile.GetGameMode() == GameMode.BlackJackMenu)
        {
            mins = Constants.bjMin;
            levels = Constants.blackJackLvls;
        }

        else if (Profile.GetGameMode() == GameMode.RouletteMenu)
        {
            mins = Constants.roulletteMin;
            levels = Constants.rouletteLvls;
        }
        else if (Profile.GetGameMode() == GameMode.BingoMainMenu)
        {
            mins = Constants.bingoCardPrice;
            levels = Constants.bingoLvls;
        }
        else if (Profile.GetGameMode() == GameMode.DozerMenu)
        {
            mins = Constants.dozerCoin;
            levels = Constants.dozerLvls;
        }
        else if (Profile.GetGameMode() == GameMode.KenoMenu)
        {
            // Keno shares the blackjack minimums and craps shares the roulette minimums, each with
            // its own level table.
            mins = Constants.bjMin;
            levels = Constants.kenoLvls;
        }
        else if (Profile.GetGameMode() == GameMode.CrapsMenu)
        {
            mins = Constants.roulletteMin;
            levels = Constants.crapsLvls;
        }

        // Ends as the highest city whose level requirement is met.
        int lastIndex = 0;
        // The loop runs over mins.Length, so levels and buttons need at least that many entries.
        for (int i = 0; i < mins.Length; i++)
        {
            if (MonoManager<PlayerDataManager>.Instance.Level >= levels[i])
            {
                buttons[i].isUnlocked = true;
                lastIndex = i;
            }
            else
            {
                buttons[i].isUnlocked = false;
                buttons[i].ShowLevelRequirement(levels[i]);
            }
        }

        // Walks the unlocked cities from 0 and stops at the first the player can't cover with 100
        // times its minimum. Example: with minimums of 100 and 1,000 and 50,000 coins, 10,000
        // passes and 100,000 fails, so city 0 is best.
        for (int i = 0; i <= lastIndex; i++)
        {
            if (MonoManager<PlayerDataManager>.Instance.Coins >= mins[i] * 100)
            {
                m_currentCity = i;
            }
            else
            {
                m_currentCity = i - 1;
                break;
            }
        }
        // If even city 0 fails, the loop leaves -1, which is clamped here to 0.
        m_currentCity = Mathf.Max(0, m_currentCity);
        buttons[m_currentCity].ShowBestTable(true);

        //roll in
        for (int i = 0; i < m_cities.Length; i++)
        {
            // Stacking every city on the far-left point makes them all roll in from one spot.
            m_cities[i].position = m_points[0].position;
        }
        if (m_currentCity > 0)
        {
            // The tween toward scroll value 1 ends in EndUpdateScroll, which adds one back. The
            // carousel then settles on the best city. City 0 steps back to the last city, and
            // EndUpdateScroll wraps it back to city 0.
            m_currentCity = m_currentCity - 1; 
        }
        else
        {
            m_currentCity = 5;
        }
        m_goingRight = false;
        AnimateCitiesEndScroll();
    }

    //updates the logo at the top
    void UpdateTitle()
    {
        switch (Profile.GetGameMode())
        {
            case GameMode.BlackJackMenu:
                m_logo.sprite = m_sprites[0];
                break;
            case GameMode.RouletteMenu:
                m_logo.sprite = m_sprites[1];
                break;
            case GameMode.BaccaratMenu:
                m_logo.sprite = m_sprites[2];
                break;
            case GameMode.BingoMainMenu:
                m_logo.sprite = m_sprites[3];
                break;
            case GameMode.KenoMenu:
                m_logo.sprite = m_sprites[4];
                break;
            case GameMode.DozerMenu:
                m_logo.sprite = m_sprites[5];
                break;
            case GameMode.CrapsMenu:
                m_logo.sprite = m_sprites[6];
                break;
        } 
    }

    //update the way that the city renders
    //levels lock pics, tables, locks, mins, maxes
    public void UpdateLocks()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].Reset();
        }
    }
    #endregion Open/Close

    #region Buttons
    /// <summary>
    /// this is called 
    /// when the player taps the city
    /// </summary>
    public void OnClickCity(CityButton p_button)
    {
        // Taps are ignored while a lock prompt is sliding in or showing.
        if (p_button.isPromptVisible)
        {
            return;
        }

        // A side city moves the carousel one step toward it instead of opening anything.
        if (!p_button.isMiddle)
        {
            if (p_button.id > m_currentCity)
            {
                // City 5 sits left of city 0 and city 0 sits right of city 5, so these two pairs
                // reverse the plain id comparison.
                if (m_currentCity == 0 && p_button.id == 5)
                {
                    Previous();
                }
                else
                {
                    Next();
                }
            }
            else if (m_currentCity == 5 && p_button.id == 0)
            {
                Next();
            }
            else
            {
                Previous();
            }
        }
        else
        {
            // Only the centred, unlocked city opens a game; a locked one just plays its lock
            // animation.
            if (p_button.isLocked)
            {
                p_button.AnimateLock();
            }
            else
            {
                // The button id is cast straight to Location, so ids have to follow the Location
                // order.
                Profile.SetLocation((Location)p_button.id);
                OpenGameMode();

                // The analytics event records the target mode and location and the menu it came
                // from.
                var trackTable = new Dictionary<string, string>();
                trackTable.Add("Going", Profile.GetGameMode().ToString() + " " + Profile.GetLocation().ToString());
                trackTable.Add("From", Profile.GetGameMode().ToString() + " Menu");
                AppsFlyer.trackRichEvent("Location: " + Profile.GetGameMode().ToString() + " " + Profile.GetLocation().ToString(), trackTable);
            }
        }
    }

    #endregion Buttons

    #region Open Game Modes
    private void OpenGameMode()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        StartCoroutine(LoadingCoroutine());
    }

    private IEnumerator LoadingCoroutine()
    {
        yield return new WaitForSeconds(0.1f);
        BaseCanvas<TopBarHUD>.Instance.HideFooter(true);

        Close();

        // Each case turns the menu mode into its play mode, updates the top bar, creates the HUD
        // under this overlay's parent if none exists, and opens it.
        switch (Profile.GetGameMode())
        {
            case GameMode.BlackJackMenu:
                {
                    // Blackjack is the only mode that passes true to the loading overlay.
                    BaseCanvas<LoadingOverlay>.Instance.Play(true, GameMode.BlackJack);
                    Profile.SetGameMode(GameMode.BlackJack);
                    BaseCanvas<TopBarHUD>.Instance.UpdateMode();

                    if (BaseBundledOverlay<BlackjackHUD>.Instance == null)
                    {
                        BaseBundledOverlay<BlackjackHUD>.Create(transform.parent);
                    }

                    // The HUD can exist but be inactive, so it is activated before Open.
                    if (!BaseBundledOverlay<BlackjackHUD>.Instance.gameObject.activeSelf)
                    {
                        BaseBundledOverlay<BlackjackHUD>.Instance.gameObject.SetActive(true);
                    }

                    BaseBundledOverlay<BlackjackHUD>.Instance.Open();

                }
                break;
            case GameMode.RouletteMenu:
                {
                    BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.Roulette);
                    Profile.SetGameMode(GameMode.Roulette);
                    BaseCanvas<TopBarHUD>.Instance.UpdateMode();

                    if (BaseBundledOverlay<RouletteHUD>.Instance == null)
                    {
                        BaseBundledOverlay<RouletteHUD>.Create(transform.parent);
                    }

                    if (BaseBundledOverlay<RouletteGameController>.Instance == null)
                    {
                        BaseBundledOverlay<RouletteGameController>.Create(transform.parent);
                    }

                    BaseBundledOverlay<RouletteHUD>.Instance.Open();
                }
                break;
            case GameMode.BaccaratMenu:
                {
                    BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.Baccarat);
                    Profile.SetGameMode(GameMode.Baccarat);
                    BaseCanvas<TopBarHUD>.Instance.UpdateMode();

                    if (BaseBundledOverlay<BaccaratHUD>.Instance == null)
                    {
                        BaseBundledOverlay<BaccaratHUD>.Create(transform.parent);
                    }

                    if (!BaseBundledOverlay<BaccaratHUD>.Instance.gameObject.activeSelf)
                    {
                        BaseBundledOverlay<BaccaratHUD>.Instance.gameObject.SetActive(true);
                    }

                    BaseBundledOverlay<BaccaratHUD>.Instance.Open();
                }
                break;
            case GameMode.CrapsMenu:
                {
                    BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.Craps);
                    Profile.SetGameMode(GameMode.Craps);
                    BaseCanvas<TopBarHUD>.Instance.UpdateMode();

                    BaseBundledOverlay<CrapsHUD>.Instance.Open();
                }
                break;
            case GameMode.DozerMenu:
                {
                    BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.Dozer);
                    Profile.SetGameMode(GameMode.Dozer);
                    BaseCanvas<TopBarHUD>.Instance.UpdateMode();
                    BaseCanvas<TopBarHUD>.Instance.HideFooter(true);

                    BaseBundledOverlay<DozerController>.Instance.Open();
                }
                break;
            case GameMode.KenoMenu:
                {
                    BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.Keno);
                    Profile.SetGameMode(GameMode.Keno);
                    BaseCanvas<TopBarHUD>.Instance.UpdateMode();
                    BaseCanvas<TopBarHUD>.Instance.HideFooter(true);

                    if (BaseBundledOverlay<KenoHUD>.Instance == null)
                    {
                        BaseBundledOverlay<KenoHUD>.Create(transform.parent);
                    }

                    BaseBundledOverlay<KenoHUD>.Instance.Open();
                }
                break;
            case GameMode.BingoMainMenu:
                {
                    // Bingo goes to its own menu mode rather than straight into play, and the
                    // footer is shown again.
                    BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.BingoMenu);
                    Profile.SetGameMode(GameMode.BingoMenu);
                    BaseCanvas<TopBarHUD>.Instance.UpdateMode();
                    BaseCanvas<TopBarHUD>.Instance.HideFooter(false);
                    BaseBundledOverlay<BingoMenuOverlay>.Instance.Open();
                }
                break;
        }

        // The game mode is now the play mode, so the table-start event reports it;
        // saveCoinStartBalance runs before TableStarted reads "startBalance" from PlayerPrefs.
        MonoManager<DeltaDNAManager>.Instance.saveCoinStartBalance();
        MonoManager<DeltaDNAManager>.Instance.TableStarted(Profile.GetGameMode().ToString(), Profile.GetLocation().ToString(), PlayerPrefs.GetInt("startBalance"));
        // Frees assets nothing references any more and forces a garbage collection after leaving
        // the menu.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    #endregion Open Game Modes

    /// <summary>
    /// Main method to animate the cities
    /// given the current city
    ///5 2 0 1 2
    ///   2 0 1
    /// </summary>
    public void AnimateCity()
    {
        if (m_isAnimating)
        {
            return;
        }

        //side cities
        int leftCity2Index = m_currentCity - 2;
        // Neighbour indices wrap around: with six cities and current city 0 they are 4, 5, 0, 1
        // and 2.
        int leftCityIndex = m_currentCity - 1;
        int currentIndex = m_currentCity;
        int rightCityIndex = (m_currentCity + 1) % m_cities.Length;
        int rightCity2Index = (m_currentCity + 2) % m_cities.Length;

        if (leftCity2Index < 0)
        {
            leftCity2Index = m_cities.Length + leftCity2Index;
        }

        if (leftCityIndex < 0)
        {
            leftCityIndex = m_cities.Length + leftCityIndex;
        }

        // Maps the scroll value to -1..1. At 0.5 it is 0 and the cities rest; at 0 it is 1 and
        // each city lerps one point right; at 1 it is -1 and each moves one point left. The
        // outer-right city goes past point 4 by the step from point 3 to 4.
        float till = (0.5f - m_scroll.value) * 2;

        //position
        m_cities[leftCity2Index].position = m_points[0].position + (m_points[1].position - m_points[0].position) * till;
        m_cities[leftCityIndex].position = m_points[1].position + (m_points[2].position - m_points[1].position) * till;
        m_cities[currentIndex].position = m_points[2].position + (m_points[3].position - m_points[2].position) * till;
        m_cities[rightCityIndex].position = m_points[3].position + (m_points[4].position - m_points[3].position) * till;
        m_cities[rightCity2Index].position = m_points[4].position + (m_points[4].position - m_points[3].position) * till;

        //scale
        m_cities[leftCity2Index].localScale = m_scales[2] + (m_scales[1] - m_scales[2]) * till;
        m_cities[leftCityIndex].localScale = m_scales[1] + (m_scales[0] - m_scales[1]) * till;
        // The centre city shrinks toward the neighbour scale in either direction, hence Abs(till);
        // each other city grows or shrinks toward the slot it is heading for.
        m_cities[currentIndex].localScale = m_scales[0] + (m_scales[1] - m_scales[0]) * Mathf.Abs(till);
        m_cities[rightCityIndex].localScale = m_scales[1] + (m_scales[1] - m_scales[0]) * till;
        m_cities[rightCity2Index].localScale = m_scales[2] + (m_scales[2] - m_scales[1]) * till;
    }

    #region Node Stuff

    public void ClickNode(bool isOn)
    {
        // Events that switch a toggle off are ignored. On an on event all toggles are scanned
        // again: the one that is on becomes the middle button, which enables its animator, and the
        // current city.
        if (isOn)
        {
            for (int i = 0; i < m_toggles.Length; i++)
            {
                if (m_toggles[i].isOn)
                {
                    buttons[i].isMiddle = true;
                    m_currentCity = i;
                }
                else
                {
                    buttons[i].isMiddle = false;
                }
            }
        }
    }

    #endregion Node Stuff

    #region Dragging Edge Functionality
    /// <summary>
    /// Tweens the bar to 0; EndUpdateScroll then moves to the previous city.
    /// </summary>
    public void Previous()
    {
        m_goingRight = true;
        AnimateCitiesEndScroll();
    }

    /// <summary>
    /// Tweens the bar to 1; EndUpdateScroll then moves to the next city.
    /// </summary>
    public void Next()
    {
        m_goingRight = false;
        AnimateCitiesEndScroll();
    }

    public void BeginDrag()
    {
        // Disabling each Button during a drag keeps a drag that ends on a city from counting as a
        // tap; EndScroll enables them again.
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<Button>().enabled = false;
        }
    }

    private void AnimateCitiesEndScroll()
    {
        float to = 1f;
        if (m_goingRight)
        {
            to = 0f;
        }

        // iTween calls UpdateScroll and EndUpdateScroll by their names, so renaming either method
        // breaks the tween callbacks.
        Hashtable tweenArgs = iTween.Hash("from", m_scroll.value,
            "to", to,
            "speed", m_speed,
            "onupdate", "UpdateScroll",
            "oncomplete", "EndUpdateScroll");
        iTween.ValueTo(gameObject, tweenArgs);
    }

    private void UpdateScroll(float p_value)
    {
        // AnimateCity reads this value to lay out the cities.
        m_scroll.value = p_value;
    }

    private void EndUpdateScroll()
    {
        if (m_goingRight)
        {
            // Wraps between 0 and 5 in both directions and switches the matching toggle on.
            if (m_currentCity > 0)
            {
                m_currentCity--;
                m_toggles[m_currentCity].isOn = true;
            }
            else
            {
                m_currentCity = 5;
                m_toggles[m_currentCity].isOn = true;
            }
        }
        else
        {
            if (m_currentCity < 5)
            {
                m_currentCity++;
                m_toggles[m_currentCity].isOn = true;
            }
            else
            {
                m_currentCity = 0;
                m_toggles[m_currentCity].isOn = true;
            }
        }

        // Back to 0.5, so the new current city sits at the centre with till at 0.
        m_scroll.value = 0.5f;
    }

    public void EndScroll()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<Button>().enabled = true;
        }

        // Inside the 0.499 to 0.501 dead zone m_goingRight keeps its last value, so a tiny drag
        // still snaps in the previous direction. Example: a release at 0.3 snaps to 0 and moves to
        // the previous city.
        if (m_scroll.value <= 0.499f)
        {
            m_goingRight = true;
        }
        else if (m_scroll.value >= 0.501f)
        {
            m_goingRight = false;
        }
        AnimateCitiesEndScroll();
    }
    #endregion Dragging Edge Functionality
}
