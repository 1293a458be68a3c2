/*
 * Sets up and runs a match between player and computer ships. Start reads global game settings and
 * sizes the terrain. NewGame, PrepareLevel, Duel and SpecialEdition each load per-side container
 * data from JsonParser, then run ParseEnvironmentData, PrepareTerrain, PrepareShips and ParseLevel
 * in that order. PrepareTerrain rebuilds the ship, entity and weaponry arrays that the later steps
 * index, so it must run first. ParseLevel applies ship stats, weapons, items and the end-of-game
 * condition, and the getters expose the resulting state.
 */
using ItemConstants;
using System;
using UnityEngine;

[System.Serializable]
public class T_Tournament : MonoBehaviour {
    private	T_Terrain tterr;
    /// <summary>
    /// Each of these arrays is index-aligned with the matching entity and weaponry arrays;
    /// PrepareTerrain rebuilds all three from the terrain's spawned ships.
    /// </summary>
    private GameObject[] playerShips;
    private Ship[] playerEntities;
    private T_Weaponry[] playerWeaponries;

    private GameObject[] computerShips;
    private Ship[] computerEntities;
    private T_Weaponry[] computerWeaponries;

    private Ship computerEntity2;
    private T_Weaponry computerWeaponry2;
    		
    private T_Items tItems;
    
    private GUIText gtLevel;	
    
    public	int level;
    /// <summary>
    /// Elapsed match time in seconds, reset to 0 by every setup path and set from outside through
    /// SetTime.
    /// </summary>
    private	float time;
    private	Eog eog;		//End of game type
    private	int timeLimit;	//TIME MODE: time for game
    /// <summary>
    /// Limit used by the Lifes, Frags and Points end-of-game types; TimeLimit uses timeLimit
    /// instead.
    /// </summary>
    private	int conditionLimit;

    public  int currentDifficulty;

    private	GamePlayType gamePlayType;

    public void SetTime (float time) { this.time = time; }

    /// <summary>
    /// Minutes are parsed back out of the text to get the remainder. For example, 125.7 gives "2",
    /// then 125.7 - 120 = 5.7 truncates to 5, giving "2 m 5 s".
    /// </summary>
    public string GetTime () {
	    string text;
	    text = ((int)time / 60).ToString();
	    text +=  " m " + ((int)(time - 60 * int.Parse(text))).ToString() + " s";
	    return text;
    }

    private InGameMenu inGameMenu;
    private GUIText pg_Weapon;
    private GUIText pg_Ammo;

    /// <summary>
    /// Lifes stays the end-of-game type until ParseLevel reads one from the level data.
    /// </summary>
    public T_Tournament() { eog = Eog.Lifes; }

    /// <summary>
    /// These lookups by object name run in Awake, so they are done before any Start runs.
    /// </summary>
    public void Awake() {
        inGameMenu = GameObject.Find("Main Camera").GetComponent(typeof(InGameMenu)) as InGameMenu;
        pg_Weapon = GameObject.Find("gWeapon").GetComponent(typeof(GUIText)) as GUIText;
        pg_Ammo = GameObject.Find("gAmmo").GetComponent(typeof(GUIText)) as GUIText;
    }

    public void Start()  
    {		
        Application.targetFrameRate = 30;
        // Getting needed objects
        tterr = GameObject.Find("Terr").GetComponent(typeof(T_Terrain)) as T_Terrain;
        gtLevel = GameObject.Find("gLevel").GetComponent(typeof(GUIText)) as GUIText;

        currentDifficulty = GameMgr.Instance.Difficulty;

        GameContainerData[] gameContainerDataPlayer = null;

        // "prepare", "new" and "duel" all read duel data for the player side. Only the first
        // player entry's terrain "size" sets the terrain count.
        if (GameMgr.Instance.GameType == "prepare" || GameMgr.Instance.GameType == "new") {
            gameContainerDataPlayer = JsonParser.DuelDataPlayer();
        }
        else if (GameMgr.Instance.GameType == "duel") {
            gameContainerDataPlayer = JsonParser.DuelDataPlayer();
        }
        else if (GameMgr.Instance.GameType == "specialEdition") {
            gameContainerDataPlayer = JsonParser.SpecialEditionDataPlayer();
        }
        if (gameContainerDataPlayer[0].terrain != null) tterr.cnt = gameContainerDataPlayer[0].terrain.data["size"];
    }

