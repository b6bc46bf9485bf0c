/*
 * Sends game analytics to the DeltaDNA SDK and asks it for engagement decisions. Start sets the
 * logging level and client version, then starts the SDK. Each tracking method builds a GameEvent
 * with a fixed event name, attaches its arguments as named parameters, and passes it to
 * DDNA.Instance.RecordEvent without checking or changing the values. Engage is the only method
 * that reads data back: it requests an Engagement for a decision point and, in the response
 * callback, may set m_isNonPaying and fires OnImageMessageSuccess or OnImageMessageFailed. Two
 * helpers copy the player's current coin and diamond balances from PlayerDataManager into
 * PlayerPrefs.
 */
using DeltaDNA;
using System;
using UnityEngine;
using MiniJSON;

/// <summary>
/// Derives from MonoManager with itself as the type argument, the same pattern through which
/// PlayerDataManager is reached as MonoManager&lt;PlayerDataManager&gt;.Instance. Every public
/// method is a thin wrapper, so callers decide when events fire and supply every value they carry.
/// </summary>
public class DeltaDNAManager : MonoManager<DeltaDNAManager>
{
    /// <summary>
    /// Invoked from the Engage response callback with the raw Engagement when an image message
    /// could be built from it. It fires before that message's resources are fetched, so a
    /// subscriber cannot assume the images are ready. When it is null, the call is skipped.
    /// </summary>
    public Action<Engagement> OnImageMessageSuccess;
    /// <summary>
    /// Invoked with no arguments when the engagement response yields no image message. A failed
    /// request goes to the error callback in Engage and does not trigger this action.
    /// </summary>
    public Action OnImageMessageFailed;

    /// <summary>
    /// Set to true by Engage when the serialized response contains "non-paying" in any letter case.
    /// Nothing in this class sets it back to false, so it stays true unless other code clears it.
    /// </summary>
    public bool m_isNonPaying;
    /// <summary>
    /// Logging level and client version are set first and StartSDK is called last, so the SDK
    /// starts with these values. Every other method here goes through the same DDNA.Instance.
    /// </summary>
    private void Start()
    {
        DDNA.Instance.SetLoggingLevel(DeltaDNA.Logger.Level.DEBUG);
        DDNA.Instance.ClientVersion = "1.0.0"; // Optional: replace the default bundle version
        DDNA.Instance.StartSDK("YOUR_ENVIRONMENT_KEY", "https://collect-YOUR_ACCOUNT.deltadna.net/collect/api", "https://engage-YOUR_ACCOUNT.deltadna.net");
    }

    #region Game Data Tracking
    /// <summary>
    /// Pairs with TableEnded: both send gameType and tableType so the two events can be matched.
    /// This one carries only the balance at entry.
    /// </summary>
    public void TableStarted(string p_gameType, string p_tableType, int p_startBalance)
    {
        GameEvent gameStarted = new GameEvent("tableStarted")
            .AddParam("gameType", p_gameType)
            .AddParam("tableType", p_tableType)
            .AddParam("startBalance", p_startBalance);

        DDNA.Instance.RecordEvent(gameStarted);
    }

    /// <summary>
    /// netBalance is taken from the caller as given; it is not derived from endBalance here.
    /// </summary>
    public void TableEnded(string p_gameType, string p_tableType, int p_endBalance, int p_netBalance, int p_spinCount)
    {
        GameEvent gameEnded = new GameEvent("tableEnded")
            .AddParam("gameType", p_gameType)
            .AddParam("tableType", p_tableType)
            .AddParam("endBalance", p_endBalance)
            .AddParam("netBalance", p_netBalance)
            .AddParam("spinCount", p_spinCount);

        DDNA.Instance.RecordEvent(gameEnded);
    }

