/*
 * Number label with two ways to update. SetValue only writes the text, while UpdateValue also
 * shows the object and plays a pulse: the scale grows to 1.2 over 0.12 s, then returns to 1 over
 * another 0.12 s. MoveTo slides the label to a local position over 0.25 s. None of these methods
 * stops an earlier coroutine, so overlapping calls run side by side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace JGCardsTemplate
{
    public class BJCounter : MonoBehaviour
    {
        #region Variables
        //********** Unity List Variables **********//
        [SerializeField] private Text text;
        #endregion

        #region Methods
        public void SetValue(int value)
        {
            text.text = value.ToString();
        }

        public void UpdateValue(int value)
        {
            text.text = value.ToString();
            // Unity cannot start a coroutine on an inactive GameObject, so activation has to come
            // before StartCoroutine.
            gameObject.SetActive(true);
            StartCoroutine(UpdateValueCoroutine(value));
        }

        private IEnumerator UpdateValueCoroutine(int value)
        {
            Vector2 target = new Vector2(1.2f, 1.2f);
            float time = 0.12f;
            float elapsedTime = 0;
            while (elapsedTime < time)
            {
                // Lerping from the current scale each frame gives an ease-out. The assignment
                // after each loop fixes the exact scale, because the loop can end short of it.
                GetComponent<RectTransform>().localScale = Vector2.Lerp(GetComponent<RectTransform>().localScale, target, (elapsedTime / time));
                elapsedTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            GetComponent<RectTransform>().localScale = target;

            target = new Vector2(1f, 1f);
            elapsedTime = 0;
            while (elapsedTime < time)
            {
                GetComponent<RectTransform>().localScale = Vector2.Lerp(GetComponent<RectTransform>().localScale, target, (elapsedTime / time));
                elapsedTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            GetComponent<RectTransform>().localScale = target;
        }

        public void MoveTo(Vector3 target)
        {
            StartCoroutine(MoveToCoroutine(target));
        }

        private IEnumerator MoveToCoroutine(Vector3 target)
        {
            float time = 0.25f;
            float elapsedTime = 0;
            while (elapsedTime < time)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, target, (elapsedTime / time));
                elapsedTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            transform.localPosition = target;
        }
        #endregion
    }
}