    public void NewGame() 
    {
        time = 0;
        gtLevel.text = "Level: " + level.ToString();

        // The level number selects which campaign entries are loaded for each side.
        var gameContainerDataPlayers = JsonParser.CampaignDataPlayer(level);
        var gameContainerDataComputers = JsonParser.CampaignDataComputer(level);

        var environmentData = ParseEnvironmentData(gameContainerDataPlayers, gameContainerDataComputers);
        
        PrepareTerrain(environmentData);
        PrepareShips();
        
        // ParseLevel runs last, so its start values for structure, shield and energy replace
        // whatever the ToMax calls in PrepareShips left.
        ParseLevel(gameContainerDataPlayers, gameContainerDataComputers);
    }
    
    public void PrepareShips() 
    {
        // PLAYER SHIPS
        for (int i = 0; i < playerShips.Length; i++)  {
            playerEntities[i].shipRender.enabled = true;
            playerEntities[i].ResetEnemyArrow();

            if (playerEntities[i].GetEffect()) {
                Destroy(playerEntities[i].GetEffect());
                playerEntities[i].ResetMultiDmg();
                playerEntities[i].ResetIndestructible();
            }
            // Particle emitters are switched back on, except those on objects tagged EffectDamage,
            // which keep their current state.
            playerEntities[i].teleportDelay = -1;
            var emitters = playerEntities[i].GetComponentsInChildren<ParticleEmitter>();
            for (int j = 0; j < emitters.Length; j++) {
                if (emitters[j].gameObject.tag == "EffectDamage") {
                    continue;
                }
                emitters[j].emit = true;
            }
            playerEntities[i].StructureToMax();
            playerEntities[i].ShieldToMax();
            playerEntities[i].EnergyToMax();
            // Player ships also get structure, shield and energy refilled and ammo updated with
            // zeros. Computer ships below get the effect, render, teleport and emitter reset but
            // not these calls.
            playerWeaponries[i].UpdateAmmo(0, 0);
        }
        
        // COMPUTER SHIPS
        for (int i = 0; i < computerShips.Length; i++) {
            if (computerEntities[i].GetEffect()) {
                Destroy(computerEntities[i].GetEffect());
                computerEntities[i].ResetMultiDmg();
                computerEntities[i].ResetIndestructible();
            }
            computerEntities[i].shipRender.enabled = true;
            computerEntities[i].teleportDelay = -1;
            var emitters = computerEntities[i].GetComponentsInChildren<ParticleEmitter>();
            for (int j = 0; j < emitters.Length; j++) {
                if (emitters[j].gameObject.tag == "EffectDamage") {
                    continue;
                }
                emitters[j].emit = true;
            }
            // The gatling is switched off on each computer ship.
            computerWeaponries[i].GatlingOff();
        }
    }

    public void StormEffectors() {
        var effectorsLength = (GameObject.Find("storm1").GetComponent(typeof(T_Storm)) as T_Storm).effectors.Length;
        // The index is drawn from storm1's effector count. With 4 effectors, value × 3 is rounded
        // to 0–3, so 0 and 3 come up half as often as 1 and 2.
        var random = Mathf.Round(UnityEngine.Random.value * (effectorsLength - 1));

        (GameObject.Find("storm1").GetComponent(typeof(T_Storm)) as T_Storm).chosenEffector = (int)random;
        (GameObject.Find("storm2").GetComponent(typeof(T_Storm)) as T_Storm).chosenEffector = (int)random;

        (GameObject.Find("storm1").GetComponent(typeof(T_Storm))as T_Storm).GenerateEffector();
        (GameObject.Find("storm2").GetComponent(typeof(T_Storm)) as T_Storm).GenerateEffector();
    }
    
