/*
 * Runs a round-based pick game in which each pick is either an enemy, costing a charge and a
 * heart, or safe, advancing the round and adding 1 to endMultiplier. Open starts the first round.
 * Each selection records the round, then RevealSelectedChoice draws the pick's outcome and hands
 * the other items to RevealOtherChoices. That step ends in ShowResults when charges run out, or in
 * NextRound otherwise. enemyBaseCount grows by one on each odd round reached. enemyTick counts
 * enemies already shown this round, so one round never reveals more enemies than enemyBaseCount.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HighNoonController : BaseProgressiveFixedController<HighNoonController>
{
    #region Properties
    [SerializeField]
    private int enemyTick;
    [SerializeField]
    private int enemyBaseCount;
    [SerializeField]
    private List<Image> heartGrays;
    [SerializeField]
    private List<Animator> heartGrayAnimators;
    [SerializeField]
    private List<Image> heartReds;
    [SerializeField]
    private List<Animator> heartRedAnimators;
    [SerializeField]
    private List<GameObject> hitObjects;

    private List<Sprite> m_DisplayImages;
    /// <summary>
    /// Round at the time of the last pick; NextRound compares it with currentRound to tell whether
    /// that pick advanced the round.
    /// </summary>
    private int previousRound;
    #endregion

    #region Public
    public override void Open(int p_Bonus, ulong p_Bet)
    {
        base.Open(p_Bonus, p_Bet);
        s_name = "High Noon";
        NextRound();
    }

    protected override void NextRound()
    {
        base.NextRound();

        // Grows the enemy count only when a safe pick moved the round on, and then only on odd
        // rounds. Rounds 1 and 2 have one enemy and rounds 3 and 4 have two, while a lost charge
        // replays the same round with the same count.
        if(previousRound < currentRound)
        {
            if(currentRound == 0)
            {
                enemyBaseCount = 0;
            }
            else if(currentRound % 2 == 1)
            {
                enemyBaseCount++;
            }
        }

        // Each round starts with no enemies revealed.
        enemyTick = 0;

        for(int i = 0; i < items.Count; i++)
        {
            items[i].ToggleDisplayImage(false);
            items[i].ToggleButton(true);
            items[i].animator.Play("Idle");
        }

        chargeMessage.text = charges.ToString();
        // roundMultipliers needs an entry for every round the player can reach.
        multiplierMessage.text = roundMultipliers[currentRound].ToString();
    }

    protected override void ResetValues(int bonusCount)
    {
        base.ResetValues(bonusCount);

        enemyBaseCount = 0;
        previousRound = 0;
        enemyTick = 0;

        for(int i = 0; i < heartGrays.Count; i++)
        {
            heartGrays[i].enabled = false;
            heartReds[i].enabled = false;
        }

        // Shows one grey and one red heart per starting charge, with both animations restarted
        // from time 0. charges must not exceed either heart list, and heartGrays.Count also bounds
        // the red list above.
        for(int i = 0; i < charges; i++)
        {
            heartGrays[i].enabled = true;
            heartGrayAnimators[i].Play("Heart_grey", 0, 0);
            heartReds[i].enabled = true;
            heartRedAnimators[i].Play("Heart_red", 0, 0);
        }
    }

    public override void OnObjectSelected(ProgressiveFixedItem item)
    {
        base.OnObjectSelected(item);
        // Saved before the reveal raises currentRound on a safe pick, which is how NextRound
        // detects an advance.
        previousRound = currentRound;
        StartCoroutine(RevealSelectedChoice(item));
    }
    #endregion

    #region Private
    private IEnumerator RevealSelectedChoice(ProgressiveFixedItem item)
    {
        // rnd runs from 0 to enemyBaseCount inclusive, and any nonzero value is an enemy, so a hit
        // has chance enemyBaseCount / (enemyBaseCount + 1). With 2 enemies, 2 of 3 values hit;
        // with 0 the pick is always safe.
        int rnd = UnityEngine.Random.Range(0, enemyBaseCount + 1);
        MonoManager<AudioManager>.Instance.PlaySound("minigameTap");
        
        if(rnd > 0)
        {
            enemyTick++;
            charges-=1;

            item.animator.Play("Button");
            item.ToggleDisplayImage(true);
            item.DisplayImage = images[1];
            yield return new WaitForSeconds(0.25f);
            hitObjects[GetSelectedItemIndex(item)].SetActive(true);
            MoveParticles(hitObjects[GetSelectedItemIndex(item)].transform.position, heartReds[0].transform.position, 5f);
            yield return new WaitForSeconds(1f);
            hitObjects[GetSelectedItemIndex(item)].SetActive(false);

            item.DisplayImage = images[2];
            // Hides the red heart at the new charge count, the last one still lit: going from 3
            // charges to 2 hides heartReds[2].
            heartReds[charges].enabled = false;
            chargeMessage.text = charges.ToString();
        }
        else
        {
            currentRound+=1;
            endMultiplier+=1;
            MonoManager<AudioManager>.Instance.PlaySound("minigameReveal");

            item.animator.Play("Button");
            item.ToggleDisplayImage(true);
            item.DisplayImage = images[3];
            yield return new WaitForSeconds(0.25f);
            hitObjects[GetSelectedItemIndex(item)].SetActive(true);
            MoveParticles(hitObjects[GetSelectedItemIndex(item)].transform.position, multiplierMessage.transform.position, 5f);
            yield return new WaitForSeconds(1f);
            hitObjects[GetSelectedItemIndex(item)].SetActive(false);

            item.DisplayImage = images[4];
        }

        List<ProgressiveFixedItem> otherItems = new List<ProgressiveFixedItem>();
        for(int i = 0; i < items.Count; i++)
        {
            if(item != items[i])
            {
                otherItems.Add(items[i]);
            }
        }

        StartCoroutine(RevealOtherChoices(otherItems));
    }

    /// <summary>
    /// Returns 0 when item is not in items.
    /// </summary>
    private int GetSelectedItemIndex(ProgressiveFixedItem item)
    {
        for(int i = 0; i < items.Count; i++)
        {
            if(items[i] == item)
            {
                return i;
            }
        }

        return 0;
    }

    private IEnumerator RevealOtherChoices(List<ProgressiveFixedItem> p_Items)
    {
        yield return new WaitForSeconds(0.5f);

        for(int i = 0; i < p_Items.Count; i++)
        {
            // The range shrinks as enemies are shown. With enemyBaseCount 2 and a hit already
            // picked, each item has a 1 in 2 chance until one more enemy appears; after that the
            // range holds only 0 and the rest show safe. These reveals leave charges and the round
            // unchanged.
            int rnd = UnityEngine.Random.Range(0, (enemyBaseCount - enemyTick) + 1);

            if(rnd > 0)
            {
                p_Items[i].animator.Play("Button");
                p_Items[i].DisplayImage = images[1];
                p_Items[i].ToggleDisplayImage(true);
                enemyTick+=1;
            }
            else
            {
                p_Items[i].animator.Play("Button");
                p_Items[i].DisplayImage = images[3];
                p_Items[i].ToggleDisplayImage(true);
            }
        }

        yield return new WaitForSeconds(1f);
            
        // Charges are checked only after every reveal, so the board is fully shown before results
        // or the next round.
        if(charges <= 0)
        {
            StartCoroutine(ShowResults());
        }
        else
        {
            NextRound();
        }
    }
    #endregion
}