    /// <summary>
    /// Amounts are ulong here, unlike the int amounts in SlotsRound. isGambled defaults to false,
    /// so callers can leave it out. Event keys differ from argument names; for example, p_amtWon is
    /// sent as coinsAwarded and p_bet as amountBet.
    /// </summary>
    public void VideoPokerRound(string p_gameType, string p_tableType, string p_vpokerType, ulong p_bet, ulong p_amtWon, ulong p_amtLost, string p_combination, bool p_isGambled = false)
    {
        GameEvent vPokerRound = new GameEvent("vpokerRoundPlayed")
            .AddParam("gameType", p_gameType)
            .AddParam("tableType", p_tableType)
            .AddParam("vpokerType", p_vpokerType)
            .AddParam("amountBet", p_bet)
            .AddParam("coinsAwarded", p_amtWon)
            .AddParam("coinsLost", p_amtLost)
            .AddParam("combination", p_combination)
            .AddParam("isGambled", p_isGambled);

        DDNA.Instance.RecordEvent(vPokerRound);
    }

    /// <summary>
    /// This is the widest event in the class, with fifteen parameters, and the slot type is sent
    /// under the key slotsType. All arguments are positional and several bools and strings sit next
    /// to each other, so a swapped pair still compiles; callers must keep the declared order.
    /// </summary>
    public void SlotsRound(string p_gameType, string p_tableType, string p_slotType, int p_bet, int p_amtWon, int p_amtLost, bool p_isMiniGame, int p_linesWon, bool p_isFreeSpin, bool p_isBigWin, bool p_bonusItemGet, string p_bonusItemType, string p_bettingTier, string p_machineType, string p_roundResult)
    {
        GameEvent slotsRound = new GameEvent("slotsRoundPlayed")
            .AddParam("gameType", p_gameType)
            .AddParam("tableType", p_tableType)
            .AddParam("slotsType", p_slotType)
            .AddParam("amountBet", p_bet)
            .AddParam("coinsAwarded", p_amtWon)
            .AddParam("coinsLost", p_amtLost)
            .AddParam("isMiniGame", p_isMiniGame)
            .AddParam("linesWon", p_linesWon)
            .AddParam("isFreeSpin", p_isFreeSpin)
            .AddParam("isBigWin", p_isBigWin)
            .AddParam("bonusItemGet", p_bonusItemGet)
            .AddParam("bonusItemType", p_bonusItemType)
            .AddParam("bettingTier", p_bettingTier)
            .AddParam("machineType", p_machineType)
            .AddParam("roundResult", p_roundResult);

        DDNA.Instance.RecordEvent(slotsRound);
    }

    /// <summary>
    /// Shares the gameType, tableType, amountBet, coinsAwarded and coinsLost keys with the other
    /// round methods, so rounds from different games can be compared on those fields. betType and
    /// isRebet are the only extras.
    /// </summary>
    public void RouletteRound(string p_gameType, string p_tableType, ulong p_bet, ulong p_amtWon, ulong p_amtLost, string p_betType, bool p_isRebet)
    {
        GameEvent rouletteRound = new GameEvent("rouletteRoundPlayed")
            .AddParam("gameType", p_gameType)
            .AddParam("tableType", p_tableType)
            .AddParam("amountBet", p_bet)
            .AddParam("coinsAwarded", p_amtWon)
            .AddParam("coinsLost", p_amtLost)
            .AddParam("betType", p_betType)
            .AddParam("isRebet", p_isRebet);

        DDNA.Instance.RecordEvent(rouletteRound);
    }

    public void BlackjackRound(string p_gameType, string p_tableType, ulong p_bet, ulong p_amtWon, ulong p_amtLost, string p_reasonLost, bool p_isInsured, bool p_isDouble, bool p_isSplit, int p_hitTimes)
    {
        // The event name is spelled blackJackRoundPlayed, with a capital J, and p_isDouble is sent
        // under isDoubleUp. Whatever reads these events must match these exact strings.
        GameEvent blackjackRound = new GameEvent("blackJackRoundPlayed")
            .AddParam("gameType", p_gameType)
            .AddParam("tableType", p_tableType)
            .AddParam("amountBet", p_bet)
            .AddParam("coinsAwarded", p_amtWon)
            .AddParam("coinsLost", p_amtLost)
            .AddParam("lostReason", p_reasonLost)
            .AddParam("isInsured", p_isInsured)
            .AddParam("isDoubleUp", p_isDouble)
            .AddParam("isSplit", p_isSplit)
            .AddParam("hitTimes", p_hitTimes);

        DDNA.Instance.RecordEvent(blackjackRound);
    }

