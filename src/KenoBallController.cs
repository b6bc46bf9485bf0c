/*
 * Draws up to max_draw distinct keno numbers and animates a ball for each one. A draw picks a
 * number, moves the current ball from its start point to checkpoint 0, then plays the number's
 * sound and the ball's animation. After two seconds the ball fades while moving onto the HUD tile
 * for that number. Its history ball then appears, draw_count and the HUD counter go up, and the
 * HUD controller is asked to start the next draw. draw_count indexes every ball array, and number
 * carries the latest value from draw to MoveToFunc.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KenoBallController : MonoBehaviour
{
    [SerializeField] private RectTransform[] m_checkPoints;
    /// <summary>
    /// Indexed by draw_count, which reaches max_draw - 1, so this array and history_ball need at
    /// least max_draw entries.
    /// </summary>
    [SerializeField] private RectTransform[] m_balls;
    [SerializeField] private RectTransform[] history_ball;
    [SerializeField] private RectTransform m_startPoint;
    [SerializeField] private CanvasGroup ballAlpha;
    private int draw_count;
    private int max_draw = 20;
    /// <summary>
    /// Maps draw index to drawn number, so its values are the numbers already used in this round.
    /// </summary>
    private Dictionary<int, int> drawnNumbers;
    private string number;
    public float fadeTime;
    public float duration;

    private void Start()
    {
        Initialize();
    }

    #region DrawAnimation
    public void Initialize()
    {
        draw_count = 0;
        // Start calls this, so drawnNumbers exists before the first draw and is emptied again for
        // each round.
        drawnNumbers = new Dictionary<int, int>();
        for (int i = 0; i < m_balls.Length; i++)
        {            
            m_balls[i].position = m_startPoint.position;
            m_balls[i].sizeDelta = new Vector2(m_startPoint.sizeDelta.x, m_startPoint.sizeDelta.y);
            m_balls[i].gameObject.SetActive(true);
            m_balls[i].gameObject.GetComponent<CanvasGroup>().alpha = 1f;
        }

        foreach (RectTransform historyBall in history_ball)
        {
            historyBall.gameObject.GetComponent<CanvasGroup>().alpha = 0f;
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.D))
        {
            Initialize();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            draw();
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            MoveToFunc();
        }
    }

    public void draw()
    {
        MonoManager<AudioManager>.Instance.PlaySound("kenoDrawBall", false);

        if (draw_count < max_draw)
        {
            // The upper bound is exclusive, so values run from 1 to 80.
            int drawnNumber = UnityEngine.Random.Range(1, 81);
            // A repeated number triggers a fresh draw through recursion until an unused number
            // comes up.
            if (drawnNumbers.ContainsValue(drawnNumber))
            {
                draw();
            }
            else
            {
                drawnNumbers.Add(draw_count, drawnNumber);
                m_balls[draw_count].GetChild(0).GetComponentInChildren<Text>().text = drawnNumber.ToString();
                history_ball[draw_count].GetComponentInChildren<Text>().text = drawnNumber.ToString();
                number = drawnNumber.ToString();
                // Switching the ball off and on again re-enables it before it moves.
                m_balls[draw_count].gameObject.SetActive(false);
                m_balls[draw_count].gameObject.SetActive(true);
                MoveToMiddle(m_balls[draw_count], m_checkPoints[0]);
            }
        }
        else
        {
            // Once all max_draw numbers are out, control goes back to the HUD controller.
            BaseBundledOverlay<KenoHUD>.Instance.controller.StartDraw();
        }
    }

    private void MoveToMiddle(RectTransform p_object, RectTransform p_target, bool p_lerp = true)
    {
        p_object.GetComponent<CanvasGroup>().alpha = 1f;

        if (p_lerp == false)
        {
            p_object.position = p_target.position;
            p_object.sizeDelta = new Vector2(p_target.rect.width, p_target.rect.height);
        }
        else
        {
            MoveTo(m_balls[draw_count], m_checkPoints[0], AfterMiddle);
        }
    }

    private void MoveToFunc()
    {
        FadeBallOut(m_balls[draw_count].GetComponent<CanvasGroup>());
        // number is 1-based and m_numbers is 0-based, so "7" targets m_numbers[6]. FadeBallOut
        // runs first because it stops all coroutines, and the move must start after that.
        MoveTo(m_balls[draw_count], BaseBundledOverlay<KenoHUD>.Instance.controller.m_numbers[int.Parse(number)-1].GetComponent<RectTransform>(), transitionColor);
        BaseBundledOverlay<KenoHUD>.Instance.controller.CheckTile(int.Parse(number));

    }

    private void AfterMiddle()
    {
        MonoManager<AudioManager>.Instance.PlaySound(number, false);
        m_balls[draw_count].GetComponent<Animator>().SetTrigger("Play");
        // The two-second delay leaves time for the number's sound and the Play animation.
        Invoke("MoveToFunc", 2f);
    }

    private void transitionColor()
    {
        history_ball[draw_count].gameObject.GetComponent<CanvasGroup>().alpha = 1f;
        // draw_count advances only here, after the ball has landed on its tile.
        draw_count++;
        BaseBundledOverlay<KenoHUD>.Instance.controller.drawCounter++;
        BaseBundledOverlay<KenoHUD>.Instance.controller.StartDraw();
    }

    private void MoveTo(RectTransform p_object, RectTransform p_target, System.Action callback = null, bool p_lerp = true)
    {
        if (p_lerp == false)
        {
            p_object.position = p_target.position;
            p_object.sizeDelta = new Vector2(p_target.rect.width, p_target.rect.height);
        }
        else
        {
            StartCoroutine(MoveToAnim(p_object, p_target, callback));
        }
    }

    private IEnumerator MoveToAnim(RectTransform p_object, RectTransform p_target, System.Action callback = null)
    {
        float currentTime = 0;

        // The loop always lasts about 0.3 seconds. duration only changes how far each step goes.
        while (currentTime <= 0.3f)
        {
            currentTime += Time.deltaTime;
            float progress = currentTime / duration;
            // Each frame lerps from the current position, so the ball eases in. With duration 0.3,
            // at 0.15 seconds it covers half the remaining distance.
            p_object.position = Vector3.Lerp(p_object.position, p_target.position, progress);
            p_object.sizeDelta = Vector2.Lerp(p_object.sizeDelta, new Vector2(p_target.rect.width, p_target.rect.height), progress);
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }
    #endregion
    #region Alpha
    private void FadeBallOut(CanvasGroup alpha)
    {
        StopAllCoroutines();
        StartCoroutine(FadeOutCoroutine(alpha, fadeTime));
    }
    private IEnumerator FadeOutCoroutine(CanvasGroup alpha, float duration)
    {
        // Each frame lowers alpha by deltaTime/fadeTime. With fadeTime 0.5 at 60 fps, that is
        // about 0.033 per frame, or roughly 30 frames.
        for (float t = 1f; t > 0f; t -= Time.deltaTime / duration)
        {
            alpha.alpha = t;
            yield return null;
        }
        // The last frame may leave a small positive alpha, so the ball is set fully transparent
        // here.
        alpha.alpha = 0f;
    }
    #endregion
}