    public void PrepareTerrain(EnvironmentData shipsData) 
    {
        // Recharging stations receive the current level. Duel and SpecialEdition set it to 0
        // before this runs.
        StormEffectors();
        var recharging = GameObject.FindGameObjectsWithTag("Recharging");
        foreach (GameObject rec in recharging) {
            (rec.GetComponent(typeof(T_Recharging)) as T_Recharging).SetLevel(level);
        }
        
        // The terrain is cleared and then repopulated in this order: spawn points are placed from
        // the ship data before the grid is cleared, the base is placed and indestructible places
        // are set.
        tterr.DestroyAllItems();
        tterr.ClearTerrain();
        tterr.RandomSpawnPoints(shipsData);
        tterr.ClearGrid();
        tterr.RandomBase();
        tterr.IndestructiblePlaces();

        // Array sizes come from the ships the terrain spawned, not from the data arrays;
        // ParseLevel later indexes these arrays by data position.
        int count = tterr.player_ships.Count;
        playerShips = new GameObject[count];
        playerEntities = new Ship[count];
        playerWeaponries = new T_Weaponry[count];
        for (int i = 0; i < count; i++)  {
            playerShips[i] = tterr.player_ships[i] as GameObject;
            playerEntities[i] = playerShips[i].GetComponent(typeof(Ship)) as Ship;
            playerWeaponries[i] = playerShips[i].GetComponent(typeof(T_Weaponry)) as T_Weaponry;
        }
        
        count = tterr.computer_ships.Count;
        computerShips = new GameObject[count];
        computerEntities = new Ship[count];
        computerWeaponries = new T_Weaponry[count];
        for (int i = 0; i < count; i++)  {
            computerShips[i] = tterr.computer_ships[i] as GameObject;
            computerEntities[i] = computerShips[i].GetComponent(typeof(Ship)) as Ship;
            computerWeaponries[i] = computerShips[i].GetComponent(typeof(T_Weaponry)) as T_Weaponry;
        }
        
        (GameObject.Find("storm1").GetComponent(typeof(T_Storm)) as T_Storm).PlaySounds();
        (GameObject.Find("storm2").GetComponent(typeof(T_Storm)) as T_Storm).PlaySounds();
    }

    public void PrepareLevel(bool restart) {
        time = 0;
        // A restart on level 1 goes through NewGame. Every other case runs the same sequence
        // inline for the current level.
        if (restart && level == 1) {
            NewGame();
        }
        else {
            gtLevel.text = "Level: " + level.ToString();

            var gameContainerDataPlayers = JsonParser.CampaignDataPlayer(level);
            var gameContainerDataComputers = JsonParser.CampaignDataComputer(level);

            var environmentData = ParseEnvironmentData(gameContainerDataPlayers, gameContainerDataComputers);
        
            PrepareTerrain(environmentData);
            PrepareShips();
        
            ParseLevel(gameContainerDataPlayers, gameContainerDataComputers);
        }
    }
    
    public void Duel(int numItems, bool fullEq, bool itemOnStart) {
        time = 0;
        // Level 0 marks a non-campaign match and is what PrepareTerrain passes to the recharging
        // stations.
        level = 0;
        
        var gameDataContainerPlayers = JsonParser.DuelDataPlayer();
        var gameDataContainerComputers = JsonParser.DuelDataComputer();
        
        var environmentData = ParseEnvironmentData(gameDataContainerPlayers, gameDataContainerComputers);

        PrepareTerrain(environmentData);
        PrepareShips();
        
        ParseLevel(gameDataContainerPlayers, gameDataContainerComputers);
    }

    public void SpecialEdition() {
        time = 0;
        level = 0;
        
        var gameDataContainerPlayers = JsonParser.SpecialEditionDataPlayer();
        var gameDataContainerComputers = JsonParser.SpecialEditionDataComputer();
        
        var environmentData = ParseEnvironmentData(gameDataContainerPlayers, gameDataContainerComputers);

        PrepareTerrain(environmentData);
        PrepareShips();
        // The generator is created after the ships are reset and before ParseLevel, which sets the
        // end-of-game type to Generator for this gameplay type when eog data is present.
        tterr.CreateGenerator();
        ParseLevel(gameDataContainerPlayers, gameDataContainerComputers);
    }

    public void EndBattle() 
    {
        // Every computer ship and then every player ship explodes before the terrain ends the game
        // with a null argument.
        for (int j = 0; j < computerShips.Length; j++) {
            computerEntities[j].Explode();
        }

        for (int i = 0; i < playerShips.Length; i++) {
            playerEntities[i].Explode();
        }

        tterr.EndGame(null);
    }

    public void MenuDisplayed()
    {
        // A time scale of 0 stops scaled time and physics while the menu is shown; Update methods
        // still run.
        Time.timeScale = 0;
        tterr.AllShipsToMenuState();
    }

    public GameObject GetWinner() {
        return tterr.GetWinner();
    }

    public Eog GetEogType() {
        return eog;
    }

    public int GetTimeLimit() {
        return timeLimit;
    }

    public int GetConditionLimit() {
        return conditionLimit;
    }