    /// <summary>
    /// p_bingoMissed and p_bingoIncorrect are sent under the keys numbersMissed and
    /// numbersIncorrect.
    /// </summary>
    public void BingoRound(string p_gameType, string p_tableType, ulong p_bet, ulong p_amtWon, ulong p_amtLost, int p_cardsPlayed, int p_bingoMissed, int p_bingoIncorrect, bool p_isAutoDaub)
    {
        GameEvent bingoRound = new GameEvent("bingoRoundPlayed")
            .AddParam("gameType", p_gameType)
            .AddParam("tableType", p_tableType)
            .AddParam("amountBet", p_bet)
            .AddParam("coinsAwarded", p_amtWon)
            .AddParam("coinsLost", p_amtLost)
            .AddParam("cardsPlayed", p_cardsPlayed)
            .AddParam("numbersMissed", p_bingoMissed)
            .AddParam("numbersIncorrect", p_bingoIncorrect)
            .AddParam("isAutoDaub", p_isAutoDaub);

        DDNA.Instance.RecordEvent(bingoRound);
    }

    /// <summary>
    /// The three int counts are sent under the keys noOfSpecialCoin, noOfWall and noOfShake.
    /// </summary>
    public void DozerRound(string p_gameType, string p_tableType, ulong p_bet, ulong p_amtWon, ulong p_amtLost, int p_specialCoin, int p_wall, int p_shake)
    {
        GameEvent dozerRound = new GameEvent("dozerRoundPlayed")
            .AddParam("gameType", p_gameType)
            .AddParam("tableType", p_tableType)
            .AddParam("amountBet", p_bet)
            .AddParam("coinsAwarded", p_amtWon)
            .AddParam("coinsLost", p_amtLost)
            .AddParam("noOfSpecialCoin", p_specialCoin)
            .AddParam("noOfWall", p_wall)
            .AddParam("noOfShake", p_shake);

        DDNA.Instance.RecordEvent(dozerRound);
    }

    /// <summary>
    /// The picked numbers arrive as one preformatted string. No parsing or validation happens here.
    /// </summary>
    public void KenoRound(string p_gameType, string p_tableType, ulong p_bet, ulong p_amtWon, ulong p_amtLost, int p_noOfBets, string p_numbersPicked, bool p_isLuckyPick)
    {
        GameEvent kenoRound = new GameEvent("kenoRoundPlayed")
            .AddParam("gameType", p_gameType)
            .AddParam("tableType", p_tableType)
            .AddParam("amountBet", p_bet)
            .AddParam("coinsAwarded", p_amtWon)
            .AddParam("coinsLost", p_amtLost)
            .AddParam("noOfBets", p_noOfBets)
            .AddParam("numbersPicked", p_numbersPicked)
            .AddParam("isLuckyPick", p_isLuckyPick);

        DDNA.Instance.RecordEvent(kenoRound);
    }

    /// <summary>
    /// Uses the same lostReason and isDoubleUp keys as BlackjackRound and the same isRebet key as
    /// RouletteRound.
    /// </summary>
    public void BaccaratRound(string p_gameType, string p_tableType, ulong p_bet, ulong p_amtWon, ulong p_amtLost, string p_lostReason, bool p_isRebet, bool p_isDoubleUp)
    {
        GameEvent baccaratRound = new GameEvent("baccaratRoundPlayed")
            .AddParam("gameType", p_gameType)
            .AddParam("tableType", p_tableType)
            .AddParam("amountBet", p_bet)
            .AddParam("coinsAwarded", p_amtWon)
            .AddParam("coinsLost", p_amtLost)
            .AddParam("lostReason", p_lostReason)
            .AddParam("isRebet", p_isRebet)
            .AddParam("isDoubleUp", p_isDoubleUp);

        DDNA.Instance.RecordEvent(baccaratRound);
    }
    #endregion

