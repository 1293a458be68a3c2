/*
 * Keeps the player's campaign profile: nine upgrade levels and fifteen per-mission reward records,
 * persisted as XML text in PlayerPrefs. Load either rebuilds the profile from that text or saves a
 * fresh default, and CompleteMission grants a mission's reward at most once per difficulty tier
 * before saving straight away. Save and Load go through SerializePlayer and Fill, which run
 * XmlSerializer over the whole object, so every public instance field, including the Missions
 * array, round-trips through the one stored string.
 */
using UnityEngine;

[System.Serializable]
public class PlayerInformation
{
    /// <summary>
    /// PlayerPrefs key for the stored XML; as a static field it is not written by XmlSerializer,
    /// and changing its value makes Load miss any existing profile and start from the default.
    /// </summary>
    [System.NonSerialized]
    public static string keyWord = "tournament";

    /// <summary>
    /// Default profile: Gatling starts at 1 and every other level at 0, Laser through its field
    /// default.
    /// </summary>
    private PlayerInformation()
    {
        Engine = 0;
        Armor = 0;
        Shield = 0;
        Energy = 0;
        Gatling = 1;
        Rockets = 0;
        Mines = 0;
        Plasma = 0;

        // Entry c - 1 holds mission c, so array index and mission number line up for the
        // write-back at the end of CompleteMission.
        Missions = new LevelDone[15];
        for (int c = 1; c <= 15; c++)
            Missions[c - 1] = new LevelDone(c);
    }

    public int Engine;
    public int Armor;
    public int Shield;
    public int Energy;
    public int Gatling;
    public int Rockets;
    public int Mines;
    public int Plasma;
    public int Laser;

    public LevelDone[] Missions;

    /// <summary>
    /// Overwrites the stored string with the full current profile; nothing is merged with
    /// previously saved text.
    /// </summary>
    public virtual void Save()
    {
        string text = SerializePlayer();
        PlayerPrefs.SetString(keyWord, text);
    }

    public static PlayerInformation Load()
    {
        // GetString yields an empty string when the key has never been set.
        string text = PlayerPrefs.GetString(keyWord);

        // Built either way: it becomes the saved default, or it only serves as the object Fill is
        // called on, and its values are then discarded.
        PlayerInformation player = new PlayerInformation();

        if (text == string.Empty)
        {
            // Saving the default at once means the next Load finds text under the key.
            player.Save();
            return player;
        }

        return player.Fill(text);
    }

    /// <summary>
    /// content must be a string or the cast throws; text that is not valid XML for this type makes
    /// Deserialize throw InvalidOperationException, and the as cast yields null if another type
    /// comes back.
    /// </summary>
    private PlayerInformation Fill(object content)
    {
        System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(typeof(PlayerInformation));
        System.IO.StringReader textReader = new System.IO.StringReader((string)content);
        PlayerInformation newProfile = x.Deserialize(textReader) as PlayerInformation;
        textReader.Close();
        return newProfile;
    }

    /// <summary>
    /// Writes the nine int levels and the Missions array, each LevelDone with its number and three
    /// flags, into one XML string.
    /// </summary>
    public virtual string SerializePlayer()
    {
        System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(typeof(PlayerInformation));
        System.IO.StringWriter textWriter = new System.IO.StringWriter();
        x.Serialize(textWriter, this);
        string text = textWriter.ToString();
        textWriter.Close();
        return text;
    }

    /// <summary>
    /// Linear scan returning the first entry whose missionNumber matches, or null when none does,
    /// which for the default fifteen entries means any number outside 1 to 15.
    /// </summary>
    public virtual LevelDone GetByMissionNumber(int missionNumber)
    {
        foreach (LevelDone level in Missions)
        {
            if (missionNumber == level.missionNumber) return level;
        }

        return null;
    }

