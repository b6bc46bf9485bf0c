using UnityEngine;

/// <summary>
/// Overlay with no behaviour beyond its base.
/// </summary>
public class NonReplenishChargeLimitedOverlay : BaseOverlay<NonReplenishChargeLimitedOverlay>
{

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

}
