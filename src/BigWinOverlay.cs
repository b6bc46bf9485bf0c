/*
 * Shows a big-win overlay that counts a displayed number up to a payout while coin particles play,
 * then closes itself. Open starts the counting coroutine after the base overlay opens, and FadeIn
 * makes the overlay fully visible at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BigWinOverlay : BaseOverlay<BigWinOverlay>
{
	[SerializeField]
	private ParticleSystem m_coinParticles;
    [SerializeField]
    private Text TargetText;
    private ulong currentValue=0;
    private float duration = 2.0f;

    
    public void Open(ulong p_targetValue, ulong p_interval)
    {
        base.Open();
        StartCoroutine(CountTo(p_targetValue, p_interval));
    }

    protected override void FadeIn()
    {
        GetComponent<CanvasGroup>().alpha = 1;
    }

    public void bigwinshare()
    {
        if (MonoManager<PlayerDataManager>.Instance.Level > 5)
        {
            BaseBundledOverlay<ShareSideOverlay>.Instance.Open(ShareType.BigWin);
        }

    }
    private IEnumerator CountTo(ulong p_target, ulong p_interval)
	{
		m_coinParticles.Play();
		
		ulong start = currentValue;				

		// The count always takes five seconds, whatever the target. Each frame shows target times
		// elapsed fraction, so a target of 1,000,000 reads 500,000 at 2.5 s, and N0 adds group
		// separators.
		for (float progress = 0; progress < 5f; progress += Time.deltaTime)
		{
			double lerp = progress / 5d;
			currentValue = (ulong) (p_target * lerp);			
			TargetText.text = currentValue.ToString("N0");			
			yield return null;
		}
        currentValue = p_target;
        TargetText.text = currentValue.ToString("N0");
        m_coinParticles.Stop();

        yield return new WaitForSeconds(1.5f);
        Close();

    }
}