    /// <summary>
    /// Each difficulty tier of a mission pays out once and independently, so finishing on the
    /// hardest tier does not mark the easier ones. Example: CompleteMission(4, 1) makes difficulty
    /// 2; with Second false, Engine goes up by one and Second is set, and a repeat call changes
    /// nothing.
    /// </summary>
    public virtual void CompleteMission(int missionNumber, int difficulty)
    {
        // This is the object held in Missions, so flag changes below land in the array directly.
        LevelDone level = GetByMissionNumber(missionNumber);

        // Shifts the zero-based difficulty to 1, 2 or 3 for the First, Second and Third flags; a
        // value outside 0 to 2 matches no branch, yet the profile is still saved.
        difficulty++;

        switch (missionNumber)
        {
            // Only one of the three ifs in each case can match, since difficulty holds a single
            // value; mission 1 pays Armor.
            case 1:
                {
                    if (difficulty == 1 && !level.First)
                    {
                        Armor++;
                        level.First = true;
                    }
                    if (difficulty == 2 && !level.Second)
                    {
                        Armor++;
                        level.Second = true;
                    }
                    if (difficulty == 3 && !level.Third)
                    {
                        Armor++;
                        level.Third = true;
                    }
                    break;
                }
            // Mission 2 pays Shield, as does mission 10.
            case 2:
                {
                    if (difficulty == 1 && !level.First)
                    {
                        Shield++;
                        level.First = true;
                    }
                    if (difficulty == 2 && !level.Second)
                    {
                        Shield++;
                        level.Second = true;
                    }
                    if (difficulty == 3 && !level.Third)
                    {
                        Shield++;
                        level.Third = true;
                    }
                    break;
                }
            // Mission 3 is the only source of Rockets in this method.
            case 3:
                {
                    if (difficulty == 1 && !level.First)
                    {
                        Rockets++;
                        level.First = true;
                    }
                    if (difficulty == 2 && !level.Second)
                    {
                        Rockets++;
                        level.Second = true;
                    }
                    if (difficulty == 3 && !level.Third)
                    {
                        Rockets++;
                        level.Third = true;
                    }
                    break;
                }
            // Missions 4, 5, 11 and 14 all pay Engine, so Engine can gain up to twelve through
            // this method.
            case 4:
                {
                    if (difficulty == 1 && !level.First)
                    {
                        Engine++;
                        level.First = true;
                    }
                    if (difficulty == 2 && !level.Second)
                    {
                        Engine++;
                        level.Second = true;
                    }
                    if (difficulty == 3 && !level.Third)
                    {
                        Engine++;
                        level.Third = true;
                    }
                    break;
                }
            case 5:
                {
                    if (difficulty == 1 && !level.First)
                    {
                        Engine++;
                        level.First = true;
                    }
                    if (difficulty == 2 && !level.Second)
                    {
                        Engine++;
                        level.Second = true;
                    }
                    if (difficulty == 3 && !level.Third)
                    {
                        Engine++;
                        level.Third = true;
                    }
                    break;
                }
            // Mission 6 is the only source of Mines in this method.
            case 6:
                {
                    if (difficulty == 1 && !level.First)
                    {
                        Mines++;
                        level.First = true;
                    }
                    if (difficulty == 2 && !level.Second)
                    {
                        Mines++;
                        level.Second = true;
                    }
                    if (difficulty == 3 && !level.Third)
                    {
                        Mines++;
                        level.Third = true;
                    }
                    break;
                }
            // Mission 7 pays Energy, as does mission 13.
            case 7:
                {
                    if (difficulty == 1 && !level.First)
                    {
                        Energy++;
                        level.First = true;
                    }
                    if (difficulty == 2 && !level.Second)
                    {
                        Energy++;
                        level.Second = true;
                    }
                    if (difficulty == 3 && !level.Third)
                    {
                        Energy++;
                        level.Third = true;
                    }
                    break;
                }
            // Mission 8 pays Armor again, so Armor can reach six from missions 1 and 8.
            case 8:
                {
                    if (difficulty == 1 && !level.First)
                    {
                        Armor++;
                        level.First = true;
                    }
                    if (difficulty == 2 && !level.Second)
                    {
                        Armor++;
                        level.Second = true;
                    }
                    if (difficulty == 3 && !level.Third)
                    {
                        Armor++;
                        level.Third = true;
                    }
                    break;
                }
            // Mission 9 pays Laser one per tier; mission 15 can add two more on its second tier.
            case 9:
                {
                    if (difficulty == 1 && !level.First)
                    {
                        Laser++;
                        level.First = true;
                    }
                    if (difficulty == 2 && !level.Second)
                    {
                        Laser++;
                        level.Second = true;
                    }
                    if (difficulty == 3 && !level.Third)
                    {
                        Laser++;
                        level.Third = true;
                    }
                    break;
                }
            // Mission 10 pays Shield, giving up to six together with mission 2.
            case 10:
                {
                    if (difficulty == 1 && !level.First)
                    {
                        Shield++;
                        level.First = true;
                    }
                    if (difficulty == 2 && !level.Second)
                    {
                        Shield++;
                        level.Second = true;
                    }
                    if (difficulty == 3 && !level.Third)
                    {
                        Shield++;
                        level.Third = true;
                    }
                    break;
                }
            case 11:
                {
                    if (difficulty == 1 && !level.First)
                    {
                        Engine++;
                        level.First = true;
                    }
                    if (difficulty == 2 && !level.Second)
                    {
                        Engine++;
                        level.Second = true;
                    }
                    if (difficulty == 3 && !level.Third)
                    {
                        Engine++;
                        level.Third = true;
                    }
                    break;
                }
            // Mission 12 pays Plasma one per tier; mission 15 can add two more on its first tier.
            case 12:
                {
                    if (difficulty == 1 && !level.First)
                    {
                        Plasma++;
                        level.First = true;
                    }
                    if (difficulty == 2 && !level.Second)
                    {
                        Plasma++;
                        level.Second = true;
                    }
                    if (difficulty == 3 && !level.Third)
                    {
                        Plasma++;
                        level.Third = true;
                    }
                    break;
                }
            case 13:
                {
                    if (difficulty == 1 && !level.First)
                    {
                        Energy++;
                        level.First = true;
                    }
                    if (difficulty == 2 && !level.Second)
                    {
                        Energy++;
                        level.Second = true;
                    }
                    if (difficulty == 3 && !level.Third)
                    {
                        Energy++;
                        level.Third = true;
                    }
                    break;
                }
            case 14:
                {
                    if (difficulty == 1 && !level.First)
                    {
                        Engine++;
                        level.First = true;
                    }
                    if (difficulty == 2 && !level.Second)
                    {
                        Engine++;
                        level.Second = true;
                    }
                    if (difficulty == 3 && !level.Third)
                    {
                        Engine++;
                        level.Third = true;
                    }
                    break;
                }
            // Unlike the others, each tier of mission 15 pays a different weapon and adds two:
            // Plasma on tier 1, Laser on tier 2, Gatling on tier 3, the only place Gatling rises
            // above its starting 1.
            case 15:
                {
                    if (difficulty == 1 && !level.First)
                    {
                        Plasma++;
                        Plasma++;
                        level.First = true;
                    }
                    if (difficulty == 2 && !level.Second)
                    {
                        Laser++;
                        Laser++;
                        level.Second = true;
                    }
                    if (difficulty == 3 && !level.Third)
                    {
                        Gatling++;
                        Gatling++;
                        level.Third = true;
                    }
                    break;
                }
        }
        // Stores the entry at missionNumber - 1; for numbers outside 1 to 15 this index lies
        // outside the default fifteen-entry array and throws IndexOutOfRangeException before Save
        // runs.
        Missions[missionNumber - 1] = level;
        // Saves after every call, whether or not a reward was granted.
        Save();
    }
}

/// <summary>
/// Reward record for one mission: First, Second and Third mark which difficulty tiers have already
/// paid out.
/// </summary>
[System.Serializable]
public class LevelDone
{
    public int missionNumber;
    public bool First;
    public bool Second;
    public bool Third;

    public LevelDone(int MissionNumber)
    {
        missionNumber = MissionNumber;
    }

    /// <summary>
    /// XmlSerializer needs a parameterless constructor to rebuild entries; missionNumber is then
    /// filled in from the XML.
    /// </summary>
    public LevelDone()
    {
    }
}
