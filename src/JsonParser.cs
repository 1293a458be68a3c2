using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public sealed class JsonParser {
    private JsonParser() {
    }

    /// <summary>
    /// Single player entry for a campaign level: defaults, then that level's "map", then its
    /// "player" section, merged in that order.
    /// </summary>
    public static GameContainerData[] CampaignDataPlayer(int level) {
        var hash = GamePlayDataFactory.Initialize(GamePlayType.Default).ReadData(0);
        var hash2 = GamePlayDataFactory.Initialize(GamePlayType.Campaign).ReadData(level);
        var hashtable = (IDictionary) hash2["map"];
        var hashtable2 = (IDictionary) hash2["player"];
        // Each layer is deep-copied first, so merging works on copies rather than on the hashes
        // returned by ReadData.
        hash2 = JSON.Merge(JSON.Merge(JSON.DeepCopyHash(hash), JSON.DeepCopyHash(hashtable)), JSON.DeepCopyHash(hashtable2));
        return new[] { ParseSettings(hash2, GamePlayType.Campaign) };
    }

    /// <summary>
    /// One entry per element of the level's "computer" array; an empty array yields an empty
    /// result.
    /// </summary>
    public static GameContainerData[] CampaignDataComputer(int level) {
        var hash = GamePlayDataFactory.Initialize(GamePlayType.Default).ReadData(0);
        var hash2 = GamePlayDataFactory.Initialize(GamePlayType.Campaign).ReadData(level);
        var array = (IDictionary[]) hash2["computer"];
        var gameContainerData = new GameContainerData[array.Length];
        for (var i = 0; i < array.Length; i++) {
            var value = JSON.Merge(JSON.Merge(JSON.DeepCopyHash(hash), JSON.DeepCopyHash((IDictionary) hash2["map"])), JSON.DeepCopyHash(array[i]));
            gameContainerData[i] = ParseSettings(value, GamePlayType.Campaign);
        }
        return gameContainerData;
    }

    /// <summary>
    /// The count comes from the duel terrain's "players" value, so the duel "player" array must
    /// hold at least that many entries.
    /// </summary>
    public static GameContainerData[] DuelDataPlayer() {
        var dictionary = GamePlayDataFactory.Initialize(GamePlayType.Default).ReadData(0);
        var dictionary2 = GamePlayDataFactory.Initialize(GamePlayType.Duel).ReadData(0);
        var array = (IDictionary[]) dictionary2["player"];
        var hash = (Hash) GameSettingsMgr.GetInstance().GetDuelSettings().GetTerrainStructure()["terrain"];
        var num = RuntimeServices.UnboxInt32(hash["players"]);
        var gameContainerData = new GameContainerData[num];
        for (var i = 0; i < num; i++) {
            var value = JSON.Merge(JSON.Merge(JSON.DeepCopyHash(dictionary), JSON.DeepCopyHash((IDictionary) dictionary2["map"])), JSON.DeepCopyHash(array[i]));
            // The merged settings pass through the duel settings manager with the player index
            // before parsing.
            var outputStructurePlayer = GameSettingsMgr.GetInstance().GetDuelSettings().GetOutputStructurePlayer(value, i);
            gameContainerData[i] = ParseSettings(outputStructurePlayer, GamePlayType.Duel);
        }
        return gameContainerData;
    }

    /// <summary>
    /// The count comes from "enemies", and each index is used in the "computer" array.
    /// </summary>
    public static GameContainerData[] DuelDataComputer() {
        var dictionary = GamePlayDataFactory.Initialize(GamePlayType.Default).ReadData(0);
        var dictionary2 = GamePlayDataFactory.Initialize(GamePlayType.Duel).ReadData(0);
        var array = (IDictionary[]) dictionary2["computer"];
        var hash = (Hash) GameSettingsMgr.GetInstance().GetDuelSettings().GetTerrainStructure()["terrain"];
        var num = RuntimeServices.UnboxInt32(hash["enemies"]);
        var gameContainerData = new GameContainerData[num];
        for (var i = 0; i < num; i++) {
            var value = JSON.Merge(JSON.Merge(JSON.DeepCopyHash(dictionary), JSON.DeepCopyHash((IDictionary) dictionary2["map"])), JSON.DeepCopyHash(array[i]));
            var outputStructureComputer = GameSettingsMgr.GetInstance().GetDuelSettings().GetOutputStructureComputer(value, i);
            gameContainerData[i] = ParseSettings(outputStructureComputer, GamePlayType.Duel);
        }
        return gameContainerData;
    }

    /// <summary>
    /// Built like the duel player data, with the special-edition file as the map and side source.
    /// </summary>
    public static GameContainerData[] SpecialEditionDataPlayer() {
        var dictionary = GamePlayDataFactory.Initialize(GamePlayType.Default).ReadData(0);
        var dictionary2 = GamePlayDataFactory.Initialize(GamePlayType.SpecialEdition).ReadData(0);
        var array = (IDictionary[]) dictionary2["player"];
        var hash = (Hash) GameSettingsMgr.GetInstance().GetDuelSettings().GetTerrainStructure()["terrain"];
        var num = RuntimeServices.UnboxInt32(hash["players"]);
        var gameContainerData = new GameContainerData[num];
        for (var i = 0; i < num; i++) {
            var value = JSON.Merge(JSON.Merge(JSON.DeepCopyHash(dictionary), JSON.DeepCopyHash((IDictionary) dictionary2["map"])), JSON.DeepCopyHash(array[i]));
            var outputStructurePlayer = GameSettingsMgr.GetInstance().GetDuelSettings().GetOutputStructurePlayer(value, i);
            gameContainerData[i] = ParseSettings(outputStructurePlayer, GamePlayType.SpecialEdition);
        }
        return gameContainerData;
    }

    /// <summary>
    /// Always builds exactly four computer entries, so the special-edition "computer" array needs
    /// at least four elements.
    /// </summary>
    public static GameContainerData[] SpecialEditionDataComputer() {
        var dictionary = GamePlayDataFactory.Initialize(GamePlayType.Default).ReadData(0);
        var dictionary2 = GamePlayDataFactory.Initialize(GamePlayType.SpecialEdition).ReadData(0);
        var array = (IDictionary[]) dictionary2["computer"];
        var _ = (Hash) GameSettingsMgr.GetInstance().GetDuelSettings().GetTerrainStructure()["terrain"];
        const int texture = 4;
        var gameContainerData = new GameContainerData[texture];
        for (var i = 0; i < texture; i++) {
            var value = JSON.Merge(JSON.Merge(JSON.DeepCopyHash(dictionary), JSON.DeepCopyHash((IDictionary) dictionary2["map"])), JSON.DeepCopyHash(array[i]));
            var outputStructureComputer = GameSettingsMgr.GetInstance().GetDuelSettings().GetOutputStructureComputer(value, i);
            gameContainerData[i] = ParseSettings(outputStructureComputer, GamePlayType.SpecialEdition);
        }
        return gameContainerData;
    }

    /// <summary>
    /// Missing numeric keys become 0 through MyParseInt, but a missing weapon "enabled" value makes
    /// bool.Parse throw, and a missing section throws when it is indexed.
    /// </summary>
    private static GameContainerData ParseSettings(IDictionary settings, GamePlayType gamePlayType) {
        IDictionary dictionary = (IDictionary) settings["eog"];
        var eogItem = new StandardData(ParseItem(dictionary));
        IDictionary dictionary2 = (IDictionary) settings["ship"];
        var num = MyParseInt($"{dictionary2["type"]}");
        IDictionary settings2 = (IDictionary) dictionary2["color"];
        var shipData = new ShipData(num, ParseColor(settings2), MyParseInt($"{dictionary2["texture"]}"));
        var hashtable = (IDictionary) settings["base"];
        IDictionary settings3 = (IDictionary) hashtable["color"];
        var baseData = new BaseData($"{hashtable["name"]}", MyParseInt($"{hashtable["sector"]}"), MyParseInt($"{hashtable["texture"]}"), ParseColor(settings3));
        IDictionary dictionary3 = (IDictionary) settings["terrain"];
        var terrainItem = new StandardData(ParseItem(dictionary3));
        var hashtable2 = (IDictionary) settings["structure"];
        var structureItem = new StandardData(ParseItem(hashtable2));
        StandardData campaignTeam = null;
        var hashtable3 = (IDictionary) settings["shield"];
        var shieldItem = new StandardData(ParseItem(hashtable3));
        var hashtable4 = (IDictionary) settings["energy"];
        var energyItem = new StandardData(ParseItem(hashtable4));
        var hashtable5 = (IDictionary) settings["engine"];
        var engineItem = new StandardData(ParseItem(hashtable5));
        var hashtable6 = (IDictionary) settings["respawn"];
        var respawnItem = new StandardData(ParseItem(hashtable6));
        IDictionary dictionary4 = (IDictionary) settings["weapons"];
        var hashtable7 = (IDictionary) dictionary4["gatling"];
        var hashtable8 = (IDictionary) dictionary4["rocket"];
        var hashtable9 = (IDictionary) dictionary4["plasma"];
        var hashtable10 = (IDictionary) dictionary4["laser"];
        var hashtable11 = (IDictionary) dictionary4["mine"];
        var gatlingData = new GatlingData(bool.Parse($"{hashtable7["enabled"]}"), MyParseInt($"{hashtable7["ammo"]}"), MyParseInt($"{hashtable7["type"]}"));
        var rocketData = new RocketData(bool.Parse($"{hashtable8["enabled"]}"), MyParseInt($"{hashtable8["ammo"]}"));
        var laserData = new LaserData(bool.Parse($"{hashtable10["enabled"]}"), UnityBuiltins.parseFloat($"{hashtable10["fireRate"]}"), MyParseInt($"{hashtable10["class"]}"));
        var plasmaData = new PlasmaData(bool.Parse($"{hashtable9["enabled"]}"));
        var enabled = bool.Parse($"{hashtable11["enabled"]}");
        var ammo = MyParseInt($"{hashtable11["ammo"]}");
        IDictionary settings4 = (IDictionary) hashtable11["color"];
        var weaponsData = new WeaponsData(gatlingData, rocketData, laserData, plasmaData, new MineData(enabled, ammo, ParseColor(settings4)));
        // The items section is optional; without it the empty ItemsData stands.
        IDictionary dictionary5 = (IDictionary) settings["items"];
        var itemsData = new ItemsData();
        if (dictionary5 is not null) {
            // When items exist, both "concrete" and "random" arrays must be present, because
            // ParseItems reads their Length.
            var array = ParseItems((IDictionary[]) dictionary5["concrete"]);
            var array2 = ParseItems((IDictionary[]) dictionary5["random"]);
            itemsData = new ItemsData(array, array2);
        }
        return new GameContainerData(gamePlayType, eogItem, baseData, terrainItem, shipData, structureItem, shieldItem, energyItem, engineItem, respawnItem, weaponsData, itemsData, campaignTeam);
    }

    /// <summary>
    /// Channels are given as 0-255 and scaled to Unity's 0-1 range, e.g. r=255 becomes 1.0 and
    /// g=128 about 0.502; alpha keeps the Color default.
    /// </summary>
    private static Color ParseColor(IDictionary settings) => new(MyParseInt($"{settings["r"]}") / 255f, MyParseInt($"{settings["g"]}") / 255f, MyParseInt($"{settings["b"]}") / 255f);

    public static void CampaignData() {
    }

    /// <summary>
    /// One output map per input hash, keeping the same order and length.
    /// </summary>
    private static Dictionary<string, int>[] ParseItems(IDictionary[] hash) {
        var dictionary = new Dictionary<string, int>[hash.Length];
        for (var i = 0; i < hash.Length; i++) dictionary[i] = ParseItem(hash[i]);
        return dictionary;
    }

    /// <summary>
    /// A null hash returns null rather than an empty map; every value is forced to int, so a
    /// non-numeric value goes through MyParseInt.
    /// </summary>
    private static Dictionary<string, int> ParseItem(IDictionary hash) {
        if (hash is null) return null;
        Dictionary<string, int> dictionary = new();
        foreach (DictionaryEntry item in new Hash(hash)) {
            var text = $"{item.Key}";
            var num = MyParseInt($"{item.Value}");
            dictionary.Add(text, num);
        }
        return dictionary;
    }

    /// <summary>
    /// Null or empty text, which is what a missing key interpolates to, gives 0 without calling
    /// parseInt.
    /// </summary>
    private static int MyParseInt(string @string) {
        if (@string is null || @string == string.Empty) return 0;
        var num = UnityBuiltins.parseInt(@string);
        return num;
    }
}
