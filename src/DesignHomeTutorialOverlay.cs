/*
 * Runs an eleven-step tutorial for the home-design screen, moving forward one step on each
 * NextScreen call. Most steps play a tap sound, cancel pending Invoke calls, drive
 * DesignHomeOverlay (opening it, placing furniture, entering decorate mode, submitting) or
 * DesignHomeManager (granting furniture), hide every panel, refresh the dialog and report the step
 * to DeltaDNAManager. UpdateDialogText switches between a large dialog box shown with m_zoe and a
 * mini box shown without it, then swaps the English line for its localized form when one exists.
 * The last step closes the overlay and opens a prompt whose action goes through
 * TopBarHUD.OnClickBack.
 */
using UnityEngine;
using UnityEngine.UI;

public class DesignHomeTutorialOverlay : BaseBundledOverlay<DesignHomeTutorialOverlay>
{
    /// <summary>
    /// Panels indexed by step number. Steps 3 to 6 activate m_screens[step], so the array needs at
    /// least seven entries. Null entries are skipped when hiding.
    /// </summary>
    [SerializeField] private GameObject[] m_screens;

    [SerializeField] private GameObject m_textBox;
    [SerializeField] private Text m_zoeDialog;

    [SerializeField] private GameObject m_miniTextBox;
    [SerializeField] private Text m_zoeMiniDialog;

    [SerializeField] private GameObject m_zoe;
    [SerializeField] private GameObject m_tapAnywhere;
    
    [SerializeField] private GameObject m_sofaTutorial;

    /// <summary>
    /// Set to true by Open(int) and cleared only by step 10.
    /// </summary>
    public bool m_isOnTutorial;

    private bool m_isFocus = true;
    private SpriteRenderer[] m_spriteRenderers;
    /// <summary>
    /// Index of the step last shown. At -1 no step has run yet, so the next NextScreen call lands
    /// on step 0.
    /// </summary>
    public int m_currentScreen = -1;
    private int m_prevScreen = -1;

    /// <summary>
    /// Opens the base overlay, then starts at step 0, because Open(-1) sets the counter one below
    /// the first step.
    /// </summary>
    public override void Open()
    {
        base.Open();
        Open(-1);
    }

    /// <summary>
    /// Sets the counter and advances once, so the tutorial shows step p_startScreen + 1; for
    /// example, Open(2) shows step 3. This overload does not call base.Open(). Only steps 0, 3 and
    /// 7 set the dialog layout, so starting at any other step keeps whichever box was visible
    /// before.
    /// </summary>
    public void Open(int p_startScreen)
    {
        m_currentScreen = p_startScreen;
        m_isOnTutorial = true;
        NextScreen();
    }

    public override void Close()
    {
        base.Close();
    }

