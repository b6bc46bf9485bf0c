/// <summary>
/// The six table cities, 0 to 5: the value is the CityButton id and the row of every per-city
/// table in Constants (minimum bets, chip values, card prices, colours), which run from the
/// cheapest city to the dearest, so Paris is the cheapest and Vegas the dearest.
/// </summary>
public enum Location
{
    Paris,
    Singapore,
    Sydney,
    London,
    Macau,
    Vegas
}