    #region Social Tracking

    /// <summary>
    /// levelUpName defaults to the literal "Default" instead of being left out, so every levelUp
    /// event carries that parameter.
    /// </summary>
    public void LevelUp(ulong p_coinsAwarded, int p_level, string p_levelUpName = "Default")
    {
        GameEvent gameEvent = new GameEvent("levelUp")
            .AddParam("coinsAwarded", p_coinsAwarded)
            .AddParam("levelUpName", p_levelUpName)
            .AddParam("userLevel", p_level);
        DDNA.Instance.RecordEvent(gameEvent);
    }

    /// <summary>
    /// Gender and location default to "Default" and age defaults to 0. An age of 0 in the data
    /// therefore also covers calls that gave no age.
    /// </summary>
    public void SocialConnect(string p_facebookID, string p_userGender = "Default", string p_location = "Default", int p_age = 0)
    {
        GameEvent gameEvent = new GameEvent("socialConnect")
            .AddParam("facebookId", p_facebookID)
            .AddParam("userGender", p_userGender)
            .AddParam("location", p_location)
            .AddParam("age", p_age);
        DDNA.Instance.RecordEvent(gameEvent);
    }

    public void GiftSent(string p_giftType, string p_recipient)
    {
        GameEvent gameEvent = new GameEvent("giftSent")
            .AddParam("giftType", p_giftType)
            .AddParam("recipient", p_recipient);
        DDNA.Instance.RecordEvent(gameEvent);
    }

    /// <summary>
    /// bonusMultiplier is one of only two float values sent by this class; the other is
    /// session_time in RecordSessionTime.
    /// </summary>
    public void BonusCollection(string p_bonusType, string p_rewardType, ulong p_rewardAmount, string p_bonusName, float p_bonusMultiplier)
    {
        GameEvent bonusCollect = new GameEvent("bonusCollected")
            .AddParam("bonusType", p_bonusType)
            .AddParam("rewardType", p_rewardType)
            .AddParam("rewardAmount", p_rewardAmount)
            .AddParam("bonusName", p_bonusName)
            .AddParam("bonusMultiplier", p_bonusMultiplier);

        DDNA.Instance.RecordEvent(bonusCollect);
    }
    #endregion

    #region Game Mechanics
    public void Settings(string p_option, string p_action)
    {
        GameEvent setting = new GameEvent("settingsChanged")
            .AddParam("option", p_option)
            .AddParam("action", p_action);

        DDNA.Instance.RecordEvent(setting);
    }

    /// <summary>
    /// Feedback, Help and TermsAndConditions send events with no parameters, so only the event name
    /// tells them apart.
    /// </summary>
    public void Feedback()
    {
        GameEvent feedBack = new GameEvent("feedback");
        DDNA.Instance.RecordEvent(feedBack);
    }

    public void Help()
    {
        GameEvent help = new GameEvent("help");
        DDNA.Instance.RecordEvent(help);
    }

    public void TermsAndConditions()
    {
        GameEvent termsAndConditions = new GameEvent("termsAndConditions");
        DDNA.Instance.RecordEvent(termsAndConditions);
    }

