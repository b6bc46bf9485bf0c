/*
 * Runs the design-home screen. It switches between lounge, decorate, history and catalogue footers
 * and copies a furniture setup onto the room's furniture views and their node buttons. Open either
 * sends the player to the tutorial or shows the lounge, changing the game mode and music; the back
 * button and Close undo those steps. Submitting three or more pieces records the setup through the
 * design-home manager and may capture the room for a share preview. Sharing posts a PNG to
 * Facebook and, on success, pays coins and stores a per-room shared flag in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class DesignHomeOverlay : BaseBundledOverlay<DesignHomeOverlay> {

    [Header("Footers")]
    [SerializeField] private DesignHomeLoungeFooter m_loungeFooter;
    [SerializeField] private DesignHomeDecorateFooter m_decorateFooter;
    [SerializeField] private DesignHomeHistoryFooter m_historyFooter;
    /// <summary>
    /// Uses the history footer type but is opened through OpenCatalogue rather than Open.
    /// </summary>
    [SerializeField] private DesignHomeHistoryFooter catalogueFooter;

    [Header("Screens")]
    [SerializeField] private DesignHomeInfo m_infoScreen;
    [SerializeField] private DesignHomeReward m_rewardScreen;

    [Header("Items")]
    [SerializeField] private Dictionary<FurnitureClass, DesignHomeFurniture> m_furnitures;
    /// <summary>
    /// One node button per class. SetFurnitureActive keeps a node visible only while its slot is
    /// empty, and IsTablePlaced reads that visibility.
    /// </summary>
    [SerializeField] private Dictionary<FurnitureClass, DesignHomeNodeButton> m_nodeButtons;

    /// <summary>
    /// The class that RemoveSelectedFurniture acts on; stays Carpet until SetSelectedFurniture is
    /// called.
    /// </summary>
    private FurnitureClass m_selectedClass = FurnitureClass.Carpet;
    private DesignHomeMode m_mode;

	#region Retain/Restore in BGM to SlotsLobby in Main Game 
    /// <summary>
    /// Name of the looping clip playing when Open ran, replayed by the back button in lounge mode.
    /// It is left unchanged when the playing clip did not loop.
    /// </summary>
    private string prevBGM;
    #endregion

    [SerializeField] private GameObject designHomeInfo;
    [SerializeField] private GameObject furnitureInfo;
    [SerializeField] private Text catalogueText;

    /// <summary>
    /// These three fields only hold the last value read; the counts themselves live in PlayerPrefs.
    /// </summary>
    private int infoButtonCount;
    private int furnitureButtonCount;
    private int shareButtonCount;

    public Image roomScreen;
    public GameObject watermark;
    private bool rewardScreenOpened;
    /// <summary>
    /// Index into the furniture history, used as the suffix of the shared-flag key. History mode
    /// sets it to the newest room, picking a history item sets it to that item's room, and a submit
    /// sets it to the new room's slot.
    /// </summary>
    private int currentGalleryRoom;
    /// <summary>
    /// Key prefix for the per-room shared flag; room 3 uses "CurrentGalleryRoom3". A stored 1 means
    /// shared, and 0 or a missing key means not shared.
    /// </summary>
    private const string CURRENT_GALLERY_ROOM = "CurrentGalleryRoom";
    public Button shareBtn;

    public GameObject DecorateFooter {
        get { return m_decorateFooter.gameObject; }
    }

    public GameObject InfoScreen {
        get { return m_infoScreen.gameObject; }
    }

    public DesignHomeReward RewardScreen {
        get { return m_rewardScreen; }
    }

    public Dictionary<FurnitureClass, DesignHomeFurniture> Furnitures {
        get { return m_furnitures; }
    }

    public GameObject DesignHomeInfo {
        get { return designHomeInfo.gameObject; }
    }

    public GameObject FurnitureInfo {
        get { return furnitureInfo.gameObject; }
    }

    #region Open tutorial instead of DESIGN HOME when there are no furnitures in history
    public override void Open() {
        // With an empty history, level 5 or higher and no tutorial already running, the tutorial
        // opens instead and the return skips every later setup step, including base.Open.
        if (BundledManager<DesignHomeManager>.Instance.GetFurnitureHistory().Count <= 0
            && MonoManager<PlayerDataManager>.Instance.Level >= 5
            && !BaseBundledOverlay<DesignHomeTutorialOverlay>.Instance.m_isOnTutorial) {
            BaseBundledOverlay<DesignHomeTutorialOverlay>.Instance.Open();
            return;
        }
        #endregion

        base.Open();
        OpenLoungeMode();
        // Saved before SetGameMode, so the saved mode is the one the player came from rather than
        // DesignHome.
        BaseCanvas<TopBarHUD>.Instance.SaveGameMode();
        Profile.SetGameMode(GameMode.DesignHome);
        BaseCanvas<TopBarHUD>.Instance.UpdateMode();
        BaseCanvas<TopBarHUD>.Instance.EnableButtons(true);

		#region Switch to DesignHome BGM
        // Only a looping clip counts as background music worth restoring.
        if (MonoManager<AudioManager>.Instance.GetComponent<AudioSource>().loop)
        {
            prevBGM = MonoManager<AudioManager>.Instance.GetComponent<AudioSource>().clip.name;
        }
        MonoManager<AudioManager>.Instance.StopMusic();
        MonoManager<AudioManager>.Instance.PlayMusic("designHome", true);
        #endregion
    }

    public override void Close()
    {
        base.Close();
        // Clears the shared singleton reference after the base close has run.
        s_instance = null;

        //reset in-game bool value
        if (MonoManager<SlotsGameController>.Instance != null && MonoManager<SlotsGameController>.Instance.IsInBonusOverlay) {
            MonoManager<SlotsGameController>.Instance.IsInBonusOverlay = false;
            if (MonoManager<SlotsGameController>.Instance.FreeSpinCounter <= 0) {
                BaseCanvas<SlotsHUD>.Instance.OnClickStop();
                BaseCanvas<SlotsHUD>.Instance.EnableInput(true);
            } else {
                BaseCanvas<SlotsHUD>.Instance.EnableInput(false);
            }
        }

        if(MonoManager<ClassicSlotsGameController>.Instance != null) {
            MonoManager<ClassicSlotsGameController>.Instance.IsInLevelUp = false;
        }

        // The roulette HUD's tween is resumed only when that overlay exists.
        if (BaseBundledOverlay<RouletteHUD>.Exist() && BaseBundledOverlay<RouletteHUD>.Instance != null) {
            BaseBundledOverlay<RouletteHUD>.Instance.ResumeTween();
        }
    }

    /// <summary>
    /// Lounge shows the saved current setup. SetToCurrentSetup leaves the nodes of empty slots
    /// visible, so SetAllNodesActive(false) has to run after it to hide them.
    /// </summary>
    public void OpenLoungeMode() {
        m_mode = DesignHomeMode.Lounge;
        m_loungeFooter.Open();
        m_decorateFooter.Close();
        m_historyFooter.Close();
        catalogueFooter.Close();
        SetToCurrentSetup();
        SetAllNodesActive(false);
    }

    public void OpenDecorateMode() {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");

        m_mode = DesignHomeMode.Decorate;
        // Decorate starts from an empty room. ResetFurnitures deactivates every piece and shows
        // every node, and the last call keeps all nodes shown.
        ResetFurnitures();
        m_loungeFooter.Close();
        m_decorateFooter.Open();
        m_historyFooter.Close();
        catalogueFooter.Close();
        SetAllNodesActive(true);
    }

    public void OpenHistoryMode() {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");

        m_mode = DesignHomeMode.History;
        m_loungeFooter.Close();
        m_decorateFooter.Close();
        m_historyFooter.Open();
        catalogueFooter.Close();
        SetAllNodesActive(false);
        // Starts the gallery at the newest room: with 4 rooms the index is 3. An empty history
        // gives -1.
        currentGalleryRoom = BundledManager<DesignHomeManager>.Instance.GetFurnitureHistory().Count - 1;
    }

    public void OpenCatalogueMode() {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");

        // The mode is set to History, so the back button takes this screen to the lounge just as
        // it does the history screen.
        m_mode = DesignHomeMode.History;
        m_loungeFooter.Close();
        m_decorateFooter.Close();
        m_historyFooter.Close();
        catalogueFooter.OpenCatalogue();

        // First-time prompt, shown once per device because the PlayerPrefs key is written right
        // after it.
        if (!PlayerPrefs.HasKey("CatalogueFTUE"))
        {
            BaseCanvas<PromptOverlay>.Instance.Open("Good Luck!", "Combine your furnitures into one of these sets and win a Designer Combo bonus!");
            PlayerPrefs.SetInt("CatalogueFTUE", 1);
        }

        SetAllNodesActive(false);
        catalogueText.text = "FURNITURE SETS";
    }

    public void OnTapBackButton() {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");

        // In the lounge, back leaves the screen: the earlier music is restored before Close. From
        // any other mode it returns to the lounge.
        switch (m_mode) {
            case DesignHomeMode.Lounge:
                #region Retain/Restore to previous BGM
                MonoManager<AudioManager>.Instance.StopMusic();
                MonoManager<AudioManager>.Instance.PlayMusic(BaseBundledOverlay<DesignHomeOverlay>.Instance.prevBGM, true);
                #endregion
                BaseBundledOverlay<DesignHomeOverlay>.Instance.Close();
                break;
            case DesignHomeMode.Decorate:
            case DesignHomeMode.History:
            case DesignHomeMode.Catalogue:
                OpenLoungeMode();
                break;
            default:
                break;
        }
    }

    public void SetToCurrentSetup() {
        Dictionary<FurnitureClass, FurnitureType> setup = BundledManager<DesignHomeManager>.Instance.GetFurnitureCurrent();
        SetSetting(setup);
    }

    /// <summary>
    /// Uses the dictionary indexer, so a class with no furniture view throws KeyNotFoundException.
    /// </summary>
    public void SetFurniture(FurnitureClass p_class, FurnitureType p_type) {
        m_furnitures[p_class].ChangeType(p_type);
    }

    /// <summary>
    /// Node visibility is kept as the opposite of furniture visibility: placing a piece hides its
    /// node and removing one shows it. The node mode follows the furniture state.
    /// </summary>
    public void SetFurnitureActive(FurnitureClass p_class, bool p_isActive) {
        m_furnitures[p_class].SetActive(p_isActive);
        SetNodeMode(p_class, p_isActive);
        SetNodeActive(p_class, !p_isActive);
    }

    /// <summary>
    /// Resets first so that classes missing from p_setting end up empty. Each listed class is then
    /// shown and given its type, which also hides its node.
    /// </summary>
    public void SetSetting(Dictionary<FurnitureClass, FurnitureType> p_setting) {
        ResetFurnitures();
        foreach (KeyValuePair<FurnitureClass, FurnitureType> item in p_setting) {
            SetFurnitureActive(item.Key, true);
            SetFurniture(item.Key, item.Value);
        }
    }

    public void SetSettingByCatalogue(int p_type) {

        // The label comes from the enum name: a value whose name is Modern gives "MODERN SET".
        catalogueText.text = ((FurnitureType)p_type).ToString().ToUpper() + " SET";
        SetAllNodesActive(false);

        // ResetFurnitures shows every node again after the line above hid them. The loop then
        // places every class with the one type, which hides each node again.
        ResetFurnitures();
        for (int i = 0; i < m_furnitures.Count; i++)
        {
            SetFurnitureActive((FurnitureClass)i, true);
            SetFurniture((FurnitureClass)i, (FurnitureType)p_type);
        }
    }

    /// <summary>
    /// Empties the room; as a side effect, every node becomes visible.
    /// </summary>
    public void ResetFurnitures() {
        foreach (KeyValuePair<FurnitureClass, DesignHomeFurniture> item in m_furnitures) {
            SetFurnitureActive(item.Key, false);
        }
    }

    public void RemoveSelectedFurniture() {
        SetFurnitureActive(m_selectedClass, false);
        // Overrides the false mode that SetFurnitureActive just set, so the emptied slot's node
        // stays marked the way SetSelectedFurniture marks the selected one.
        SetNodeMode(m_selectedClass, true);
    }

    public FurnitureClass GetSelectedFurniture() {
        return m_selectedClass;
    }

    public void SetNodeMode(FurnitureClass p_class, bool p_active) {
        m_nodeButtons[p_class].UpdateMode(p_active);
    }

    public void SetNodeActive(FurnitureClass p_class, bool p_active) {
        m_nodeButtons[p_class].gameObject.SetActive(p_active);
    }

    public void SetAllNodesActive(bool p_isActive) {
        // The tap sound plays on every call, so each mode switch that calls this also plays it.
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");

        foreach (KeyValuePair<FurnitureClass, DesignHomeNodeButton> item in m_nodeButtons) {
            item.Value.gameObject.SetActive(p_isActive);
        }
    }

    public void SetAllNodesMode(bool p_isActive) {
        foreach (KeyValuePair<FurnitureClass, DesignHomeNodeButton> item in m_nodeButtons) {
            item.Value.UpdateMode(p_isActive);
        }
    }

    /// <summary>
    /// Clears the mode on every node and then sets it only on p_class, so at most one node is
    /// marked. The decorate footer is told about the same class.
    /// </summary>
    public void SetSelectedFurniture(FurnitureClass p_class = FurnitureClass.Carpet) {
        SetAllNodesMode(false);
        SetNodeMode(p_class, true);

        m_selectedClass = p_class;
        m_decorateFooter.SetSelectedFurniture(p_class);
    }

    public void OpenInfo(DesignHomeDecorateItem p_item) {
        m_infoScreen.Open(p_item.GetFurnitureType(), p_item.GetFurnitureClass());
    }

    public void SetSettingByHistory(DesignHomeHistoryItem p_item) {
        // Turns the item's sibling position into a history index, with the newest room listed
        // first. With 5 rooms, sibling 0 gives 4 and sibling 4 gives 0.
        currentGalleryRoom = (BundledManager<DesignHomeManager>.Instance.GetFurnitureHistory().Count) - (p_item.gameObject.transform.GetSiblingIndex()) - 1;
        Debug.Log("<color=orange> [GALLERY SCREENSHOT] CURRENT ROOM INDEX: " + currentGalleryRoom + "->" +  PlayerPrefs.GetInt(CURRENT_GALLERY_ROOM + currentGalleryRoom) + "</color>");
        SetSetting(p_item.GetSetting());
        // Hides the nodes that SetSetting left visible for empty slots.
        SetAllNodesActive(false);
    }

    public void OnTapSubmit() {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");

        // Collects the active pieces, each keyed by the class the piece reports for itself.
        Dictionary<FurnitureClass, FurnitureType> selectedFurniture = new Dictionary<FurnitureClass, FurnitureType>();
        foreach (KeyValuePair<FurnitureClass, DesignHomeFurniture> item in m_furnitures) {
            if (item.Value.IsActive()) {
                selectedFurniture.Add(item.Value.GetFurnitureClass(), item.Value.GetFurnitureType());
            }
        }

        // A design needs at least three placed pieces.
        if (selectedFurniture.Count >= 3) {

            //adjust room index
            if (BundledManager<DesignHomeManager>.Instance.GetFurnitureHistory().Count < 10) {
                currentGalleryRoom = BundledManager<DesignHomeManager>.Instance.GetFurnitureHistory().Count;
            } else {
                currentGalleryRoom = 9;
            }

            BundledManager<DesignHomeManager>.Instance.SubmitSetting(selectedFurniture);

            OpenLoungeMode();

            // The share preview appears only for a Facebook-logged-in player outside the tutorial.
            if (FB.IsLoggedIn && !BaseBundledOverlay<DesignHomeTutorialOverlay>.Instance.m_isOnTutorial) {
                ShowSharePreview();
            }
        } else {
            // Fills the prompt with the number of pieces still missing: with 1 piece placed it
            // shows 2.
            BaseCanvas<PromptOverlay>.Instance.UpdateMessageParams((3 - selectedFurniture.Count).ToString());
            BaseCanvas<PromptOverlay>.Instance.Open("Whoops!", "You need at least {[PARAM]} more furniture to submit this design!");
        }
    }

    public void OpenRewardScreen(ulong p_coinsReward, int p_furnitureCount, int p_highestSame, FurnitureType p_type) {
        m_rewardScreen.Open(p_coinsReward,p_furnitureCount,p_highestSame,p_type);
    }

    public void CloseRewardScreen() {
        m_rewardScreen.Close();
    }

    public DesignHomeMode GetMode() {
        return m_mode;
    }

    /// <summary>
    /// Hides the top bar header while an info panel is open; OnClickCloseInfo shows it again and
    /// closes both panels.
    /// </summary>
    public void OnClickInfoDesignHome() {
        // disable header
        BaseCanvas<TopBarHUD>.Instance.HideHeader(true);
        designHomeInfo.SetActive(true);
        UpdateInfoButtonCount();
    }

    public void OnClickInfoFurniture() {
        // disable header
        BaseCanvas<TopBarHUD>.Instance.HideHeader(true);
        furnitureInfo.SetActive(true);
        UpdateFurnitureButtonCount();
    }

    public void OnClickCloseInfo() {
        // enable header
        BaseCanvas<TopBarHUD>.Instance.HideHeader(false);
        furnitureInfo.SetActive(false);
        designHomeInfo.SetActive(false);
    }

    /// <summary>
    /// Increments the stored count; a missing key reads as 0, so the first tap stores 1. All three
    /// stored counts are then sent to the tracker together.
    /// </summary>
    public void UpdateInfoButtonCount() {
        infoButtonCount = PlayerPrefs.GetInt(Constants.INFO_BUTTON_COUNT);
        infoButtonCount++;
        PlayerPrefs.SetInt(Constants.INFO_BUTTON_COUNT, infoButtonCount);
        MonoManager<DeltaDNAManager>.Instance.ShowRoomInfoTracker(PlayerPrefs.GetInt(Constants.INFO_BUTTON_COUNT), PlayerPrefs.GetInt(Constants.FURNITURE_BUTTON_COUNT), PlayerPrefs.GetInt(Constants.SHARE_BUTTON_COUNT));
    }

    /// <summary>
    /// Same pattern as UpdateInfoButtonCount, for the furniture info button.
    /// </summary>
    public void UpdateFurnitureButtonCount() {
        furnitureButtonCount = PlayerPrefs.GetInt(Constants.FURNITURE_BUTTON_COUNT);
        furnitureButtonCount++;
        PlayerPrefs.SetInt(Constants.FURNITURE_BUTTON_COUNT, furnitureButtonCount);
        MonoManager<DeltaDNAManager>.Instance.ShowRoomInfoTracker(PlayerPrefs.GetInt(Constants.INFO_BUTTON_COUNT), PlayerPrefs.GetInt(Constants.FURNITURE_BUTTON_COUNT), PlayerPrefs.GetInt(Constants.SHARE_BUTTON_COUNT));
    }

    /// <summary>
    /// Same pattern as UpdateInfoButtonCount, for the share button.
    /// </summary>
    public void UpdateShareButtonCount() {
        shareButtonCount = PlayerPrefs.GetInt(Constants.SHARE_BUTTON_COUNT);
        shareButtonCount++;
        PlayerPrefs.SetInt(Constants.SHARE_BUTTON_COUNT, shareButtonCount);
        MonoManager<DeltaDNAManager>.Instance.ShowRoomInfoTracker(PlayerPrefs.GetInt(Constants.INFO_BUTTON_COUNT), PlayerPrefs.GetInt(Constants.FURNITURE_BUTTON_COUNT), PlayerPrefs.GetInt(Constants.SHARE_BUTTON_COUNT));
    }

    /// <summary>
    /// With false, hides the header and the footers' parent so the capture shows only the room, and
    /// hides an open reward screen while remembering it. With true, shows them again and re-shows
    /// the reward screen only if it was hidden this way.
    /// </summary>
    public void ToggleRoomBackground(bool p_activate) {
        if (p_activate) {
            BaseCanvas<TopBarHUD>.Instance.HideHeader(false);
            m_loungeFooter.transform.parent.gameObject.SetActive(true);
            if (rewardScreenOpened) {
                m_rewardScreen.gameObject.SetActive(true);
                rewardScreenOpened = false;
            }
        } else {
            BaseCanvas<TopBarHUD>.Instance.HideHeader(true);
            m_loungeFooter.transform.parent.gameObject.SetActive(false);
            if (m_rewardScreen.gameObject.activeSelf) {
                m_rewardScreen.gameObject.SetActive(false);
                rewardScreenOpened = true;
            }
        }
    }

    /// <summary>
    /// The UI is hidden first; the coroutine then captures the screen at the end of a later frame.
    /// </summary>
    private void ShowSharePreview() {
        ToggleRoomBackground(false);
        StartCoroutine(ShowShareRoomOverlay());
    }

    IEnumerator ShowShareRoomOverlay() {
        // ReadPixels reads the rendered frame, so waiting for the end of the frame means the
        // hidden UI is already gone from the image.
        yield return new WaitForEndOfFrame();

        //include only area occupied by room background
        Vector2 minPoint = Camera.main.WorldToScreenPoint(this.transform.TransformPoint(roomScreen.rectTransform.rect.min));
        Vector2 maxPoint = Camera.main.WorldToScreenPoint(this.transform.TransformPoint(roomScreen.rectTransform.rect.max));

        // The size is in screen pixels, and the int casts below drop any fraction.
        float width = maxPoint.x - minPoint.x;
        float height = maxPoint.y - minPoint.y;

        //create texture
        Texture2D tex = new Texture2D((int)width, (int)height, TextureFormat.RGB24, false);
        // Reads the room's rect starting at minPoint, wherever the room sits on screen.
        tex.ReadPixels(new Rect(minPoint.x, minPoint.y, width, height), 0, 0);
        // Apply uploads the read pixels. The share overlay gets the texture for the preview and
        // TakeAndUploadScreenshot as its share action.
        tex.Apply();

        BaseCanvas<ShareRoomOverlay>.Instance.Open(tex, TakeAndUploadScreenshot);
        ToggleRoomBackground(true);
    }

    /// <summary>
    /// Changes nothing when p_adjust is false. With ten rooms, i runs 0 to 8, so key 0 takes key
    /// 1's value and key 8 takes key 9's.
    /// </summary>
    public void UpdateIsSharedIndex (bool p_adjust) {
        if (p_adjust) {

            for (int i = 0; i < (BundledManager<DesignHomeManager>.Instance.GetFurnitureHistory().Count-1); i++ ){
                // Shifts each room's shared flag down one slot, matching a history that dropped
                // its oldest entry. The new room is already in the list, so the last slot written
                // (the new room's) takes the flag of the slot past it, which is never set: 0.
                PlayerPrefs.SetInt(CURRENT_GALLERY_ROOM + i, PlayerPrefs.GetInt(CURRENT_GALLERY_ROOM + (i + 1)));
            }
        }
    }

    /// <summary>
    /// Offers to share only when the flag for currentGalleryRoom is 0, which includes a missing
    /// key. A player who is not logged in gets the guest overlay instead.
    /// </summary>
    public void CheckScreenshotConfirmation() {
        if (FB.IsLoggedIn) {
            if(PlayerPrefs.GetInt(CURRENT_GALLERY_ROOM + currentGalleryRoom) == 0) {
                BaseCanvas<ConfirmationOverlay>.Instance.Open("Share?", "Share with your friends now and get free coins!", TakeAndUploadScreenshot);
            }
            else {
                BaseCanvas<PromptOverlay>.Instance.Open("Already Shared!", "You have already shared this picture");
            }
        } else {
            BaseBundledOverlay<GuestOverlay>.Instance.Open();
        }
    }

    public void TakeAndUploadScreenshot() {
        // The share button stays disabled until HandleScreenshotResult runs. The other overlays
        // are hidden and the watermark is shown so that only the room and the watermark are
        // captured.
        shareBtn.interactable = false;
        BaseCanvas<ConfirmationOverlay>.Instance.gameObject.SetActive(false);
        BaseCanvas<ShareRoomOverlay>.Instance.gameObject.SetActive(false);
        watermark.SetActive(true);
        ToggleRoomBackground(false);
        StartCoroutine(TakeMansionScreenshot());
    }

    IEnumerator TakeMansionScreenshot() {
        yield return new WaitForEndOfFrame();

        //include only area occupied by room background
        Vector2 minPoint = Camera.main.WorldToScreenPoint(this.transform.TransformPoint(roomScreen.rectTransform.rect.min));
        Vector2 maxPoint = Camera.main.WorldToScreenPoint(this.transform.TransformPoint(roomScreen.rectTransform.rect.max));

        float width = maxPoint.x - minPoint.x;
        float height = maxPoint.y - minPoint.y;

        //create texture
        Texture2D tex = new Texture2D((int)width, (int)height, TextureFormat.RGB24, false);
        // Same capture as the preview, but this one includes the watermark.
        tex.ReadPixels(new Rect(minPoint.x, minPoint.y, width, height), 0, 0);
        tex.Apply();

        ToggleRoomBackground(true);

        //process texture into png
        byte[] screenshot = tex.EncodeToPNG();
        Destroy(tex);

        watermark.SetActive(false);

        //share using facebook
        WWWForm wwwForm = new WWWForm();
        // Sends the PNG as the "image" field of a form post to the player's photos.
        // HandleScreenshotResult receives the reply.
        wwwForm.AddBinaryData("image", screenshot, "Mansion.png");
        FB.API("me/photos", HttpMethod.POST, HandleScreenshotResult, wwwForm);
    }

    /// <summary>
    /// Checks run in this order: null, error, cancelled, then a non-empty raw result counts as
    /// success. Success pays 50,000 coins and flags whichever room currentGalleryRoom points to
    /// when the reply arrives.
    /// </summary>
    void HandleScreenshotResult (IResult result) {
        shareBtn.interactable = true;
        if (result == null) {
            Debug.Log("<color=orange> [SCREENSHOT] Null Response</color>");
            return;
        }

        if (!string.IsNullOrEmpty(result.Error)) {
            Debug.Log("<color=orange> [SCREENSHOT] Error Response: " + result.Error + "</color>");
            BaseCanvas<PromptOverlay>.Instance.Open("Error!", "An error occurred. Failed to upload screenshot");
        }
        else if (result.Cancelled) {
            Debug.Log("<color=orange> [SCREENSHOT] Cancelled Response: " + result.RawResult + "</color>");
        }
        else if (!string.IsNullOrEmpty(result.RawResult)) {
            Debug.Log("<color=orange> [SCREENSHOT] Success Response: " + result.RawResult + "</color>");
            BaseCanvas<PromptOverlay>.Instance.Open("Success!", "Room shared successfully! Here's 50,000 coins!");
            MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(50000, "Share Mansion Reward");
            BaseCanvas<TopBarHUD>.Instance.UpdateCoins();
            
            PlayerPrefs.SetInt(CURRENT_GALLERY_ROOM + currentGalleryRoom, 1);
        }
        else {
            Debug.Log("<color=orange> [SCREENSHOT] Empty Response </color>");
        }
    }

    public void GoToSlots() {
        // Coming from the slots menu or a slots game, one back step is enough. Any other source
        // goes back to the lobby first and then opens slots from the main menu.
        if (BaseCanvas<TopBarHUD>.Instance.m_prevMode == GameMode.SlotsMenu || BaseCanvas<TopBarHUD>.Instance.m_prevMode == GameMode.Slots) {
            BaseCanvas<TopBarHUD>.Instance.OnClickBack();
        } else {
            // Goes back step by step until the lobby is reached (the lobby's mode is Standby). If
            // OnClickBack never reaches it, this loop never ends.
            while (Profile.GetGameMode() != GameMode.Standby) {
                BaseCanvas<TopBarHUD>.Instance.OnClickBack();
            }
            BaseBundledOverlay<MainMenuOverlay>.Instance.OnClickSlots();
        }
    }

    /// <summary>
    /// A hidden Table node counts as a placed table.
    /// </summary>
    public bool IsTablePlaced() {
        return !m_nodeButtons[FurnitureClass.Table].gameObject.activeSelf;
    }
}
