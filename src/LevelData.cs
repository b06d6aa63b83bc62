/*
 * Keeps each level's star count and lock flag, a coin balance and an ad-removal flag, and stores
 * them as JSON in a file under Application.persistentDataPath. Awake makes the first instance the
 * static singleton, reads the file through Load, then passes each level's lock flag and stars to
 * its button. Each method that changes state rewrites the whole file through Save straight after.
 * The arrays are sized by levelCount, and buttons needs at least that many entries.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The Serializable mark and public fields let JsonUtility turn this class into the save text and
/// back.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public int coinsInBag;
    public int[] starsAtLevel;
    public bool[] isLevelLocked;
    public bool isAdRemoved;
}

public class LevelData : MonoBehaviour
{
    public static LevelData singleton;

    public int[] starsAtLevel;
    public bool[] isLevelLocked;
    public int levelCount = 18;

    public LevelButton[] buttons;
    public bool isAdRemoved = false;

    /// <summary>
    /// This is appended straight to Application.persistentDataPath, so the leading slash acts as
    /// the path separator.
    /// </summary>
    private string fileName = "/gameInfo.dat";
    private int coinsInBag;

    private void Awake()
    {
        if (singleton == null)
        {
            singleton = this;
        }
        else if (singleton != this)
        {
            Destroy(gameObject);
        }

        // Load must run first, because LoadButtons indexes the arrays that Load creates.
        Load();
        LoadButtons();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    void LoadButtons()
    {
        for (int i = 0; i < levelCount; i++)
        {
            buttons[i].Load(isLevelLocked[i], starsAtLevel[i]);
        }
    }

    public void Save()
    {
        PlayerData data = new PlayerData();
        data.starsAtLevel = new int[levelCount];
        data.isLevelLocked = new bool[levelCount];
        for (int i = 0; i < levelCount; i++)
        {
            data.starsAtLevel[i] = starsAtLevel[i];
            data.isLevelLocked[i] = isLevelLocked[i];
        }
        data.coinsInBag = coinsInBag;
        data.isAdRemoved = isAdRemoved;

        // Each call overwrites the whole file, with arrays trimmed to levelCount.
        File.WriteAllText(Application.persistentDataPath + fileName, JsonUtility.ToJson(data));
    }

    public void Load()
    {
        bool fileExists = File.Exists(Application.persistentDataPath + fileName);
        string json = null;

        if (fileExists)
        {
            json = File.ReadAllText(Application.persistentDataPath + fileName);
        }

        PlayerData data = null;
        // A missing or empty file leaves json null or empty, so the default branch below runs.
        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                data = JsonUtility.FromJson<PlayerData>(json);
            }
            catch (ArgumentException)
            {
                // Text that JsonUtility rejects with an ArgumentException also falls back to the
                // defaults.
                data = null;
            }
        }

        // A save that lacks either array is treated as unusable.
        if (data != null && data.starsAtLevel != null && data.isLevelLocked != null)
        {
            starsAtLevel = new int[levelCount];
            isLevelLocked = new bool[levelCount];

            Debug.Log("starsAtLevel length:" + starsAtLevel.Length);
            Debug.Log("data.starsAtLevel length:" + data.starsAtLevel.Length);

            // Saved arrays are padded or cut to levelCount. With a 12-entry save and levelCount
            // 18, levels 0-11 keep their saved values and levels 12-17 get 0 stars and stay
            // locked. With a 20-entry save, the last two entries are dropped.
            for (int i = 0; i < levelCount; i++)
            {
                if (i < data.starsAtLevel.Length)
                {
                    starsAtLevel[i] = data.starsAtLevel[i];
                }
                else
                {
                    starsAtLevel[i] = 0;
                }

                if (i < data.isLevelLocked.Length)
                {
                    isLevelLocked[i] = data.isLevelLocked[i];
                }
                else
                {
                    isLevelLocked[i] = true;
                }
            }

            coinsInBag = data.coinsInBag;
            isAdRemoved = data.isAdRemoved;
        }
        else
        {
            starsAtLevel = new int[levelCount];
            isLevelLocked = new bool[levelCount];
            for (int i = 0; i < levelCount; i++)
            {
                starsAtLevel[i] = 0;
                isLevelLocked[i] = true;
            }
            // In a fresh game, only the first level is open.
            isLevelLocked[0] = false;

            coinsInBag = 0;
            isAdRemoved = false;
        }
    }


    public void CompleteLevel(int level, int stars)
    {
        // Only a better result is kept, so replaying a level for fewer stars never lowers it.
        if (stars > starsAtLevel[level])
        {
            starsAtLevel[level] = stars;
        }

        // Finishing the last level, at index levelCount-1, unlocks nothing further.
        if (level < (levelCount - 1))
        {
            isLevelLocked[level + 1] = false;
        }

        Save();
    }

    public int GetCoins()
    {
        return coinsInBag;
    }

    public bool CoinsConsume(int amount)
    {
        // If the balance is too small, nothing changes, nothing is saved and the method returns
        // false.
        if (coinsInBag >= amount)
        {
            coinsInBag -= amount;
            Save();
            return true;
        }
        return false;
    }

    public void CoinsPurchaseCompleted()
    {
        // Each completed purchase adds a fixed 24 coins.
        coinsInBag += 24;
        Save();
    }

    public void RemoveAd()
    {
        Debug.Log("LevelData RemoveAd");
        isAdRemoved = true;
        Save();
    }

    public void UnlockLevel(int level)
    {
        isLevelLocked[level] = false;
        Save();

        // The unlock is already saved even when no buttons are wired up.
        if (buttons == null)
        {
            return;
        }

        if (buttons[level] != null)
        {
            buttons[level].Unlock();
        }
    }

    public void UnlockAllLevel()
    {
        // The loop starts at 1 because Load's defaults open level 0; isAllLevelUnlocked below
        // skips it the same way.
        for (int i = 1; i < levelCount; i++)
        {
            isLevelLocked[i] = false;
            buttons[i].Unlock();
        }

        Save();
    }

    public bool isAllLevelUnlocked()
    {
        for (int i = 1; i < levelCount; i++)
        {
            if (isLevelLocked[i]) return false;
        }
        return true;
    }
}
