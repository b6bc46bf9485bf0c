/*
 * Bonus chest pick. Open resets the reward image, sets a title sprite by game mode and re-enables
 * the chest buttons. Clicking a chest locks every button, draws a random index, and uses it to
 * choose the reward amount, the sprite and the open animation; it then starts ZoomOutAndClose.
 * That coroutine reveals and grows the reward image and calls Close about 2.75 seconds later.
 * Close pays the stored reward as coins in Classic or as a slots bonus win in Slots.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BonusChestOverlay : BaseOverlay<BonusChestOverlay>
{
  [SerializeField]
  private UnityEngine.UI.Image m_titleImage;
  [SerializeField]
  private UnityEngine.UI.Image m_rewardImage;
  [SerializeField]
  private UnityEngine.UI.Button[] m_buttons;
  /// <summary>
  /// Random source for the chest outcome.
  /// </summary>
  private MersenneTwister randGen = new MersenneTwister();

  /// <summary>
  /// Amount chosen in OnClickChest and paid in Close.
  /// </summary>
  private int reward;
  private Animator m_anim;

  protected override void Awake()
  {
    // Cached before base.Awake runs.
    this.m_anim = this.GetComponent<Animator>();
    base.Awake();
  }

  public override void Open()
  {
    // Scale starts at zero so ZoomOutAndClose can grow it.
    this.m_rewardImage.GetComponent<RectTransform>().localScale = Vector3.zero;
    this.m_rewardImage.gameObject.SetActive(false);
    if (Profile.GetGameMode() == GameMode.Classic) 
    {
      this.m_titleImage.sprite = MonoManager<SpriteStorage>.Instance.chestRewards[8];
    } 
    else 
    {
      this.m_titleImage.sprite = MonoManager<SpriteStorage>.Instance.chestRewards[7];
    }
    this.m_titleImage.SetNativeSize();
    foreach (UnityEngine.UI.Button button in this.m_buttons) 
    {
      button.interactable = true;
    }
    base.Open();
  }

  /// <summary>
  /// Sets full opacity at once instead of fading in.
  /// </summary>
  protected override void FadeIn() {
    this.GetComponent<CanvasGroup>().alpha = 1f;
  }

  public void OnClickChest(Animator animator)
  {
    // Locks every chest so only one pick is made per opening; Open re-enables them.
    foreach (UnityEngine.UI.Button button in this.m_buttons) 
    {
      button.interactable = false;
    }
    // Classic: index 0 gives 100, 4 gives 300, any other value gives 200. Slots: 0 gives an empty
    // chest with no sound, 4 gives 100, any other value gives 50.
    int index = this.randGen.Next(5);
    if (Profile.GetGameMode() == GameMode.Classic) 
    {
      StartCoroutine(PlayChestSound());
      if (index == 0) 
      {
        reward = 100;
        m_rewardImage.sprite = MonoManager<SpriteStorage>.Instance.chestRewards[2];
      } 
      else if (index == 4) 
      {
        reward = 300;
        m_rewardImage.sprite = MonoManager<SpriteStorage>.Instance.chestRewards[4];
      } 
      else 
      {
        reward = 200;
        m_rewardImage.sprite = MonoManager<SpriteStorage>.Instance.chestRewards[3];
      }
      animator.Play("ChestOpenGold", 0, 0f);
      // CollectChest is set only for Classic picks.
      MonoManager<PlayerDataManager>.Instance.CollectChest = true;
    } 
    else if (Profile.GetGameMode() == GameMode.Slots) 
    {
      if (index == 0) 
      {
        reward = 0;
        this.m_rewardImage.sprite = MonoManager<SpriteStorage>.Instance.chestRewards[0];
        animator.Play("ChestOpenEmpty", 0, 0f);
      } 
      else if (index == 4) 
      {
        StartCoroutine(PlayChestSound());
        reward = 100;
        this.m_rewardImage.sprite = MonoManager<SpriteStorage>.Instance.chestRewards[2];
        animator.Play("ChestOpenGold", 0, 0f);
      } 
      else 
      {
        StartCoroutine(PlayChestSound());
        reward = 50;
        this.m_rewardImage.sprite = MonoManager<SpriteStorage>.Instance.chestRewards[1];
        animator.Play("ChestOpenGold", 0, 0f);
      }
    }

    StartCoroutine(ZoomOutAndClose());
  }

  /// <summary>
  /// Payment happens here, once: the reward picked is cleared when paid.
  /// </summary>
  public override void Close()
  {
    // In any other mode nothing is paid, but reward is still cleared.
    if (Profile.GetGameMode() == GameMode.Classic) 
    {
      MonoManager<PlayerDataManager>.Instance.AddPlayerCoins((ulong) reward, "Bonus Chest");
    } 
    else if (Profile.GetGameMode() == GameMode.Slots) 
    {
      MonoManager<SlotsGameController>.Instance.ApplyBonusWin(1, reward);
    }
    reward = 0;
    base.Close();
  }

  private IEnumerator ZoomOutAndClose()
  {
    this.m_rewardImage.gameObject.SetActive(true);
    yield return new WaitForSeconds(0.5f);
    float startTime = Time.time;
    float duration = 0.25f;
    Vector3 targetSize = new Vector3(1f, 1f, 1f);
    // Lerps from the current scale with t = elapsed / duration, so each frame closes a growing
    // share of the remaining gap. Example: 0.125 s in, t is 0.5 and the scale moves halfway to 1.
    while (Time.time < (double) startTime + (double) duration)
    {
      this.m_rewardImage.GetComponent<RectTransform>().localScale = Vector3.Lerp(this.m_rewardImage.GetComponent<RectTransform>().localScale, targetSize, (Time.time - startTime) / duration);
      yield return null;
    }
    // The loop ends before t reaches 1, so the scale is set to exactly 1 here.
    this.m_rewardImage.GetComponent<RectTransform>().localScale = targetSize;
    // Total time from the click to Close: 0.5 + 0.25 + 2 seconds.
    yield return new WaitForSeconds(2f);
    this.Close();
  }

  private IEnumerator PlayChestSound() 
  {
    // Chest sound first, then the coin sound half a second later.
    MonoManager<AudioManager>.Instance.PlaySound("chestopen");
    yield return new WaitForSeconds(0.5f);
    MonoManager<AudioManager>.Instance.PlaySound("coindrop");
  }
}