    public void Transaction(string productID, string transactionID, string transactionReceipt, string transactionSignature, string transactionName, string transactionType, Product received, Product spent)
    {
        // transactionServer is fixed to the string "GOOGLE" on every call. The receipt and
        // signature strings are passed through untouched, and the received and spent Product
        // objects are attached as parameter values in their own right.
        GameEvent transaction = new GameEvent("transaction")
            .AddParam("productID", productID)
            .AddParam("transactionServer", "GOOGLE")
            .AddParam("transactionID", transactionID)
            .AddParam("transactionReceipt", transactionReceipt)
            .AddParam("transactionReceiptSignature", transactionSignature)
            .AddParam("transactionName", transactionName)
            .AddParam("transactionType", transactionType)
            .AddParam("productsReceived", received)
            .AddParam("productsSpent", spent);
        DDNA.Instance.RecordEvent(transaction);
    }

    public void Tutorial(string p_tutorialName)
    {
        GameEvent tutorial = new GameEvent("tutorial")
            .AddParam("tutorialName", p_tutorialName);
        DDNA.Instance.RecordEvent(tutorial);
    }

    /// <summary>
    /// Recorded under the event name slotSpin, with the count as its only field.
    /// </summary>
    public void SpinCount(int p_spinCount)
    {
        GameEvent spinCount = new GameEvent("slotSpin")
            .AddParam("spinCount", p_spinCount);
        DDNA.Instance.RecordEvent(spinCount);
    }

    /// <summary>
    /// The theme is an int and is sent under the key slotTheme.
    /// </summary>
    public void FirstSpinTheme(int p_theme)
    {
        GameEvent spinFirstPlay = new GameEvent("firstSpinTheme")
            .AddParam("slotTheme", p_theme);
        DDNA.Instance.RecordEvent(spinFirstPlay);
    }

    public void PurchaseCount(int p_purchaseCount)
    {
        GameEvent purchase = new GameEvent("purchase")
            .AddParam("purchaseCount", p_purchaseCount)
            .AddParam("purchaseSequence", p_purchaseCount);
        DDNA.Instance.RecordEvent(purchase);
    }

    public void BuyBriefcase(string p_briefcaseType)
    {
        GameEvent briefcase = new GameEvent("briefcaseIAP")
            .AddParam("briefcaseType", p_briefcaseType);
        DDNA.Instance.RecordEvent(briefcase);
    }

    public void QuestTracking(string p_id, string p_questType)
    {
        GameEvent quests = new GameEvent("questTracking")
            .AddParam("questID", p_id)
            .AddParam("questType", p_questType);
        DDNA.Instance.RecordEvent(quests);
    }

    public void QuestBonusTracking(string p_questType)
    {
        GameEvent quests = new GameEvent("bonusQuestReward")
            .AddParam("questType", p_questType);
        DDNA.Instance.RecordEvent(quests);
    }

    /// <summary>
    /// p_level is sent as areaLevel and p_area as mansionArea. They are added in the reverse order
    /// of the arguments, which has no effect on the keys.
    /// </summary>
    public void UpgradeMansionTracking(int p_level, string p_area)
    {
        GameEvent upgradeMansion = new GameEvent("mansionUpgrade")
            .AddParam("mansionArea", p_area)
            .AddParam("areaLevel", p_level);
        DDNA.Instance.RecordEvent(upgradeMansion);

    }

    /// <summary>
    /// The reward is a long, unlike the ulong amounts in the round events and the int level in
    /// UpgradeMansionTracking. It goes under amountRewarded with the same mansionArea key.
    /// </summary>
    public void ClaimMansionTracking(long p_reward, string p_area)
    {
        GameEvent claim = new GameEvent("mansionClaim")
            .AddParam("mansionArea", p_area)
            .AddParam("amountRewarded", p_reward);
        DDNA.Instance.RecordEvent(claim);

    }

    /// <summary>
    /// Recorded under the event name assetBundle, with the caller's state string sent as
    /// bundleState.
    /// </summary>
    public void DownloadTracking(string p_state)
    {

        GameEvent download = new GameEvent("assetBundle")
            .AddParam("bundleState", p_state);
        DDNA.Instance.RecordEvent(download);
    }