    public GamePlayType GetGamePlayType() {
        return gamePlayType;
    }

    /// <summary>
    /// Splits each side's containers into parallel base and ship arrays, keeping the same index as
    /// the source entry.
    /// </summary>
    public EnvironmentData ParseEnvironmentData(GameContainerData[] gameContainerDataPlayers, GameContainerData[] gameContainerDataComputers) {
        var basePlayer = new BaseData[gameContainerDataPlayers.Length];
        var baseComputer = new BaseData[gameContainerDataComputers.Length];
        var shipPlayer = new ShipData[gameContainerDataPlayers.Length];
        var shipComputer = new ShipData[gameContainerDataComputers.Length];

        for (int i = 0; i < gameContainerDataPlayers.Length; i += 1) {
            basePlayer[i] = gameContainerDataPlayers[i].@base;
            shipPlayer[i] = gameContainerDataPlayers[i].ship;
        }

        for (int i = 0; i < gameContainerDataComputers.Length; i += 1) {
            baseComputer[i] = gameContainerDataComputers[i].@base;
            shipComputer[i] = gameContainerDataComputers[i].ship;
        }

        return new EnvironmentData(basePlayer, baseComputer, shipPlayer, shipComputer);
    }

    public void ParseLevel(GameContainerData[] gameContainerDataPlayers, GameContainerData[] gameContainerDataComputers) {
        // Get all game data for player
        GameContainerData gameContainerDataPlayer = null;

        // Entry i configures player ship i. Maximums use (level + upgrades) × base and current
        // values use (start + upgrades) × base. For example, base 100, level 3, upgrades 1 and
        // start 2 give a maximum of 400 and a current value of 300.
        for (int i = 0; i < gameContainerDataPlayers.Length; i += 1) {
            gameContainerDataPlayer = gameContainerDataPlayers[i];

            var structureBase = playerEntities[i].GetAmountStructure();
            playerEntities[i].SetMaxStructure((int)(gameContainerDataPlayer.structure.data["level"] * structureBase + (gameContainerDataPlayer.structure.data["upgrades"] * structureBase)));
            playerEntities[i].SetInitialUpgradesStructure(gameContainerDataPlayer.structure.data["upgrades"]);
            // Unlike its maximum, the structure itself is not truncated to int.
            playerEntities[i].structure = gameContainerDataPlayer.structure.data["start"] * structureBase + (gameContainerDataPlayer.structure.data["upgrades"] * structureBase);

            var shieldBase = playerEntities[i].GetAmountShield();
            playerEntities[i].SetMaxShield(gameContainerDataPlayer.shield.data["level"] * shieldBase + (gameContainerDataPlayer.shield.data["upgrades"] * shieldBase));
            playerEntities[i].SetInitialUpgradesShield(gameContainerDataPlayer.shield.data["upgrades"]);
            playerEntities[i].shield = gameContainerDataPlayer.shield.data["start"] * shieldBase + (gameContainerDataPlayer.shield.data["upgrades"] * shieldBase);

            var energyBase = playerEntities[i].GetAmountEnergy();
            playerEntities[i].SetMaxEnergy(gameContainerDataPlayer.energy.data["level"] * energyBase + (gameContainerDataPlayer.energy.data["upgrades"] * energyBase));
            playerEntities[i].SetInitialUpgradesEnergy(gameContainerDataPlayer.energy.data["upgrades"]);
            playerEntities[i].energy = gameContainerDataPlayer.energy.data["start"] * energyBase + (gameContainerDataPlayer.energy.data["upgrades"] * energyBase);

            var engineBase = playerEntities[i].GetAmountEngine();
            // Engine force has no start value and uses only (level + upgrades) × base.
            playerEntities[i].s_force = gameContainerDataPlayer.engine.data["level"] * engineBase + (gameContainerDataPlayer.engine.data["upgrades"] * engineBase);
            playerEntities[i].SetInitialUpgradesEngine(gameContainerDataPlayer.engine.data["upgrades"]);

            playerEntities[i].SetShieldRegen(gameContainerDataPlayer.shield.data["regen"]);

            // These respawn lives can be overwritten below when the end-of-game type is Lifes.
            playerEntities[i].SetLifes(gameContainerDataPlayer.respawn.data["lifes"]);
            playerEntities[i].SetRespawnTime(gameContainerDataPlayer.respawn.data["time"]);
            playerEntities[i].SetDifficulty(gameContainerDataPlayer.terrain.data["difficulty"]);
            
            //Weapons
            playerWeaponries[i].haveGatling = gameContainerDataPlayer.weapons.gatling.enabled;
            playerWeaponries[i].haveRocket = gameContainerDataPlayer.weapons.rocket.enabled;
            playerWeaponries[i].haveLaser = gameContainerDataPlayer.weapons.laser.enabled;
            playerWeaponries[i].havePlasma = gameContainerDataPlayer.weapons.plasma.enabled;
            playerWeaponries[i].haveMine = gameContainerDataPlayer.weapons.mine.enabled;
            //Ammo
            playerWeaponries[i].SetDefaultAmmo("gatling", gameContainerDataPlayer.weapons.gatling.ammo);
            playerWeaponries[i].SetDefaultAmmo("rocket", gameContainerDataPlayer.weapons.rocket.ammo);
            playerWeaponries[i].SetDefaultAmmo("mine", gameContainerDataPlayer.weapons.mine.ammo);            
            playerWeaponries[i].SetDmgCorrection(0);
            playerWeaponries[i].gatlingType = gameContainerDataPlayer.weapons.gatling.type;
        }

        GameContainerData gameContainerDataComputer = null;

        for (int i = 0; i < gameContainerDataComputers.Length; i += 1) {
            gameContainerDataComputer = gameContainerDataComputers[i];

            // Difficulty 0, 1 and 2 map to 0.7, 1.0 and 1.3; any other value leaves 1.0. This mod
            // scales only structure upgrades and structure maximum, and the start portion of
            // structure is not scaled.
            float upgradesMod = 1.0f;
            int diff = gameContainerDataComputer.terrain.data["difficulty"];
            if (diff == 0) upgradesMod = 0.7f;
            else if (diff == 1) upgradesMod = 1.0f;
            else if (diff == 2) upgradesMod = 1.3f;

            var structureBase = computerEntities[i].GetAmountStructure();
            // Example with base 100, level 3, upgrades 2, start 2 and difficulty 2: the maximum is
            // (int)(390 + 260) = 650, the initial upgrades are (int)2.6 = 2 and the structure is
            // 200 + 260 = 460.
            computerEntities[i].SetMaxStructure((int)(gameContainerDataComputer.structure.data["level"] * upgradesMod * structureBase + gameContainerDataComputer.structure.data["upgrades"] * upgradesMod * structureBase));
            computerEntities[i].SetInitialUpgradesStructure((int)(upgradesMod * gameContainerDataComputer.structure.data["upgrades"]));
            computerEntities[i].structure = gameContainerDataComputer.structure.data["start"] * structureBase + gameContainerDataComputer.structure.data["upgrades"] * upgradesMod * structureBase;

            var shieldBase = computerEntities[i].GetAmountShield();
            // Shield, energy and engine for computer ships use the same formulas as player ships,
            // without the difficulty mod.
            computerEntities[i].SetMaxShield(gameContainerDataComputer.shield.data["level"] * shieldBase + gameContainerDataComputer.shield.data["upgrades"] * shieldBase);
            computerEntities[i].SetInitialUpgradesShield(gameContainerDataComputer.shield.data["upgrades"]);
            computerEntities[i].shield = gameContainerDataComputer.shield.data["start"] * shieldBase + gameContainerDataComputer.shield.data["upgrades"] * shieldBase;
            computerEntities[i].SetShieldRegen(gameContainerDataComputer.shield.data["regen"]);

            var energyBase = computerEntities[i].GetAmountEnergy();
            computerEntities[i].SetMaxEnergy(gameContainerDataComputer.energy.data["level"] * energyBase + gameContainerDataComputer.energy.data["upgrades"] * energyBase);
            computerEntities[i].SetInitialUpgradesEnergy(gameContainerDataComputer.energy.data["upgrades"]);
            computerEntities[i].energy = gameContainerDataComputer.energy.data["start"] * energyBase + gameContainerDataComputer.energy.data["upgrades"] * energyBase;

            var engineBase = computerEntities[i].GetAmountEngine();
            computerEntities[i].s_force = gameContainerDataComputer.engine.data["level"] * engineBase + gameContainerDataComputer.engine.data["upgrades"] * engineBase;
            computerEntities[i].SetInitialUpgradesEngine(gameContainerDataComputer.engine.data["upgrades"]);

            computerEntities[i].shipRender.enabled= true;

            computerEntities[i].SetLifes(gameContainerDataComputer.respawn.data["lifes"]);
            computerEntities[i].SetRespawnTime(gameContainerDataComputer.respawn.data["time"]);

            // In a campaign the AI difficulty comes from GameMgr at Start rather than from the
            // level data, but upgradesMod above still uses the data's difficulty.
            if (GameMgr.Instance.IsCampaign) {
                computerEntities[i].SetDifficulty(currentDifficulty);
                
            } else {
                computerEntities[i].SetDifficulty(gameContainerDataComputer.terrain.data["difficulty"]);
            }

            computerWeaponries[i].SetDmgCorrection(0);
            //Weapons
            computerWeaponries[i].haveGatling = gameContainerDataComputer.weapons.gatling.enabled;
            computerWeaponries[i].haveRocket = gameContainerDataComputer.weapons.rocket.enabled;
            computerWeaponries[i].haveLaser = gameContainerDataComputer.weapons.laser.enabled;
            // Laser fire rate and laser class are set only for computer ships.
            computerWeaponries[i].SetLaserFireRate(gameContainerDataComputer.weapons.laser.firerate);
            computerWeaponries[i].SetLaserClass(gameContainerDataComputer.weapons.laser.laserclass);
            computerWeaponries[i].havePlasma = gameContainerDataComputer.weapons.plasma.enabled;
            computerWeaponries[i].haveMine = gameContainerDataComputer.weapons.mine.enabled;

            // Ammo

            computerWeaponries[i].SetDefaultAmmo("gatling", gameContainerDataComputer.weapons.gatling.ammo);
            computerWeaponries[i].SetDefaultAmmo("rocket", gameContainerDataComputer.weapons.rocket.ammo);
            computerWeaponries[i].SetDefaultAmmo("mine", gameContainerDataComputer.weapons.mine.ammo);
            computerWeaponries[i].gatlingType = gameContainerDataComputer.weapons.gatling.type;
            computerWeaponries[i].SetDmgCorrection(0);
        }

        // ITEMS
        var concreteItems = gameContainerDataPlayer.items.concrete;

        if (concreteItems != null) {
            foreach (var concreteItem in concreteItems) {
                // Concrete items place a count of a given type and style. Random items below place
                // a count at a given level and style.
                tterr.ConcreteItems(concreteItem["count"], (ItemType)concreteItem["type"], (ItemStyle)concreteItem["style"]);
            }
        }

        var randomItems = gameContainerDataPlayer.items.random;
        if (randomItems != null) {
            foreach (var randomItem in randomItems) {
                tterr.RandomItems(randomItem["count"], randomItem["level"], (ItemStyle)randomItem["style"]);
            }
        }

        // GAMEPLAY
        gamePlayType = gameContainerDataPlayer.gamePlayType;
    
        // EOG TYPE
        if (gameContainerDataPlayer.eog.data != null) {
            // SpecialEdition always ends by Generator, whatever type the data names.
            if (gameContainerDataPlayer.gamePlayType == GamePlayType.SpecialEdition) {
                eog = Eog.Generator;
            } else {
                var eogType = gameContainerDataPlayer.eog.data["type"];

                // A type value matching none of these branches leaves eog unchanged.
                if (eogType == (int)Eog.Lifes) {
                    eog = Eog.Lifes;
                    // For Lifes the limit replaces every ship's respawn lives set earlier, on both
                    // sides.
                    conditionLimit = gameContainerDataPlayer.eog.data["limit"];
                    for (int i = 0; i < playerEntities.Length; i++) {
                        playerEntities[i].SetLifes(conditionLimit);
                    }
                    for (int i = 0; i < computerEntities.Length; i++) {
                        computerEntities[i].SetLifes(conditionLimit);
                    }
                } else if (eogType == (int)Eog.Frags) {
                    eog = Eog.Frags;
                    conditionLimit = gameContainerDataPlayer.eog.data["limit"];
                } else if (eogType == (int)Eog.Points) {
                    eog = Eog.Points;
                    conditionLimit = gameContainerDataPlayer.eog.data["limit"];
                } else if (eogType == (int)Eog.TimeLimit) {
                    eog = Eog.TimeLimit;
                    // TimeLimit stores its limit in timeLimit and leaves conditionLimit untouched.
                    timeLimit = gameContainerDataPlayer.eog.data["limit"];
                }
            }
        }
    }
}
