/*
 * Blackjack settings panel that copies stored preferences into its controls and writes each change
 * straight back. OnEnable loads the sound flags from PlayerDataManager and the deck count, dealer
 * mode, insurance and surrender values from PlayerPrefs. Start attaches the toggle listeners that
 * save changes. The deck count is kept only in the "BJDeckCount" key, and the two deck buttons
 * keep it within 1 to 6 by being enabled or disabled; no clamping is done. Pages are shown one at
 * a time, tracked by currentPage and stepped by the prev and next buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BlackjackSettingsOverlay : BaseOverlay<BlackjackSettingsOverlay>
{
 [SerializeField]
 private GameObject[] pages;
 [SerializeField]
 private Button prevButton;
 [SerializeField]
 private Button nextButton;
 [SerializeField]
 private Toggle soundEffectsToggle;
 [SerializeField]
 private Toggle backgroundSoundsToggle;
 [SerializeField]
 private Button decreaseDeckButton;
 [SerializeField]
 private Button increaseDeckButton;
 [SerializeField]
 private Text deckCountText;
 [SerializeField]
 private Toggle dealerModeToggle;
 [SerializeField]
 private Toggle insuranceToggle;
 [SerializeField]
 private Toggle surrenderToggle;
 /// <summary>
 /// Index into pages of the page now shown.
 /// </summary>
 private int currentPage;
	
 private void Start()
 {
   soundEffectsToggle.onValueChanged.AddListener(ToggleSoundEffects);
   backgroundSoundsToggle.onValueChanged.AddListener(ToggleBackgroundSounds);
   dealerModeToggle.onValueChanged.AddListener(ToggleDealerMode);
   insuranceToggle.onValueChanged.AddListener(ToggleInsurance);
   surrenderToggle.onValueChanged.AddListener(ToggleSurrender);
 }

 /// <summary>
 /// On the first enable Start has not run yet, so setting isOn here fires no listener. On later
 /// enables, a toggle whose value changes here calls its handler, which plays the click and saves
 /// the same value.
 /// </summary>
 private void OnEnable()
 {
   this.soundEffectsToggle.isOn = MonoManager<PlayerDataManager>.Instance.isSFXEnable;
   this.backgroundSoundsToggle.isOn = MonoManager<PlayerDataManager>.Instance.IsMusicEnable;
   // A missing key means one deck. Example: a stored 1 disables decrease, and a stored 6 disables
   // increase.
   int deckCount = PlayerPrefs.GetInt("BJDeckCount", 1);
   this.decreaseDeckButton.interactable = deckCount > 1;
   this.increaseDeckButton.interactable = deckCount < 6;
   this.deckCountText.text = deckCount.ToString();
   // Toggles are stored as 0 or 1; any positive value reads as on, and a missing key defaults to
   // on.
   this.dealerModeToggle.isOn = PlayerPrefs.GetInt("BJDealerMode", 1) > 0;
   this.insuranceToggle.isOn = PlayerPrefs.GetInt("BJInsurance", 1) > 0;
   this.surrenderToggle.isOn = PlayerPrefs.GetInt("BJSurrender", 1) > 0;
   this.currentPage = 0;
 }

 public void OnClickPrev()
 {
   MonoManager<AudioManager>.Instance.PlaySound("tapbt");
   // Hides the current page before moving. Only prevButton being non-interactable on page 0 stops
   // the index going below 0 through this button.
   this.pages[this.currentPage].SetActive(false);
   --this.currentPage;
   this.prevButton.interactable = this.currentPage > 0;
   this.pages[this.currentPage].SetActive(true);
   this.nextButton.interactable = true;
 }

 public void OnClickNext()
 {
   MonoManager<AudioManager>.Instance.PlaySound("tapbt");
   this.pages[this.currentPage].SetActive(false);
   ++this.currentPage;
   // Example: from page 1, next moves to page 2 and disables itself, so page 2 is the last.
   this.nextButton.interactable = this.currentPage < 2;
   this.pages[this.currentPage].SetActive(true);
   this.prevButton.interactable = true;
 }

 public void ToggleSoundEffects(bool enable)
 {
   // The click plays before effects are turned off and after they are turned on, so in both
   // directions it is issued while effects are enabled.
   if (!enable)
   MonoManager<AudioManager>.Instance.PlaySound("tapbt");
   MonoManager<PlayerDataManager>.Instance.EnableSFX(enable);
   if (!enable)
    return;
   MonoManager<AudioManager>.Instance.PlaySound("tapbt");
 }

 public void ToggleBackgroundSounds(bool enable)
 {
   MonoManager<AudioManager>.Instance.PlaySound("tapbt");
   MonoManager<PlayerDataManager>.Instance.EnableMusic(enable);
   // Reads the flag back after EnableMusic. When music is on, it stops any current music and then
   // starts "BlackjackBGM".
   if (MonoManager<PlayerDataManager>.Instance.IsMusicEnable)
   {
     MonoManager<AudioManager>.Instance.StopMusic();
     MonoManager<AudioManager>.Instance.PlayMusic("BlackjackBGM", true);
   }
   else
    MonoManager<AudioManager>.Instance.StopMusic();
 }

 public void OnClickDecrease()
 {
   MonoManager<AudioManager>.Instance.PlaySound("tapbt");
   this.DecreaseDeck();
 }

 public void OnClickIncrease()
 {
   MonoManager<AudioManager>.Instance.PlaySound("tapbt");
   this.IncreaseDeck();
 }

 public void ToggleDealerMode(bool enable)
 {
   MonoManager<AudioManager>.Instance.PlaySound("tapbt");
   // Convert.ToInt32 stores true as 1 and false as 0; the HUD is given the toggle's current state.
   PlayerPrefs.SetInt("BJDealerMode", Convert.ToInt32(enable));
   BaseBundledOverlay<BlackjackHUD>.Instance.SetDealerMode(this.dealerModeToggle.isOn);
 }

 public void ToggleInsurance(bool enable)
 {
   MonoManager<AudioManager>.Instance.PlaySound("tapbt");
   PlayerPrefs.SetInt("BJInsurance", Convert.ToInt32(enable));
 }

 public void ToggleSurrender(bool enable)
 {
   MonoManager<AudioManager>.Instance.PlaySound("tapbt");
   PlayerPrefs.SetInt("BJSurrender", Convert.ToInt32(enable));
 }

 public void OnClickClose()
 {
   MonoManager<AudioManager>.Instance.PlaySound("tapbt");
   this.Close();
 }

 public void DecreaseDeck()
 {
   MonoManager<AudioManager>.Instance.PlaySound("tapbt");
   int deckCount = PlayerPrefs.GetInt("BJDeckCount", 1);
   int count = deckCount - 1;
   // Example: a stored 2 becomes 1, which disables decrease and re-enables increase. No lower
   // bound is checked here; the decrease button's state is what keeps the count at 1 or more.
   this.decreaseDeckButton.interactable = count > 1;
   this.increaseDeckButton.interactable = true;
   this.deckCountText.text = count.ToString();
   PlayerPrefs.SetInt("BJDeckCount", count);
 }

 public void IncreaseDeck()
 {
   MonoManager<AudioManager>.Instance.PlaySound("tapbt");
   int deckCount = PlayerPrefs.GetInt("BJDeckCount", 1);
   int count = deckCount + 1;
   // Example: a stored 5 becomes 6 and disables increase. The button state, not a check here, caps
   // the count at 6.
   this.increaseDeckButton.interactable = count < 6;
   this.decreaseDeckButton.interactable = true;
   this.deckCountText.text = count.ToString();
   PlayerPrefs.SetInt("BJDeckCount", count);
 }
}