    /// <summary>
    /// The loading state is passed through as a free string; no set of allowed values is enforced
    /// here.
    /// </summary>
    public void GameLoading(string p_state)
    {
        GameEvent loading = new GameEvent("gameLoading")
            .AddParam("loadingState", p_state);
        DDNA.Instance.RecordEvent(loading);
    }

    public void UpdateEmail(string p_email)
    {
        GameEvent email = new GameEvent("updateEmail")
            .AddParam("email", p_email);
        DDNA.Instance.RecordEvent(email);
    }

    /// <summary>
    /// This overload and the one below share the event name diamondTracker but send different
    /// fields. This one sends endBalance and netBalance; the other sends only startBalance. Which
    /// fields a diamondTracker event has depends on which overload was called.
    /// </summary>
    public void DiamondTracker(int p_endBalance, int p_netBalance)
    {
        GameEvent record = new GameEvent("diamondTracker")
            .AddParam("endBalance", p_endBalance)
            .AddParam("netBalance", p_netBalance);
        DDNA.Instance.RecordEvent(record);
    }

    public void DiamondTracker(int p_startBalance)
    {
        GameEvent record = new GameEvent("diamondTracker")
            .AddParam("startBalance", p_startBalance);
        DDNA.Instance.RecordEvent(record);
    }

    public void FavoriteTracker(string p_machineType)
    {
        GameEvent record = new GameEvent("favoriteTracker")
            .AddParam("machineType", p_machineType);
        DDNA.Instance.RecordEvent(record);
    }

    /// <summary>
    /// All four values are ints taken as given, and their keys match the argument names without the
    /// p_ prefix.
    /// </summary>
    public void ShowRoomTracker(int p_timesSubmitted, int p_sameFurniture, int p_furnitureNum, int p_rewardAmount)
    {
        GameEvent record = new GameEvent("showRoomTracker")
            .AddParam("timesSubmitted", p_timesSubmitted)
            .AddParam("sameFurniture", p_sameFurniture)
            .AddParam("furnitureNum", p_furnitureNum)
            .AddParam("rewardAmount", p_rewardAmount);
        DDNA.Instance.RecordEvent(record);
    }

    public void NewsTracking(int p_newsBannerPos)
    {
        GameEvent record = new GameEvent("newsTracking")
            .AddParam("newsBannerPos", p_newsBannerPos);
        DDNA.Instance.RecordEvent(record);
    }

    public void BurnoutTracking(int p_burnoutTrigger)
    {
        GameEvent record = new GameEvent("burnoutTracking")
            .AddParam("burnoutTrigger", p_burnoutTrigger);
        DDNA.Instance.RecordEvent(record);
    }


    public void ShowRoomTutorial(int p_showRoomStep)
    {
        GameEvent record = new GameEvent("showRoomTutorial")
            .AddParam("showRoomStep", p_showRoomStep);
        DDNA.Instance.RecordEvent(record);
    }

    public void PlayerTracking(string p_canvas)
    {
        GameEvent record = new GameEvent("playerTracking")
            .AddParam("canvas", p_canvas);
        DDNA.Instance.RecordEvent(record);
    }

    /// <summary>
    /// Sends three separate int values, one for each button key.
    /// </summary>
    public void ShowRoomInfoTracker(int p_infoButton, int p_furnitureButton, int p_shareButton)
    {
        GameEvent record = new GameEvent("showRoomInfoTracker")
            .AddParam("infoButton", p_infoButton)
            .AddParam("furnitureButton", p_furnitureButton)
            .AddParam("shareButton", p_shareButton);
        DDNA.Instance.RecordEvent(record);
    }

    public void CollectionTracking(string p_collectionType)
    {
        GameEvent record = new GameEvent("collectionTracking")
            .AddParam("collectionType", p_collectionType);
        DDNA.Instance.RecordEvent(record);
    }

