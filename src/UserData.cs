using System.Collections.Generic;


/// <summary>
/// The JSON field names come from these public field names, so renaming a field drops that value
/// from old saves.
/// </summary>
[System.Serializable]
public class UserData                    // Сохранение,обязательно добавлять [system.serializable]
{
    public bool Mute;                                   // Mute или Анмьют 
    public float PauseTime;                             // Время перехода в паузу для расчетов оффлайновой награды
    /// <summary>
    /// Level, CoinsCount and Score are stored as strings and copied from ScoreData without parsing.
    /// </summary>
    public string Level;
    public string CoinsCount;
    public string Score;
    /// <summary>
    /// Defaults to true on a new object, and CreateData never sets it.
    /// </summary>
    public bool IsFirstPlay = true;
    public PrizeRootTypeList PrizeCollection;                         // Коллекция призов
    public List<CoinData> Coins = new List<CoinData>();              // Новые данные монетки.

    public string LastExitTime;                         // Время когда перешли в паузу
    /// <summary>
    /// Never set by CreateData, so it is always saved as false.
    /// </summary>
    public bool Notification;                           // Пуши

}

[System.Serializable]
public class CoinData                                   // Сохранение монетки
{
    public string CoinName;
    public int CoinType;
    public int PrizeType;
    public int PrizeSubType;

    public float PositionX;
    public float PositionY;                             // Позиция
    public float PositionZ;

    public float RotationX;
    public float RotationY;                             //Поворот
    public float RotationZ;
    public float RotationW;

}

public class ScoreData
{
    public string Level;
    public string CoinsCount;
    public string Score;
}
