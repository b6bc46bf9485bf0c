/*
 * Gives a card on the table its face and its movement. Place turns the object on and starts a
 * short coroutine that slides it into drawPosition. Reveal sets the face sprite from CardData and
 * plays the flip animation. Hide resets the first image's layout. isDealt is true after Reveal and
 * false after Hide.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BaccaratCard : MonoBehaviour
{
    private Card cardData = null;
    [SerializeField]
    private RectTransform trans = null;
    [SerializeField]
    private Image[] cardImage = null;

    public bool isDealt = false;
    public CardTransform2D drawPosition;

    public Card CardData { get { return cardData; } set { cardData = value; } }

    /// <summary>
    /// CardData must be set first, because its id indexes the shared sprite list. Every image gets
    /// the same sprite.
    /// </summary>
    public void Reveal()
    {
        for (int i = 0; i < cardImage.Length; i++)
        {
            cardImage[i].sprite = MonoManager<SpriteStorage>.Instance.cards[cardData.id];
        }

        Animator animator = GetComponent<Animator>();
        animator.enabled = true;
        animator.Play("Flip_Card", 0);
        isDealt = true;
    }

    public void Hide()
    {
        // Only the first image is reset: its pivot goes to the left edge and it is anchored to the
        // parent's right edge.
        cardImage[0].GetComponent<RectTransform>().pivot = new Vector2(0, 0.5f);
        cardImage[0].GetComponent<RectTransform>().anchorMin = new Vector2(1, 0);
        cardImage[0].GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
        cardImage[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        isDealt = false;
    }

    public void Place()
    {
        gameObject.SetActive(true);
        trans.pivot = drawPosition.pivot;
        StartCoroutine(PlaceAnim(0.2f));
    }

    IEnumerator PlaceAnim(float p_interval)
    {
        transform.rotation = Quaternion.Euler(drawPosition.rotation);

        float currentTime = 0f;
        while(currentTime <= p_interval)
        {
            currentTime += Time.deltaTime;
            float progress = currentTime / p_interval;

            // Each frame lerps from the current position, not the start, so the motion slows as it
            // nears the target. The last pass has a progress of at least 1, and Lerp clamps it, so
            // the card lands exactly on drawPosition.position.
            trans.anchoredPosition = Vector2.Lerp(trans.anchoredPosition, drawPosition.position, progress);

            yield return null;
        }

        yield return new WaitForEndOfFrame();
    }
}
