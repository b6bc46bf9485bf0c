/*
 * Builds and runs one minigame as a lazily created singleton. Instance and Create ask
 * MinigameSpriteStorage for the level numbered s_level and keep its T component. Open ignores
 * fewer than three bonuses, makes sure an instance exists, shows the object and stores the bet.
 * GameOver clears the HUD's minigame flag, shows the win overlay, applies the bonus win, and for
 * players above level 5 opens the share overlay or flags the rate overlay. Close then clears the
 * static instance and destroys the object, so the next access builds a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseMinigameController<T> : MonoBehaviour where T : MonoBehaviour
{
  /// <summary>
  /// Being static in a generic class, s_level has a separate copy for each T.
  /// </summary>
  public static int s_level = 2;
  public static string s_name = "DefaultName";

  protected static T s_instance;
  public static T Instance
  {
    get
    {
      if (s_instance == null)
      {
        Create();
      }
      return s_instance;
    }
  }

  protected ulong slotBet;
  protected int bonusMultiplier;
  protected int initialMultiplier;
  protected int endMultiplier;

  [SerializeField] protected List<Sprite> images;
  [SerializeField] protected GameObject infoTable = null;

  public static void Create()
  {
    if (s_instance == null)
    {
      GameObject level = MonoManager<MinigameSpriteStorage>.Instance.CreateMinigame(s_level);
      s_instance = level.GetComponent<T>();
    }
  }


  public virtual void Open(int bonusCount, ulong bet)
  {
    if (bonusCount < 3)
    {
      return;
    }
    // Counts above 5 are capped, so 7 becomes 5.
    bonusCount = Mathf.Clamp(bonusCount, 3, 5);
    Create();

    gameObject.SetActive(true);

    // Points the canvas at the main camera, so this object must carry a Canvas component.
    GetComponent<Canvas>().worldCamera = Camera.main;
    slotBet = bet;
  }

  protected virtual void LoadImages()
  {
    images = new List<Sprite>();
  }

  protected virtual void ResetValues(int bonusCount)
  {
    endMultiplier = 0;
    initialMultiplier = 0;
  }

  protected virtual void Close()
  {
    s_instance = null;
    Destroy(gameObject);
  }


  protected virtual IEnumerator ShowResults()
  {
    yield return new WaitForSeconds(1.5f);
  }

  public virtual void ToggleInfoTable(bool flag)
  {
    infoTable.SetActive(flag);
  }

  public void ShowInfoTable()
  {
    infoTable.SetActive(true);
  }

  protected void MoveParticles(Vector3 p_from, Vector3 p_to, float p_time)
  {

  }

  private void UpdateParticle(float p_value)
  {

  }

  public virtual void GameOver(long p_amount)
  {
    BaseCanvas<SlotsHUD>.Instance.minigameActive = false;
    BaseBundledOverlay<ResultOverlay>.Instance.Open("NICE GAME", "You've won " + Tools.ConvertChips((ulong)p_amount) + " Coins");
    MonoManager<SlotsGameController>.Instance.ApplyBonusWin(1, p_amount);

    if (MonoManager<PlayerDataManager>.Instance.Level > 5)
    {
      if (BaseCanvas<RateOverlay>.Instance.rated)
      {
        BaseBundledOverlay<ShareSideOverlay>.Instance.Open(ShareType.Minigame);
      }
      else
      {
        BaseCanvas<RateOverlay>.Instance.shouldOpen = true;
      }
    }

    // Sound and the rate check still run after Close, since Destroy only takes effect at the end
    // of the frame.
    Close();

    MonoManager<AudioManager>.Instance.PlaySound("minigameGameOver", false, 0f);
    if (MonoManager<PlayerDataManager>.Instance.Level > 5 && !BaseCanvas<RateOverlay>.Instance.rated)
    {
      BaseCanvas<RateOverlay>.Instance.shouldOpen = true;
    }
  }
}
