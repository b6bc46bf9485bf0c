/*
 * Sets the chosen machine type, then uses a loading coroutine to swap this menu for the video
 * poker machine and report the table start to analytics. VideoPokerHUD reads the type in its own
 * Open, so it must be set first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The video poker lobby: one button per machine type (VideoPokerType order); choosing one opens
/// that machine.
/// </summary>
public class VideoPokerMenuOverlay : BaseBundledOverlay<VideoPokerMenuOverlay>
{
    #region Variables
    [SerializeField] private Text[] m_typeTitles = new Text[0];
    #endregion

    public override void Open()
    {
        base.Open();
        for (int i = 0; i < m_typeTitles.Length; i++)
        {
            m_typeTitles[i].text = Constants.VideoPokerTypeTitles[i];
        }
    }

    /// <summary>
    /// Machine button; p_type is a VideoPokerType value.
    /// </summary>
    public void OnClickGame(int p_type)
    {
        MonoManager<AudioManager>.Instance.PlaySound("tapbt");
        // Saved before loading, because the machine's Open reads it.
        Profile.SetVideoPokerType((VideoPokerType)p_type);
        StartCoroutine(LoadingCoroutine());
    }

    private IEnumerator LoadingCoroutine()
    {
        BaseCanvas<LoadingOverlay>.Instance.Play(false, GameMode.VideoPoker);
        // The loading overlay starts 0.1 seconds before the menu closes and the machine opens.
        yield return new WaitForSeconds(0.1f);
        BaseCanvas<TopBarHUD>.Instance.HideFooter(true);
        Close();
        Profile.SetGameMode(GameMode.VideoPoker);
        BaseCanvas<TopBarHUD>.Instance.UpdateMode();
        BaseBundledOverlay<VideoPokerHUD>.Instance.Open();

        // Runs before TableStarted, which reads the "startBalance" pref.
        MonoManager<DeltaDNAManager>.Instance.saveCoinStartBalance();
        MonoManager<DeltaDNAManager>.Instance.TableStarted(Profile.GetGameMode().ToString(), Profile.GetLocation().ToString(), PlayerPrefs.GetInt("startBalance"));
    }
}
