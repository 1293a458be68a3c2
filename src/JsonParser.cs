/*
 * Turns layered settings dictionaries into GameContainerData records, one per player or computer
 * slot. Each public method reads Default data record 0 and one mode's record, then deep-copies and
 * merges the defaults, the mode's "map" section and one side's entry in that order. Duel and
 * SpecialEdition first pass the merged dictionary through the duel settings'
 * GetOutputStructurePlayer or GetOutputStructureComputer with the slot index. ParseSettings then
 * reads fixed section names into typed records, and MyParseInt turns missing or empty values into
 * 0.
 */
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
    /// Returns a one-element array for the human side; both records are read again on every call,
    /// and the level record must hold "map" and "player" dictionaries.
    /// </summary>
    public static GameContainerData[] CampaignDataPlayer(int level) {
        var defaults = GamePlayDataFactory.Initialize(GamePlayType.Default).ReadData(0);
        var settings = GamePlayDataFactory.Initialize(GamePlayType.Campaign).ReadData(level);
        var map = (IDictionary) settings["map"];
        var player = (IDictionary) settings["player"];
        // Every layer is deep-copied first so Merge works on copies, not on the dictionaries
        // ReadData returned; map and player were taken out before settings is overwritten.
        settings = JSON.Merge(JSON.Merge(JSON.DeepCopyHash(defaults), JSON.DeepCopyHash(map)), JSON.DeepCopyHash(player));
        return new[] { ParseSettings(settings, GamePlayType.Campaign) };
    }

    /// <summary>
    /// Builds one record per entry of the "computer" array, so a zero-length array gives an empty
    /// result; the value must be an IDictionary[] or the cast throws.
    /// </summary>
    public static GameContainerData[] CampaignDataComputer(int level) {
        var defaults = GamePlayDataFactory.Initialize(GamePlayType.Default).ReadData(0);
        var settings = GamePlayDataFactory.Initialize(GamePlayType.Campaign).ReadData(level);
        var computers = (IDictionary[]) settings["computer"];
        var gameContainerData = new GameContainerData[computers.Length];
        for (var i = 0; i < computers.Length; i++) {
            var value = JSON.Merge(JSON.Merge(JSON.DeepCopyHash(defaults), JSON.DeepCopyHash((IDictionary) settings["map"])), JSON.DeepCopyHash(computers[i]));
            gameContainerData[i] = ParseSettings(value, GamePlayType.Campaign);
        }
        return gameContainerData;
    }

    /// <summary>
    /// The slot count comes from the terrain's "players" value, not the length of the "player"
    /// array, so that array needs at least that many entries; players = 2 yields slots 0 and 1.
    /// </summary>
    public static GameContainerData[] DuelDataPlayer() {
        var defaults = GamePlayDataFactory.Initialize(GamePlayType.Default).ReadData(0);
        var duel = GamePlayDataFactory.Initialize(GamePlayType.Duel).ReadData(0);
        var players = (IDictionary[]) duel["player"];
        var terrain = (Hash) GameSettingsMgr.GetInstance().GetDuelSettings().GetTerrainStructure()["terrain"];
        var num = RuntimeServices.UnboxInt32(terrain["players"]);
        var gameContainerData = new GameContainerData[num];
        for (var i = 0; i < num; i++) {
            var value = JSON.Merge(JSON.Merge(JSON.DeepCopyHash(defaults), JSON.DeepCopyHash((IDictionary) duel["map"])), JSON.DeepCopyHash(players[i]));
            // It is the dictionary returned by the duel settings, not value itself, that gets
            // parsed.
            var outputStructurePlayer = GameSettingsMgr.GetInstance().GetDuelSettings().GetOutputStructurePlayer(value, i);
            gameContainerData[i] = ParseSettings(outputStructurePlayer, GamePlayType.Duel);
        }
        return gameContainerData;
    }

    public static GameContainerData[] DuelDataComputer() {
        var defaults = GamePlayDataFactory.Initialize(GamePlayType.Default).ReadData(0);
        var duel = GamePlayDataFactory.Initialize(GamePlayType.Duel).ReadData(0);
        var computers = (IDictionary[]) duel["computer"];
        var terrain = (Hash) GameSettingsMgr.GetInstance().GetDuelSettings().GetTerrainStructure()["terrain"];
        var num = RuntimeServices.UnboxInt32(terrain["enemies"]);
        var gameContainerData = new GameContainerData[num];
        for (var i = 0; i < num; i++) {
            var value = JSON.Merge(JSON.Merge(JSON.DeepCopyHash(defaults), JSON.DeepCopyHash((IDictionary) duel["map"])), JSON.DeepCopyHash(computers[i]));
            var outputStructureComputer = GameSettingsMgr.GetInstance().GetDuelSettings().GetOutputStructureComputer(value, i);
            gameContainerData[i] = ParseSettings(outputStructureComputer, GamePlayType.Duel);
        }
        return gameContainerData;
    }

    /// <summary>
    /// Reads the SpecialEdition record but still takes the count and output shaping from the duel
    /// settings.
    /// </summary>
    public static GameContainerData[] SpecialEditionDataPlayer() {
        var defaults = GamePlayDataFactory.Initialize(GamePlayType.Default).ReadData(0);
        var specialEdition = GamePlayDataFactory.Initialize(GamePlayType.SpecialEdition).ReadData(0);
        var players = (IDictionary[]) specialEdition["player"];
        var terrain = (Hash) GameSettingsMgr.GetInstance().GetDuelSettings().GetTerrainStructure()["terrain"];
        var num = RuntimeServices.UnboxInt32(terrain["players"]);
        var gameContainerData = new GameContainerData[num];
        for (var i = 0; i < num; i++) {
            var value = JSON.Merge(JSON.Merge(JSON.DeepCopyHash(defaults), JSON.DeepCopyHash((IDictionary) specialEdition["map"])), JSON.DeepCopyHash(players[i]));
            var outputStructurePlayer = GameSettingsMgr.GetInstance().GetDuelSettings().GetOutputStructurePlayer(value, i);
            gameContainerData[i] = ParseSettings(outputStructurePlayer, GamePlayType.SpecialEdition);
        }
        return gameContainerData;
    }

    public static GameContainerData[] SpecialEditionDataComputer() {
        var defaults = GamePlayDataFactory.Initialize(GamePlayType.Default).ReadData(0);
        var specialEdition = GamePlayDataFactory.Initialize(GamePlayType.SpecialEdition).ReadData(0);
        var computers = (IDictionary[]) specialEdition["computer"];
        var _ = (Hash) GameSettingsMgr.GetInstance().GetDuelSettings().GetTerrainStructure()["terrain"];
        // The computer count is fixed at four whatever the terrain says, so the "computer" array
        // needs at least four entries.
        const int num = 4;
        var gameContainerData = new GameContainerData[num];
        for (var i = 0; i < num; i++) {
            var value = JSON.Merge(JSON.Merge(JSON.DeepCopyHash(defaults), JSON.DeepCopyHash((IDictionary) specialEdition["map"])), JSON.DeepCopyHash(computers[i]));
            var outputStructureComputer = GameSettingsMgr.GetInstance().GetDuelSettings().GetOutputStructureComputer(value, i);
            gameContainerData[i] = ParseSettings(outputStructureComputer, GamePlayType.SpecialEdition);
        }
        return gameContainerData;
    }

    /// <summary>
    /// The ship, base and weapons sections, their color sub-dictionaries and all five weapons must
    /// be present, since they are indexed directly; eog, terrain, structure, shield, energy, engine
    /// and respawn may be missing and then give StandardData with null data.
    /// </summary>
    private static GameContainerData ParseSettings(IDictionary settings, GamePlayType gamePlayType) {
        IDictionary eog = (IDictionary) settings["eog"];
        var eogItem = new StandardData(ParseItem(eog));
        IDictionary ship = (IDictionary) settings["ship"];
        // Interpolating a missing key gives an empty string, which MyParseInt reads as 0, so
        // absent numbers default to 0 instead of throwing.
        var shipType = MyParseInt($"{ship["type"]}");
        IDictionary shipColor = (IDictionary) ship["color"];
        var shipData = new ShipData(shipType, ParseColor(shipColor), MyParseInt($"{ship["texture"]}"));
        var @base = (IDictionary) settings["base"];
        IDictionary baseColor = (IDictionary) @base["color"];
        var baseData = new BaseData($"{@base["name"]}", MyParseInt($"{@base["sector"]}"), MyParseInt($"{@base["texture"]}"), ParseColor(baseColor));
        IDictionary terrain = (IDictionary) settings["terrain"];
        var terrainItem = new StandardData(ParseItem(terrain));
        var structure = (IDictionary) settings["structure"];
        var structureItem = new StandardData(ParseItem(structure));
        StandardData campaignTeam = null;
        var shield = (IDictionary) settings["shield"];
        var shieldItem = new StandardData(ParseItem(shield));
        var energy = (IDictionary) settings["energy"];
        var energyItem = new StandardData(ParseItem(energy));
        var engine = (IDictionary) settings["engine"];
        var engineItem = new StandardData(ParseItem(engine));
        var respawn = (IDictionary) settings["respawn"];
        var respawnItem = new StandardData(ParseItem(respawn));
        IDictionary weapons = (IDictionary) settings["weapons"];
        var gatling = (IDictionary) weapons["gatling"];
        var rocket = (IDictionary) weapons["rocket"];
        var plasma = (IDictionary) weapons["plasma"];
        var laser = (IDictionary) weapons["laser"];
        var mine = (IDictionary) weapons["mine"];
        // bool.Parse accepts only true or false in any letter case, so a missing "enabled" key,
        // read as an empty string, throws FormatException.
        var gatlingData = new GatlingData(bool.Parse($"{gatling["enabled"]}"), MyParseInt($"{gatling["ammo"]}"), MyParseInt($"{gatling["type"]}"));
        var rocketData = new RocketData(bool.Parse($"{rocket["enabled"]}"), MyParseInt($"{rocket["ammo"]}"));
        var laserData = new LaserData(bool.Parse($"{laser["enabled"]}"), UnityBuiltins.parseFloat($"{laser["fireRate"]}"), MyParseInt($"{laser["class"]}"));
        var plasmaData = new PlasmaData(bool.Parse($"{plasma["enabled"]}"));
        var enabled = bool.Parse($"{mine["enabled"]}");
        var ammo = MyParseInt($"{mine["ammo"]}");
        IDictionary mineColor = (IDictionary) mine["color"];
        var weaponsData = new WeaponsData(gatlingData, rocketData, laserData, plasmaData, new MineData(enabled, ammo, ParseColor(mineColor)));
        IDictionary items = (IDictionary) settings["items"];
        // With an items section present, both "concrete" and "random" must be dictionary arrays,
        // since ParseItems reads their Length.
        var itemsData = new ItemsData();
        if (items is not null) {
            var concrete = ParseItems((IDictionary[]) items["concrete"]);
            var random = ParseItems((IDictionary[]) items["random"]);
            itemsData = new ItemsData(concrete, random);
        }
        return new GameContainerData(gamePlayType, eogItem, baseData, terrainItem, shipData, structureItem, shieldItem, energyItem, engineItem, respawnItem, weaponsData, itemsData, campaignTeam);
    }

    /// <summary>
    /// Scales 0 to 255 channels to Unity's 0 to 1 range with alpha 1; for example r 255, g 128, b 0
    /// gives (1, about 0.502, 0), and a missing channel becomes 0.
    /// </summary>
    private static Color ParseColor(IDictionary settings) => new(MyParseInt($"{settings["r"]}") / 255f, MyParseInt($"{settings["g"]}") / 255f, MyParseInt($"{settings["b"]}") / 255f);

    public static void CampaignData() {
    }

    /// <summary>
    /// Keeps array order, with entry i being ParseItem of hash[i], so a null entry stays null.
    /// </summary>
    private static Dictionary<string, int>[] ParseItems(IDictionary[] hash) {
        var dictionary = new Dictionary<string, int>[hash.Length];
        for (var i = 0; i < hash.Length; i++) dictionary[i] = ParseItem(hash[i]);
        return dictionary;
    }

    /// <summary>
    /// Returns null for a missing section; otherwise stores each key as text and each value through
    /// MyParseInt, so {"hp": "100"} gives hp → 100, and Add throws if two keys format to the same
    /// text.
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
    /// Null or empty text returns 0 without calling parseInt; other text such as "42" goes to
    /// UnityBuiltins.parseInt.
    /// </summary>
    private static int MyParseInt(string @string) {
        if (@string is null || @string == string.Empty) return 0;
        var num = UnityBuiltins.parseInt(@string);
        return num;
    }
}
