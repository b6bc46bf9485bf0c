/*
 * On-screen card that carries its Card data. Reveal swaps the Image sprite for the face sprite
 * indexed by CardData.id in SpriteStorage. MoveTo slides the card to a local position over 0.25 s
 * and can reveal it on arrival, so CardData must be set before a revealing move ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JGCardsTemplate
{
    public class BJCard : MonoBehaviour
    {
        #region Variables
        //********** Data Variables **********//
        private Card cardData;
        #endregion

        #region Properties
        //********** Properties **********//
        public Card CardData
        {
            get { return cardData; }
            set { cardData = value; }
        }
        #endregion

        #region Methods
        public void Reveal()
        {
            GetComponent<Image>().sprite = SpriteStorage.Instance.cards[cardData.id];
        }

        public void MoveTo(Vector3 target, bool reveal = false)
        {
            StartCoroutine(MoveToCoroutine(target, reveal));
        }

        private IEnumerator MoveToCoroutine(Vector3 target, bool reveal)
        {
            float time = 0.25f;
            float elapsedTime = 0;
            while (elapsedTime < time)
            {
                // Each frame lerps from the current position, not the start, so the card eases
                // out. The assignment after the loop snaps it exactly onto the target.
                transform.localPosition = Vector3.Lerp(transform.localPosition, target, (elapsedTime / time));
                elapsedTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            transform.localPosition = target;
            if(reveal)
                Reveal();
        }
        #endregion
    }
}