    /// <summary>
    /// Duration is a string, not a number, so any unit or format the caller uses is sent as is.
    /// </summary>
    public void BoosterTracking(string p_boosterType, string p_boosterDuration, string p_boughtFrom)
    {
        GameEvent record = new GameEvent("boosterTracking")
            .AddParam("boosterType", p_boosterType)
            .AddParam("boosterDuration", p_boosterDuration)
            .AddParam("boughtFrom", p_boughtFrom);
        DDNA.Instance.RecordEvent(record);
    }

    public void DailyLoginStreak(int p_loginStreak)
    {
        GameEvent record = new GameEvent("dailyLoginStreak")
            .AddParam("loginStreak", p_loginStreak);
        DDNA.Instance.RecordEvent(record);
    }

    public void RewardedVideoAds(int p_viewAd)
    {
        GameEvent record = new GameEvent("rewardedVideoAds")
            .AddParam("viewAd", p_viewAd);
        DDNA.Instance.RecordEvent(record);
    }

    /// <summary>
    /// The event name MysteryGift begins with an uppercase letter, unlike the lower camelCase names
    /// used elsewhere here.
    /// </summary>
    public void MysteryGift(int p_timesClaimed)
    {
        GameEvent record = new GameEvent("MysteryGift")
            .AddParam("timesClaimed", p_timesClaimed);
        DDNA.Instance.RecordEvent(record);
    }

    public void SpecialOffer(string p_boosterType, int p_timesClaimed)
    {
        GameEvent record = new GameEvent("rewardedVideoAds")
            .AddParam("boosterType", p_boosterType)
            .AddParam("timesClaimed", p_timesClaimed);
        DDNA.Instance.RecordEvent(record);
    }

    public void AnnuityTracker(string p_vipType, bool p_fromBanner)
    {
        GameEvent record = new GameEvent("rewardedVideoAds")
            .AddParam("vipType", p_vipType)
            .AddParam("fromBanner", p_fromBanner);
        DDNA.Instance.RecordEvent(record);
    }

    public void OfferwallTracking(int p_timesPressed)
    {
        GameEvent record = new GameEvent("offerwallTracking")
            .AddParam("timesPressed", p_timesPressed);
        DDNA.Instance.RecordEvent(record);
    }

    public void DiamondUnlockTracker(string p_machineType, string p_bettingTier)
    {
        GameEvent record = new GameEvent("diamondUnlockTracker")
            .AddParam("machineType", p_machineType)
            .AddParam("bettingTier", p_bettingTier);
        DDNA.Instance.RecordEvent(record);
    }

    /// <summary>
    /// Reads the player's level from PlayerDataManager when this method runs, so the event carries
    /// the level at the moment of the click. The click count arrives as a string. This and the
    /// methods below use snake_case event and parameter names.
    /// </summary>
    public void RecordStoreClicks(string p_clickCount)
    {
        int playerLevel = MonoManager<PlayerDataManager>.Instance.Level;
        GameEvent record = new GameEvent("click_store")
            .AddParam("store_click_count", p_clickCount)
            .AddParam("player_level", playerLevel);

        DDNA.Instance.RecordEvent(record);
    }

    /// <summary>
    /// The event name says minutes, but nothing here converts units; the float is sent exactly as
    /// passed.
    /// </summary>
    public void RecordSessionTime(float p_time)
    {
        GameEvent record = new GameEvent("session_time_in_minutes")
            .AddParam("session_time", p_time);

        DDNA.Instance.RecordEvent(record);
    }

    /// <summary>
    /// The level arrives as a string from the caller, whereas RecordStoreClicks reads the level
    /// itself and sends it as an int.
    /// </summary>
    public void RecordLevelOnBoosterUse(string p_level, string p_boosterType)
    {
        GameEvent record = new GameEvent("player_level_when_booster_used")
            .AddParam("player_level", p_level)
            .AddParam("booster_type", p_boosterType);

        DDNA.Instance.RecordEvent(record);
    }

