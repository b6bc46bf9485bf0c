/// <summary>
/// The design-home overlay's screen: the lounge it opens on, then decorating, the room history
/// and the style catalogue.
/// </summary>
public enum DesignHomeMode
{
    Lounge,
    Decorate,
    History,
    Catalogue
}
