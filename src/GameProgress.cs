/*
 * Holds the player's saved progress (endless high score, coins, level-editor and no-ads flags,
 * unlocked packs) and converts it to and from a colon-separated string or its bytes. A new
 * instance starts from GameManager's current values; FromString then replaces them with parsed
 * ones. MergeWith combines two copies by keeping the higher score, either unlock flag and every
 * pack, and the setters mark the instance Dirty.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

public class GameProgress
{
    public int endlessHighscore;
    public int coins;
    public int levelEditorUnlocked;
    public int noAdsUnlocked;
    public List<string> packsUnlocked;

    /// <summary>
    /// Set by each setter, including the calls inside MergeWith, even when the value does not
    /// change; parsing writes the fields directly and leaves it false.
    /// </summary>
    public bool Dirty;

    public GameProgress()
    {
        this.endlessHighscore = GameManager.getEndlessHighScore();
        this.coins = GameManager.getCoins();
        this.levelEditorUnlocked = (GameManager.EditorUnlocked() ? 1 : 0);
        this.noAdsUnlocked = (GameManager.NoAdsUnlocked() ? 1 : 0);
        this.packsUnlocked = GameManager.packsUnlocked;
        this.Dirty = false;
    }

    /// <summary>
    /// Example: score 1500, coins 30, editor 1, no-ads 0 and packs A and B give
    /// "GPv2:BricksBreaker:1500:30:1:0:A:B". Pack names must not contain ':' or they split when
    /// parsed.
    /// </summary>
    public override string ToString()
    {
        string ret = "GPv2:BricksBreaker";
        ret += ":" + this.endlessHighscore.ToString();
        ret += ":" + this.coins.ToString();
        ret += ":" + this.levelEditorUnlocked.ToString();
        ret += ":" + this.noAdsUnlocked.ToString();
        foreach (string pack in packsUnlocked)
        {
            ret += ":" + pack;
        }
        return ret;
    }

    public byte[] ToBytes()
    {
        return Encoding.Default.GetBytes(this.ToString());
    }

    public static GameProgress FromString(string s)
    {
        GameProgress ret = new GameProgress();
        string[] elements = s.Split(':');
        // Field 1 is the game name and is skipped. A bad header returns the GameManager-based
        // values; a string with fewer than six fields or non-numeric numbers throws.
        if (!elements[0].Equals("GPv2"))
        {
            Debug.LogError("Failed to parse game progress from: " + s);
            return ret;
        }
        ret.endlessHighscore = Convert.ToInt32(elements[2]);
        ret.coins = Convert.ToInt32(elements[3]);
        ret.levelEditorUnlocked = Convert.ToInt32(elements[4]);
        ret.noAdsUnlocked = Convert.ToInt32(elements[5]);
        ret.packsUnlocked = new List<string>();
        for (int i = 6, len = elements.Length; i < len; i++)
        {
            ret.packsUnlocked.Add(elements[i]);
        }
        return ret;
    }
    
    public static GameProgress FromBytes(byte[] b)
    {
        return FromString(Encoding.Default.GetString(b));
    }

    /// <summary>
    /// Example: this has 100 with the editor locked and other has 250 with it unlocked, giving 250
    /// and unlocked. Coins keep this instance's value.
    /// </summary>
    public void MergeWith(GameProgress other)
    {
        this.setEndlessHighScore(Mathf.Max(getEndlessHighScore(), other.getEndlessHighScore()));
        if (this.getLevelEditorUnlocked() || other.getLevelEditorUnlocked())
        {
            this.setLevelEditorUnlocked(1);
        }
        else
        {
            this.setLevelEditorUnlocked(0);
        }
        if (this.getNoAdsUnlocked() || other.getNoAdsUnlocked())
        {
            this.setNoAdsUnlocked(1);
        }
        else
        {
            this.setNoAdsUnlocked(0);
        }
        foreach (string pack in other.packsUnlocked)
        {
            if (this.FindUnlockedPack(pack) == null)
            {
                this.packsUnlocked.Add(pack);
            }
        }
    }
    
    public void setEndlessHighScore(int newHighscore)
    {
        this.Dirty = true;
        this.endlessHighscore = newHighscore;
    }

    public void setCoins(int newCoins)
    {
        this.Dirty = true;
        this.coins = newCoins;
    }

    public void setLevelEditorUnlocked(int newValue)
    {
        this.Dirty = true;
        this.levelEditorUnlocked = newValue;
    }

    public void setNoAdsUnlocked(int newValue)
    {
        this.Dirty = true;
        this.noAdsUnlocked = newValue;
    }

    /// <summary>
    /// Removing first keeps the list free of duplicates and moves an existing name to the end.
    /// </summary>
    public void addUnlockedPack(string newPackUnlocked)
    {
        packsUnlocked.Remove(newPackUnlocked);
        packsUnlocked.Add(newPackUnlocked);
    }

    /// <summary>
    /// Returns the matching name, or null when it is absent, which is how MergeWith tells a new
    /// pack.
    /// </summary>
    public string FindUnlockedPack(string toFind)
    {
        return packsUnlocked.Find(delegate(string res)
        {
            return res.CompareTo(toFind) == 0;
        });
    }

    public int getEndlessHighScore()
    {
        return endlessHighscore;
    }

    public int getCoins()
    {
        return coins;
    }

    public bool getLevelEditorUnlocked()
    {
        return levelEditorUnlocked == 1;
    }

    public bool getNoAdsUnlocked()
    {
        return noAdsUnlocked == 1;
    }
}