    /// <summary>
    /// Both values come from the caller; nothing is computed here.
    /// </summary>
    public void RecordDailySpinReset(int p_lastStreak, int p_daysOffline)
    {
        GameEvent record = new GameEvent("dailyspin_reset")
            .AddParam("previous_login_streak", p_lastStreak)
            .AddParam("days_offline", p_daysOffline);

        DDNA.Instance.RecordEvent(record);
    }

    #endregion

    #region Engage

    /// <summary>
    /// Requests an engagement for the given decision point and handles the reply in the two lambdas
    /// passed to RequestEngagement. Those lambdas may run after this method returns, so
    /// m_isNonPaying and the success or failure actions change when the SDK answers, not when
    /// Engage is called.
    /// </summary>
    public void Engage(string p_decisionPoint)
    {
        Debug.LogError("ENGAGE: " + p_decisionPoint);

        // A fresh Engagement is built on each call with no parameters added, so only the decision
        // point name goes with the request.
        Engagement engagement = new Engagement(p_decisionPoint);

        // Asks DDNA to return an Engagement.
        DDNA.Instance.RequestEngagement(engagement,

           // The Engagement's response is returned to the delegate given. 
           response =>
           {
               // Creates an ImageMessage object from the response.
               ImageMessage imageMessage = ImageMessage.Create(response);

               Debug.LogError("ENGAGEMENTS CALLBACK: " + Json.Serialize(response.JSON));
               Debug.LogError("ENGAGEMENTS1 " + Json.Serialize(response.JSON).ToLower().Contains("non-paying"));

               // A case-insensitive substring check over the whole serialized response.
               // "non-paying" anywhere, in any key or value, sets the flag; a response without it
               // leaves the current value unchanged.
               if(Json.Serialize(response.JSON).ToLower().Contains("non-paying"))
               {
                   m_isNonPaying = true;
               }

               // A null imageMessage is the failure path: no image message could be built from the
               // response, so OnImageMessageFailed fires instead. The non-paying check above runs
               // in both cases.
               if (imageMessage != null)
               {
                   // This handler only logs. Once the resources arrive, nothing is raised to other
                   // code.
                   imageMessage.OnDidReceiveResources += () =>
                   {
                       Debug.LogError("ENGAGEMENT PROCESS SUCCESS");
                   };

                   // Subscribers receive the raw Engagement, not the ImageMessage. They are
                   // notified before FetchResources is called.
                   if(OnImageMessageSuccess != null)
                   {
                       OnImageMessageSuccess(response);
                   }

                   Debug.LogError("ENGAGE CALLABCK SUCCESS");
                   // Fetches all the banner resources and fires the callback once it is done
                   // regardless of the result.
                   imageMessage.FetchResources();
               }
               else
               {
                   Debug.LogError("ENGAGE CALLBACK ERROR");

                   if(OnImageMessageFailed != null)
                   {
                       OnImageMessageFailed();
                   }
               }
               
           },

           // Method is executed if an error occurs.
           exception =>
           {
               // On this path neither action fires and m_isNonPaying is left as it was. A
               // subscriber waiting for success or failure gets no callback when the request
               // errors.
               Debug.LogError("ENGAGE CALLBACK EXCEPTION: " + exception.Message);

               Debug.Log("Engage reported an error: " + exception.Message);
           });
    }
    #endregion

    public void saveCoinStartBalance()
    {
        // Reads Coins from PlayerDataManager at call time, casts it to int and stores it under the
        // PlayerPrefs key startBalance. Nothing in this class reads the key back.
        PlayerPrefs.SetInt("startBalance", (int)MonoManager<PlayerDataManager>.Instance.Coins);
    }

    public void saveDiamondStartBalance()
    {
        // Same as saveCoinStartBalance, but for Diamonds under the key diamondStartBalance, and
        // without a cast.
        PlayerPrefs.SetInt("diamondStartBalance", MonoManager<PlayerDataManager>.Instance.Diamonds);
    }
}