    /// <summary>
    /// Increments the step and runs its case. Counts past 10 match no case and do nothing.
    /// ShowRoomTutorial always receives the step number plus one, for example 5 for step 4.
    /// </summary>
    public void NextScreen()
    {
        m_currentScreen++;

        switch (m_currentScreen)
        {
            // Step 0 hides the panels and shows the large dialog. It is the only step with a sound
            // that skips CancelInvoke.
            case 0:
                DeactivateAllScreens();
                UpdateDialogText();

                MonoManager<AudioManager>.Instance.PlaySound("tapbt");
                MonoManager<DeltaDNAManager>.Instance.ShowRoomTutorial(1);
                break;
            // Step 1 opens DesignHomeOverlay and shows a Designer carpet plus a Modern table and
            // chair. It also grants one each of those three items and one Modern sofa to
            // DesignHomeManager. The sofa is granted here but only placed in step 6.
            case 1:
                MonoManager<AudioManager>.Instance.PlaySound("tapbt");
                CancelInvoke();
                BaseBundledOverlay<DesignHomeOverlay>.Instance.Open();
                BaseBundledOverlay<DesignHomeOverlay>.Instance.SetFurniture(FurnitureClass.Carpet, FurnitureType.Designer);
                BaseBundledOverlay<DesignHomeOverlay>.Instance.SetFurnitureActive(FurnitureClass.Carpet, true);
                BaseBundledOverlay<DesignHomeOverlay>.Instance.SetFurniture(FurnitureClass.Table, FurnitureType.Modern);
                BaseBundledOverlay<DesignHomeOverlay>.Instance.SetFurnitureActive(FurnitureClass.Table, true);
                BaseBundledOverlay<DesignHomeOverlay>.Instance.SetFurniture(FurnitureClass.Chair, FurnitureType.Modern);
                BaseBundledOverlay<DesignHomeOverlay>.Instance.SetFurnitureActive(FurnitureClass.Chair, true);

                BundledManager<DesignHomeManager>.Instance.AddFurniture(FurnitureType.Designer, FurnitureClass.Carpet, 1);
                BundledManager<DesignHomeManager>.Instance.AddFurniture(FurnitureType.Modern, FurnitureClass.Table, 1);
                BundledManager<DesignHomeManager>.Instance.AddFurniture(FurnitureType.Modern, FurnitureClass.Chair, 1);
                BundledManager<DesignHomeManager>.Instance.AddFurniture(FurnitureType.Modern, FurnitureClass.Sofa, 1);

                m_prevScreen = 0;
                DeactivateAllScreens();
                UpdateDialogText();

                MonoManager<DeltaDNAManager>.Instance.ShowRoomTutorial(2);
                break;
            case 2:
                MonoManager<AudioManager>.Instance.PlaySound("tapbt");
                CancelInvoke();
                m_prevScreen = 1;
                DeactivateAllScreens();
                UpdateDialogText();

                MonoManager<DeltaDNAManager>.Instance.ShowRoomTutorial(3);
                break;
            case 3:
                MonoManager<AudioManager>.Instance.PlaySound("tapbt");
                CancelInvoke();
                m_prevScreen = 2;
                DeactivateAllScreens();
                UpdateDialogText();
                m_screens[m_currentScreen].SetActive(true);

                MonoManager<DeltaDNAManager>.Instance.ShowRoomTutorial(4);
                break;
            case 4:
                MonoManager<AudioManager>.Instance.PlaySound("tapbt");
                CancelInvoke();
                // Decorate mode is entered first, and then the three pieces from step 1 are set
                // and activated again.
                BaseBundledOverlay<DesignHomeOverlay>.Instance.OpenDecorateMode();

                BaseBundledOverlay<DesignHomeOverlay>.Instance.SetFurniture(FurnitureClass.Carpet, FurnitureType.Designer);
                BaseBundledOverlay<DesignHomeOverlay>.Instance.SetFurnitureActive(FurnitureClass.Carpet, true);
                BaseBundledOverlay<DesignHomeOverlay>.Instance.SetFurniture(FurnitureClass.Table, FurnitureType.Modern);
                BaseBundledOverlay<DesignHomeOverlay>.Instance.SetFurnitureActive(FurnitureClass.Table, true);
                BaseBundledOverlay<DesignHomeOverlay>.Instance.SetFurniture(FurnitureClass.Chair, FurnitureType.Modern);
                BaseBundledOverlay<DesignHomeOverlay>.Instance.SetFurnitureActive(FurnitureClass.Chair, true);

                m_prevScreen = 3;
                DeactivateAllScreens();
                UpdateDialogText();
                m_screens[m_currentScreen].SetActive(true);

                MonoManager<DeltaDNAManager>.Instance.ShowRoomTutorial(5);
                break;
            case 5:
                // Steps 5 and 6 play minigameTap instead of tapbt.
                MonoManager<AudioManager>.Instance.PlaySound("minigameTap");
                CancelInvoke();
                // Puts the Modern sofa icon on the m_sofaTutorial image, then selects the sofa
                // class in the overlay.
                m_sofaTutorial.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = BundledManager<DesignHomeManager>.Instance.GetFurnitureIcon(FurnitureType.Modern, FurnitureClass.Sofa);
                BaseBundledOverlay<DesignHomeOverlay>.Instance.SetSelectedFurniture(FurnitureClass.Sofa);
                m_prevScreen = 4;
                DeactivateAllScreens();
                UpdateDialogText();
                m_screens[m_currentScreen].SetActive(true);

                MonoManager<DeltaDNAManager>.Instance.ShowRoomTutorial(6);
                break;
            case 6:
                MonoManager<AudioManager>.Instance.PlaySound("minigameTap");
                CancelInvoke();
                // Places and shows the Modern sofa granted in step 1.
                BaseBundledOverlay<DesignHomeOverlay>.Instance.SetFurniture(FurnitureClass.Sofa, FurnitureType.Modern);
                BaseBundledOverlay<DesignHomeOverlay>.Instance.SetFurnitureActive(FurnitureClass.Sofa, true);
                m_prevScreen = 5;
                DeactivateAllScreens();
                UpdateDialogText();
                m_screens[m_currentScreen].SetActive(true);

                MonoManager<DeltaDNAManager>.Instance.ShowRoomTutorial(7);
                break;
            case 7:
                MonoManager<AudioManager>.Instance.PlaySound("tapbt");
                CancelInvoke();
                // Submits the design, then closes the overlay's reward screen, in that order.
                BaseBundledOverlay<DesignHomeOverlay>.Instance.OnTapSubmit();
                BaseBundledOverlay<DesignHomeOverlay>.Instance.CloseRewardScreen();
                m_prevScreen = 6;
                DeactivateAllScreens();
                UpdateDialogText();

                MonoManager<DeltaDNAManager>.Instance.ShowRoomTutorial(8);
                break;
            case 8:
                MonoManager<AudioManager>.Instance.PlaySound("tapbt");
                CancelInvoke();
                m_prevScreen = 7;
                DeactivateAllScreens();
                UpdateDialogText();

                MonoManager<DeltaDNAManager>.Instance.ShowRoomTutorial(9);
                break;
            case 9:
                MonoManager<AudioManager>.Instance.PlaySound("tapbt");
                CancelInvoke();
                m_prevScreen = 8;
                DeactivateAllScreens();
                UpdateDialogText();

                MonoManager<DeltaDNAManager>.Instance.ShowRoomTutorial(10);
                break;
            case 10:
                // The final step plays no sound and does not refresh the dialog. It clears
                // m_isOnTutorial, closes this overlay, reports step 11 and then opens the closing
                // prompt.
                CancelInvoke();
                m_isOnTutorial = false;
                Close();
                MonoManager<DeltaDNAManager>.Instance.ShowRoomTutorial(11);
                // The prompt's action is TopBarHUD.OnClickBack.
                BaseCanvas<PromptOverlay>.Instance.Open("Good Luck!", "Play more to collect more furniture! Let's go back to the game now.", BaseCanvas<TopBarHUD>.Instance.OnClickBack);
                break;
        }
    }

