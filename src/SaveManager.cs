/*
 * Writes and reads the player's save as pretty-printed JSON in Application.persistentDataPath.
 * SaveData copies GameManager state, the given score data and prize list, and each coin's type,
 * prize values, position and rotation into a UserData. LoadData reads that file back and returns
 * null when it is missing. The file name is recomputed on every access from the "SelectedLevel"
 * preference, so saving and loading must run with the same value. A separate PlayerPrefs.txt file
 * is only checked for and deleted here.
 */
using System.IO;
using UnityEngine;
using JsonFx.Json;
using System;

public class SaveManager
{
    private static SaveManager _saveManager;
    public string path;

    /// <summary>
    /// Lazy singleton: the first access creates the instance, and there is no lock around the null
    /// check.
    /// </summary>
    public static SaveManager Instance
    {
        get
        {
            if (_saveManager == null)
            {
                _saveManager = new SaveManager();
            }

            return _saveManager;
        }
    }

    public void SaveData(ScoreData scoreData, PrizeRootTypeList prizeList)                               // Вызывается в любой момент. Устанавливаем значения перед сохранениеи
    {
        CreateData(GameManager.Instance, scoreData, prizeList);
    }

    public UserData LoadData()                                                                  // Load Data
    {
        UserData userData = null;

        // With no file for the current level, the method returns null, which callers must treat as
        // having no save.
        if (File.Exists(savePath))                                                              // Если файл существует
        {
            StreamReader fileRead = new StreamReader(savePath);
            string json = fileRead.ReadToEnd();

            userData = JsonReader.Deserialize<UserData>(json);                                             // Ререализовываем данные
            fileRead.Close();
        }
        return userData;
    }

    private static string savePath                                                              // Путь сохранения
    {

        get
        {

            string path = string.Empty;
            path = Application.persistentDataPath + "/PlayerData.txt";

            // A missing key reads as 0. Level 4 gives ".../PlayerData1.txt", and any other value,
            // 0 included, gives ".../PlayerData2.txt".
            int index = PlayerPrefs.GetInt("SelectedLevel");
            
            if (index == 4)
            {
                path = Application.persistentDataPath + "/PlayerData1.txt";
            }
            else
            {
                path = Application.persistentDataPath + "/PlayerData2.txt";
            }

            // Every read of this property also stores the resolved path under the "url"
            // preference.
            PlayerPrefs.SetString("url", path);

            return path;
        }
    }

    /// <summary>
    /// Returns true only when the save file for the currently selected level is absent.
    /// </summary>
    public bool FirstPlay()                                                                     // Первый вход
    {
        if (File.Exists(savePath))
        {
            return false;
        }

        return true;
    }

    private void CreateData(GameManager manager,ScoreData scoreData,PrizeRootTypeList prizeList)                                 // Файл с данными для текущего сохранения
    {
        UserData userData = new UserData();

        userData.Mute = manager.Mute;
        userData.PauseTime = manager.GetPauseTime();
        userData.Level = scoreData.Level;
        userData.LastExitTime = SaveTime();
        userData.CoinsCount = scoreData.CoinsCount;
        userData.Score = scoreData.Score;
        userData.PrizeCollection = prizeList;

        if (manager.CoinsList.Count > 0)                                            // Если не 0 добавляем в лист данных
        {
            for (int i = 0; i < manager.CoinsList.Count; i++)
            {
                CoinData coinData = new CoinData();

                // Names are positional ("Coin 0", "Coin 1", and so on), so they follow the list
                // order at the moment of saving.
                coinData.CoinName = "Coin " + i.ToString();
                coinData.CoinType = manager.CoinsList[i].coinType;
                coinData.PrizeType = (int)manager.CoinsList[i].prizeType;
                coinData.PrizeSubType = (int)manager.CoinsList[i].prizeSubType;                

                coinData.PositionX = manager.CoinsList[i].transform.position.x;
                coinData.PositionY = manager.CoinsList[i].transform.position.y;
                coinData.PositionZ = manager.CoinsList[i].transform.position.z;

                // The raw quaternion components x, y, z and w are stored rather than Euler angles,
                // so loading code must rebuild a Quaternion from all four.
                coinData.RotationX = manager.CoinsList[i].transform.rotation.x;
                coinData.RotationY = manager.CoinsList[i].transform.rotation.y;
                coinData.RotationZ = manager.CoinsList[i].transform.rotation.z;
                coinData.RotationW = manager.CoinsList[i].transform.rotation.w;

                if (coinData != null)
                {
                    userData.Coins.Add(coinData);
                }
            }
        }
       
        

        if (userData != null)                                                                   // Записываем в файл
        {

            // The data is serialized to a string first; File.CreateText then replaces any existing
            // file at the selected path.
            var jsonWriter = new JsonDataWriter(new JsonWriterSettings { PrettyPrint = true });
            StringWriter stringWriter = new StringWriter();
            jsonWriter.Serialize(stringWriter, userData);

            string json = stringWriter.ToString();

            StreamWriter fileWriter = File.CreateText(savePath);
            fileWriter.Write(json);
            fileWriter.Close();
        }
    }
    private static string convertPath                                                              // путь конвертации
    {

        get
        {

            return Application.persistentDataPath + "/PlayerPrefs.txt";
        }
    }

    /// <summary>
    /// Reports only whether PlayerPrefs.txt exists; nothing is converted by this method.
    /// </summary>
    public bool Convert()                                                                        // можно ли конвертировать ?
    {
        bool canConvert = false;
                                                                                                // если есть файл конвертации то можно  
        if (File.Exists(convertPath))
        {
            canConvert = true;
        }
        return canConvert;
    }

    /// <summary>
    /// Removes only PlayerPrefs.txt; the PlayerData save files are left in place.
    /// </summary>
    public void DeleteData()                                                                  // Удаляем старое сохранение
    {
        if (File.Exists(convertPath))
        {
            File.Delete(convertPath);
        }
    }

    private string SaveTime()                                                                   // Время перехода игры в паузу для расчета оффлайн наград
    {
        // Uses local time in the current culture's default format, so parsing it back must use a
        // matching culture.
        return DateTime.Now.ToString();
    }
}
