/*
 * Drives the persistent top bar, footer and in-game bar of the game's interface. It shows the
 * coin, diamond, level and experience readouts, sends the Escape key to the first open overlay in
 * a fixed priority order, and handles the back button that moves the player between games, menus
 * and lobbies. Awake and OnEnable hook PlayerDataManager's coin, experience and diamond events, so
 * balance changes flow into the animated text and bar updates. OnClickBack switches on Profile's
 * current GameMode, swaps the overlays, sets the parent mode and then calls UpdateMode, which
 * picks which bars, background and back button are shown. Booster and promo countdowns live in
 * TimeSpan fields that InvokeRepeating ticks once a second, while inbox counts fetched through
 * Falcon are kept in PlayerPrefs and drive the social badge and the notice prompt.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Facebook.Unity;
using FalconClient;
using System;
using System.Collections.Generic;
using System.Linq;

public class TopBarHUD : BaseOverlay<TopBarHUD> 
{
	/// <summary>
	/// Its interactable state gates leaving: in video poker and in the final non-Standby fallback
	/// of Update, a non-interactable back button either opens a forfeit confirmation or does
	/// nothing. UpdateMode hides it in Standby and shows it everywhere else it handles.
	/// </summary>
	[SerializeField] Button m_backButton;
	public Image m_avatarImage;
	[SerializeField] Text m_coinsText;
	[SerializeField] Text m_diamondsText;
	[SerializeField] Text m_levelText;
	/// <summary>
	/// Its width is lerped between m_minExpSize and m_maxExpSize by the player's experience
	/// Percentage; with 20 and 220 and a percentage of 0.5, the target width is 120.
	/// </summary>
	[SerializeField] RectTransform m_experienceBar;
	[SerializeField] float m_minExpSize;
	[SerializeField] float m_maxExpSize;
	/// <summary>
	/// Turned on and its particles played while MoveToAnim grows the bar, then turned off and
	/// stopped when the animation ends.
	/// </summary>
	[SerializeField] GameObject[] m_expObjects;
	[SerializeField] ParticleSystem[] m_expParticles;
	[SerializeField] Button m_settingsButton;
	/// <summary>
	/// Escape hides this bar when it is active, before any lobby or game overlay further down the
	/// chain is looked at.
	/// </summary>
	[SerializeField] GameObject m_backMenuBar;
	/// <summary>
	/// UpdateSocialImage gives this button p_socialImage[0] for guests and p_socialImage[1] once
	/// the Facebook SDK reports a login.
	/// </summary>
	[SerializeField] Button p_socialBtn;
    public FreeSpinButton m_freeSpinButton;
	public FreeCoinsButton m_freeCoinsButton;
	[SerializeField] Transform m_footerBar;
	[SerializeField] Transform m_inGameBar;
	[SerializeField] Transform m_headerBar;
	/// <summary>
	/// Awake sizes the coin pool at 15 and the diamond pool at 1; AnimateCoins and AnimateDiamond
	/// release pieces from these pools and empty them when their run ends.
	/// </summary>
	[SerializeField] CoinPool m_coinPool;
	[SerializeField] DiamondPool m_diamondPool;
	/// <summary>
	/// Flight targets for the coin and diamond animations; the position is read once when each
	/// animation starts.
	/// </summary>
	[SerializeField] Transform m_coinIcon;
	[SerializeField] Transform m_diamondIcon;
	[SerializeField] Animator m_animatorFreeCoins;
	/// <summary>
	/// EnableButtons sets every button in this array, together with m_settingsButton, to the same
	/// interactable state.
	/// </summary>
	[SerializeField] Button[] m_buttonsToDisable;
	[SerializeField] BackMenu m_backMenu;
	/// <summary>
	/// Each successful banner load appends one entry per banner here, and NewsIMage then fills in
	/// each entry's sprite.
	/// </summary>
	public List<RedirectionNews> news = new List<RedirectionNews>();
	[SerializeField] Text m_promoTimer;
	[SerializeField] Button m_promoBtn;
	[SerializeField] CanvasGroup m_rewardTap;
	[SerializeField] Text m_rewardText;

    public  TimeSpan m_span;
    /// <summary>
    /// Remaining booster time, first computed from the expiry date and then lowered by one second
    /// on each repeating tick; UpdateText formats all three.
    /// </summary>
    public TimeSpan XPBoosterTimeSpan;
    public TimeSpan DropBoosterTimeSpan;
    public TimeSpan DiamondBoosterTimeSpan;
	public TimeSpan vipTimeSpan;
	DateTime vipExpiry;
	/// <summary>
	/// Promo countdown, reset to two minutes by CheckNewPromo and lowered each second by
	/// CheckPromoTime.
	/// </summary>
	TimeSpan m_promoTimeSpan;
    public TimeSpan ClassicSlot1TimeSpan;
    /// <summary>
    /// Set to false when a downloaded banner comes back at 10 by 10 pixels or smaller, and to true
    /// after each larger image.
    /// </summary>
    public bool NewsImage = true;
	/// <summary>
	/// The coin amount the text showed before the current count-up. Zero is read as "nothing shown
	/// yet", so UpdateCoins writes the balance straight away instead of animating.
	/// </summary>
	ulong prevAmount;
    int animCoinInt;
    /// <summary>
    /// Set to true whenever NewsIMage meets a banner image too small to use.
    /// </summary>
    public bool yeh = true;
    public int counter = 0;
    public bool activatePopup;

    [SerializeField] private Sprite[] p_socialImage;

	/// <summary>
	/// m_withPromo and m_withoutPromo are kept opposite each other: OpenPromo shows the first and
	/// ClosePromo shows the second.
	/// </summary>
	[SerializeField] GameObject m_withPromo;
	[SerializeField] GameObject m_withoutPromo;
	[SerializeField] GameObject m_buyImage;
	[SerializeField] GameObject m_promoFree;
	[SerializeField] GameObject m_promoBuy;

	/// <summary>
	/// Shows either the level of the newest pending mystery gift or the next level that is a
	/// multiple of five; see UpdateGiftLevel.
	/// </summary>
	[SerializeField] Text m_giftLevelText;
	[SerializeField] GameObject m_giftParticles;
	[SerializeField] Animator m_giftAnimator;

	/// <summary>
	/// Badges switched by ActivateQuestNotif, ActivateCollectionNotif and the inbox callbacks.
	/// </summary>
	[SerializeField] GameObject questNotif;
	[SerializeField] GameObject collectionNotif;
	[SerializeField] GameObject socialNotif;

	/// <summary>
	/// Targets that AnimateFurniture and AnimateCollection fly an icon toward.
	/// </summary>
	[SerializeField] RectTransform m_designHomeButton;
	[SerializeField] RectTransform m_collectionButton;

	[SerializeField] FurnitureObject m_furnitureAnimation;
	/// <summary>
	/// Each booster badge is shown while its countdown is non-negative and hidden when it drops
	/// below zero; the Text fields under each show days or hours and minutes.
	/// </summary>
	[SerializeField] GameObject m_expBooster;
	[SerializeField] Text m_experienceText;
	[SerializeField] GameObject m_dropBooster;
	[SerializeField] Text m_dropText;
	[SerializeField] GameObject m_diamondBooster;
	[SerializeField] Text m_diamondText;

	/// <summary>
	/// A one-second step built in Awake; every booster and promo tick subtracts it, so those ticks
	/// rely on Awake having run first.
	/// </summary>
	TimeSpan oneSecond;

	bool newsUnread = false;
	bool giftUnclaimed = false;
	int currentNewsCounter;
	int currentGiftCounter;
    /// <summary>
    /// Running count of news items whose status is not "read", added to by PopUpNewsCallBack and
    /// then saved to PlayerPrefs.
    /// </summary>
    int unread;
    int unclaimed;
    bool callBackDone = false;

    /// <summary>
    /// ThemeDrawer is the GameObject that SetActiveDrawer switches on and off, while m_themedrawer
    /// is the drawer component whose panels are opened and whose m_isOpen flag is read.
    /// </summary>
    [SerializeField]
    private GameObject ThemeDrawer;

	[SerializeField]
	private ThemeDrawerOverlay m_themedrawer;

    /// <summary>
    /// Written by SaveGameMode, which skips DesignHome, and read when the player backs out of
    /// Design Home or through FavoriteBackButton, so the player returns to the mode they were in
    /// before.
    /// </summary>
    public GameMode m_prevMode;

    /// <summary>
    /// ActivateVIPButton picks the sprite from vipTypeSprite by the player's VIP type, and
    /// InactiveVIPButton uses index 2 and shows the lock.
    /// </summary>
    public Image vipButton;
    public GameObject vipLock;
    public Sprite[] vipTypeSprite;

    public GameObject freeCoinPositionHolder;

    /// <summary>
    /// Runs every frame. On Escape, unless the loading overlay is showing, it walks an else-if
    /// chain in priority order and acts only on the first match, so an inner popup closes before
    /// the screen beneath it, and the player steps back only when nothing above is open.
    /// </summary>
    void Update()
	{
		// Checked on every frame, so Open is called on each frame for as long as the check fails.
		if(!Tools.CheckForInternet())
			BaseCanvas<NoInternetOverlay>.Instance.Open();

		if(Input.GetKeyDown(KeyCode.Escape) && !BaseCanvas<LoadingOverlay>.Instance.gameObject.activeInHierarchy)
		{
			// While any of these overlays or a tutorial is up, Escape is ignored completely.
			if(BaseCanvas<SpecialOfferOverlay>.Instance.gameObject.activeInHierarchy)
				return;

			if(BaseBundledOverlay<MysteryGiftUnlockPopupOverlay>.Instance.gameObject.activeInHierarchy)
				return;

			if(BaseCanvas<TournamentResultOverlay>.Instance.gameObject.activeInHierarchy)
				return;

			// Because && binds tighter than ||, the Design Home tutorial flag alone is enough to
			// block Escape, even when no TutorialOverlay exists.
			if(BaseCanvas<TutorialOverlay>.Exist() && BaseCanvas<TutorialOverlay>.Instance.gameObject.activeInHierarchy || BaseBundledOverlay<DesignHomeTutorialOverlay>.Instance.m_isOnTutorial)
				return;

			if(BaseBundledOverlay<FreeSpinConfirmOverlay>.Exist() && BaseBundledOverlay<FreeSpinConfirmOverlay>.Instance.gameObject.activeInHierarchy)
				return;

            // From here on the order of the branches is the closing priority: an open prompt is
            // answered with OK, and a ConfirmationOverlay further down is answered with No.
            if (BaseCanvas<PromptOverlay>.Exist() && BaseCanvas<PromptOverlay>.Instance.gameObject.activeInHierarchy)
            {
                BaseCanvas<PromptOverlay>.Instance.OnClickOkay();
            }
			else if(BaseCanvas<LevelUpOverlay>.Exist() && BaseCanvas<LevelUpOverlay>.Instance.gameObject.activeInHierarchy)
			{
				BaseCanvas<LevelUpOverlay>.Instance.Close();
			}
			else if(BaseBundledOverlay<ThemePopupOverlay>.Exist() && BaseBundledOverlay<ThemePopupOverlay>.Instance.gameObject.activeInHierarchy)
			{
				BaseBundledOverlay<ThemePopupOverlay>.Instance.Close();
			}
			else if(BaseBundledOverlay<GetGoldOverlay>.Exist() && BaseBundledOverlay<GetGoldOverlay>.Instance.gameObject.activeInHierarchy)
			{
				BaseBundledOverlay<GetGoldOverlay>.Instance.Close();
			}
			else if(BaseCanvas<BurnOutCanvas>.Exist() && BaseCanvas<BurnOutCanvas>.Instance.gameObject.activeInHierarchy)
			{
				BaseCanvas<BurnOutCanvas>.Instance.Close();
			}
			else if (BaseCanvas<BurnOutBannerOffer>.Exist() && BaseCanvas<BurnOutBannerOffer>.Instance.gameObject.activeInHierarchy)
			{
				BaseCanvas<BurnOutBannerOffer>.Instance.Close();
			}
			else if(BaseCanvas<ShareRoomOverlay>.Exist() && BaseCanvas<ShareRoomOverlay>.Instance.gameObject.activeInHierarchy)
			{
				BaseCanvas<ShareRoomOverlay>.Instance.Close();
			}
			else if(BaseCanvas<ConfirmationOverlay>.Exist() && BaseCanvas<ConfirmationOverlay>.Instance.gameObject.activeInHierarchy)
			{
				BaseCanvas<ConfirmationOverlay>.Instance.OnClickNo();
			}
			else if(BaseBundledOverlay<GuestOverlay>.Exist() && BaseBundledOverlay<GuestOverlay>.Instance.gameObject.activeInHierarchy)
			{
				BaseBundledOverlay<GuestOverlay>.Instance.Close();
			}
			else if(BaseBundledOverlay<NewsOverlay>.Exist() && BaseBundledOverlay<NewsOverlay>.Instance.gameObject.activeInHierarchy)
			{
				BaseBundledOverlay<NewsOverlay>.Instance.Close();
			}
			else if (BaseBundledOverlay<InboxOverlay>.Exist() && BaseBundledOverlay<InboxOverlay>.Instance.gameObject.activeInHierarchy)
			{
				BaseBundledOverlay<InboxOverlay>.Instance.Close();
			}
			else if(BaseBundledOverlay<ShopOverlay>.Exist() && BaseBundledOverlay<ShopOverlay>.Instance.gameObject.activeInHierarchy)
			{
                // Inside the shop, the VIP info window, gacha confirm, gacha, coupon and
                // exit-offer popups are closed one per press before the shop itself closes.
                if(VIPShop.instance.infoWindow.activeInHierarchy)
                {
                    VIPShop.instance.infoWindow.SetActive(false);
                }
                else if (BaseBundledOverlay<GachaConfirmOverlay>.Exist() && BaseBundledOverlay<GachaConfirmOverlay>.Instance.gameObject.activeInHierarchy)
                {
                    BaseBundledOverlay<GachaConfirmOverlay>.Instance.Close();
                }
                else if (BaseBundledOverlay<GachaOverlay>.Exist() && BaseBundledOverlay<GachaOverlay>.Instance.gameObject.activeInHierarchy)
                {
                    // When PrizesObject[3] is showing, Escape closes the gacha overlay; otherwise
                    // it calls Skip.
                    if(BaseBundledOverlay<GachaOverlay>.Instance.PrizesObject[3].activeInHierarchy)
                    {
                        BaseBundledOverlay<GachaOverlay>.Instance.Close();
                    }
                    else
                    {
                        BaseBundledOverlay<GachaOverlay>.Instance.Skip();
                    }
                }
                else if (BaseBundledOverlay<CouponOverlay>.Exist() && BaseBundledOverlay<CouponOverlay>.Instance.gameObject.activeInHierarchy)
                {
                    BaseBundledOverlay<CouponOverlay>.Instance.Close();
                }
                else if (BaseBundledOverlay<ExitOfferOverlay>.Exist() && BaseBundledOverlay<ExitOfferOverlay>.Instance.gameObject.activeInHierarchy)
                {
                    BaseBundledOverlay<ExitOfferOverlay>.Instance.Close();
                }
				else
				{
                    BaseBundledOverlay<ShopOverlay>.Instance.OnClickClose();
				}
			}
			else if(BaseBundledOverlay<SettingsOverlay>.Exist() && BaseBundledOverlay<SettingsOverlay>.Instance.gameObject.activeInHierarchy)
			{
                BaseBundledOverlay<SettingsOverlay>.Instance.OnClickClose();
			}
			else if(BaseBundledOverlay<SideMenuOverlay>.Exist() && SideMenuOverlay.isOpen)
			{
				BaseBundledOverlay<SideMenuOverlay>.Instance.Close();
			}
            else if (m_backMenuBar.gameObject.activeSelf)
            {
               m_backMenuBar.gameObject.SetActive(false);
            }
            else if (BaseCanvas<MachineSelectionOverlay>.Exist() && BaseCanvas<MachineSelectionOverlay>.Instance.gameObject.activeInHierarchy)
			{
				BaseCanvas<MachineSelectionOverlay>.Instance.Close();
			}
			else if(BaseBundledOverlay<CollectionOverlay>.Exist() && BaseBundledOverlay<CollectionOverlay>.Instance.gameObject.activeInHierarchy)
			{
                BaseBundledOverlay<CollectionOverlay>.Instance.Close();
			}
			else if(BaseCanvas<WelcomeOverlay>.Exist() && BaseCanvas<WelcomeOverlay>.Instance.gameObject.activeInHierarchy)
			{
				BaseCanvas<WelcomeOverlay>.Instance.Close();
			}
			else if(BaseCanvas<SpecialOfferOverlay>.Exist() && BaseCanvas<SpecialOfferOverlay>.Instance.gameObject.activeInHierarchy)
			{
				BaseCanvas<SpecialOfferOverlay>.Instance.Close();
			}
            else if (BaseCanvas<FavoriteOverlay>.Exist() && BaseCanvas<FavoriteOverlay>.Instance.gameObject.activeInHierarchy)
            {
                // In Favorites the add panel closes first; only a second press runs the full
                // OnClickBack.
                if(BaseCanvas<FavoriteOverlay>.Instance.AddPanel.activeInHierarchy)
				{
					BaseCanvas<FavoriteOverlay>.Instance.AddPanel.SetActive(false);
				}
				else
				{
                	OnClickBack();
				}
            }
			else if(BaseBundledOverlay<AvatarOverlay>.Exist() && BaseBundledOverlay<AvatarOverlay>.Instance.gameObject.activeInHierarchy)
			{
                // An open avatar confirm window closes before the avatar overlay.
                if(BaseBundledOverlay<AvatarOverlay>.Instance.ConfirmWindow.gameObject.activeInHierarchy)
                {
                    BaseBundledOverlay<AvatarOverlay>.Instance.ConfirmWindow.Close();
                }
				else
                {
	                BaseBundledOverlay<AvatarOverlay>.Instance.Close();
                }
			}
			else if(BaseBundledOverlay<QuestOverlay>.Exist() && BaseBundledOverlay<QuestOverlay>.Instance.gameObject.activeInHierarchy)
			{
				BaseBundledOverlay<QuestOverlay>.Instance.Close();
			}
			else if(BaseCanvas<ThemesOverlay>.Instance.AddPanel.activeInHierarchy)
            {
                BaseCanvas<ThemesOverlay>.Instance.AddPanel.SetActive(false);
            }
			else if(BaseCanvas<SlotsHUD>.Exist() && BaseCanvas<SlotsHUD>.Instance.Paytable.activeInHierarchy)
			{
				if(BaseCanvas<SlotsHUD>.Instance.Paytable.activeInHierarchy)
				{
					BaseCanvas<SlotsHUD>.Instance.Paytable.SetActive(false);
				}
			}
            else if (BaseCanvas<ClassicSlotsHUD>.Exist() && BaseCanvas<ClassicSlotsHUD>.Instance.Paytable.GetComponent<ClassicPaytable>().m_paytableParent.activeInHierarchy)
            {
                if (BaseCanvas<ClassicSlotsHUD>.Instance.Paytable.GetComponent<ClassicPaytable>().m_paytableParent.activeInHierarchy)
                {
                    BaseCanvas<ClassicSlotsHUD>.Instance.Paytable.GetComponent<ClassicPaytable>().m_paytableParent.SetActive(false);             
                }
            }
            else if(BaseBundledOverlay<DesignHomeOverlay>.Exist() && BaseBundledOverlay<DesignHomeOverlay>.Instance.gameObject.activeInHierarchy)
			{
				// Design Home peels its layers in order: furniture or home info panels first,
				// then, while the decorate footer is up, the reward screen, the info screen, any
				// active furniture, and finally its own back step.
				if (BaseBundledOverlay<DesignHomeOverlay>.Instance.FurnitureInfo.activeInHierarchy || BaseBundledOverlay<DesignHomeOverlay>.Instance.DesignHomeInfo.activeInHierarchy)
				{
                    BaseBundledOverlay<DesignHomeOverlay>.Instance.OnClickCloseInfo();
				}
				else if(BaseBundledOverlay<DesignHomeOverlay>.Instance.DecorateFooter.activeInHierarchy)
				{
					// Computed up front but only used when neither the reward screen nor the info
					// screen is showing.
					bool anyFurnitureActive = false;
					foreach(KeyValuePair<FurnitureClass, DesignHomeFurniture> pair in BaseBundledOverlay<DesignHomeOverlay>.Instance.Furnitures)
					{
						if(BaseBundledOverlay<DesignHomeOverlay>.Instance.Furnitures[pair.Key].gameObject.activeInHierarchy)
						{
							anyFurnitureActive = true;
							break;
						}
					}

					// On the reward screen, a share overlay on top closes first, and the reward
					// screen closes on the next press.
					if(BaseBundledOverlay<DesignHomeOverlay>.Instance.RewardScreen.gameObject.activeInHierarchy)
					{
						//When on Share screen
						if(BaseCanvas<ShareRoomOverlay>.Exist() && BaseCanvas<ShareRoomOverlay>.Instance.gameObject.activeInHierarchy)
						{
							BaseCanvas<ShareRoomOverlay>.Instance.Close();
						}
						else
						{
							BaseBundledOverlay<DesignHomeOverlay>.Instance.RewardScreen.gameObject.SetActive(false);
						}
						return;
					}
					else if(BaseBundledOverlay<DesignHomeOverlay>.Instance.InfoScreen.activeInHierarchy)
					{
						BaseBundledOverlay<DesignHomeOverlay>.Instance.InfoScreen.SetActive(false);
						return;
					}
					else if(anyFurnitureActive)
					{
						BaseBundledOverlay<DesignHomeOverlay>.Instance.ResetFurnitures();
					}
					else
					{
						BaseBundledOverlay<DesignHomeOverlay>.Instance.OnTapBackButton();
					}
				}
				else
				{
					OnClickBack();
				}
			}
            else if (BaseBundledOverlay<BlackjackHUD>.Exist() && BaseBundledOverlay<BlackjackHUD>.Instance.gameObject.activeInHierarchy)
            {
                // In blackjack an open info table closes first. A hidden or non-interactable deal
                // button is read as a round in play, so the player is asked to confirm, and
                // OnClickBack runs as the yes action.
                if (BaseBundledOverlay<BlackjackHUD>.Instance.InfoTable.gameObject.activeInHierarchy)
                {
                    BaseBundledOverlay<BlackjackHUD>.Instance.InfoTable.Close();
                }
				else if(!BaseBundledOverlay<BlackjackHUD>.Instance.DealButton.gameObject.activeInHierarchy || !BaseBundledOverlay<BlackjackHUD>.Instance.DealButton.IsInteractable())
				{
					BaseCanvas<ConfirmationOverlay>.Instance.Open("LEAVING?", "This will forfeit your current bet. Continue?", OnClickBack);
				}
				else if(BaseCanvas<ConfirmationOverlay>.Exist() && BaseCanvas<ConfirmationOverlay>.Instance.gameObject.activeInHierarchy)
				{
					BaseCanvas<ConfirmationOverlay>.Instance.Close();
				}
				else
				{
					OnClickBack();
				}
            }
			else if(BaseBundledOverlay<BaccaratHUD>.Exist() && BaseBundledOverlay<BaccaratHUD>.Instance.gameObject.activeInHierarchy)
			{
                // Baccarat closes its info panel first; otherwise OnClickBack handles the open-bet
                // confirmation itself.
                if(BaseBundledOverlay<BaccaratHUD>.Instance.Controller.InfoPanel.activeInHierarchy)
                {
                    BaseBundledOverlay<BaccaratHUD>.Instance.Controller.CloseInfoPanel();
                }
				else 
				{
					OnClickBack();
				}
            }
			else if(BaseBundledOverlay<RouletteHUD>.Exist() && BaseBundledOverlay<RouletteHUD>.Instance.InfoPanel.activeInHierarchy)
			{
                if(BaseBundledOverlay<RouletteHUD>.Instance.InfoPanel.activeInHierarchy)
                {
                    BaseBundledOverlay<RouletteHUD>.Instance.OnCloseInfo();
                }
            }
			else if(BaseBundledOverlay<CrapsHUD>.Exist() && BaseBundledOverlay<CrapsHUD>.Instance.m_infotable)
			{
                if(BaseBundledOverlay<CrapsHUD>.Instance.m_infotable.activeInHierarchy)
                {
                    BaseBundledOverlay<CrapsHUD>.Instance.m_infoTable.Close();
                }
				else
				{
					OnClickBack();
				}
            }
			else if(BaseBundledOverlay<VideoPokerHUD>.Exist() && BaseBundledOverlay<VideoPokerHUD>.Instance.gameObject.activeInHierarchy)
			{
                // Video poker closes the info table, then the hi-lo panel. After that, a
                // non-interactable back button means a hand is in progress and a forfeit
                // confirmation opens.
                if(BaseBundledOverlay<VideoPokerHUD>.Instance.InfoTable.gameObject.activeInHierarchy)
                {
                    BaseBundledOverlay<VideoPokerHUD>.Instance.InfoTable.Close();
                }
				else if(BaseBundledOverlay<VideoPokerHUD>.Instance.VPHilo.gameObject.activeInHierarchy)
				{
					BaseBundledOverlay<VideoPokerHUD>.Instance.VPHilo.Close();
				}	
				else
				{
					if(!m_backButton.IsInteractable())
                    {
                        BaseCanvas<ConfirmationOverlay>.Instance.Open("LEAVING?", "This will forfeit your current bet. Continue?", OnClickBack);
                    }
					else
					{
						OnClickBack();
					}
				}
            }
			else if(BaseBundledOverlay<DozerController>.Exist() && BaseBundledOverlay<DozerController>.Instance.gameObject.activeInHierarchy)
			{
                // Closing the dozer info table also tells DozerUI to close its info window, so the
                // two stay in step.
                if(BaseBundledOverlay<DozerController>.Instance.m_infoTable.gameObject.activeInHierarchy)
                {
                    BaseBundledOverlay<DozerController>.Instance.m_infoTable.Close();
					DozerUI.instance.CloseInfoWindow();
                }
				else
				{
					OnClickBack();
				}
            }
			else if(BaseBundledOverlay<BingoHUD>.Exist() && BaseBundledOverlay<BingoHUD>.Instance.gameObject.activeInHierarchy)
			{
                if(BaseBundledOverlay<BingoHUD>.Instance.controller.InfoTable.gameObject.activeInHierarchy)
                {
                    BaseBundledOverlay<BingoHUD>.Instance.controller.InfoTable.Close();
                }
				else
				{
					OnClickBack();
				}
            }
			else if(BaseBundledOverlay<KenoHUD>.Exist() && BaseBundledOverlay<KenoHUD>.Instance.gameObject.activeInHierarchy)
			{
				if(BaseBundledOverlay<KenoHUD>.Instance.controller.InfoPanel.activeInHierarchy)
				{
					BaseBundledOverlay<KenoHUD>.Instance.controller.CloseInfoClick();					
				}
				else
				{
					OnClickBack();
				}
			}
            else if (BaseCanvas<RateOverlay>.Exist() && BaseCanvas<RateOverlay>.Instance.gameObject.activeInHierarchy)
            {
                BaseCanvas<RateOverlay>.Instance.Close();
            }
			else if(Profile.GetGameMode() != GameMode.Standby)
			{
                if(m_backButton.interactable)
				{
					OnClickBack();
				}
			}
			else
			{
				BaseCanvas<ConfirmationOverlay>.Instance.Open("EXIT", "Do you want to exit the game?", Application.Quit);
			}
		}
	}

	/// <summary>
	/// Prepares the pools, starts the first banner fetch and hooks the player data events. Each
	/// handler is removed before it is added, so repeated runs of this method on their own never
	/// leave a handler subscribed twice.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

        // Pool sizes: 15 coins and 1 diamond are prepared up front.
        m_coinPool.InitPool(15);
        m_diamondPool.InitPool(1);
        // The result arrives asynchronously in LoadWelcomeScreensCallback, which fills news and
        // starts the image downloads.
        FalconClient.Falcon.Banner.Load(LoadWelcomeScreensCallback);

		MonoManager<PlayerDataManager>.Instance.updateCoins -= UpdateCoinsDelegate;
		MonoManager<PlayerDataManager>.Instance.updateExperience -= UpdateExperienceDelegate;

		MonoManager<PlayerDataManager>.Instance.updateCoins += UpdateCoinsDelegate;
		MonoManager<PlayerDataManager>.Instance.updateExperience += UpdateExperienceDelegate;

		MonoManager<PlayerDataManager>.Instance.UpdateDiamonds -= UpdateDiamonds;
		MonoManager<PlayerDataManager>.Instance.UpdateDiamonds += UpdateDiamonds;

		// Must be set before any booster or promo tick runs, because those subtract it from their
		// countdowns.
		oneSecond = new TimeSpan(0,0,1);
	}

    /// <summary>
    /// Applies themed header, footer and button sprites from GameThemeManager only when
    /// RemoteSettingsManager.GameTheme is neither "none" nor empty; otherwise the sprites set in
    /// the scene stay. The image fields it writes are declared further down the class.
    /// </summary>
    private void Start()
    {
        if (!(RemoteSettingsManager.GameTheme.Equals("none")) && !(RemoteSettingsManager.GameTheme.Equals(string.Empty)))
        {
            m_headerFill.sprite = MonoManager<GameThemeManager>.Instance.headerBG;
            m_footerFill.sprite = MonoManager<GameThemeManager>.Instance.footerBG;
            m_headerDesign.sprite = MonoManager<GameThemeManager>.Instance.headerDesign;
            m_footerDesign.sprite = MonoManager<GameThemeManager>.Instance.footerDesign;
            m_headerDesign.gameObject.SetActive(true);
            m_footerDesign.gameObject.SetActive(true);

            m_claim50k.sprite = MonoManager<GameThemeManager>.Instance.claim50k;
            m_claimTimer.sprite = MonoManager<GameThemeManager>.Instance.claimTimer;
            m_speedUp.sprite = MonoManager<GameThemeManager>.Instance.speedUp;            
        }
    }

    public override void Open()
	{
		base.Open();
	}

	/// <summary>
	/// Starts another banner fetch; its callback appends to news rather than replacing it.
	/// </summary>
	public void OpenNews(){
		FalconClient.Falcon.Banner.Load(LoadWelcomeScreensCallback);
	}

	/// <summary>
	/// Redraws coins and experience from the current player data each time the HUD becomes active,
	/// then subscribes to the three change events; OnDisable removes the same three handlers.
	/// </summary>
	protected void OnEnable()
	{
		//Refresh display
		UpdateExperienceDelegate(false);
		UpdateCoinsDelegate(false);
		// The null check guards only the subscriptions below; the two refresh calls above it
		// already read PlayerDataManager.
		if (MonoManager<PlayerDataManager>.Instance == null)
		{
			return;
		}
		MonoManager<PlayerDataManager>.Instance.updateCoins += UpdateCoinsDelegate;
		MonoManager<PlayerDataManager>.Instance.updateExperience += UpdateExperienceDelegate;
		MonoManager<PlayerDataManager>.Instance.UpdateDiamonds += UpdateDiamonds;
	}

	protected void OnDisable()
	{
		if (MonoManager<PlayerDataManager>.Instance == null)
		{
			return;
		}
		MonoManager<PlayerDataManager>.Instance.updateCoins -= UpdateCoinsDelegate;
		MonoManager<PlayerDataManager>.Instance.updateExperience -= UpdateExperienceDelegate;
		MonoManager<PlayerDataManager>.Instance.UpdateDiamonds -= UpdateDiamonds;
	}

	/// <summary>
	/// Moves one step back from the current GameMode. The switch closes the active game or menu
	/// overlay, opens its parent, plays the loading overlay for the mode being left and sets the
	/// parent mode. The shared tail then refreshes the bars, reports the move, frees unused assets
	/// and may reopen the welcome banners.
	/// </summary>
	public void OnClickBack()
	{
        // A multi-touch press is dropped, so two fingers cannot fire two back steps at once.
        if (Tools.IsMultipleTouch())
        {
            return;
        }

		MonoManager<AudioManager>.Instance.PlaySound("tapbt");
		// Captured before the switch changes the mode; it is passed to LoadingOverlay.Play and to
		// backButtonTracking.
		GameMode _prevMode = Profile.GetGameMode();

		switch(Profile.GetGameMode())
        {
            // The four table game menus share one path that leads back to the table games
            // sub-lobby.
            case GameMode.BlackJackMenu:
            case GameMode.BaccaratMenu:
            case GameMode.RouletteMenu:
			case GameMode.CrapsMenu:
                BaseBundledOverlay<CitiesOverlay>.Instance.Close();
                BaseBundledOverlay<MainMenuOverlay>.Instance.Open();
				BaseCanvas<LoadingOverlay>.Instance.Play(false, _prevMode);
				Profile.SetGameMode(GameMode.TableGamesSubLobby);
				NewMainMenu.instance.TableGames();
                break;

            // Keno, dozer and the bingo main menu lead back to the other games sub-lobby.
            case GameMode.KenoMenu:
            case GameMode.DozerMenu:
			case GameMode.BingoMainMenu:
                BaseBundledOverlay<CitiesOverlay>.Instance.Close();
                BaseBundledOverlay<MainMenuOverlay>.Instance.Open();
				BaseCanvas<LoadingOverlay>.Instance.Play(false, _prevMode);
				Profile.SetGameMode(GameMode.OtherGamesSubLobby);
				NewMainMenu.instance.OtherGames();
                break;
			// From a bingo room menu the player returns to the bingo main menu with the home music
			// restarted.
			case GameMode.BingoMenu:
                MonoManager<AudioManager>.Instance.StopMusic();
                MonoManager<AudioManager>.Instance.PlayMusic("home", true);
				Profile.SetGameMode(GameMode.BingoMainMenu);
				BaseCanvas<LoadingOverlay>.Instance.Play(false, _prevMode);
				BaseBundledOverlay<BingoMenuOverlay>.Instance.Close();
                BaseBundledOverlay<CitiesOverlay>.Instance.Open();
                break;
            case GameMode.VideoPokerMenu:
                BaseBundledOverlay<VideoPokerMenuOverlay>.Instance.Close();
                BaseBundledOverlay<MainMenuOverlay>.Instance.Open();
				BaseCanvas<LoadingOverlay>.Instance.Play(false, _prevMode);
				Profile.SetGameMode(GameMode.OtherGamesSubLobby); 
				NewMainMenu.instance.OtherGames();
                break;
            case GameMode.SlotsMenu:
				BaseCanvas<LoadingOverlay>.Instance.Play(false, _prevMode);
                BaseCanvas<ThemesOverlay>.Instance.Close();
                BaseBundledOverlay<MainMenuOverlay>.Instance.Open();
				NewMainMenu.instance.GoToMainLobby();
                break;
            case GameMode.ClassicSlotMenu:
                BaseCanvas<LoadingOverlay>.Instance.Play(false, _prevMode);
                Debug.LogError("CLOSE CLASSIC SLOTS MENU");
                BaseCanvas<ClassicThemeOverlay>.Instance.Close();
                BaseBundledOverlay<MainMenuOverlay>.Instance.Open();
                NewMainMenu.instance.GoToMainLobby();
                break;
            // Leaving the tournament lobby clears the tournament flag with SetOnTournament(0),
            // which the Slots case and the banner check at the end both read.
            case GameMode.TournamentLobby:
                BaseCanvas<LoadingOverlay>.Instance.Play(false, _prevMode);
				if (BaseCanvas<ThemesOverlay>.Exist() == true)
				{
					BaseCanvas<ThemesOverlay>.Instance.Close();
				}
				BaseCanvas<TournamentLobby>.Instance.Close();
                BaseBundledOverlay<MainMenuOverlay>.Instance.Open();
				NewMainMenu.instance.GoToMainLobby();
				Profile.SetOnTournament(0);
				break;
            case GameMode.Baccarat:
                // Baccarat is left at once while betting is still open or no bet was placed.
                // Otherwise a confirmation already on screen is answered Yes, and if none is open
                // one is raised with the HUD's Exit and CloseExit as the two actions.
                if (BaseBundledOverlay<BaccaratHUD>.Instance.Controller.canBet || !BaseBundledOverlay<BaccaratHUD>.Instance.Controller.didPlayerBet)
                {
                    HideFooter(false);

                    MonoManager<AudioManager>.Instance.StopMusic();
                    MonoManager<AudioManager>.Instance.PlayMusic("home", true);

                    // Reports the session to analytics, with the current coins and the change from
                    // the "startBalance" PlayerPrefs value; with 12,000 coins now and 10,000 at
                    // the start, the change sent is 2,000.
                    MonoManager<DeltaDNAManager>.Instance.TableEnded(
                        Profile.GetGameMode().ToString(),
                        Profile.GetLocation().ToString(),
                        (int)MonoManager<PlayerDataManager>.Instance.Coins,
                        (int)MonoManager<PlayerDataManager>.Instance.Coins - PlayerPrefs.GetInt("startBalance"),
                        0);

                    BaseCanvas<LoadingOverlay>.Instance.Play(false, _prevMode);
                    Profile.SetGameMode(GameMode.BaccaratMenu);
                    BaseBundledOverlay<CitiesOverlay>.Instance.Open();
                    BaseBundledOverlay<BaccaratHUD>.Instance.Close();
                }
				else if(BaseCanvas<ConfirmationOverlay>.Exist() && BaseCanvas<ConfirmationOverlay>.Instance.gameObject.activeInHierarchy)
				{
                    BaseCanvas<ConfirmationOverlay>.Instance.OnClickYes();
				}
                else
                {
					BaseCanvas<ConfirmationOverlay>.Instance.Open("EXIT", "Leaving the room will forfeit your current bet, continue?", BaseBundledOverlay<BaccaratHUD>.Instance.Exit, BaseBundledOverlay<BaccaratHUD>.Instance.CloseExit);  
                }
                break;
            case GameMode.BlackJack:
                HideFooter(false);

                MonoManager<AudioManager>.Instance.StopMusic();
                MonoManager<AudioManager>.Instance.PlayMusic("home", true);

                MonoManager<DeltaDNAManager>.Instance.TableEnded(
                    Profile.GetGameMode().ToString(),
                    Profile.GetLocation().ToString(),
                    (int)MonoManager<PlayerDataManager>.Instance.Coins,
                    (int)MonoManager<PlayerDataManager>.Instance.Coins - PlayerPrefs.GetInt("startBalance"),
                    0);

                Profile.SetGameMode(GameMode.BlackJackMenu);
                BaseBundledOverlay<CitiesOverlay>.Instance.Open();
				BaseCanvas<LoadingOverlay>.Instance.Play(false, _prevMode);
				BaseBundledOverlay<BlackjackHUD>.Instance.Close();
                break;
            case GameMode.Roulette:
                HideFooter(false);

                MonoManager<AudioManager>.Instance.StopMusic();
                MonoManager<AudioManager>.Instance.PlayMusic("home", true);

                MonoManager<DeltaDNAManager>.Instance.TableEnded(
                    Profile.GetGameMode().ToString(),
                    Profile.GetLocation().ToString(),
                    (int)MonoManager<PlayerDataManager>.Instance.Coins,
                    (int)MonoManager<PlayerDataManager>.Instance.Coins - PlayerPrefs.GetInt("startBalance"),
                    0);

                Profile.SetGameMode(GameMode.RouletteMenu);
                BaseBundledOverlay<CitiesOverlay>.Instance.Open();
				BaseCanvas<LoadingOverlay>.Instance.Play(false, _prevMode);
				BaseBundledOverlay<RouletteGameController>.Instance.Close();
                BaseBundledOverlay<RouletteHUD>.Instance.Close();
                break;
            case GameMode.VideoPoker:
                HideFooter(false);

                MonoManager<AudioManager>.Instance.StopMusic();
                MonoManager<AudioManager>.Instance.PlayMusic("home", true);

                MonoManager<DeltaDNAManager>.Instance.TableEnded(
                    Profile.GetGameMode().ToString(),
                    Profile.GetLocation().ToString(),
                    (int)MonoManager<PlayerDataManager>.Instance.Coins,
                    (int)MonoManager<PlayerDataManager>.Instance.Coins - PlayerPrefs.GetInt("startBalance"),
                    0);

				BaseCanvas<LoadingOverlay>.Instance.Play(false, _prevMode);
				Profile.SetGameMode(GameMode.VideoPokerMenu);
                BaseBundledOverlay<VideoPokerMenuOverlay>.Instance.Open();
                BaseBundledOverlay<VideoPokerHUD>.Instance.Close();
                break;
            // Leaving a slot machine also clears the minigame objects and reports the spin count
            // and the diamond change, taken from the "SlotsSpinCount" and "diamondStartBalance"
            // PlayerPrefs values, before returning to the slots menu.
            case GameMode.Slots:
                HideFooter(false);

                MonoManager<AudioManager>.Instance.StopMusic();
                MonoManager<AudioManager>.Instance.PlayMusic("home", true);

                MonoManager<MinigameSpriteStorage>.Instance.m_minigameGameObjects.Clear();

                MonoManager<DeltaDNAManager>.Instance.TableEnded(
                    Profile.GetGameMode().ToString(),
                    Profile.GetLocation().ToString(),
                    (int)MonoManager<PlayerDataManager>.Instance.Coins,
                    (int)MonoManager<PlayerDataManager>.Instance.Coins - PlayerPrefs.GetInt("startBalance"),
                    PlayerPrefs.GetInt("SlotsSpinCount"));

                MonoManager<DeltaDNAManager>.Instance.DiamondTracker(
                    MonoManager<PlayerDataManager>.Instance.Diamonds,
                    MonoManager<PlayerDataManager>.Instance.Diamonds - PlayerPrefs.GetInt("diamondStartBalance"));

				BaseCanvas<LoadingOverlay>.Instance.Play(false, _prevMode);
				Profile.SetGameMode(GameMode.SlotsMenu);
				BaseCanvas<ThemesOverlay>.Instance.Open();
                MonoManager<SlotsGameController>.Instance.Close();
                BaseCanvas<SlotsHUD>.Instance.Close();
				// During a tournament the method calls itself through the HUD singleton until the
				// mode reads Standby, then opens the tournament screen; otherwise the slots drawer
				// is opened again.
				if(Profile.GetOnTournament() == 1)
				{
					while(Profile.GetGameMode() != GameMode.Standby)
					{
						BaseCanvas<TopBarHUD>.Instance.OnClickBack();
					}
					BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickTournament();
				}
				else
				{
					OnClickOpenSlots();
				}
                break;
            // Classic slots go back to their own theme menu and send no analytics event.
            case GameMode.ClassicSlot:
                HideFooter(false);

                MonoManager<AudioManager>.Instance.StopMusic();
                MonoManager<AudioManager>.Instance.PlayMusic("home", true);
                BaseCanvas<LoadingOverlay>.Instance.Play(false, _prevMode);
                Profile.SetGameMode(GameMode.ClassicSlotMenu);
                Debug.LogError("TOPBARHUD OPEN");
                BaseCanvas<ClassicThemeOverlay>.Instance.Open();
                MonoManager<ClassicSlotsGameController>.Instance.Close();
                BaseCanvas<ClassicSlotsHUD>.Instance.Close();
                break;
            case GameMode.Dozer:
				HideFooter(false);

                MonoManager<AudioManager>.Instance.StopMusic();
                MonoManager<AudioManager>.Instance.PlayMusic("home", true);

                MonoManager<DeltaDNAManager>.Instance.TableEnded(
                    Profile.GetGameMode().ToString(),
                    Profile.GetLocation().ToString(),
                    (int)MonoManager<PlayerDataManager>.Instance.Coins,
                    (int)MonoManager<PlayerDataManager>.Instance.Coins - PlayerPrefs.GetInt("startBalance"),
                    0);

				Profile.SetGameMode(GameMode.DozerMenu);
                BaseBundledOverlay<DozerController>.Instance.Close();
                BaseBundledOverlay<CitiesOverlay>.Instance.Open();
				BaseCanvas<LoadingOverlay>.Instance.Play(false, _prevMode);
				break;
			// For craps only the HUD is closed here; the mode is not changed in this case.
			case GameMode.Craps:
				BaseBundledOverlay<CrapsHUD>.Instance.Close();
				break;
            // In bingo, back answers an open confirmation with Yes and otherwise closes the HUD.
            case GameMode.Bingo:
				if(BaseCanvas<ConfirmationOverlay>.Instance.gameObject.activeInHierarchy)
				{
                    BaseCanvas<ConfirmationOverlay>.Instance.OnClickYes();
				}
				else
				{
                	BaseBundledOverlay<BingoHUD>.Instance.Close();
				}
                break;
            case GameMode.Keno:
                // The Keno session report is sent on each back press, before the exit prompt is
                // opened or answered.
                MonoManager<DeltaDNAManager>.Instance.TableEnded(
                    Profile.GetGameMode().ToString(),
                    Profile.GetLocation().ToString(),
                    (int)MonoManager<PlayerDataManager>.Instance.Coins,
                    (int)MonoManager<PlayerDataManager>.Instance.Coins - PlayerPrefs.GetInt("startBalance"),
                    0);

				if(BaseCanvas<ConfirmationOverlay>.Instance.gameObject.activeInHierarchy)
				{
                    BaseCanvas<ConfirmationOverlay>.Instance.OnClickYes();
				}
				else
				{
                	BaseBundledOverlay<KenoHUD>.Instance.controller.OpenExit();
				}
                break;
            //Mansion Related
			case GameMode.MansionLawn:
                BaseBundledOverlay<MansionOverlay>.Instance.Close();
                BaseBundledOverlay<MainMenuOverlay>.Instance.Open();
				break;
			case GameMode.MansionRoom:
                BaseBundledOverlay<MansionOverlay>.Instance.Open();
				Profile.SetGameMode(GameMode.MansionLawn);
				break;
			case GameMode.MansionUpgrade:
                BaseBundledOverlay<MansionOverlay>.Instance.CloseUpgrade();
				break;
			//Sub-Lobby
			case GameMode.TableGamesSubLobby:
			case GameMode.OtherGamesSubLobby:
				NewMainMenu.instance.GoToMainLobby();
				Profile.SetGameMode(GameMode.Standby);
				UpdateMode();
				break;
			case GameMode.DesignHome:
				// OnTapBackButton may only step back inside Design Home. The saved m_prevMode is
				// restored only once the overlay is gone or inactive, so inner steps keep the
				// DesignHome mode.
				BaseBundledOverlay<DesignHomeOverlay>.Instance.OnTapBackButton();

				if(!BaseBundledOverlay<DesignHomeOverlay>.Exist() || !BaseBundledOverlay<DesignHomeOverlay>.Instance.gameObject.activeInHierarchy)
				{
					Profile.SetGameMode(m_prevMode);
				}

				UpdateMode();
				break;
			case GameMode.Favorites:
				BaseCanvas<FavoriteOverlay>.Instance.Close();
                BaseBundledOverlay<MainMenuOverlay>.Instance.Open();
				NewMainMenu.instance.GoToMainLobby();
				UpdateMode();
				break;
		}
        // Runs after every case, including the cases that have already called UpdateMode, so the
        // bar layout always matches the final mode.
        UpdateMode();
        // _prevMode goes into the parameter named newGameMode, so the event's "Going" value is the
        // mode being left and "From" is the mode now current.
        backButtonTracking(_prevMode, Profile.GetGameMode());
		// Asset unloading and a full garbage collection run on every back press, after the
		// overlays have been swapped.
		Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Debug.LogError("playerpref = " + Profile.GetOnTournament());

        // The welcome banners reopen only when the tutorial has not opened, the player is level 2
        // or higher, the back button is hidden (UpdateMode hides it in Standby) and no tournament
        // is flagged.
        if (MonoManager<PlayerDataManager>.Instance.TutorialOpened == false && MonoManager<PlayerDataManager>.Instance.Level >= 2 && m_backButton.IsActive() == false && Profile.GetOnTournament() == 0)
        {
            BaseCanvas<WelcomeOverlay>.Instance.OpenBannersAgain();
        }
	}

    /// <summary>
    /// Restores m_prevMode and re-enters that menu through the matching MainMenuOverlay click
    /// handler; a bingo room menu is opened directly, and the main menu is closed behind it.
    /// </summary>
    void FavoriteBackButton()
    {
        BaseBundledOverlay<MainMenuOverlay>.Instance.Open();
        Profile.SetGameMode(m_prevMode);
        Debug.LogError("===CURRENT MODE:" + m_prevMode);
        switch (m_prevMode)
        {
            case GameMode.BaccaratMenu:
                BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickBaccarat();
                break;

            case GameMode.BingoMainMenu:
                BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickBingo();
                break;

            case GameMode.BingoMenu:
                BaseBundledOverlay<BingoMenuOverlay>.Instance.Open();
                BaseBundledOverlay<MainMenuOverlay>.Instance.Close();
                break;

            case GameMode.BlackJackMenu:
                BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickBlackJack();
                break;

            case GameMode.CrapsMenu:
                BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickCraps();
                break;

            case GameMode.DozerMenu:
                BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickDozer();
                break;

            case GameMode.KenoMenu:
                BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickKeno();
                break;

            case GameMode.RouletteMenu:
                BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickRoulette();
                break;

            case GameMode.SlotsMenu:
                BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickSlots();
                break;

            case GameMode.VideoPokerMenu:
                BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickVideoPoker();
                break;
        }
    }

    /// <summary>
    /// Turns both modes into labels for an AppsFlyer event, and any mode not listed stays
    /// "default". Menus and games share some labels, for example "Baccarat" for both, while
    /// "BlackJack" and "Blackjack" differ in case. A (Slots, SlotsMenu) call sends "Location:
    /// Slots" with Going "Slots" and From "SlotsMenu".
    /// </summary>
    public void backButtonTracking(GameMode newGameMode, GameMode oldGameMode)
    {
        string checkMode = "default";
        string oldMode = "default";
        
        switch (newGameMode)
        {
            case GameMode.Bingo:
                checkMode = "Bingo";
                break;
            case GameMode.BaccaratMenu:
                checkMode = "Baccarat";
                break;
            case GameMode.BlackJackMenu:
                checkMode = "BlackJack";
                break;
            case GameMode.RouletteMenu:
                checkMode = "Roulette";
                break;

            case GameMode.BingoMenu:
                checkMode = "BingoMenu";
                break;
            case GameMode.VideoPokerMenu:
                checkMode = "VideoPokerMenu";
                break;
            case GameMode.SlotsMenu:
                checkMode = "SlotsMenu";
                break;

            case GameMode.ClassicSlotMenu:
                checkMode = "ClassicSlotsMenu";
                break;
            case GameMode.Baccarat:
                checkMode = "Baccarat";
                break;
            case GameMode.BlackJack:
                checkMode = "Blackjack";
                break;
            case GameMode.Roulette:
                checkMode = "Roulette";
                break;
            case GameMode.VideoPoker:
                checkMode = "VideoPoker";
                break;
            case GameMode.Slots:
                checkMode = "Slots";
                break;
            case GameMode.ClassicSlot:
                checkMode = "ClassicSlot";
                break;
        }

        switch (oldGameMode)
        {
            case GameMode.Bingo:
                oldMode = "Bingo";
                break;
            case GameMode.BaccaratMenu:
                oldMode = "Baccarat";
                break;
            case GameMode.BlackJackMenu:
                oldMode = "BlackJack";
                break;
            case GameMode.RouletteMenu:
                oldMode = "Roulette";
                break;

            case GameMode.BingoMenu:
                oldMode = "BingoMenu";
                break;
            case GameMode.VideoPokerMenu:
                oldMode = "VideoPokerMenu";
                break;
            case GameMode.SlotsMenu:
                oldMode = "SlotsMenu";
                break;
            case GameMode.ClassicSlotMenu:
                oldMode = "ClassicSlotsMenu";
                break;
            case GameMode.Baccarat:
                oldMode = "Baccarat";
                break;
            case GameMode.BlackJack:
                oldMode = "Blackjack";
                break;
            case GameMode.Roulette:
                oldMode = "Roulette";
                break;
            case GameMode.VideoPoker:
                oldMode = "VideoPoker";
                break;
            case GameMode.Slots:
                oldMode = "Slots";
                break;
            case GameMode.ClassicSlot:
                oldMode = "ClassicSlot";
                break;
        }

        Dictionary<string, string> eventValue = new Dictionary<string, string>();
        eventValue.Add("Going", checkMode);
        eventValue.Add("From", oldMode);

        AppsFlyer.trackRichEvent("Location: " + checkMode, eventValue);
    }

	public void OnClickFavorites()
	{
		if(BaseCanvas<FavoriteOverlay>.Exist() != null)
			return;

		MonoManager<AudioManager>.Instance.PlaySound("tapbt");

		// Records the mode the player came from before anything else changes, so a later back from
		// Design Home can return there.
		SaveGameMode();

		// Outside Standby, the main lobby is opened first when the main menu is hidden, so the
		// favorites view opens on top of it.
		if(Profile.GetGameMode() != GameMode.Standby && !BaseBundledOverlay<MainMenuOverlay>.Instance.gameObject.activeSelf)
		{
			BaseBundledOverlay<MainMenuOverlay>.Instance.Open();
			NewMainMenu.instance.GoToMainLobby();
		}
		BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickFavorites();
        m_themedrawer.OnClickOpenFavorites();

		// Each menu overlay that can sit under favorites is closed, so only the favorites drawer
		// stays visible.
		if(BaseBundledOverlay<CitiesOverlay>.Exist() != null)
		{
			BaseBundledOverlay<CitiesOverlay>.Instance.Close();
		}

		if(BaseBundledOverlay<VideoPokerMenuOverlay>.Exist() != null)
		{
			BaseBundledOverlay<VideoPokerMenuOverlay>.Instance.Close();
		}

		if(BaseBundledOverlay<BingoMenuOverlay>.Exist() != null)
		{
			BaseBundledOverlay<BingoMenuOverlay>.Instance.Close();
		}

		if(BaseCanvas<ThemesOverlay>.Exist() != null)
		{
			BaseCanvas<ThemesOverlay>.Instance.Close();
		}

        if (BaseCanvas<ClassicThemeOverlay>.Exist() != null)
        {
            BaseCanvas<ClassicThemeOverlay>.Instance.Close();
        }

		if(BaseCanvas<ThemesOverlay>.Exist() != null)
		{
			BaseCanvas<ThemesOverlay>.Instance.Close();
		}

		if(BaseCanvas<TournamentLobby>.Exist() != null)
		{
			BaseCanvas<TournamentLobby>.Instance.Close();
		}

		SetActiveDrawer(true);
	}

	/// <summary>
	/// Creates the shop under this HUD's parent on first use, opens it, and reports the visit to
	/// both AppsFlyer and DeltaDNAManager.
	/// </summary>
	public void OnClickBuy()
	{
        if (Tools.IsMultipleTouch())
        {
            return;
        }

		MonoManager<AudioManager>.Instance.PlaySound("tapbt");

		if(BaseBundledOverlay<ShopOverlay>.Instance == null)
		{
			BaseBundledOverlay<ShopOverlay>.Create(this.transform.parent);
		}
        BaseBundledOverlay<ShopOverlay>.Instance.Open();

		Dictionary<string, string> eventValue = new Dictionary<string, string>();
		eventValue.Add("Going", "IAP Store");
		
		AppsFlyer.trackRichEvent("Location: IAP Store", eventValue);

		MonoManager<DeltaDNAManager>.Instance.RecordStoreClicks(MonoManager<PlayerDataManager>.Instance.GetUserId);
	}

	public void OnClickSettings()
	{
        if (Tools.IsMultipleTouch())
        {
            return;
        }
        	
		MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        BaseBundledOverlay<SideMenuOverlay>.Instance.OpenPanel();
		Dictionary<string, string> eventValue = new Dictionary<string, string>();
		eventValue.Add("Going", "Settings");
		AppsFlyer.trackRichEvent("Location: Settings Menu", eventValue);
	}

	public void OnClickFriends()
	{
		// Guests get the guest overlay and nothing else; a logged-in player only generates the
		// tracking event here.
		if(!FB.IsLoggedIn)
		{
			BaseBundledOverlay<GuestOverlay>.Instance.Open();
			return;
		}

		if(FB.IsLoggedIn)
		{
			Dictionary<string, string> eventValue = new Dictionary<string, string>();
			eventValue.Add("Going", "Friend Center");
			AppsFlyer.trackRichEvent("Location: Friend Center", eventValue);
		}
	}

	public void OnClickGifts()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt");

		// Guests are sent to the guest overlay. For a logged-in player, opening the inbox clears
		// the "notifTrue" flag and hides the badge until CheckNewsCallback or CheckGiftCallback
		// sets it again.
		if(!FB.IsLoggedIn)
		{
			BaseBundledOverlay<GuestOverlay>.Instance.Open();
			return;
		}
		
		BaseBundledOverlay<InboxOverlay>.Instance.Open();
		PlayerPrefs.SetInt("notifTrue", 0);
		socialNotif.SetActive(false);
		if(FB.IsLoggedIn)
		{
			Dictionary<string, string> eventValue = new Dictionary<string, string>();
			eventValue.Add("Going", "Gift Center");
			AppsFlyer.trackRichEvent("Location: Friend Center", eventValue);
		}
	}

	public void OnClickDailyChallenges()
	{
		BaseBundledOverlay<QuestOverlay>.Instance.Open();
	}

	public void OnClickLeaderboard()
	{
		BaseCanvas<LeaderboardsOverlay>.Instance.Open();
		Dictionary<string, string> eventValue = new Dictionary<string, string>();
		eventValue.Add("Going", "Leaderboards");
		AppsFlyer.trackRichEvent("Location: Leaderboards Center", eventValue);
	}

	public void OnClickProfile()
	{
		Dictionary<string, string> eventValue = new Dictionary<string, string>();
		eventValue.Add("Going", "Leaderboards");
		AppsFlyer.trackRichEvent("Location: Leaderboards Center", eventValue);
	}

	public void OnClickQuest()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt");
		BaseBundledOverlay<QuestOverlay>.Instance.Open();
	}

	public void OnClickGiftCase()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt");
		BaseBundledOverlay<ShopOverlay>.Instance.OpenBriefCase();
	}

	public void OnClickCollections()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt");
		BaseBundledOverlay<CollectionOverlay>.Instance.Open();
	}

    public void OnClickBoosters()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt");
		BaseBundledOverlay<ShopOverlay>.Instance.OpenBooster();
	}

	public void OnClickBackMenu()
	{
		MonoManager<AudioManager>.Instance.PlaySound("tapbt");
		m_backMenu.OpenMenu();

	}

	public void OnClickMysteryGift()
	{
		// With a gift pending, the unlock popup opens. Otherwise the next multiple of five
		// strictly above the current level is shown: level 7 gives 10, and level 10 gives 15.
		if(MonoManager<PlayerDataManager>.Instance.MysteryGifts.Count > 0)
		{
			BaseBundledOverlay<MysteryGiftUnlockPopupOverlay>.Instance.Open(false);
		}
		else
		{
            int _level = MonoManager<PlayerDataManager>.Instance.Level + 1;
            while (_level % 5 != 0)
            {
                _level += 1;
            }
            BaseCanvas<PromptOverlay>.Instance.UpdateMessageParams(_level.ToString(),string.Empty);
            BaseCanvas<PromptOverlay>.Instance.Open("PLAY MORE","Reach level {[PARAM]} to unlock the next Mystery Box");
		}
	}

	public void OnClickDesignHome()
	{
		// Design Home needs level 5, and tapping it again while already in DesignHome does nothing
		// beyond the log line.
		if(MonoManager<PlayerDataManager>.Instance.Level >= 5)
		{
			if(Profile.GetGameMode() != GameMode.DesignHome)
			{
				MonoManager<AudioManager>.Instance.PlaySound("tapbt");

				BaseBundledOverlay<DesignHomeOverlay>.Instance.Open();
				SetActiveDrawer(false);
			}
		}
		else
		{
            BaseCanvas<PromptOverlay>.Instance.Open("LEVEL REQUIREMENT", "You have to be level 5 to unlock this feature.");
		}
		Debug.LogError("OPEN DESIGN HOME");
	}

    public void OnClickVIP()
    {
        BaseBundledOverlay<ShopOverlay>.Instance.OpenVIP();
    }

	/// <summary>
	/// Both delegates ignore the animate flag; UpdateCoins decides on its own whether to animate.
	/// </summary>
	void UpdateCoinsDelegate(bool p_bAnimate)
	{
		UpdateCoins();
	}

	void UpdateExperienceDelegate(bool p_bAnimate)
	{
		UpdateExperience();
	}


	public void UpdateDiamonds()
	{
		// The "N0" format adds group separators and no decimals, for example 1234567 becomes
		// "1,234,567" under an English culture.
		m_diamondsText.text = MonoManager<PlayerDataManager>.Instance.Diamonds.ToString("N0");
	}

	/// <summary>
	/// Sprites for these images are replaced in Start when a remote game theme is set.
	/// </summary>
	[SerializeField] private Image m_headerFill;
	[SerializeField] private Image m_footerFill;
	[SerializeField] private Image m_headerDesign;
	[SerializeField] private Image m_footerDesign;

	[SerializeField] private Image m_claim50k;
	[SerializeField] private Image m_claimTimer;
	[SerializeField] private Image m_speedUp;

	/// <summary>
	/// The first call, while prevAmount is still zero, writes the balance directly. Later changes
	/// tween from 0 to the difference after a one-second delay, and each step shows prevAmount plus
	/// the tweened value. With prevAmount 10,000 and a balance of 12,500, the text counts up from
	/// 10,000 to 12,500 over one second.
	/// </summary>
	public void UpdateCoins()
	{

        DUtil.Log("UpdateCoins" + MonoManager<PlayerDataManager>.Instance.Coins);
		ulong _current = MonoManager<PlayerDataManager>.Instance.Coins;
		if(prevAmount == 0)
		{
			prevAmount = MonoManager<PlayerDataManager>.Instance.Coins;
			m_coinsText.text = _current.ToString("N0");
		}
		else
		{
			if(prevAmount != _current)
			{
				int _additional = (int)(_current - prevAmount);

				// Stopping a running tween before its oncomplete leaves prevAmount at the older
				// value, so the new difference covers both changes.
				iTween.Stop(this.gameObject);
				// iTween calls the handlers by name through SendMessage, so renaming
				// OnUpdateCoinsText or FinishCoinText breaks the count-up.
				iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", _additional,
				                                            "time", 1f,
				                                            "onupdate", "OnUpdateCoinsText",
				                                            "oncomplete", "FinishCoinText",
				                                            "delay", 1f,
				                                            "easetype", iTween.EaseType.easeOutQuad
				));
			}
		}
	}

	/// <summary>
	/// Syncs prevAmount with the real balance so the next change animates from the right base.
	/// </summary>
	public void FinishCoinText()
	{
		prevAmount = MonoManager<PlayerDataManager>.Instance.Coins;
		m_coinsText.text = MonoManager<PlayerDataManager>.Instance.Coins.ToString("N0");
	}

	public void OnUpdateCoinsText(int value)
	{
		m_coinsText.text = (prevAmount + (ulong)value).ToString("N0");
	}

	/// <summary>
	/// Shows the experience effects, starts the bar coroutine and sets the level number; each call
	/// starts another MoveToAnim that runs alongside any already running.
	/// </summary>
	public void UpdateExperience()
	{
		int _level = MonoManager<PlayerDataManager>.Instance.Level;
		float _exp = MonoManager<PlayerDataManager>.Instance.Percentage;

		for(int i = 0; i < m_expObjects.Length; i ++)
		{
			m_expObjects[i].gameObject.SetActive(true);
		}

		for(int i = 0; i < m_expParticles.Length; i ++)
		{
			m_expParticles[i].Play();
		}
		Debug.LogError("EXPERIENCE ANIMATION ON");
		Debug.LogError("experience = " + _exp);
		Debug.LogError("e " + new Vector2(Mathf.Lerp(m_minExpSize, m_maxExpSize, _exp), m_experienceBar.sizeDelta.y));
		StartCoroutine(MoveToAnim(m_experienceBar));

		m_levelText.text = string.Empty + _level.ToString();
	}

	/// <summary>
	/// Runs for about one second of frames. Each frame moves the bar toward the target by
	/// currentTime/2, which grows from 0 to 0.5, and the target width is read again from Percentage
	/// on every frame, so a change mid-run is followed. At currentTime 0.5 the bar closes 25
	/// percent of the remaining gap; after the loop it snaps to the target and the effects are
	/// switched off.
	/// </summary>
	IEnumerator MoveToAnim(RectTransform p_object)
	{
		float currentTime = 0;
		while(currentTime <= 1)
		{
			currentTime += Time.deltaTime;

			float progress = currentTime/2f;
			p_object.sizeDelta = Vector2.Lerp(p_object.sizeDelta, new Vector2(Mathf.Lerp(m_minExpSize, m_maxExpSize, MonoManager<PlayerDataManager>.Instance.Percentage), m_experienceBar.sizeDelta.y), progress);

			yield return null;
		}
		p_object.sizeDelta = Vector2.Lerp(p_object.sizeDelta, new Vector2(Mathf.Lerp(m_minExpSize, m_maxExpSize, MonoManager<PlayerDataManager>.Instance.Percentage), m_experienceBar.sizeDelta.y), 1);

		for(int i = 0; i < m_expObjects.Length; i ++)
		{
			m_expObjects[i].gameObject.SetActive(false);
		}
		
		for(int i = 0; i < m_expParticles.Length; i ++)
		{
			m_expParticles[i].Stop();
		}
	}

	/// <summary>
	/// Reports the mode to analytics, updates the social icon and sets the layout for the current
	/// mode. The Standby and menu modes show the background and the bars, while the game modes
	/// close the background and hide the header and footer; a mode not listed leaves the layout as
	/// it was.
	/// </summary>
	public void UpdateMode()
	{
		MonoManager<DeltaDNAManager>.Instance.PlayerTracking(Profile.GetGameMode().ToString());
        UpdateSocialImage();
		GetName();

		switch(Profile.GetGameMode())
		{
			case GameMode.Standby:
				BaseCanvas<BGOverlay>.Instance.Open();
				m_backButton.gameObject.SetActive(false);
				HideFooter(false);

				if(FB.IsLoggedIn)
				{
					CheckSocialNotif();
				}
				break;
			case GameMode.SlotsMenu:
            case GameMode.ClassicSlotMenu:
            case GameMode.BlackJackMenu:
			case GameMode.BaccaratMenu:
			case GameMode.RouletteMenu:
			case GameMode.VideoPokerMenu:
			case GameMode.BingoMenu:
			case GameMode.CrapsMenu:
			case GameMode.KenoMenu:
			case GameMode.DozerMenu:
			case GameMode.BingoMainMenu:
			case GameMode.TableGamesSubLobby:
			case GameMode.OtherGamesSubLobby:
			case GameMode.Favorites:
			case GameMode.TournamentLobby:
				// The menu modes also make the top bar buttons interactable again and show the
				// back button.
				BaseCanvas<BGOverlay>.Instance.Open();
				EnableButtons(true);
				m_backButton.gameObject.SetActive(true);

				HideFooter(false);

				if(FB.IsLoggedIn)
				{
					CheckSocialNotif();
				}
				break;
			case GameMode.VideoPoker:
			case GameMode.Roulette:
			case GameMode.BlackJack:
			case GameMode.Baccarat:
			case GameMode.Bingo:
			case GameMode.Keno:
			case GameMode.Craps:

			case GameMode.MansionLawn:
			case GameMode.MansionRoom:
			case GameMode.MansionUpgrade:
			case GameMode.DesignHome:
				// HideFooter(true) hides both the header and the footer and keeps the in-game bar
				// visible.
				BaseCanvas<BGOverlay>.Instance.Close();
				m_backButton.gameObject.SetActive(true);
				HideFooter(true);
				break;
			case GameMode.Slots:
				m_backButton.gameObject.SetActive(true);
				BaseCanvas<BGOverlay>.Instance.Close();
				HideFooter(true);
				break;
			case GameMode.ClassicSlot:
				m_backButton.gameObject.SetActive(true);
				BaseCanvas<BGOverlay>.Instance.Close();
				HideFooter(true);
				break;
			case GameMode.Dozer:
				m_backButton.gameObject.SetActive(true);
				BaseCanvas<BGOverlay>.Instance.Close();
				HideFooter(true);
				break;
		}
		// The slots drawer is shown in the slots menu, in favorites and in the classic slot menu,
		// and the classic menu also switches the background to blue.
		if(Profile.GetGameMode() == GameMode.SlotsMenu || Profile.GetGameMode() == GameMode.Favorites)
        {
            SetActiveDrawer(true);
        }
        else if(Profile.GetGameMode() == GameMode.ClassicSlotMenu)
        {
            SetActiveDrawer(true);
            BaseCanvas<BGOverlay>.Instance.ChangeToBlue();
        }
	}

	public void EnableButtons(bool enable)
	{
		for(int i = 0; i < m_buttonsToDisable.Length; i++)
		{
			m_buttonsToDisable[i].interactable = enable;
		}
		m_settingsButton.interactable = enable;
	}

	public void UpdateFreeSpin()
	{
        m_freeSpinButton.UpdateFreeSpin();
        m_freeCoinsButton.UpdateFreeCoins();
	}

	/// <summary>
	/// Plays the claim sound once and flies p_amount coins to the coin icon; the optional callback
	/// runs after the flights.
	/// </summary>
	public void SpawnCoins(Vector2 p_startingPos, int p_amount, System.Action callback = null, float duration = 2)
    {
        MonoManager<AudioManager>.Instance.PlaySound("claim_coins",false , 0);

		StartCoroutine(AnimateCoins(p_startingPos, p_amount, callback, duration));
        Debug.LogError("SpawnCoins");
    }


	/// <summary>
	/// Releases one coin every 0.1 seconds, then waits for the duration before calling back and
	/// emptying the pool. With 10 coins and the default duration of 2, the callback runs about 3
	/// seconds after the start.
	/// </summary>
	IEnumerator AnimateCoins(Vector2 p_startingPos, int p_amount, System.Action callback = null, float duration = 2)
	{
		Vector2 target = m_coinIcon.position;

        for (int i = 0; i < p_amount; i++)
        {
            m_coinPool.ReleaseCoin(p_startingPos, target);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(duration);
		if(callback != null)
		{
            callback.Invoke();
		}
        m_coinPool.EmptyPool();
	}

    /// <summary>
    /// Works like SpawnCoins but with the diamond pool and icon, and plays no sound.
    /// </summary>
    public void SpawnDiamond(Vector2 p_startingPos, int p_amount, System.Action callback = null, float duration = 2)
    {
		StartCoroutine(AnimateDiamond(p_startingPos, p_amount, callback, duration));
    }

    IEnumerator AnimateDiamond(Vector2 p_startingPos, int p_amount, System.Action callback = null, float duration = 2)
    {
        Vector2 target = m_diamondIcon.position;
		
        for (int i = 0; i < p_amount; i++)
        {
            m_diamondPool.ReleaseDiamond(p_startingPos, target);
            yield return new WaitForSeconds(0.1f);
        }

		yield return new WaitForSeconds(duration);
		if(callback != null)
		{
            callback.Invoke();
		}
		m_diamondPool.EmptyPool();
	}

	public void UpdateAvatar(string url, bool isLoggedIn)
	{
        Debug.LogError("UpdateAvatar");
		StartCoroutine(LoadImageCoroutine(url));
	}

	/// <summary>
	/// On a download without error, the texture becomes the avatar sprite with its pivot at the
	/// bottom-left. An empty url loads the bundled "Sprites/cute01" sprite instead, and this runs
	/// after the download attempt, so it wins.
	/// </summary>
	IEnumerator LoadImageCoroutine(string url)
	{
		WWW www = new WWW(url);
		yield return www;

		if(www.error == null)
		{
			Sprite sprite;
			sprite = Sprite.Create(www.texture, new Rect(0,0,www.texture.width,www.texture.height),Vector2.zero);
			m_avatarImage.sprite = sprite;
		}

		if(url == string.Empty)
			m_avatarImage.sprite = Resources.Load<Sprite>("Sprites/cute01");

		yield return null;
	}

	void HideAvatar()
	{
		UpdateMode();
	}

	/// <summary>
	/// Toggles the footer and header only when their state differs from what is asked; true hides
	/// both and false shows both. The in-game bar is switched on in either case.
	/// </summary>
	public void HideFooter(bool p_hide)
	{
		if(m_footerBar.gameObject.activeInHierarchy == p_hide)
		{
			m_footerBar.gameObject.SetActive(!p_hide);
		}

		if(m_headerBar.gameObject.activeInHierarchy == p_hide)
		{
			m_headerBar.gameObject.SetActive(!p_hide);
		}

		if(!m_inGameBar.gameObject.activeInHierarchy)
		{
			m_inGameBar.gameObject.SetActive(true);
		}
	}

	public void HideHeader(bool p_hide)
	{
        m_headerBar.gameObject.SetActive(!p_hide);
	}

	/// <summary>
	/// Creates the news overlay under this HUD's parent on first use, then opens it.
	/// </summary>
	public void ComingSoon()
	{
		if(!BaseBundledOverlay<NewsOverlay>.Exist()){
			BaseBundledOverlay<NewsOverlay>.Create(transform.parent);
		}
		MonoManager<AudioManager>.Instance.PlaySound("tapbt");
		BaseBundledOverlay<NewsOverlay>.Instance.Open();
	}

	public void UpdateFreeCoins(DateTime current)
	{
	}

	public void UpdateFreeCoins()
	{
	}

	/// <summary>
	/// Computes the time left as expiry minus current minus one second. Below zero it hides the
	/// badge and turns the XP multiplier off. Otherwise it shows the badge, sets the multiplier to
	/// 2 and starts a one-second tick after 0.1 seconds. CancelInvoke runs first, so calling again
	/// does not stack ticks. With 5 seconds to expiry, the span starts at 4 and the fifth tick
	/// takes it to -1 and ends the boost.
	/// </summary>
	public void UpdateXPBooster(DateTime current)
	{
	    CancelInvoke("UpdateXPBooster");
		XPBoosterTimeSpan =  MonoManager<PlayerDataManager>.Instance.XPBoosterExpirationDate - current;
		XPBoosterTimeSpan = XPBoosterTimeSpan.Subtract(oneSecond);
		if(XPBoosterTimeSpan.TotalSeconds < 0)
		{
			m_expBooster.gameObject.SetActive(false);
			MonoManager<PlayerDataManager>.Instance.SetXPMultiplier(false);
			NonMonoManager<BoosterManager>.Instance.hasExpBoost = false;
			CancelInvoke("UpdateXPBooster");
		}
		else
		{
			NonMonoManager<BoosterManager>.Instance.hasExpBoost = true;
			if(!m_expBooster.activeSelf)
			{
				m_expBooster.gameObject.SetActive(true);
			}
			MonoManager<PlayerDataManager>.Instance.SetXPMultiplier(true);
			InvokeRepeating("UpdateXPBooster", 0.1f, 1.0f);
			NonMonoManager<BoosterManager>.Instance.expMultiplier = 2;
		}
	}

	/// <summary>
	/// The per-second tick: it lowers the span, refreshes all booster labels, and on expiry clears
	/// the multiplier and stops itself.
	/// </summary>
	public void UpdateXPBooster()
	{
		XPBoosterTimeSpan = XPBoosterTimeSpan.Subtract(oneSecond);
		UpdateText();
		if(XPBoosterTimeSpan.TotalSeconds < 0)
		{
			m_expBooster.gameObject.SetActive(false);
			MonoManager<PlayerDataManager>.Instance.SetXPMultiplier(false);
			CancelInvoke("UpdateXPBooster");		
			NonMonoManager<BoosterManager>.Instance.hasExpBoost = false;
			NonMonoManager<BoosterManager>.Instance.expMultiplier = 1;
		}
		else
		{
			if(!m_expBooster.activeSelf)
			{
				m_expBooster.gameObject.SetActive(true);
			}
			MonoManager<PlayerDataManager>.Instance.SetXPMultiplier(true);
		}
	}

	/// <summary>
	/// Same scheme as the XP booster, for the drop booster and its multiplier of 2.
	/// </summary>
	public void UpdateDropBooster(DateTime current)
	{
	    CancelInvoke("UpdateDropBooster");
		DropBoosterTimeSpan =  MonoManager<PlayerDataManager>.Instance.DropBoosterExpirationDate - current;		
        DropBoosterTimeSpan = DropBoosterTimeSpan.Subtract(oneSecond);
		
		Debug.LogError("====== DropBooster: " + MonoManager<PlayerDataManager>.Instance.DropBoosterExpirationDate);
		if(DropBoosterTimeSpan.TotalSeconds < 0)
		{
			m_dropBooster.gameObject.SetActive(false);
			CancelInvoke("UpdateDropBooster");
			NonMonoManager<BoosterManager>.Instance.hasDropBoost = false;
		}
		else
		{
			NonMonoManager<BoosterManager>.Instance.hasDropBoost = true;
			NonMonoManager<BoosterManager>.Instance.dropMultiplier = 2;
			if(!m_dropBooster.activeSelf)
			{
				m_dropBooster.gameObject.SetActive(true);
			}
			InvokeRepeating("UpdateDropBooster", 0.1f, 1.0f);
		}
	}

	public void UpdateDropBooster()
	{
		DropBoosterTimeSpan = DropBoosterTimeSpan.Subtract(oneSecond);	
		UpdateText();
		if(DropBoosterTimeSpan.TotalSeconds < 0)
		{
			m_dropBooster.gameObject.SetActive(false);
			CancelInvoke("UpdateDropBooster");	
			NonMonoManager<BoosterManager>.Instance.hasDropBoost = false;
		}
		else
		{
			if(!m_dropBooster.activeSelf)
			{
				m_dropBooster.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Same scheme as the XP booster, for the diamond booster and its multiplier of 2.
	/// </summary>
	public void UpdateDiamondBooster(DateTime current)
	{
	    CancelInvoke("UpdateDiamondBooster");
		DiamondBoosterTimeSpan =  MonoManager<PlayerDataManager>.Instance.DiamondBoosterExpirationDate - current;
        DiamondBoosterTimeSpan = DiamondBoosterTimeSpan.Subtract(oneSecond);
		if(DiamondBoosterTimeSpan.TotalSeconds < 0)
		{
			m_diamondBooster.gameObject.SetActive(false);
			NonMonoManager<BoosterManager>.Instance.hasDiamondBoost = false;
			CancelInvoke("UpdateDiamondBooster");
		}
		else
		{
			NonMonoManager<BoosterManager>.Instance.hasDiamondBoost = true;
			if(!m_diamondBooster.activeSelf)
			{
				m_diamondBooster.gameObject.SetActive(true);
			}
			InvokeRepeating("UpdateDiamondBooster", 0.1f, 1f);
			NonMonoManager<BoosterManager>.Instance.diamondMultiplier = 2;
		}
	}

	public void UpdateDiamondBooster()
	{
		DiamondBoosterTimeSpan = DiamondBoosterTimeSpan.Subtract(oneSecond);
		UpdateText();
		if(DiamondBoosterTimeSpan.TotalSeconds < 0)
		{
			m_diamondBooster.gameObject.SetActive(false);
			NonMonoManager<BoosterManager>.Instance.hasDiamondBoost = false;
			CancelInvoke("UpdateDiamondBooster");
		}
		else
		{
			if(!m_diamondBooster.activeSelf)
			{
				m_diamondBooster.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Each label shows whole days when more than one day remains and stops that booster's tick;
	/// otherwise it shows hours and minutes. 1 day and 3 hours gives "1-DAYS", and 5 hours 7
	/// minutes gives "5:07". Any one booster's tick refreshes all three labels.
	/// </summary>
	public void UpdateText()
	{
		if(XPBoosterTimeSpan.TotalDays > 1)
		{
			int days = XPBoosterTimeSpan.Days;
		 	m_experienceText.text = days.ToString() + "-DAYS";
			CancelInvoke("UpdateXPBooster");
		}
		else
		{
			m_experienceText.text = String.Format("{0:0}:{1:00}",XPBoosterTimeSpan.Hours,XPBoosterTimeSpan.Minutes);
		}

		if(DiamondBoosterTimeSpan.TotalDays > 1)
		{
			int days = DiamondBoosterTimeSpan.Days;
		 	m_diamondText.text = days.ToString() + "-DAYS";
			CancelInvoke("UpdateDiamondBooster");
		}
		else
		{
			m_diamondText.text = String.Format("{0:0}:{1:00}", DiamondBoosterTimeSpan.Hours,DiamondBoosterTimeSpan.Minutes);
		}

		if(DropBoosterTimeSpan.TotalDays > 1)
		{
			int days = DropBoosterTimeSpan.Days;
		 	m_dropText.text = days.ToString() + "-DAYS";
			CancelInvoke("UpdateDropBooster");
		}
		else
		{
			m_dropText.text = String.Format("{0:0}:{1:00}", DropBoosterTimeSpan.Hours,DropBoosterTimeSpan.Minutes);
		}
	}

	/// <summary>
	/// Counts the coin text up by a spin win: prevAmount is set to the balance minus the win, and
	/// the tween runs from 0 to the win. With 50,000 coins and a win of 2,000, the text rises from
	/// 48,000 to 50,000; a win of zero or less is ignored.
	/// </summary>
	public void UpdateForSpinCoin(long coin)
	{
		if(coin > 0)
		{
			prevAmount = MonoManager<PlayerDataManager>.Instance.Coins - (ulong)coin;

			iTween.Stop(this.gameObject);
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", (int)coin,
			                                            "time", 1f,
			                                            "onupdate", "OnUpdateSpinCoin",
			                                            "oncomplete", "FinishSpinCoin",
			                                            "delay", 1f,
			                                            "easetype", iTween.EaseType.easeOutQuad
			));
		}
	}

	public void FinishSpinCoin()
	{
		prevAmount = MonoManager<PlayerDataManager>.Instance.Coins;
		m_coinsText.text = MonoManager<PlayerDataManager>.Instance.Coins.ToString("N0");
	}

	public void OnUpdateSpinCoin(int value)
	{
		m_coinsText.text = (prevAmount + (ulong)value).ToString("N0");
	}

	/// <summary>
	/// For each banner returned, builds a RedirectionNews from its "url" and "redirection" fields,
	/// with two known file names swapped for their "GC_" variants, then downloads the images one by
	/// one.
	/// </summary>
	private void LoadWelcomeScreensCallback(FalconCallbackReturn p_ret)
	{
		Debug.LogWarning("Eka");
		if(p_ret.GetCallbackType() == CallbackType.SUCCESS)
		{
			Debug.LogWarning("Gab SUccess" + p_ret);
			foreach(FalconCallbackReturn _ret in p_ret.GetItems())
			{
				Debug.LogWarning("Gab Start: ");
                string url = _ret.Get<string>("url");
                string redirect = _ret.Get<string>("redirection");
                RedirectionNews newsItem = new RedirectionNews();
                newsItem.name = redirect;
                newsItem.imageURL = url;
                if (url.Contains("News_EnjoytheGame"))
                {
                    newsItem.imageURL = url.Replace("News_EnjoytheGame", "GC_News_EnjoytheGame");
                }
                if (url.Contains("News_RateUs"))
                {
                    newsItem.imageURL = url.Replace("News_RateUs", "GC_News_RateUs");
                }
                news.Add(newsItem);
            }

			StartCoroutine(NewsIMage());
		}
	}

	/// <summary>
	/// Downloads banners in order and makes each one a sprite. An image of 10 by 10 pixels or
	/// smaller counts as a failed download: the news overlay is put into its loading state, the
	/// banners are fetched again, and the loop stops.
	/// </summary>
	IEnumerator NewsIMage()
    {
		Debug.Log("YHEYHEYHEYEHEYEHYEY");
        for (int i = 0; i < news.Count; i++)
        {
            WWW www = new WWW(news[i].imageURL);
            yield return www;

            Debug.LogError("IMAGE");            
			news[i].image = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
            if(www.texture.width <= 10 && www.texture.height <= 10)
            {
                yeh = true;
                Debug.LogError("ERROR: IMAGE QUESTION MARK");
                BaseBundledOverlay<NewsOverlay>.Instance.LoadingNews(true);
                FalconClient.Falcon.Banner.Load(LoadWelcomeScreensCallback);
                NewsImage = false;
                yield break;
            }
            else
            {
                NewsImage = true;
            }
        }
    }

	private void GetName(){
	}

	/// <summary>
	/// With no welcome model the promo timer stops and the plain layout shows; otherwise a new
	/// model starts the timer and the promo layout is shown.
	/// </summary>
	public void OpenPromo(){
		Debug.LogError("OPEN PROMO");
		if (WelcomeOverlay.m_model == null)
		{
			CancelInvoke("CheckPromoTime");
			ClosePromo();
		}
		else
		{
			CheckNewPromo();
			m_withPromo.gameObject.SetActive(true);
			m_withoutPromo.gameObject.SetActive(false);
		}
	}

	public void ClosePromo(){
		m_withPromo.gameObject.SetActive(false);
		m_withoutPromo.gameObject.SetActive(true);
		UpdateFreeCoins();
	}

	/// <summary>
	/// Runs only when WelcomeOverlay.setModel is raised, and it lowers the flag. Reopening without
	/// a new model keeps the running countdown instead of restarting it at two minutes.
	/// </summary>
	private void CheckNewPromo()
	{
		if(WelcomeOverlay.setModel)
		{
			m_promoTimeSpan = new TimeSpan(0,2,0);
			WelcomeOverlay.setModel = false;
			CancelInvoke("CheckPromoTime");
            InvokeRepeating("CheckPromoTime", 0.01f, 1.0f);
		}
	}

	/// <summary>
	/// The first tick, at 0.01 seconds, shows "01:59". The 121st tick takes the span below zero,
	/// clears the welcome model and closes the promo.
	/// </summary>
	private void CheckPromoTime()
	{
		m_promoTimeSpan = m_promoTimeSpan.Subtract(oneSecond);
		m_promoTimer.text = m_promoTimeSpan.Minutes.ToString("D2") + ":" + m_promoTimeSpan.Seconds.ToString("D2");
		if(m_promoTimeSpan.TotalSeconds < 0)
		{
			WelcomeOverlay.m_model = null;
			ClosePromo();
			CancelInvoke("CheckPromoTime");
		}
	}

	public void OpenWelcomePromo()
	{
		BaseCanvas<WelcomeOverlay>.Instance.OpenModel();
	}

	/// <summary>
	/// With gifts pending, shows the value of the last entry in MysteryGifts and plays the gift
	/// animator. Otherwise it shows the next multiple of five above the level, so level 12 shows
	/// 15, with the animator off.
	/// </summary>
	public void UpdateGiftLevel()
	{
		if(MonoManager<PlayerDataManager>.Instance.MysteryGifts.Count > 0)
		{
			m_giftLevelText.text = MonoManager<PlayerDataManager>.Instance.MysteryGifts[MonoManager<PlayerDataManager>.Instance.MysteryGifts.Count - 1].ToString();
			m_giftAnimator.enabled = true;
			m_giftParticles.SetActive(false);
		}
		else
		{
            int _level = MonoManager<PlayerDataManager>.Instance.Level + 1;
            while (_level % 5 != 0)
            {
                _level += 1;
            }
            m_giftLevelText.text = _level.ToString();
			m_giftAnimator.enabled = false;
			m_giftParticles.SetActive(false);
		}
	}

	public void ActivateQuestNotif(bool isActivate)
	{
        Debug.LogError("==== ActivateQuestNotif: "+ isActivate);
		questNotif.SetActive(isActivate);
	}

	public void ActivateCollectionNotif(bool isActivate)
	{
		collectionNotif.SetActive(isActivate);
	}

	/// <summary>
	/// Only when the "notifTrue" flag is 1: fetches news, then gifts, then shows a summary prompt.
	/// </summary>
	public void PopUpNotifier(){
		if(PlayerPrefs.GetInt("notifTrue") == 1)
		{
			int _currentID = FalconClient.Falcon.CurrentUser.GetField<int>("id");
			FalconClient.Falcon.Inbox.GetNews(_currentID, PopUpNewsCallBack);
        }
	}

    /// <summary>
    /// Adds unread items to the running unread field and saves it to "newsUnreadCounter". The gifts
    /// request goes out whether or not this one succeeded.
    /// </summary>
    private void PopUpNewsCallBack(FalconCallbackReturn p_ret)
    {
        if (p_ret.GetCallbackType() == CallbackType.SUCCESS)
        {
            foreach (FalconCallbackReturn _ret in p_ret.GetItems())
            {
                string status = _ret.Get<string>("status");
                if (status != "read")
                {
                    unread += 1;
                }
            }
            UpdateNewsUnread(unread);
            Debug.LogError("unread msg = " + unread);
        }
        else
        {
            FalconClient.Falcon.Log("FalconCurrentUser::SaveSettingsCallback - FAILED");
        }

        int _currentID = FalconClient.Falcon.CurrentUser.GetField<int>("id");
        FalconClient.Falcon.Inbox.GetGifts(_currentID, PopUpGiftsCallBack);
    }

    /// <summary>
    /// The prompt reads the stored "newsUnreadCounter" and "giftsCounter" values, and this callback
    /// does not write the gift count. Singular or plural wording is picked for each count: 1 and 3
    /// give "1 unread message and 3 unclaimed gifts". When both are zero, no prompt opens.
    /// </summary>
    private void PopUpGiftsCallBack(FalconCallbackReturn p_ret)
	{
		if(p_ret.GetCallbackType() == CallbackType.SUCCESS){
            if (p_ret.GetItems().Count > 0)
            {
                Debug.LogError("unclaimed gifts " + p_ret.GetItems().Count);
            }
        }
        else
        {
            FalconClient.Falcon.Log("FalconCurrentUser::SaveSettingsCallback - FAILED");
        }
        Debug.LogError("NC " + PlayerPrefs.GetInt("newsUnreadCounter")+ "GC " + PlayerPrefs.GetInt("giftsCounter"));
        //Popups
        if (PlayerPrefs.GetInt("newsUnreadCounter") > 0 && PlayerPrefs.GetInt("giftsCounter") > 0)
        {
            BaseCanvas<PromptOverlay>.Instance.UpdateMessageParams(PlayerPrefs.GetInt("newsUnreadCounter").ToString(), PlayerPrefs.GetInt("giftsCounter").ToString());
            if (PlayerPrefs.GetInt("newsUnreadCounter") == 1 && PlayerPrefs.GetInt("giftsCounter") == 1)
            {
                BaseCanvas<PromptOverlay>.Instance.Open("NOTICE", "You have {[PARAM]} unread message and {[PARAM2]} unclaimed gift");
            }
            else if (PlayerPrefs.GetInt("newsUnreadCounter") > 1 && PlayerPrefs.GetInt("giftsCounter") == 1)
            {
                BaseCanvas<PromptOverlay>.Instance.Open("NOTICE", "You have {[PARAM]} unread messages and {[PARAM2]} unclaimed gift");
            }
            else if (PlayerPrefs.GetInt("newsUnreadCounter") == 1 && PlayerPrefs.GetInt("giftsCounter") > 1)
            {
                BaseCanvas<PromptOverlay>.Instance.Open("NOTICE", "You have {[PARAM]} unread message and {[PARAM2]} unclaimed gifts");
            }
            else
            {
                BaseCanvas<PromptOverlay>.Instance.Open("NOTICE", "You have {[PARAM]} unread messages and {[PARAM2]} unclaimed gifts");
            }
        }
        else if (PlayerPrefs.GetInt("newsUnreadCounter") > 0 && PlayerPrefs.GetInt("giftsCounter") <= 0)
        {
            BaseCanvas<PromptOverlay>.Instance.UpdateMessageParams(PlayerPrefs.GetInt("newsUnreadCounter").ToString(), string.Empty);
            if (PlayerPrefs.GetInt("newsUnreadCounter") == 1)
            {
                BaseCanvas<PromptOverlay>.Instance.Open("NOTICE", "You have {[PARAM]} unread message");

            }
            else
            {
                BaseCanvas<PromptOverlay>.Instance.Open("NOTICE", "You have {[PARAM]} unread messages");
            }
        }
        else if (PlayerPrefs.GetInt("newsUnreadCounter") <= 0 && PlayerPrefs.GetInt("giftsCounter") > 0)
        {
            BaseCanvas<PromptOverlay>.Instance.UpdateMessageParams(PlayerPrefs.GetInt("giftsCounter").ToString(), string.Empty);
            if (PlayerPrefs.GetInt("giftsCounter") == 1)
            {
                BaseCanvas<PromptOverlay>.Instance.Open("NOTICE", "You have {[PARAM]} unclaimed gift");
            }
            else
            {
                BaseCanvas<PromptOverlay>.Instance.Open("NOTICE", "You have {[PARAM]} unclaimed gifts");
            }
        }

    }

	/// <summary>
	/// Chains the news fetch into CheckNewsCallback, which then starts the gifts fetch into
	/// CheckGiftCallback.
	/// </summary>
	public void CheckSocialNotif(){
		int _currentID = FalconClient.Falcon.CurrentUser.GetField<int>("id");
		FalconClient.Falcon.Inbox.GetNews(_currentID, CheckNewsCallback);
	}

	/// <summary>
	/// Counts items whose status is not "read", sets the "notifTrue" flag from that count, stores
	/// it as "newsCounter" and passes it to the inbox. An empty result leaves the flag as it was,
	/// and the gifts request follows in every case.
	/// </summary>
	private void CheckNewsCallback(FalconCallbackReturn p_ret){
		if(p_ret.GetCallbackType() == CallbackType.SUCCESS)
		{
            Debug.Log("<color=blue> [MSG] ASDASD " + p_ret.GetItems().Count + "</color>");
            Debug.Log("<color=blue> [MSG] ASDASD " + PlayerPrefs.GetInt("newsCounter") + "</color>");
            if (p_ret.GetItems().Count > 0){
                int counter = 0;
                foreach (FalconCallbackReturn _ret in p_ret.GetItems())
				{
					string status = _ret.Get<string>("status");
					if(status != "read")
					{
						counter+=1;
					}
				}

				if(counter > 0){
					PlayerPrefs.SetInt("notifTrue", 1);
				}
				else{
					PlayerPrefs.SetInt("notifTrue", 0);
				}
				UpdateNewsCounter(counter);
				BaseBundledOverlay<InboxOverlay>.Instance.UpdateNewsNotif(counter);
			}

			if(PlayerPrefs.GetInt("notifTrue") == 1)
			{
				socialNotif.SetActive(true);
			}

		}
		else
		{
			FalconClient.Falcon.Log("FalconCurrentUser::SaveSettingsCallback - FAILED");
		}
		int _currentID = FalconClient.Falcon.CurrentUser.GetField<int>("id");
		FalconClient.Falcon.Inbox.GetGifts(_currentID, CheckGiftCallback);
	}

	/// <summary>
	/// Any pending gifts set the gift count and raise the flag; an empty result leaves the stored
	/// "giftsCounter" at its earlier value.
	/// </summary>
	private void CheckGiftCallback(FalconCallbackReturn p_ret){
		if(p_ret.GetCallbackType() == CallbackType.SUCCESS)
		{
			if (p_ret.GetItems().Count > 0){
				UpdateGiftsCounter(p_ret.GetItems().Count);
				PlayerPrefs.SetInt("notifTrue", 1);
				BaseBundledOverlay<InboxOverlay>.Instance.UpdateGiftsNotif(p_ret.GetItems().Count);
            }

			if(PlayerPrefs.GetInt("notifTrue") == 1)
			{
				socialNotif.SetActive(true);
			}
		}
		else
		{
			FalconClient.Falcon.Log("FalconCurrentUser::SaveSettingsCallback - FAILED");
		}
    }

    public void UpdateSocialImage()
    {
        if (!FB.IsLoggedIn)
            p_socialBtn.image.sprite = p_socialImage[0];
        else
            p_socialBtn.image.sprite = p_socialImage[1];
    }

	/// <summary>
	/// Pays 5,000 coins for each pending tap in MinigameLoadingManager: a counter of 3 pays 15,000.
	/// Ten coins then fly from the free spin button, the counter is resolved and the reward note
	/// fades in and out.
	/// </summary>
	public void RewardMinigameTap()
	{
		if(NonMonoManager<MinigameLoadingManager>.Instance.Counter > 0)
		{
			m_rewardText.text = "+" + (NonMonoManager<MinigameLoadingManager>.Instance.Counter * 5000).ToString("N0");
			MonoManager<PlayerDataManager>.Instance.AddPlayerCoins((ulong)NonMonoManager<MinigameLoadingManager>.Instance.Counter * 5000, "Tap for Coins");
            BaseCanvas<TopBarHUD>.Instance.SpawnCoins(m_freeSpinButton.transform.position, 10);
			NonMonoManager<MinigameLoadingManager>.Instance.ResolveCounter();
			StartCoroutine(ShowHideNotif());
		}
	}

	/// <summary>
	/// Fades the reward note in over one second, holds it for 1.5 seconds and fades it out over one
	/// second, then hides it.
	/// </summary>
	IEnumerator ShowHideNotif()
	{
		float time = 0;
		float duration = 1;
		float progress = 0;
		m_rewardTap.gameObject.SetActive(true);
		while(time <= duration)
		{
			time += Time.deltaTime;
			progress = time/duration;
			m_rewardTap.alpha = progress;
			yield return null;
		}

		m_rewardTap.alpha = 1;
		time = 0;
		progress = 0;

		yield return new WaitForSeconds(1.5f);

		while(time <= duration)
		{
			time += Time.deltaTime;
			progress = time/duration;
			m_rewardTap.alpha = 1 - progress;
			yield return null;
		}
		m_rewardTap.alpha = 0;
		m_rewardTap.gameObject.SetActive(false);
	}

	/// <summary>
	/// DesignHome is never saved, so m_prevMode always points at the mode the player was in before
	/// Design Home.
	/// </summary>
	public void SaveGameMode()
	{
		if(Profile.GetGameMode() != GameMode.DesignHome)
		{
			m_prevMode = Profile.GetGameMode();
		}
	}

	/// <summary>
	/// Furniture and collection pickups share one FurnitureObject animation and fly to their
	/// respective buttons.
	/// </summary>
	public void AnimateFurniture(FurnitureType p_type, FurnitureClass p_class, Vector2 p_startingPos)
	{
		Sprite _sprite = BundledManager<DesignHomeManager>.Instance.GetFurnitureIcon(p_type, p_class);

		m_furnitureAnimation.Animate(p_startingPos, m_designHomeButton.position, _sprite);
	}

	public void AnimateCollection(CollectiblesType p_type, int index, Vector2 p_startingPos)
	{
		Sprite _sprite = MonoManager<CollectiblesManager>.Instance.GetCollectionIcons(p_type, index);

		m_furnitureAnimation.Animate(p_startingPos, m_collectionButton.position, _sprite);
	}

	/// <summary>
	/// "newsCounter" and "newsUnreadCounter" are separate keys: the first is written by
	/// CheckNewsCallback, the second by PopUpNewsCallBack, and only the second is read by the popup
	/// prompt.
	/// </summary>
	public void UpdateNewsCounter(int counter)
	{
		PlayerPrefs.SetInt("newsCounter", counter);
	}

	public void UpdateGiftsCounter(int counter)
	{
		PlayerPrefs.SetInt("giftsCounter", counter);
	}

	public void UpdateNewsUnread(int counter)
	{
		PlayerPrefs.SetInt("newsUnreadCounter", counter);
	}
	
    public void ActivateVIPButton()
    {
        vipButton.sprite = vipTypeSprite[(int)MonoManager<PlayerVipManager>.Instance.vipType];
        vipLock.SetActive(false);
    }

    public void InactiveVIPButton()
    {
        vipButton.sprite = vipTypeSprite[2];
        vipLock.SetActive(true);
    }

    /// <summary>
    /// Toggles the drawer GameObject only. GetDrawerActive reads the drawer component's own
    /// m_isOpen flag, which this method does not set.
    /// </summary>
    public void SetActiveDrawer(bool p_bool)
    {
        ThemeDrawer.SetActive(p_bool);
    }

	public bool GetDrawerActive()
	{
		return m_themedrawer.m_isOpen;
	}

    /// <summary>
    /// Selects the slots list first, then opens the panel; OnClickFavoritesDrawer opens the panel
    /// first and then selects favorites.
    /// </summary>
    public void OnClickOpenSlots()
    {
        m_themedrawer.OnClickDrawerSlots();
        m_themedrawer.OpenPanel();
    }

    public void OnClickFavoritesDrawer()
    {
        m_themedrawer.OpenPanel();
        m_themedrawer.OnClickOpenFavorites();
    }

    /// <summary>
    /// Closes the main menu before opening the drawer on the classic slots list.
    /// </summary>
    public void OnClickClassicSlots()
    {
        BaseBundledOverlay<MainMenuOverlay>.Instance.Close();
        m_themedrawer.OpenPanel();
        m_themedrawer.NewsRedirectToClassicSlots();
    }

    public void RedirectToPage(string p_url)
    {
        Application.OpenURL(p_url);
    }

    /// <summary>
    /// Creates the avatar overlay under this HUD's parent on first use, then opens it.
    /// </summary>
    public void OnClickAvatar()
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");

        if (!BaseBundledOverlay<AvatarOverlay>.Instance)
        {
            BaseBundledOverlay<AvatarOverlay>.Create(this.transform.parent);
        }

        BaseBundledOverlay<AvatarOverlay>.Instance.Open();
    }
}