    /// <summary>
    /// Hides every non-null panel. Steps that show a panel call this first and activate their own
    /// entry afterwards.
    /// </summary>
    public void DeactivateAllScreens()
    {
        for (int i = 0; i < m_screens.Length; i++)
        {
            if (m_screens[i] != null)
            {
                m_screens[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sets the line for m_currentScreen. Steps 0 and 7 show m_zoe with the large box, and step 7
    /// also brings back m_tapAnywhere. Step 3 hides m_zoe, m_tapAnywhere and the large box and
    /// shows the mini box. All other steps only replace text in whichever box the previous step
    /// left active.
    /// </summary>
    private void UpdateDialogText()
    {
        switch (m_currentScreen)
        {
            case 0:
                m_zoe.SetActive(true);
                m_miniTextBox.SetActive(false);
                m_textBox.SetActive(true);
                m_zoeDialog.text = "Looks like you got yourself a piece of furniture! Let's head over to my place and put it to good use!";
                break;
            case 1:
                m_zoeDialog.text = "Welcome! Can you help decorate my room? I'll make it worth your time, promise!";
                break;
            case 2:
                m_zoeDialog.text = "I already have some Furniture in place, but feel free to move them around in design mode!";
                break;
            case 3:
                m_zoe.SetActive(false);
                m_miniTextBox.SetActive(true);
                m_textBox.SetActive(false);
                m_tapAnywhere.SetActive(false);
                m_zoeMiniDialog.text = "To start let's press the decorate button.";
                break;
            case 4:                
                m_zoeMiniDialog.text = "This is decorate mode. Let's place a couch!";
                break;
            case 5:
                m_zoeMiniDialog.text = "This couch is perfect! Let's try it!";
                break;
            case 6:
                m_zoeMiniDialog.text = "Looks good! Press submit to finalize the design!";
                break;
            case 7:
                // Reaching step 7 reports an achievement update through CasinoGPGManager.
                CasinoGPGManager.Instance.UpdatePlayerAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
                m_zoe.SetActive(true);
                m_miniTextBox.SetActive(false);
                m_textBox.SetActive(true);
                m_tapAnywhere.SetActive(true);
                m_zoeDialog.text = "This looks pretty great! I'll purchase all the furniture you used for this setup!";
                break;
            case 8:
                m_zoeDialog.text = "You can get more Furniture by simply spinning the Slots or buying Briefcases!";
                break;
            case 9:
                m_zoeDialog.text = "Come visit me again anytime if you have any new and interesting designs for me. Bye!";
                break;
        }

        // m_zoe.activeSelf matches the layout set above, so it selects the box that was just
        // written: the large box when m_zoe is shown, the mini box otherwise.
        string finalTranslatedDialog;

        if (m_zoe.activeSelf)
        {
            // The lookup key is "HomeTutorial/" plus the English line just assigned. If
            // TryGetTranslation fails or yields null, the English text stays.
            if (I2.Loc.LocalizationManager.TryGetTranslation("HomeTutorial/" + m_zoeDialog.text, out finalTranslatedDialog) && finalTranslatedDialog != null)
                m_zoeDialog.text = finalTranslatedDialog;
        }
        else
        {
            if (I2.Loc.LocalizationManager.TryGetTranslation("HomeTutorial/" + m_zoeMiniDialog.text, out finalTranslatedDialog) && finalTranslatedDialog != null)
                m_zoeMiniDialog.text = finalTranslatedDialog;
        }
    }
}
