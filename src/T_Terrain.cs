/*
 * Builds a destructible terrain made of square mesh blocks and runs one match on it. Start sizes
 * the terrain from cnt and the mesh prefab's num, allocates the walk grid and the path finder,
 * creates the cnt×cnt blocks and the storms, then hands control to the tournament through
 * AllMeshesInitialized. RandomBase depends on the spawn managers that RandomSpawnPoints fills. It
 * spawns bases and ships, links them to cameras, home bases and enemies, then carves base areas
 * and tunnels into the blocks and marks blockades in grid. During play, Update handles the time
 * limit and air drops, FixedUpdate applies queued explosion damage, and EOGCondition and EndGame
 * pick and report the winner.
 */
using ItemConstants;
using AllEnums;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class T_Terrain : MonoBehaviour
{
    /// <summary>
    /// Start indexes this by cnt: 0 when cnt is 11, 2 when cnt is 21, 1 otherwise, so it needs at
    /// least three prefabs.
    /// </summary>
    public GameObject[] terrain_types;
    private GameObject terrain;
    /// <summary>
    /// Indexed by the player's ship data type, or by GameMgr.Instance.CampaignShip in the campaign.
    /// </summary>
    public GameObject[] player_ships_types;
    /// <summary>
    /// Filled by RandomBase in spawn order, so index i matches spMgrPlayer[i], the camera name and
    /// layer used for that ship, and the keyboard layout "Player" + (i + 1).
    /// </summary>
    public List<GameObject> player_ships;
    public GameObject[] computer_ships_types;
    /// <summary>
    /// Filled by RandomBase in spawn order; index i matches spMgrComputer[i] and
    /// shipsDataComputer[i].
    /// </summary>
    public List<GameObject> computer_ships;
    /// <summary>
    /// Rebuilt by RandomBase with the player ships first and the computer ships after them, so
    /// order-based tie breaks in Update, EOGCondition and SortWinnersList favour players.
    /// </summary>
    public List<GameObject> ships;
    /// <summary>
    /// Added to by CreateGenerator. EOGCondition ends a generator game once every entry reports
    /// destroyed, which is also true at once when the list is empty.
    /// </summary>
    public List<T_Generator> generators;
    /// <summary>
    /// Set by EndGame to a sorted copy of ships; null until the first EndGame.
    /// </summary>
    public List<GameObject> sortedWinnersShips;
    /// <summary>
    /// Indexed by a ship data texture value, so it needs an entry for every texture index used.
    /// </summary>
    public List<Texture> base_markers_types;
    /// <summary>
    /// Indexed either by texture value or, in the campaign, by Team - 1, so team 1 uses index 0.
    /// </summary>
    public List<Texture> ship_markers_types;
    /// <summary>
    /// GetMarkers hands out a copy of this list, so callers cannot change it directly.
    /// </summary>
    private List<IMarker> markers = new List<IMarker>();
    public GameObject winner;
    private SpawnPointsMgr spMgrPlayer;
    private SpawnPointsMgr spMgrComputer;
    public EnvironmentData environmentData;
    /// <summary>
    /// Set by RandomSpawnPoints to the first player spawn point minus the first computer spawn
    /// point, which is the vector pointing from the computer side to the player side.
    /// </summary>
    public Vector3 commVect = new Vector3();
    public GameObject pBase;
    public GameObject pmesh;
    public GameObject pGenerator;
    public GameObject pItems;
    public int numItems = 0;
    /// <summary>
    /// When true and a computer ship exists, Update calls RainingItems every frame.
    /// </summary>
    public bool dropItem = false;
    /// <summary>
    /// Number of blocks along each side of the square terrain; it must be set before Start runs.
    /// </summary>
    public int cnt = 0;
    /// <summary>
    /// Units per block side, read from the mesh prefab's T_Mesh.num in Start.
    /// </summary>
    private int size;
    /// <summary>
    /// cnt * size, the side length of the terrain in grid cells; zero until Start has run.
    /// </summary>
    private int terrainLength;
    /// <summary>
    /// Start sets this to 0.75, replacing any value set before Start.
    /// </summary>
    public float RatioOfIndestructible;
    /// <summary>
    /// Parallel to mBlocks; both are [cnt, cnt] and indexed by world x / size and z / size.
    /// </summary>
    private GameObject[,] blocks;
    private T_Mesh[,] mBlocks;
    /// <summary>
    /// Queue of meshes hit by explosions, merged by AddAffectedMesh and flushed once per physics
    /// step by UpdateAffectedMeshes.
    /// </summary>
    private List<AffectedMesh> affectedMeshes = new List<AffectedMesh>();
    /// <summary>
    /// Walk grid of terrainLength + 1 cells per side. IsClearAround treats 0 and 1 as passable, and
    /// CreateNonWalkable writes T_Blocks.blockade.
    /// </summary>
    public int[,] grid;
    public int dropping = 0;
    private InGameMenu mainMenu;
    /// <summary>
    /// Only items placed by RandomItems and by the scattered branch of ConcreteItems go in here.
    /// IsClearAround uses it to keep new items at least 7 units apart.
    /// </summary>
    private List<GameObject> items = new List<GameObject>();
    private T_Tournament tTournament;
    /// <summary>
    /// Seconds spent with the ships close together since the last air drop; RainingItems drops an
    /// item each time it passes 5.
    /// </summary>
    public float tmpDropTime = 0.0f;
    /// <summary>
    /// Remaining fall time of the current air drop; set to 1 second when an item spawns.
    /// </summary>
    public float tmpDropingTime = 0.0f;
    /// <summary>
    /// The air-dropped item that is currently falling.
    /// </summary>
    public GameObject tmpDropItem = null;
    public GameObject[] computerBases;
    public GameObject[] playerBases;

    /// <summary>
    /// Returns 0 until Start has computed the length.
    /// </summary>
    public virtual int GetTerrainLength() => terrainLength;

    /// <summary>
    /// Both lookups need the "Main Camera" and "Campaign" objects to be in the scene when Awake
    /// runs; every later use of mainMenu and tTournament depends on them.
    /// </summary>
    public virtual void Awake()
    {
        mainMenu = UnityEngine.GameObject.Find("Main Camera").GetComponentInChildren<InGameMenu>();
        tTournament = UnityEngine.GameObject.Find("Campaign").GetComponent<T_Tournament>();
    }

    /// <summary>
    /// Needs blocks from Start, because it walks all cnt×cnt blocks and clears each mesh.
    /// </summary>
    public virtual void ClearTerrain()
    {
        for (int i = 0; i < cnt; i++)
        {
            for (int j = 0; j < cnt; j++)
                blocks[i, j].GetComponent<T_Mesh>().Clear();
        }

        // Every object tagged pMine is destroyed except one whose name is exactly "pMine".
        GameObject[] mines = GameObject.FindGameObjectsWithTag("pMine");

        foreach (GameObject mine in mines)
        {
            if (mine.name != "pMine")
            {
                Destroy(mine);
            }
        }

    }

    /// <summary>
    /// Each side gets its own spawn manager from the base names and sectors in the environment
    /// data. This must run after Start, because it uses terrainLength and size.
    /// </summary>
    public virtual void RandomSpawnPoints(EnvironmentData environmentData)
    {
        // Stored because RandomBase later reads ship and base data from the same object.
        this.environmentData = environmentData;
        BaseData[] bP = environmentData.basesDataPlayer;
        BaseData[] bC = environmentData.basesDataComputer;

        // Names and sectors are split into parallel arrays with the same index, which is the form
        // the SpawnPointsMgr constructor takes.
        string[] bPnames = new string[bP.Length];
        int[] bPsectors = new int[bP.Length];
        for (int i = 0; i < bP.Length; i++)
        {
            bPnames[i] = bP[i].name;
            bPsectors[i] = bP[i].sector;
        }
        spMgrPlayer = new SpawnPointsMgr(bPnames, terrainLength, size, bPsectors);

        string[] bCnames = new string[bC.Length];
        int[] bCsectors = new int[bC.Length];
        for (int i = 0; i < bC.Length; i++)
        {
            bCnames[i] = bC[i].name;
            bCsectors[i] = bC[i].sector;
        }
        spMgrComputer = new SpawnPointsMgr(bCnames, terrainLength, size, bCsectors);

        // Only set when the computer side has a base point. It reads index 0 of both managers, so
        // the player side must have at least one spawn point as well.
        if (spMgrComputer.BasePointCount() > 0)
            commVect = spMgrPlayer[0] - spMgrComputer[0];
    }

    /// <summary>
    /// Needs mBlocks from Start. For each block, the indestructible area is created before
    /// AroundBlockade runs.
    /// </summary>
    public virtual void IndestructiblePlaces()
    {
        for (int i = 0; i < cnt; i++)
        {
            for (int j = 0; j < cnt; j++)
            {
                mBlocks[i, j].CreateIndestructibleArea();
                mBlocks[i, j].AroundBlockade();
            }
        }
    }

    /// <summary>
    /// Sets every cell to 0, the value IsClearAround accepts as clear.
    /// </summary>
    public virtual void ClearGrid()
    {
        for (int i = 0; i <= terrainLength; i++)
        {
            for (int j = 0; j <= terrainLength; j++)
                grid[i, j] = 0;
        }
    }

    /// <summary>
    /// gameLevel is boxed, so cases 1 to 15 only match a boxed int. Level n selects texture group n
    /// - 1, for example level 3 calls AssignTexture(2). Any other value, including null or a
    /// different numeric type, falls through to RandomGeneration.
    /// </summary>
    public virtual void SetTextureGroup(object gameType, object gameLevel)
    {
        switch (gameLevel)
        {
            case 1:
                UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().AssignTexture(0);
                break;
            case 2:
                UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().AssignTexture(1);
                break;
            case 3:
                UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().AssignTexture(2);
                break;
            case 4:
                UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().AssignTexture(3);
                break;
            case 5:
                UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().AssignTexture(4);
                break;
            case 6:
                UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().AssignTexture(5);
                break;
            case 7:
                UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().AssignTexture(6);
                break;
            case 8:
                UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().AssignTexture(7);
                break;
            case 9:
                UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().AssignTexture(8);
                break;
            case 10:
                UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().AssignTexture(9);
                break;
            case 11:
                UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().AssignTexture(10);
                break;
            case 12:
                UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().AssignTexture(11);
                break;
            case 13:
                UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().AssignTexture(12);
                break;
            case 14:
                UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().AssignTexture(13);
                break;
            case 15:
                UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().AssignTexture(14);
                break;
            default:
                UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().RandomGeneration();
                break;
        }
    }

    /// <summary>
    /// The colour array is sized to the vertex count because Unity rejects a Mesh.colors array
    /// whose length differs from the vertex count. Every vertex gets the same colour.
    /// </summary>
    public virtual void SetTerrainColor(GameObject terrain, Color newColor)
    {
        Mesh mesh = terrain.GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
        Color[] colors = new Color[vertices.Length];

        for (int i = 0; i < vertices.Length; i++)
        {
            colors[i] = newColor;
        }

        mesh.colors = colors;
    }

    /// <summary>
    /// cnt picks both the terrain prefab index j and its x offset i: 11 gives prefab 0 at x = 110,
    /// 21 gives prefab 2 at x = 210, and any other value gives prefab 1 at x = 150.
    /// </summary>
    public virtual void Start()
    {
        int i = 0;
        int j = 0;

        switch (cnt)
        {
            case 11:
                i = 110;
                j = 0;
                break;
            case 21:
                i = 210;
                j = 2;
                break;

            default:
                i = 150;
                j = 1;
                break;
        }

        terrain = (GameObject)Instantiate(terrain_types[j], new Vector3(i, 0, 0), Quaternion.identity);
        // The terrain prefab is tinted with the same colour T_Mesh uses for indestructible parts.
        SetTerrainColor(terrain, T_Mesh.indesColor);

        RatioOfIndestructible = 0.75f;

        // The texture groups are initialized before SetTextureGroup picks one for the current
        // level.
        UnityEngine.GameObject.Find("Terr").GetComponentInChildren<TextureGroups>().Initialize();
        SetTextureGroup(GameMgr.Instance.GameType, GameMgr.Instance.CurrentLevel);

        T_Mesh mc = pmesh.GetComponent<T_Mesh>();
        // Worked sizes: with cnt 11 and num 10, terrainLength is 110 and the grid is 111×111.
        size = mc.num;
        terrainLength = cnt * size;

        // The grid and the path finder get one extra row and column, so indices 0..terrainLength
        // inclusive are valid. ClearGrid depends on this because it loops with <=.
        grid = new int[terrainLength + 1, terrainLength + 1];
        PathFinder.CreateInstance(terrainLength + 1, terrainLength + 1);
        ClearGrid();

        // Both arrays must exist before any DrillInBlock, GetBlock or ClearTerrain call.
        blocks = new GameObject[cnt, cnt];
        mBlocks = new T_Mesh[cnt, cnt];

        for (int curr_cnt_x = 0; curr_cnt_x < cnt; curr_cnt_x++)
        {
            for (int curr_cnt_z = 0; curr_cnt_z < cnt; curr_cnt_z++)
            {
                // Block (x, z) sits at world (x * size, 0, z * size), so DrillInBlock can find a
                // block from world coordinates by integer division. Its ID is set before
                // Initialize.
                blocks[curr_cnt_x, curr_cnt_z] = (GameObject)Instantiate(pmesh, new Vector3(curr_cnt_x * size, 0, curr_cnt_z * size), Quaternion.identity);
                blocks[curr_cnt_x, curr_cnt_z].transform.parent = this.transform;
                mBlocks[curr_cnt_x, curr_cnt_z] = blocks[curr_cnt_x, curr_cnt_z].GetComponent<T_Mesh>();
                mBlocks[curr_cnt_x, curr_cnt_z].SetMeshID(new Vector2(curr_cnt_x, curr_cnt_z));
                mBlocks[curr_cnt_x, curr_cnt_z].Initialize();
            }
        }

        // The storm area is inset 2 units on each side and sized with 10 * cnt, which equals
        // terrainLength only when size is 10. With cnt 11 it is Rect(2, 2, 106, 106).
        T_Storm stormStart = GameObject.Find("storm1").GetComponent<T_Storm>();
        stormStart.Area = new Rect(2, 2, 10 * cnt - 4, 10 * cnt - 4);
        stormStart.ResetPosition();

        T_Storm stormEnd = GameObject.Find("storm2").GetComponent<T_Storm>();
        stormEnd.Area = new Rect(2, 2, 10 * cnt - 4, 10 * cnt - 4);

        // specialEdition places the two storms at the fixed pairs (0.1, 0.5) and (0.9, 0.5); other
        // modes reset both.
        if (GameMgr.Instance.GameType == "specialEdition")
        {
            stormStart.SetPosition(0.1f, 0.5f);
            stormEnd.SetPosition(0.9f, 0.5f);
        }
        else
        {
            stormStart.ResetPosition();
            stormEnd.ResetPosition();
        }

        dropping = 0;

        AllMeshesInitialized(); // next step in scene initialization
    }

    /// <summary>
    /// Copies the current level into the tournament and calls GameMgr.StartGame. It then dispatches
    /// on GameType: "prepare", "duel", "specialEdition", or NewGame for any other value.
    /// </summary>
    public virtual void AllMeshesInitialized()
    {
        UnityEngine.GameObject.Find("Campaign").GetComponent<T_Tournament>().level = GameMgr.Instance.CurrentLevel;
        GameMgr.Instance.StartGame();
        switch (GameMgr.Instance.GameType)  // select the game
        {
            case "prepare":
                UnityEngine.GameObject.Find("Campaign").GetComponent<T_Tournament>().PrepareLevel(true);
                break;
            case "duel":
                UnityEngine.GameObject.Find("Campaign").GetComponent<T_Tournament>().Duel(23, true, false);
                break;
            case "specialEdition":
                UnityEngine.GameObject.Find("Campaign").GetComponent<T_Tournament>().SpecialEdition();
                break;
            default:
                UnityEngine.GameObject.Find("Campaign").GetComponent<T_Tournament>().NewGame();
                break;
        }
    }

    // next step in scene initialization
    public virtual void RandomBase()
    {
        // Needs RandomSpawnPoints to have run, because it reads spMgrPlayer, spMgrComputer and
        // environmentData. Computer ships are created before computer bases are bound to them, and
        // player ships before player bases are bound. Carving bases and tunnels comes after all
        // positions are set.
        playerBases = new GameObject[spMgrPlayer.BasePointCount()];
        
        // PLAYER BASE
        for (int i =0; i < spMgrPlayer.BasePointCount(); i++)
        {
            playerBases[i] = (GameObject)Instantiate(pBase, spMgrPlayer.BasePoints()[i], Quaternion.identity);
            // The base index i also indexes shipsDataPlayer, so there must be at least as many
            // player ship entries as player base points.
            BaseMarker marker = new BaseMarker(playerBases[i].transform, base_markers_types[environmentData.shipsDataPlayer[i].texture]);
            AddMarker(marker);
            playerBases[i].GetComponent<T_Base>().baseMarker = marker;

            Vector3 basePosition = playerBases[i].transform.position;
            // Bases are lowered to y = -1.95 while x and z stay on the spawn point.
            float tmpY = -1.95f;
            playerBases[i].transform.position = new Vector3(basePosition.x, tmpY, basePosition.z);
            playerBases[i].tag = "MainBase";

            // In the campaign, player bases take team 1's colour. The particle colour below always
            // comes from basesDataPlayer.
            if (GameMgr.Instance.IsCampaign)
                MWUtils.ChangeTextureColor(playerBases[i].transform.Find("base"), MissionSettings.GetColorByTeam(1), new Color(1, 1, 1, 1), true);
            else
                MWUtils.ChangeTextureColor(playerBases[i].transform.Find("base"), environmentData.basesDataPlayer[i].color, new Color(1, 1, 1, 1), true);
            MWUtils.ChangeParticleAnimatorColor(playerBases[i].transform, environmentData.basesDataPlayer[i].color);
        }
        // PLAYER BASE

        // COMPUTER SHIPS
        for (int i = 0; i < spMgrComputer.Length; i++)
        {
            GameObject comp_sh = null;
            // The computer ship's data type indexes computer_ships_types.
            comp_sh = (GameObject)Instantiate(this.computer_ships_types[this.environmentData.shipsDataComputer[i].type]);
            Ship comp_shL = comp_sh.GetComponent<Ship>();
            IMarker shMarker = null;

            if (GameMgr.Instance.IsCampaign)
            {
                // Difficulty 1 applies NormalDifficulty and 2 applies HardDifficulty. Any other
                // value leaves the mission's stats unchanged.
                CampaignComputerShip[] computerShips = MissionSettings.GetComputerShips(GameMgr.Instance.CurrentLevel);
                switch (GameMgr.Instance.Difficulty)
                {
                    case 1: // MED
                        computerShips[i].NormalDifficulty();
                        break;
                    case 2: // HARD
                        computerShips[i].HardDifficulty();
                        break;
                }

                comp_shL.computerDefaultStats = computerShips[i];
                // Campaign markers follow the team: team 1 uses ship marker texture 0.
                shMarker = new ShipMarker(comp_sh.transform, ship_markers_types[comp_shL.computerDefaultStats.Team - 1]);
            }
            else
            {
                shMarker = new ShipMarker(comp_sh.transform, ship_markers_types[environmentData.shipsDataComputer[i].texture]);
            }

            AddMarker(shMarker);
            computer_ships.Add(comp_sh);
            comp_shL.SetShipMarker(shMarker);

            int layoutTexture = GameMgr.Instance.IsCampaign ? comp_shL.computerDefaultStats.Team - 1 : environmentData.shipsDataComputer[i].texture;    // in the campaign the layout follows the team
            comp_shL.SetModelTextureType(environmentData.shipsDataComputer[i].type, layoutTexture);

            Texture[] textures = comp_sh.GetComponent<Ship>().modelTextures;
            if (GameMgr.Instance.IsCampaign)
            {
                int team = comp_shL.computerDefaultStats.Team;
                comp_sh.transform.Find("model").renderer.material.SetTexture("_MainTex", textures[team-1]);
                comp_sh.transform.Find("model").renderer.material.color = new Color(1, 1, 1, 1);
            }
            else
            {
                if ((environmentData.shipsDataComputer[i].texture != null) & (textures.Length > 0))
                    comp_sh.transform.Find("model").renderer.material.SetTexture("_MainTex", textures[environmentData.shipsDataComputer[i].texture]);
                comp_sh.transform.Find("model").renderer.material.color = new Color(1, 1, 1, 1);
            }


            // Outside the campaign, each computer ship targets every player base. In the campaign,
            // base targets are set later per team in the loop at the end of this method.
            if (!GameMgr.Instance.IsCampaign)
            {
                for (int j = 0; j < playerBases.Length; j++)
                    comp_sh.GetComponent<T_EntityControl>().RegisterEnemyBases(playerBases[j]);
            }
        }
        // COMPUTER SHIPS

        // COMPUTER BASE
        computerBases = new GameObject[spMgrComputer.BasePointCount()];
        // Computer bases get the same lowering as player bases. Markers and colours are set here
        // only outside the campaign; campaign colours are applied in the binding loop below.
        for (int i = 0; i < spMgrComputer.BasePointCount(); i++)
        {
            computerBases[i] = (GameObject)Instantiate(pBase, spMgrComputer.BasePoints()[i], Quaternion.identity);

            float tmpY = -1.95f;
            Vector3 pos = computerBases[i].transform.position;
            computerBases[i].transform.position = new Vector3(pos.x, tmpY, pos.z);
            computerBases[i].tag = "EnemyBase";
            if (!GameMgr.Instance.IsCampaign)
            {
                BaseMarker marker = new BaseMarker(computerBases[i].transform, base_markers_types[this.environmentData.shipsDataComputer[i].texture]);
                this.AddMarker(marker);
                computerBases[i].GetComponent<T_Base>().baseMarker = marker;

                MWUtils.ChangeTextureColor(computerBases[i].transform.Find("base"), environmentData.basesDataComputer[i].color, new Color(1, 1, 1, 1), true);
                MWUtils.ChangeParticleAnimatorColor(computerBases[i].transform, environmentData.basesDataComputer[i].color);
            }
        }

        // The i-th used base name is paired with computer_ships[i], so there must be at least as
        // many computer ships as used bases. GetBaseIndex turns the name into an index into
        // computerBases.
        string[] usedComputerBases = spMgrComputer.Bases;
        for (int i = 0; i < usedComputerBases.Length; i++)
        {
            int iBase = spMgrComputer.GetBaseIndex(usedComputerBases[i]);
            // Computer bots are Destroyers in specialEdition and Defenders in every other mode.
            BotTypeEnum botType = GameMgr.Instance.GameType == "specialEdition" ? BotTypeEnum.Destroyer : BotTypeEnum.Defender;
            // The bot gets its home base at Init time, and the base's recharger and the ship both
            // keep a reference to each other.
            computer_ships[i].GetComponent<T_EntityControl>().Init(botType,computerBases[iBase]);
            computerBases[iBase].GetComponentInChildren<T_Recharging>().homeShip = computer_ships[i];
            computer_ships[i].GetComponent<Ship>().homeBase = computerBases[iBase];
            if (GameMgr.Instance.IsCampaign)
            {
                 // In the campaign the base takes the colour of its ship's team.
                 int team = computer_ships[i].GetComponent<Ship>().computerDefaultStats.Team;
                MWUtils.ChangeTextureColor(computerBases[iBase].transform.Find("base"), MissionSettings.GetColorByTeam(team), new Color(1, 1, 1, 1), true);
            }
        }
        // COMPUTER BASE

        // PLAYER SHIPS
        string[] cameraNames = new string[2] { "Main Camera", "Secondary Camera" };
        // Both arrays have two entries, so at most two player ships can be set up. Ship i uses the
        // camera cameraNames[i] and layer layerNumbers[i].
        int[] layerNumbers = new int[2] { 26, 27 };
        for (int i = 0; i < spMgrPlayer.Length; i++)
        {
            GameObject ship_type = null;
            int shIndex = this.environmentData.shipsDataPlayer[i].type;
            // In the campaign the chosen campaign ship overrides the data type. The marker and
            // model texture still come from shipsDataPlayer.
            if (GameMgr.Instance.IsCampaign)
                shIndex = GameMgr.Instance.CampaignShip;
            
            ship_type = player_ships_types[shIndex];
            GameObject ship = (GameObject)Instantiate(ship_type);

            IMarker shMarker = new ShipMarker(ship.transform, ship_markers_types[this.environmentData.shipsDataPlayer[i].texture]);
            AddMarker(shMarker);

            this.player_ships.Add(ship);

            ship.name = "PlayerShip" + (i + 1);
            ship.GetComponent<Ship>().SetShipMarker(shMarker);

            // The camera is parented to the ship so it moves with it.
            GameObject cam = UnityEngine.GameObject.Find(cameraNames[i]);
            Ship sh = ship.GetComponent<Ship>();
            sh.myCamera = cam.GetComponent<Camera>();
            cam.transform.parent = ship.transform;
            cam.GetComponent<T_TopCamera>().playerControl = ship.GetComponent<T_PlayerControl>();

            // The angled view pitches the camera 60 degrees, places it 9 units up and 5 back, and
            // uses a 70 degree field of view. Otherwise the camera looks straight down from 9
            // units up with a 90 degree field of view.
            if (GameMgr.Instance.CameraAngle == 1 && GameMgr.Instance.CameraDynamic == 1)
            {
                cam.transform.rotation = ship.transform.rotation;
                cam.transform.Rotate(60f, 0, 0);
                cam.transform.position = new Vector3(ship.transform.position.x, ship.transform.position.y + 9, ship.transform.position.z - 5);
                cam.camera.fieldOfView = 70f;
            }
            else
            {
                cam.transform.rotation = ship.transform.rotation;
                cam.transform.Rotate(90f, 0, 0);
                cam.transform.position = new Vector3(ship.transform.position.x, ship.transform.position.y + 9, ship.transform.position.z);
                cam.camera.fieldOfView = 90f;
            }

            // nastavenie zakladnej pozicie kamery
            T_TopCamera tCamera = cam.GetComponentInChildren<T_TopCamera>();
            tCamera.parentShip = ship.transform;

            // A single player gets the full screen. In split screen the camera keeps its own rect
            // and the field of view is forced to 90, which overrides the 70 of the angled view.
            if (this.spMgrPlayer.Length == 1)
                cam.camera.rect = new Rect(0, 0, 1, 1);
            else
                cam.camera.fieldOfView = 90f;

            cam.GetComponent<CameraShaker>().Initialize();

            // Ships are parented under the "Player" object; RemoveMarker searches that object's
            // children for Markers components.
            ship.transform.parent = UnityEngine.GameObject.Find("Player").transform;

            ship.transform.Find("EnemyArrow").gameObject.layer = layerNumbers[i];   // fix for enemy arrow in SA, it is also in the normal game an may cause problems
            ship.GetComponent<Ship>().SetModelTextureType(this.environmentData.shipsDataPlayer[i].type, this.environmentData.shipsDataPlayer[i].texture);

            Texture[] textures = ship.GetComponent<Ship>().modelTextures;

            if ((this.environmentData.shipsDataPlayer[i].texture != null) & (textures.Length > 0))
                ship.transform.Find("model").renderer.material.SetTexture("_MainTex", textures[this.environmentData.shipsDataPlayer[i].texture]);
            ship.transform.Find("model").renderer.material.color = new Color(1, 1, 1, 1);
        }

        // Player bases are bound the same way as computer bases: used base i goes with
        // player_ships[i].
        string[] usedPlayerBases = spMgrPlayer.Bases;
        for (int i = 0; i < usedPlayerBases.Length; i++)
        {
            int iBase = spMgrPlayer.GetBaseIndex(usedPlayerBases[i]);
            playerBases[iBase].GetComponentInChildren<T_Recharging>().homeShip = player_ships[i];
            player_ships[i].GetComponent<Ship>().homeBase = playerBases[iBase];
        }
        // PLAYER SHIPS

        player_ships[0].GetComponentInChildren<AudioListener>().enabled = true;

        // settings of sector for camera where the ship's crosshair will be
        int[] positions = new int[2] { 2, 1 };
        // With two players, the first ship's UI uses sector 2 and the second uses sector 1. A
        // single player uses sector 0.
        if (spMgrPlayer.Length == 1)
            positions = new int[1] { 0 };

        for (int i = 0; i < spMgrPlayer.Length; i++)
        {
            player_ships[i].transform.position = spMgrPlayer[i] + new Vector3(1, 0, 1); // +(1,0,1) so that ship is in tile center
            // Ships are lowered to y = -0.5 before SetHomePosition, so the stored home position is
            // the final one.
            float tmpY = -0.5f;
            Vector3 pos = player_ships[i].transform.position;
            player_ships[i].transform.position = new Vector3(pos.x, tmpY, pos.z);
            player_ships[i].GetComponent<Ship>().SetHomePosition(player_ships[i].transform.position);
            if (!GameMgr.Instance.IsCampaign)
            {
                // Outside the campaign, each player ship registers all computer ships and the
                // whole player_ships list, which includes the ship itself.
                player_ships[i].GetComponentInChildren<Ship>().RegisterEnemies(computer_ships);
                player_ships[i].GetComponentInChildren<Ship>().RegisterEnemies(player_ships);
            }

            // A single player uses the "Player" layout. With two players the layouts are "Player1"
            // and "Player2".
            if (this.spMgrPlayer.Length == 1) { player_ships[i].GetComponent<T_PlayerControl>().InitializeKeyboardLayout("Player"); }
            else { player_ships[i].GetComponent<T_PlayerControl>().InitializeKeyboardLayout("Player" + (i + 1)); }

            // Every component on the ship that implements IGUISplitScreen is placed into the
            // sector chosen above.
            List<UnityEngine.Object> uiElements = MWGameObject.GetComponentsWithInterface<IGUISplitScreen>(player_ships[i]);
            foreach (UnityEngine.Object obj in uiElements)
                (obj as IGUISplitScreen).PlaceToScreenSector(positions[i]);
        }

        for (int i = 0; i < spMgrComputer.Length; i++)
        {
            // Computer ships stand on their spawn point without the (1, 0, 1) offset the player
            // ships get.
            computer_ships[i].transform.position = spMgrComputer[i];
            float tmpY = -0.5f;
            Vector3 pos = computer_ships[i].transform.position;
            computer_ships[i].transform.position = new Vector3(pos.x, tmpY, pos.z);
            computer_ships[i].GetComponent<Ship>().SetHomePosition(computer_ships[i].transform.position);
            if (!GameMgr.Instance.IsCampaign)
                computer_ships[i].GetComponent<Ship>().RegisterEnemies(player_ships);
        }
        ships = new List<GameObject>();
        ships.AddRange(player_ships);
        ships.AddRange(computer_ships);
        
        // CREATING BASES
        for (int i = 0; i < spMgrPlayer.BasePointCount(); i++)
            CreateBase(spMgrPlayer.BasePoints()[i]);
        for (int i = 0; i < spMgrComputer.BasePointCount(); i++)
            CreateBase(spMgrComputer.BasePoints()[i]);
        
        // The corner vectors are (20, 20) and (terrainLength - 20, terrainLength - 20); with
        // terrainLength 110 the second one is (90, 90).
        CreateTunnels(new Tunnels(5, 30, 50, new Vector2(20, 20), new Vector2(terrainLength - 20, terrainLength - 20)));

        // In the campaign, a ship with myShip set gets fresh stats on team 1. Then every ordered
        // pair of ships on different teams registers as enemies, and each bot also targets the
        // other ship's home base.
        if (GameMgr.Instance.IsCampaign)
        {
            for (int i = 0; i < ships.Count; i++)
            {
                Ship thisShip = ships[i].GetComponent<Ship>();
                if (thisShip.myShip)
                {
                    thisShip.computerDefaultStats = new CampaignComputerShip();
                    thisShip.computerDefaultStats.Team = 1;
                }
                for (int j = 0; j < ships.Count; j++)
                {
                    if (i == j)
                        continue;

                    Ship thatShip = ships[j].GetComponent<Ship>();
                    
                    if (thisShip.computerDefaultStats.Team != thatShip.computerDefaultStats.Team)
                    {
                        thisShip.RegisterEnemy(ships[j]);
                        T_EntityControl bot = ships[i].GetComponent<T_EntityControl>();
                        // Ships without T_EntityControl still register the enemy above; they only
                        // skip the base registration.
                        if (bot == null)
                            continue;
                        bot.RegisterEnemyBases(thatShip.homeBase);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys every object carrying one of the four item tags. The items list and tmpDropItem are
    /// not changed here.
    /// </summary>
    public virtual void DestroyAllItems()
    {
        GameObject[] items = GameObject.FindGameObjectsWithTag("ItemImprove");

        foreach (GameObject item in items)
        {
            Destroy(item);
        }

        items = GameObject.FindGameObjectsWithTag("ItemAmmo");

        foreach (GameObject item in items)
        {
            Destroy(item);
        }

        items = GameObject.FindGameObjectsWithTag("ItemHelper");

        foreach (GameObject item in items)
        {
            Destroy(item);
        }

        items = GameObject.FindGameObjectsWithTag("ItemSpec");

        foreach (GameObject item in items)
        {
            Destroy(item);
        }
    }

    /// <summary>
    /// Reads the eight cells around the truncated point; the centre cell itself is not read. Each
    /// cell must hold 0 or 1. For point (5, 7) it reads x 4 to 6 and z 6 to 8, skipping (5, 7). The
    /// point needs x and z in 1 to terrainLength - 1 to stay inside grid.
    /// </summary>
    public virtual bool IsClearAround(Vector3 point)
    {
        int block;
        int canWalkOn = 1;
        int clear = 0;

        block = grid[(int)(point.x + 1), (int)(point.z + 1)];
        if (block != canWalkOn && block != clear)
            return false;
        block = grid[(int)(point.x + 1), (int)(point.z - 1)];
        if (block != canWalkOn && block != clear)
            return false;
        block = grid[(int)(point.x + 1), (int)point.z];
        if (block != canWalkOn && block != clear)
            return false;
        block = grid[(int)(point.x - 1), (int)(point.z + 1)];
        if (block != canWalkOn && block != clear)
            return false;
        block = grid[(int)(point.x - 1), (int)(point.z - 1)];
        if (block != canWalkOn && block != clear)
            return false;
        block = grid[(int)(point.x - 1), (int)point.z];
        if (block != canWalkOn && block != clear)
            return false;
        block = grid[(int)point.x, (int)(point.z + 1)];
        if (block != canWalkOn && block != clear)
            return false;
        block = grid[(int)point.x, (int)(point.z - 1)];
        if (block != canWalkOn && block != clear)
            return false;
        // Any tracked item closer than 7 units also rejects the point.
        foreach (GameObject item in items)
        {
            if (Vector3.Distance(item.transform.position, point) < 7)
                return false;
        }
        return true;
    }

    public virtual void ConcreteItems(int num, ItemType type, ItemStyle st)
    {
        Vector3 point = Vector3.zero;
        // A single usignes item is created at player 1's position and is not added to items. Every
        // other call places exactly seven items, whatever num was passed.
        if (st == ItemStyle.usignes && num == 1)
        {
            T_Items item = ((GameObject)Instantiate(pItems, player_ships[0].transform.position, Quaternion.identity)).GetComponent<T_Items>();
            item.SetType((int)type);
            item.SetStyle((int)st);
        }
        else
        {
            num = 7;
            for (int i = 0; i < num; i++)
            {
                // Positions are redrawn until IsClearAround passes, so this loop only ends once a
                // free spot exists. Random.Range with ints excludes the upper bound, so x and z
                // fall in 2..terrainLength-1.
                do
                {
                    point.x = UnityEngine.Random.Range(2, terrainLength);
                    point.z = UnityEngine.Random.Range(2, terrainLength);
                    point.y = -1.5f;
                }
                while (IsClearAround(point) == false);

                T_Items item = ((GameObject)Instantiate(pItems, point, Quaternion.identity)).GetComponent<T_Items>();
                item.SetType((int)type);
                item.SetStyle((int)st);
                // Added so that later placements keep their distance from this item.
                items.Add(item.gameObject);
            }
        }
    }

    /// <summary>
    /// Always places seven items and records that count in numItems. A lvl of -1 leaves each item's
    /// own level unchanged.
    /// </summary>
    public virtual void RandomItems(int num, int lvl, ItemStyle st)
    {
        Vector3 point = Vector3.zero;
        num = 7;
        this.numItems = num;
        for (int i = 0; i < this.numItems; i++)
        {
            // Points are redrawn until IsClearAround passes, the same way as in ConcreteItems.
            do
            {
                point.x = UnityEngine.Random.Range(2, terrainLength);
                point.z = UnityEngine.Random.Range(2, terrainLength);
                point.y = -1.5f;
            }
            while (!IsClearAround(point));

            T_Items item = ((GameObject)Instantiate(pItems, point, Quaternion.identity)).GetComponent<T_Items>();
            if (lvl != -1)
                item.SetLevel(lvl);
            item.SetStyle((int)st);
            items.Add(item.gameObject);
        }
    }

    public virtual void RainingItems()
    {
        int item_dist;

        // The squared distance is compared with 350, so drops happen only while the ships are
        // about 18.7 units apart or closer. For example, ships at (10, 0, 10) and (20, 0, 10) give
        // 100.
        item_dist = (int)(player_ships[0].transform.position - computer_ships[0].transform.position).sqrMagnitude;
        if (item_dist < 350)
        {
            // The timer only advances while the ships are close. Subtracting 5 instead of
            // resetting keeps the extra time for the next drop.
            tmpDropTime += Time.deltaTime;
            if (tmpDropTime > 5)
            {
                tmpDropTime -= 5;
                tmpDropingTime = 1.0f;
                // The drop point is the midpoint between the two ships plus a random offset of up
                // to 5 units. Its height is then replaced by 5.
                Vector3 positionB = player_ships[0].transform.position + (computer_ships[0].transform.position - player_ships[0].transform.position) / 2;
                positionB += UnityEngine.Random.insideUnitSphere * 5;
                if (grid[(int)positionB.x, (int)positionB.z] != (int)T_Blocks.blockade)
                {
                    positionB.y = 5;
                    tmpDropItem = (GameObject)Instantiate(pItems, positionB, Quaternion.identity);
                    tmpDropItem.GetComponent<T_Items>().SetStyle((int)ItemStyle.airdrop);
                    tmpDropItem.GetComponent<T_Items>().SetLevel(tTournament.level);
                }
                // Returning here means the new item starts falling on the next frame.
                return;
            }
        }

        // The fall continues even after the ships move apart. It lasts about 1 second at 4.8 units
        // per second, so an item spawned at y = 5 ends near y = 0.2.
        if (tmpDropItem != null && tmpDropingTime >= 0)
        {
            tmpDropingTime -= Time.deltaTime;

            float tmpY = tmpDropItem.transform.position.y - Time.deltaTime * 4.8f;
            Vector3 pos = tmpDropItem.transform.position;
            tmpDropItem.transform.position = new Vector3(pos.x, tmpY, pos.z);
        }
    }

    public virtual void Update()
    {
        // Nothing runs until GameMgr reports the game as initialized.
        if (!GameMgr.Instance.GameInitialized)
            return;

        if (dropItem && computer_ships.Count > 0)
            RainingItems();

        // Once the time limit passes while the menu is Started, the ship with the most points
        // wins. The comparison is strictly greater, so a tie keeps the earlier ship, starting with
        // player 1. EndGame then sets a different menu state.
        if (mainMenu.GetMenuState() == InGameMenuState.Started && tTournament.GetTimeLimit() > 0 && Time.timeSinceLevelLoad > tTournament.GetTimeLimit())
        {
            int points = player_ships[0].GetComponent<Ship>().GetPoints();
            GameObject winner = player_ships[0];
            foreach (GameObject ship in ships)
            {
                int shipPoints = ship.GetComponent<Ship>().GetPoints();
                if (shipPoints > points)
                {
                    winner = ship;
                    points = shipPoints;
                }
            }
            EndGame(winner);
        }
    }

    public virtual void FixedUpdate()
    {
        // Applies all explosions queued since the last physics step, one Change call per mesh.
        UpdateAffectedMeshes();
    }

    /// <summary>
    /// Frags and Points end the game when the first ship in ships order reaches the limit.
    /// Generator ends it with no winner once every generator is destroyed. Every other type, Lifes
    /// included, uses the elimination check. Returns true only when EndGame was called.
    /// </summary>
    public virtual bool EOGCondition()
    {
        Eog eogType = tTournament.GetEogType();

        if (eogType == Eog.Frags)
        {
            int conditionLimit = tTournament.GetConditionLimit();
            foreach (GameObject sh in ships)
            {
                if (sh.GetComponent<Ship>().GetFrags() >= conditionLimit)
                {
                    EndGame(sh);
                    return true;
                }
            }
        }
        else
        if (eogType == Eog.Points)
        {
            int conditionLimit = tTournament.GetConditionLimit();
            foreach (GameObject sh in ships)
            {
                if (sh.GetComponent<Ship>().GetPoints() >= conditionLimit)
                {
                    EndGame(sh);
                    return true;
                }
            }
        }
        else
        if (eogType == Eog.Generator)
        {
            // An empty generators list leaves allDestroyed true, so the game ends at once.
            bool allDestroyed = true;
            for (int i = 0; i < this.generators.Count; i++)
            {
                if (!generators[i].IsDestroyed())
                {
                    allDestroyed = false;
                    break;
                }
            }

            if (allDestroyed)
            {
                EndGame(null);
                return true;
            }
        }
        else    // or the rest elimination
        {
            List<GameObject> existing = new List<GameObject>();   // all ships which still exist
            foreach (GameObject sh in ships)
            {
                if (!sh.GetComponent<Ship>().IsDestroyed())
                    existing.Add(sh);
            }
            
            // A single survivor wins even if that survivor is a computer ship.
            if (existing.Count == 1)  // if there is only one exist
            {
                EndGame(existing[0]);
                return true;
            }

            // if there is more than 1 exist check they are endemies
            bool hasMyShip = false;
            foreach (GameObject g in existing)
            {
                Ship sh = g.GetComponent<Ship>();
                if (sh.myShip)
                    hasMyShip = true;
            }

            // When no surviving ship is a player's, the first survivor wins; with no survivor at
            // all there is no winner.
            if (!hasMyShip)    // none of them is a player
            {
                EndGame(existing.Count > 0 ? existing[0] : null);
                return true;
            }

            // Outside the campaign, two or more survivors including a player keep the game going.
            if (!GameMgr.Instance.IsCampaign)
                return false;

            // check if there is a possible team win
            bool teamsDiffer = false;
            Ship fShip = null;
            Ship playerShip = null;
            // Each survivor's team is compared with the previous survivor's team. Survivors on
            // teams [1, 1, 2] set teamsDiffer and the game goes on. Survivors on [1, 1] end the
            // game with the player's ship as winner.
            foreach (GameObject g in existing)
            {
                Ship sh = g.GetComponent<Ship>();
                if (sh.myShip)
                    playerShip = sh;

                if (fShip == null)
                    fShip = sh;    // if FS is not initialized set it
                else
                {
                    if (fShip.computerDefaultStats.Team != sh.computerDefaultStats.Team)    // if there are members of multiple teams it won't end the game
                        teamsDiffer = true;
                    fShip = sh;   // set up for the next run
                }
            }

            if (!teamsDiffer)
            {
                if (playerShip != null)
                    EndGame(playerShip.gameObject);
                else
                    EndGame(existing[0]);

                return true;
            }
        }
        return false;
    }

    public virtual GameObject GetWinner() => winner;

    public virtual T_Tournament GetTournament() => tTournament;

    /// <summary>
    /// Ships already respawning are left alone; all others, destroyed ones included, are moved to
    /// the wait-for-respawn state.
    /// </summary>
    public virtual void AllComputersWaitForRespawn()
    {
        foreach (GameObject ship in computer_ships)
        {
            Ship sh = ship.GetComponent<Ship>();

            if (!sh.IsRespawning())
                sh.GetFSM().ChangeState(new WaitForRespawnShipState());
        }
    }

    /// <summary>
    /// The Unity null check on sh also skips ships whose Ship component is missing or destroyed.
    /// </summary>
    public virtual void AllComputersPlay()
    {
        foreach (GameObject ship in computer_ships)
        {
            Ship sh = ship.GetComponent<Ship>();
            if (sh && !sh.IsRespawning() && !sh.IsDestroyed())
                sh.GetFSM().ChangeState(new ComputerGameShipState());
        }
    }

    /// <summary>
    /// Switches every ship, player and computer, to the menu state.
    /// </summary>
    public virtual void AllShipsToMenuState()
    {
        foreach (GameObject ship in ships)
            ship.GetComponent<Ship>().GetFSM().ChangeState(new MenuShipState());
    }

    /// <summary>
    /// Returns true when every player ship is in the respawn or destroyed state, and also for an
    /// empty list.
    /// </summary>
    public virtual bool AllPlayersRespawnOrDead()
    {
        foreach (GameObject ship in player_ships)
        {
            if (!ship.GetComponent<Ship>().GetFSM().IsInState(typeof(global::RespawnPlayerShipState)) && !ship.GetComponent<Ship>().GetFSM().IsInState(typeof(global::DestroyedShipState)))
                return false;
        }
        return true;
    }

    /// <summary>
    /// Bubble sort in descending order by frags, remaining lives, or points for any other end type.
    /// Each pass fixes one more slot at the end. It swaps only on strictly less, so ties keep their
    /// input order. For points [3, 7, 5], the first pass gives [7, 5, 3] and the second pass makes
    /// no swap and stops. The list passed in is sorted in place and returned.
    /// </summary>
    public virtual List<GameObject> SortWinnersList(List<GameObject> arr)
    {
        Eog eogType = tTournament.GetEogType();
        bool swapped;
        int i;
        GameObject swap;

        if (eogType == Eog.Frags)
        {
            swapped = true;
            i = 0;
            swap = null;
            while (swapped)
            {
                swapped = false;
                i = i + 1;
                for (int j = 0; j < (arr.Count) - i; j++)
                {
                    if (arr[j].GetComponent<Ship>().GetFrags() < arr[j + 1].GetComponent<Ship>().GetFrags())
                    {
                        swap = arr[j];
                        arr[j] = arr[j + 1];
                        arr[j + 1] = swap;
                        swapped = true;
                    }
                }
            }
        }
        else
        if (eogType == Eog.Lifes)
        {
            swapped = true;
            i = 0;
            while (swapped)
            {
                swapped = false;
                i = i + 1;
                for (int j = 0; j < (arr.Count) - i; j++)
                {
                    if (arr[j].GetComponent<Ship>().GetRemainingLifes() < arr[j + 1].GetComponent<Ship>().GetRemainingLifes())
                    {
                        swap = arr[j];
                        arr[j] = arr[j + 1];
                        arr[j + 1] = swap;
                        swapped = true;
                    }
                }

            }
        }
        else
        {
            swapped = true;
            i = 0;
            while (swapped)
            {
                swapped = false;
                i = i + 1;
                for (int j = 0; j < (arr.Count) - i; j++)
                {
                    if (arr[j].GetComponent<Ship>().GetPoints() < arr[j + 1].GetComponent<Ship>().GetPoints())
                    {
                        swap = arr[j];
                        arr[j] = arr[j + 1];
                        arr[j + 1] = swap;
                        swapped = true;
                    }
                }
            }
        }

        return arr;
    }

    public virtual List<GameObject> GetSortedWinnersList() => sortedWinnersShips;

    /// <summary>
    /// Ships are destroyed and switched to the menu state before the time is recorded and the
    /// ranking is built. The ranking is built from a copy, so ships keeps its order.
    /// </summary>
    public virtual void EndGame(GameObject winner)
    {
        DestroyAllShips();
        this.AllShipsToMenuState();

        tTournament.SetTime(Time.timeSinceLevelLoad);
        this.winner = winner;
        sortedWinnersShips = SortWinnersList(new List<GameObject>(ships));

        // A null winner or a computer winner is not in player_ships, so both take the losing
        // branch.
        if (player_ships.Contains(winner))
        {
            // In split screen the menu names the winning player and no victory sound plays. The
            // single-player win plays "sWin".
            if (player_ships.Count > 1) // if there is more than one player
            {
                if (player_ships[0] == winner)    // if player 1 wins
                    mainMenu.SetMenuState(InGameMenuState.WinningPlayer1);
                else
                    mainMenu.SetMenuState(InGameMenuState.WinningPlayer2);
            }
            else
            {
                mainMenu.SetMenuState(InGameMenuState.Winning);
                // VICTORY SOUND
                Play2DSoundInstance("sWin");
            }

            // if player completed a mission for the first time it has to add it to completed mission list										
            if (GameMgr.Instance.GameType == "prepare" || GameMgr.Instance.GameType == "new")
            {
                // The mission is recorded as completed only for the "prepare" and "new" game
                // types.
                PlayerInformation playerInfo = PlayerInformation.Load();
                playerInfo.CompleteMission(tTournament.level, tTournament.currentDifficulty);
            }

            SaveXp(true);
        }
        else
        {
            mainMenu.SetMenuState(InGameMenuState.Destroyed);
            // LOSE SOUND
            Play2DSoundInstance("sLoose");

            SaveXp(false);
        }
    }

    /// <summary>
    /// Needs a scene object with that name and an AudioSource. A clip that is already playing is
    /// stopped first, so it restarts from the beginning.
    /// </summary>
    private void Play2DSoundInstance(string name)
    {
        GameObject tmpSound = GameObject.Find(name);
        if (tmpSound.audio.isPlaying)
            tmpSound.audio.Stop();

        tmpSound.audio.Play();
    }

    public virtual bool IsInGameMenuStateStarted() => mainMenu.GetMenuState() == InGameMenuState.Started;

    /// <summary>
    /// Duel always adds the winner's XP when there is a winner, even if that winner is a computer
    /// ship. Campaign adds it only on a win. SpecialEdition adds player 1's XP whether the player
    /// won or lost. Other play types add nothing.
    /// </summary>
    public virtual void SaveXp(bool winning)
    {
        int xpPoints = mainMenu.GetGameData().XpPoints;
        if (GetTournament().GetGamePlayType() == GamePlayType.Duel || (GetTournament().GetGamePlayType() == GamePlayType.Campaign && winning != false))
        {
            // WIN
            if (winner != null)
                mainMenu.GetGameData().XpPoints = xpPoints + winner.GetComponent<Ship>().GetStats().GetXP();
        }
        else
        if (GetTournament().GetGamePlayType() == GamePlayType.SpecialEdition)
        {
            mainMenu.GetGameData().XpPoints = xpPoints + player_ships[0].GetComponent<Ship>().GetStats().GetXP();
        }
    }

    public virtual EnvironmentData GetEnvironmentData() => environmentData;

    public virtual void AddMarker(IMarker marker) => markers.Add(marker);

    public virtual List<IMarker> GetMarkers() => new List<IMarker>(markers);

    /// <summary>
    /// Forwards the marker to every Markers component under the "Player" object, where RandomBase
    /// parents the player ships.
    /// </summary>
    public virtual void RemoveMarker(IMarker marker)
    {
        Markers[] playerUIMarkers = UnityEngine.GameObject.Find("Player").GetComponentsInChildren<Markers>();
        foreach (Markers mrk in playerUIMarkers)
            mrk.RemoveDestroyedShipMarker(marker);
    }

    private void DestroyAllShips()
    {
        foreach (GameObject ship in ships)
            ship.GetComponent<Ship>().GetFSM().ChangeState(new DestroyedShipState());
    }

    /// <summary>
    /// Contains uses Equals. When an equal entry is already queued, the new explosions are merged
    /// into it, so each mesh is changed only once per physics step with all its explosions.
    /// </summary>
    public virtual void AddAffectedMesh(AffectedMesh mesh)
    {
        if (!affectedMeshes.Contains(mesh))
            affectedMeshes.Add(mesh);
        else
        {
            foreach (AffectedMesh affMesh in affectedMeshes)
            {
                if (affMesh != null && affMesh.Equals(mesh))
                {
                    affMesh.AddExplosions(mesh.GetExplosions());
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Null entries are skipped. The queue is emptied afterwards so each explosion is applied only
    /// once.
    /// </summary>
    private void UpdateAffectedMeshes()
    {
        foreach (AffectedMesh mesh in affectedMeshes)
        {
            if (mesh != null)
                mesh.GetMesh().Change(mesh.GetExplosions());
        }

        affectedMeshes.Clear();
        this.affectedMeshes = new List<AffectedMesh>();
    }

    /// <summary>
    /// No bounds check; indices outside 0 to cnt - 1 throw. GetMBlock returns null instead.
    /// </summary>
    public virtual GameObject GetBlock(int x, int y) => blocks[x, y];

    /// <summary>
    /// For example, with cnt 11, GetMBlock(11, 0) returns null.
    /// </summary>
    public virtual T_Mesh GetMBlock(int x, int y) => !(x >= 0 && x <= cnt - 1 && y >= 0 && y <= cnt - 1) ? null : mBlocks[x, y];

    /// <summary>
    /// Needs RandomBase to have run, because it uses the first player base point and the computer
    /// ships. The generator stands 10 units along +x from that point.
    /// </summary>
    public virtual void CreateGenerator()
    {
        Vector3 blockPosition = spMgrPlayer.BasePoints()[0]; // base position of frist players block
        Vector3 genPos = blockPosition + new Vector3(10, 0, 0);
        GameObject generator = (GameObject)Instantiate(pGenerator, genPos, Quaternion.identity);

        T_Generator tGenerator = generator.GetComponent<T_Generator>();
        tGenerator.SetTerrain(this);
        generators.Add(tGenerator);

        // The carve is a 3×3 pattern of points 2 units apart around the generator, plus a column
        // at genPos.x - 4. That column is the base point's x + 6, next to the entry CreateBase
        // drills at x + 5.
        DrillInBlock(genPos.x, genPos.z, "base");
        DrillInBlock(genPos.x, genPos.z, "base");
        DrillInBlock(genPos.x + 2, genPos.z, "base");
        DrillInBlock(genPos.x, genPos.z + 2, "base");
        DrillInBlock(genPos.x + 2, genPos.z + 2, "base");
        DrillInBlock(genPos.x - 2, genPos.z, "base");
        DrillInBlock(genPos.x, genPos.z - 2, "base");
        DrillInBlock(genPos.x - 2, genPos.z - 2, "base");
        DrillInBlock(genPos.x + 2, genPos.z - 2, "base");
        DrillInBlock(genPos.x - 2, genPos.z + 2, "base");
        DrillInBlock(genPos.x - 4, genPos.z + 2, "base");
        DrillInBlock(genPos.x - 4, genPos.z, "base");
        DrillInBlock(genPos.x - 4, genPos.z - 2, "base");

        // make sure that computer knows that he can destroy this generator
        for (int i = 0; i < this.computer_ships.Count; i++)
        {
            // Only computer ships that already exist get the generator as a target.
            this.computer_ships[i].GetComponent<T_EntityControl>().destroyTargets.Add(generator);// assign target to try destroy - it will destroy it if it will found it      
        }
    }

    /// <summary>
    /// Carves a 5×5 pattern of points 2 units apart around the centre, plus the four diagonal
    /// points at ±5, all as base places. The four points at ±5 along each axis are drilled as
    /// entries.
    /// </summary>
    private void CreateBase(Vector3 center)
    {
        DrillInBlock(center.x, center.z, "base");
        DrillInBlock(center.x + 2, center.z, "base");
        DrillInBlock(center.x, center.z + 2, "base");
        DrillInBlock(center.x + 2, center.z + 2, "base");
        DrillInBlock(center.x - 2, center.z, "base");
        DrillInBlock(center.x, center.z - 2, "base");
        DrillInBlock(center.x - 2, center.z - 2, "base");
        DrillInBlock(center.x + 2, center.z - 2, "base");
        DrillInBlock(center.x - 2, center.z + 2, "base");
        DrillInBlock(center.x + 4, center.z + 4, "base");
        DrillInBlock(center.x - 4, center.z - 4, "base");
        DrillInBlock(center.x + 4, center.z - 4, "base");
        DrillInBlock(center.x - 4, center.z + 4, "base");
        DrillInBlock(center.x - 2, center.z - 4, "base");
        DrillInBlock(center.x - 4, center.z - 2, "base");
        DrillInBlock(center.x + 4, center.z - 2, "base");
        DrillInBlock(center.x + 2, center.z - 4, "base");
        DrillInBlock(center.x - 4, center.z + 2, "base");
        DrillInBlock(center.x - 2, center.z + 4, "base");
        DrillInBlock(center.x + 2, center.z + 4, "base");
        DrillInBlock(center.x + 4, center.z + 2, "base");
        DrillInBlock(center.x + 5, center.z - 5, "base");
        DrillInBlock(center.x - 5, center.z + 5, "base");
        DrillInBlock(center.x - 5, center.z - 5, "base");
        DrillInBlock(center.x + 5, center.z + 5, "base");
        DrillInBlock(center.x - 4, center.z, "base");
        DrillInBlock(center.x, center.z - 4, "base");
        DrillInBlock(center.x + 4, center.z, "base");
        DrillInBlock(center.x, center.z + 4, "base");
        DrillInBlock(center.x - 5, center.z, "entry");
        DrillInBlock(center.x, center.z - 5, "entry");
        DrillInBlock(center.x + 5, center.z, "entry");
        DrillInBlock(center.x, center.z + 5, "entry");

        //grid za zakladnou
        CreateNonWalkable((int)(center.x - 6), (int)(center.x - 3), (int)(center.z - 6), (int)(center.z - 3));
        CreateNonWalkable((int)(center.x - 6), (int)(center.x - 3), (int)(center.z + 3), (int)(center.z + 6));
        CreateNonWalkable((int)(center.x + 3), (int)(center.x + 6), (int)(center.z - 6), (int)(center.z - 3));
        CreateNonWalkable((int)(center.x + 3), (int)(center.x + 6), (int)(center.z + 3), (int)(center.z + 6));
    }

    /// <summary>
    /// Both ranges are inclusive. Indexing is unchecked, so base centres within 6 units of a grid
    /// edge throw.
    /// </summary>
    private void CreateNonWalkable(int xFrom, int xTo, int yFrom, int yTo)
    {
        for (int j = xFrom; j <= xTo; j++)
        {
            for (int i = yFrom; i <= yTo; i++)
                grid[j, i] = (int)T_Blocks.blockade;
        }
    }

    private void CreateTunnels(Tunnels tunnels)
    {
        int rozmer;

        // Points at (0, 0) are skipped. Each other point is drilled at its centre and at the eight
        // neighbours 1 unit away, all as normal holes.
        foreach (Vector2 tunnelPoint in tunnels.GetTunnelsList())
        {
            if ((tunnelPoint.x == 0) && (tunnelPoint.y == 0)) continue;
            DrillInBlock(tunnelPoint.x, tunnelPoint.y);

            rozmer = 1;
            DrillInBlock(tunnelPoint.x, tunnelPoint.y - rozmer);
            DrillInBlock(tunnelPoint.x + rozmer, tunnelPoint.y - rozmer);
            DrillInBlock(tunnelPoint.x + rozmer, tunnelPoint.y);
            DrillInBlock(tunnelPoint.x + rozmer, tunnelPoint.y + rozmer);
            DrillInBlock(tunnelPoint.x, tunnelPoint.y + rozmer);
            DrillInBlock(tunnelPoint.x - rozmer, tunnelPoint.y + rozmer);
            DrillInBlock(tunnelPoint.x - rozmer, tunnelPoint.y);
            DrillInBlock(tunnelPoint.x - rozmer, tunnelPoint.y - rozmer);
        }
    }

    private void DrillInBlock(float x, float y)
    {
        DrillInBlock(x, y, "normal");
    }

    private void DrillInBlock(float x, float y, string type)
    {
        // World coordinates map to a block by integer division, for example x = 47 with size 10
        // gives block 4. x and y must be in 0 to cnt * size, excluding the upper end, or the array
        // access throws.
        int X = (int)(x / size);
        int Y = (int)(y / size);

        if (type == "base")
        {
            // The flag is set only for this one MeshUpdate call and cleared right after, so later
            // updates of the same block behave normally.
            mBlocks[X, Y].createBasePlace = true;
            mBlocks[X, Y].MeshUpdate(x, y, false);
            mBlocks[X, Y].createBasePlace = false;
        }
        else
        if (type == "entry")
        {
            mBlocks[X, Y].createEntry = true;
            mBlocks[X, Y].MeshUpdate(x, y, false);
            mBlocks[X, Y].createEntry = false;
        }
        else
            mBlocks[X, Y].MeshUpdate(x, y, false);
    }

    /// <summary>
    /// Returns the live list, not a copy.
    /// </summary>
    public virtual List<GameObject> GetShips() => ships;
}
