/// <summary>
/// SPIN_IAP is 0 and the default; PROMO is last at 7.
/// </summary>
public enum WelcomeType
{
    SPIN_IAP,
    COIN_IAP,
    FREE_COINS,
    REDIRECTION,
    BUNDLE,

    /// <summary>
    /// STARTER BUNDLE
    /// </summary>
    STARTER_BUNDLE,

    /// <summary>
    /// ANNUITY
    /// </summary>
    ANNUITY,


    /// <summary>
    /// PROMO SCREEN
    /// </summary>
    PROMO
}
