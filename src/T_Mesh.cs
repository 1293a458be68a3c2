/*
 * Builds and edits one square, flat tile of a diggable terrain: a grid of (num + 1) × (num + 1)
 * vertices that digging pushes down to a fixed depth, while the terrain's shared grid array
 * records the state of each world cell. Awake caches the terrain and collider sizes. Initialize
 * builds the render mesh and marks indestructible vertices, as strips along the terrain's outer
 * border and sometimes as a random patch. CreateColliders can split the surface into separate
 * collider patches. Drill contacts call MeshUpdate, which lowers the hit vertex and its eight
 * neighbours, reaches into adjacent tiles through MeshVertex and GetMBlock, queues normals and
 * registers each touched tile with the terrain; Change, RefreshColl and UpdateNormals then push
 * the edited arrays to the mesh and colliders.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class T_Mesh : MonoBehaviour
{
    /// <summary>
    /// Quads per side; the vertex grid has num + 1 vertices per side, and vertex (x, z) sits at
    /// index x * (num + 1) + z, e.g. with num = 10 vertex (2, 3) is index 25.
    /// </summary>
    public int num;
    public GameObject testCube;
    public GameObject testCubeUsed;
    public List<Transform> drills;

    /// <summary>
    /// Position of this tile in the terrain's grid of tiles; as AroundBlockade shows, meshID.x
    /// follows the local x axis and meshID.y the local z axis.
    /// </summary>
    public Vector2 meshID;
    public int meshTodown = -2;
    
    Mesh mesh;
    Vector3[] normals;
    Vector3[] verts;
    Color[] colors;
    Vector2[] uv2;
    Vector2[] uv;

    Vector3 pos;

    int numVerts;
    int enabled = 0;
    bool boundRecalculated = false;
    /// <summary>
    /// Collider patches in creation order; list index j + collNum * i matches the first index of
    /// meshIndexColl.
    /// </summary>
    List<MeshCollider> meshColliders = new List<MeshCollider>();
    /// <summary>
    /// For each patch and each of its vertices, the index into verts that the patch vertex copies;
    /// filled by CreateColliders and read by RefreshColl.
    /// </summary>
    int[,] meshIndexColl;
    bool[] bchangeColl;
    int numTriCIndex;
    MeshCollider meshCollider;
    public int collidSize;
    int numColliders;
    int collNum;
    int numColVerts;
    GameObject tmpSphere;
    List<GameObject> tmpHelp = new List<GameObject>();
    public GameObject[] dadParticles;
    public GameObject mineParticle;
    /// <summary>
    /// Triangle list shared by every collider patch, built once for patch (0, 0) because all
    /// patches have the same local vertex layout.
    /// </summary>
    public int[] triC;
    T_Terrain tterr;
    int state = 0;

    /// <summary>
    /// Vertex indices whose normals UpdateNormals must recompute; other tiles add to it through
    /// AddChangeNormals, and an index may appear more than once.
    /// </summary>
    public List<int> needChangeNormals = new List<int>();

    public bool createBasePlace = false;
    public bool createEntry = false;
    bool blockade = false;
    /// <summary>
    /// Opaque black marks an indestructible vertex; VertexDown and CreateIndestructiblePlace test
    /// colors against it with exact equality.
    /// </summary>
    [System.NonSerialized] public static readonly Color indesColor = new Color(0, 0, 0, 1);
    /// <summary>
    /// Cap on the vertices CreateIndestructiblePlace may mark on this tile; numInd counts them
    /// across all calls and nothing here resets it.
    /// </summary>
    int max = 25;
    int numInd = 0;

    /// <summary>
    /// Time.fixedTime of the last explosion sound, used to space sounds at least 0.33 s apart.
    /// </summary>
    public float lastExplosion = 0;

    /// <summary>
    /// Local cell coordinates of the last MeshUpdate hit.
    /// </summary>
    int x;
    int y;
    int terrainLength;

    public virtual void SetMeshID (Vector2 idm)
    {
        meshID = idm;
    }

    public virtual Vector2 GetMeshID ()
    {
        return meshID;
    }
    
    public virtual void Awake()
    {
        tterr = GameObject.Find("Terr").GetComponent<T_Terrain>();
        tmpSphere = GameObject.Find("TmpSphere");
        collNum = num / collidSize;//при делении не должно быть остатка
        // Example: num = 10 and collidSize = 5 give 2 × 2 patches, each with 5 × 5 quads, 150
        // triangle indices and 36 vertices.
        numColliders = collNum * collNum;
        numTriCIndex = collidSize * collidSize * 3 * 2;
        numColVerts = (collidSize + 1) * (collidSize + 1);
    }
    // Use this for initialization
    public virtual void Initialize()
    {   
        // Needs Awake to have run, since it reads tterr; the cached world position is later added
        // to local vertex positions to find grid cells.
        pos = transform.position;
        terrainLength = tterr.GetTerrainLength();

        // Example: num = 10 gives 121 vertices and 600 triangle indices, two triangles per quad.
        numVerts = (1 + num) * (1 + num);
        int numTri = num * num * 3 * 2;
        mesh = transform.GetComponent<MeshFilter>().mesh;

        verts = new Vector3[numVerts];
        colors = new Color[numVerts];
        normals = new Vector3[numVerts];
        uv = new Vector2[numVerts];
        uv2 = new Vector2[numVerts];
        int[] triangles = new int[numTri];

        int vert = 0;
        Vector2 side;
        // Even and odd meshID coordinates pick one of four quarter-size texture regions, so any 2
        // × 2 block of tiles covers the whole texture once; e.g. meshID (1, 0) gives side (0.5,
        // 0), and a vertex at xN = 1, zN = 0 then gets uv (0, 1).
        if ((meshID.x + 1) % 2 == 1)
        {
            if ((meshID.y + 1) % 2 == 1)
                side = new Vector2(0.0F, 0.0F);
            else
                side = new Vector2(0.0F, 0.5F);
        }
        else
        {
            if ((meshID.y + 1) % 2 == 1)
                side = new Vector2(0.5F, 0.0F);
            else
                side = new Vector2(0.5F, 0.5F);
        }
        for (int x = 0; x <= num; x++)
        {
            for (int z = 0; z <= num; z++)
            {
                verts[vert] = new Vector3(x, (0), z);
                float u = x;
                float v = z;
                float maxCnt = num;
                float xN = u / maxCnt;
                float zN = v / maxCnt;
                // uv swaps axes, its first component following z and its second x; uv2 spans the
                // full 0..1 range across the tile.
                uv[vert] = new Vector2((side.y) + zN / 2, (side.x) + xN / 2);
                uv2[vert] = new Vector2((zN), (xN));
                // Fresh vertices start white with alpha 0.1, while VertexDown writes alpha 0 and
                // Clear writes alpha 1.
                colors[vert] = new Color(1, 1, 1, 0.1F);
                normals[vert] = Vector3.up;
                vert++;
            }
        }
        vert = 0;
        for (int x = 0; x < num; x++)
        {
            for (int z = 0; z < num; z++)
            {
                // Each quad with corner a = z + (num + 1) * x gets triangles (a, a + 1, a + num +
                // 2) and (a + num + 1, a, a + num + 2), both on the diagonal from (x, z) to (x +
                // 1, z + 1); with num = 10 and a = 0 that is (0, 1, 12) and (11, 0, 12).
                triangles[vert] = (z) + (num + 1) * (x);
                vert++;
                triangles[vert] = (z) + (num + 1) * (x) + 1;
                vert++;
                triangles[vert] = (z) + (num + 1) * (x) + (num + 2);
                vert++;

                triangles[vert] = (z) + (num + 1) * (x) + (num + 1);
                vert++;
                triangles[vert] = (z) + (num + 1) * (x);
                vert++;
                triangles[vert] = (z) + (num + 1) * (x) + (num + 2);
                vert++;
            }
        }
        // Bounds were just recomputed on the flat grid, so the flag is cleared and the first
        // Change after rebuilding recomputes them from the edited heights.
        boundRecalculated = false;
        mesh.Clear();
        mesh.vertices = verts;
        mesh.uv = uv;
        mesh.uv2 = uv2;
        mesh.colors = colors;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();        
        mesh.RecalculateBounds();
        mesh.Optimize();
        // Border blockades and the random indestructible patch run last because they write into
        // verts, colors and the mesh built above.
        meshCollider = GetComponent<MeshCollider>();
        AroundBlockade();
        CreateIndestructibleArea();
    }
    public virtual void TmpRandColor()
    {
        // Overwrites every vertex color of the shared debug sphere's mesh with red.
        Mesh m = tmpSphere.GetComponent<MeshFilter>().mesh;
        Color[] c = new Color[m.vertexCount];

        for (int i = 0; i < m.vertexCount; i++)
            c[i] = Color.red;
        m.colors = c;
    }

    
    public virtual void DebugMesh()
    {

        // Requires CreateColliders to have run; places a copy of the debug sphere at each vertex
        // of the first collider patch, in world space, and keeps the copies in tmpHelp.
        Mesh meshC = meshColliders[0].sharedMesh;
        
        for (int i = 0; i < numColVerts; i++)
            tmpHelp.Add(
                (GameObject)Instantiate(tmpSphere, meshC.vertices[i] + transform.position, Quaternion.identity)
            );
    }
    
    public virtual void AroundBlockade()
    {
        // Only tiles on the terrain's outer edge are touched: each of the four branches runs when
        // a meshID coordinate is 0 or cnt - 1 (modulo cnt), so a corner tile runs two of them.
        blockade = true;
        int ss = 0;
        if (meshID.x == 0)
        {
            for (int c = 0; c <= num; c++)
            {
                // For every position c along the edge the edge vertex is marked, then a strip
                // grows inward; ss is already -1 whenever the test is reached, so after each inner
                // vertex the strip ends with 75 % chance, e.g. depth 1 with 0.75 and depth 2 with
                // 0.1875. Strips at c = 0 and c = num stay one vertex deep.
                CreateIndestructibleVerts(0, c);

                for (int l = 1; l < num; l++)
                {
                    if ((c == 0) || (c == num))
                        break;
                    CreateIndestructibleVerts(l, c);
                    if ((ss < (l - 1)) && !(Random.value >= 0.75))
                    {
                        ss = l / 2;
                        break;
                    }
                }
                ss = -1;
            }
        }
        ss = 0;
        if (meshID.y == 0)
        {
            for (int c = 0; c <= num; c++)
            {
                // Index c * (num + 1) + l is vertex (x = c, z = l), so this branch grows strips
                // from the z = 0 edge; the z = num and x = num branches below mirror it with num -
                // l.
                CreateIndestructibleVerts(0, c * (num+1));

                for (int l = 1; l < num; l++)
                {
                    if ((c == 0) || (c == num))
                        break;
                    CreateIndestructibleVerts(0, c * (num+1) + l);
                    if ((ss < (l - 1)) && !(Random.value >= 0.75))
                    {
                        ss = l / 2;
                        break;
                    }
                }
                ss = -1;
            }
        }
        ss = 0;
        if ((meshID.y % tterr.cnt) == (tterr.cnt - 1))
        {
            for (int c = 0; c <= num; c++)
            {
                CreateIndestructibleVerts(0, ((c+1) * (num+1)) -1);

                for (int l = 1; l < num; l++)
                {
                    if ((c == 0) || (c == num))
                        break;
                    CreateIndestructibleVerts(0, ((c + 1) * (num + 1)) -1 - l);
                    if ((ss < (l - 1)) && !(Random.value >= 0.75))
                    {
                        ss = l / 2;
                        break;
                    }
                }
                ss = -1;
            }
        }
        ss = 0;
        if ((meshID.x % tterr.cnt) == (tterr.cnt - 1))
        {
            for (int c = 0; c <= num; c++)
            {
                CreateIndestructibleVerts(num, c);
                for (int l = 1; l < num; l++)
                {
                    if ((c == 0) || (c == num))
                        break;
                    CreateIndestructibleVerts(num-l, c);
                    if ((ss < (l - 1)) && !(Random.value >= 0.75))
                    {
                        ss = l / 2;
                        break;
                    }
                }
                ss = -1;
            }
        }
        blockade = false;
    }
    public virtual void CreateIndestructibleVerts(int xb, int yb)
    {
        // Marks vertex (xb, yb) with the indestructible color and writes the blockade value into
        // the terrain grid at its world cell; only the flat index is range-checked, and
        // AroundBlockade relies on this by passing xb = 0 with the flat index as yb.
        int v = xb * (num + 1) + yb;
        if (v >= 0 && v < numVerts)
        {
            colors[v] = indesColor;

            tterr.grid[(int)(verts[v].x + pos.x), (int)(verts[v].z + pos.z)] = (int)T_Blocks.blockade;
            mesh.colors = colors;
        }
    }
    public virtual void CreateIndestructiblePlace(int xb, int yb)
    {
        // Random flood fill of indestructible vertices: a vertex is skipped when z is 0 or num -
        // 1, x is 0, the index is above num * (num + 1), it is already marked, it lies below
        // height 0, or the tile's cap of max marks is used up.
        int v = xb * (num + 1) + yb;
        if (v >= 0 && v < numVerts)
        {
            if (v % (num + 1) == 0) return;
            if (v % (num + 1) == num - 1) return;
            if (v <= num) return;
            if (v > numVerts - ((num + 1))) return;

            if (colors[v] == indesColor) return;
            if (verts[v].y < 0) return;

            if (numInd >= max) return;

            numInd++;

            colors[v] = indesColor;

            tterr.grid[(int)(verts[v].x + pos.x), (int)(verts[v].z + pos.z)] = (int)T_Blocks.blockade;

            // Half the time the fill recurses into all eight neighbours; the cap of 25 marks
            // bounds the recursion.
            if (Random.value > 0.5f)
            {
                CreateIndestructiblePlace(xb + 1, yb);
                CreateIndestructiblePlace(xb + 1, yb + 1);
                CreateIndestructiblePlace(xb + 1, yb - 1);
                CreateIndestructiblePlace(xb - 1, yb);
                CreateIndestructiblePlace(xb - 1, yb + 1);
                CreateIndestructiblePlace(xb - 1, yb - 1);
                CreateIndestructiblePlace(xb, yb + 1);
                CreateIndestructiblePlace(xb, yb - 1);
            }
        }
    }
    public virtual void CreateIndestructibleArea()
    {
        // A patch is seeded with probability 1 - RatioOfIndestructible when the ratio lies in
        // 0..1, at coordinates in 0..num - 1; colors are pushed once here because
        // CreateIndestructiblePlace does not push them.
        if (Random.value > tterr.RatioOfIndestructible)
        {
            CreateIndestructiblePlace((int)(Random.value * num), (int)(Random.value * num));
            mesh.colors = colors;
        }
    }
    
    public virtual void CreateColliders()
    {
        // This local mesh hides the render-mesh field, so each patch gets its own new Mesh and the
        // render mesh is left untouched.
        Mesh mesh = null;
        Vector3[] collVerts = new Vector3[numColVerts];
        triC = new int[numTriCIndex];
        meshIndexColl = new int[numColliders, numColVerts];

        for (int i = 0; i < collNum; i++)
        {
            for (int j = 0; j < collNum; j++)
            {
                GameObject g = new GameObject();
                g.transform.parent = transform;
                g.name = "Collider";
                // Patches are child objects named Collider on layer 31.
                g.layer = 31;
                MeshCollider patchCollider = (MeshCollider)g.AddComponent(typeof(MeshCollider));

                mesh = new Mesh();
                int[] collInd = new int[numColVerts];
                int collVert = 0;

                int cnt = j + (collNum) * i;
                for (int x = 0; x <= collidSize; x++)
                    for (int z = 0; z <= collidSize; z++)
                    {
                        // Patch (i, j) starts at main vertex x = i * collidSize, z = j *
                        // collidSize; e.g. num = 10, collidSize = 5, i = 1, j = 0 maps local (0,
                        // 0) to index 55, which is main vertex (5, 0).
                        int vv = j * collidSize + i * collidSize * (num + 1) + z + (x * (num + 1));

                        meshIndexColl[cnt, collVert] = vv;
                        Debug.Log(cnt + ":" + collVert);
                        //определение индексов
                        collVerts[collVert] = verts[vv];
                        collVert++;
                    }

                if (i == 0 && j == 0)
                {
                    collVert = 0;
                    for (int x = 0; x < collidSize; x++)
                    {
                        for (int z = 0; z < collidSize; z++)
                        {
                            // Patch triangles use the same diagonal from (x, z) to (x + 1, z + 1)
                            // as the render mesh, with local rows of collidSize + 1 vertices.
                            triC[collVert] = (z) + (collidSize + 1) * (x) + (collidSize + 1);
                            collVert++;
                            triC[collVert] = (z) + (collidSize + 1) * (x);
                            collVert++;
                            triC[collVert] = (z) + (collidSize + 1) * (x) + (collidSize + 2);
                            collVert++;
                            triC[collVert] = (z) + (collidSize + 1) * (x);
                            collVert++;
                            triC[collVert] = (z) + (collidSize + 1) * (x) + 1;
                            collVert++;
                            triC[collVert] = (z) + (collidSize + 1) * (x) + (collidSize + 2);
                            collVert++;
                        }
                    }
                }

                mesh.vertices = collVerts;
                mesh.triangles = triC;
                mesh.RecalculateBounds();
                mesh.Optimize();
                patchCollider.sharedMesh = mesh;
                meshColliders.Add(patchCollider);
            }
        }
    }
    
    
    public virtual void RefreshColl(int id)
    {
        // Rebuilds patch id from the current heights through meshIndexColl and the shared triC, so
        // CreateColliders must have run first and id must lie in 0..numColliders - 1.
        Mesh mesh = new Mesh();
        Vector3[] collVerts = new Vector3[numColVerts];
        for (int i = 0; i < numColVerts; i++)
        {
            int vv = meshIndexColl[id, i];
            //определение индексов
            collVerts[i] = verts[vv];
        }

        mesh.vertices = collVerts;
        mesh.triangles = triC;
        Logger.Info(id);
        meshColliders[id].sharedMesh = null;
        meshColliders[id].sharedMesh = mesh;
    }

    public virtual void Change()
    {
        // Uploads heights and colors but not normals, which UpdateNormals handles; bounds are
        // recomputed only on the first call after Initialize or Clear, and since every dig lowers
        // to the same depth, one recomputation after the first dig covers later ones.
        mesh.vertices = verts;
        mesh.colors = colors;
        if (!boundRecalculated)
        {
            mesh.RecalculateBounds();
            boundRecalculated = true;
        }
        // Clearing sharedMesh before assigning the same mesh again makes the collider take up the
        // edited vertices.
        meshCollider.sharedMesh = null;
        meshCollider.sharedMesh = mesh;
    }

    public virtual void Change(HashSet<Vector3> destroyCenters)
    {
        foreach (Vector3 destroyCenter in destroyCenters)
        {
            // Each center is tile-local; an effect picked at random from dadParticles spawns 2
            // units above it in world space.
            Vector3 particlePosition = destroyCenter + transform.position + new Vector3(0, 2, 0);
            int random = Random.Range(0, dadParticles.Length);
            GameObject tmp = (GameObject)Instantiate(dadParticles[random], particlePosition, Quaternion.identity);
            // With three centers in one call, at most the first plays a sound, since lastExplosion
            // is updated right after it.
            if (Time.fixedTime - lastExplosion > 0.33F)
            {
                tmp.GetComponent<SoundProxy>().PlayProxy(tmp.audio, tmp.transform);
                lastExplosion = Time.fixedTime;
            }
        }
        Change();
    }

    public virtual void Clear()
    {
        // Flattens the tile and makes every vertex white and opaque, which also removes the
        // indestructible marks VertexDown checks; the terrain grid is left as is, and the reset
        // normals reach the mesh only through a later UpdateNormals.
        for (int i = 0; i < numVerts; i++)
        {
            verts[i].y = 0;
            normals[i] = Vector3.up;
            colors[i] = new Color(1, 1, 1, 1);
        }
        mesh.colors = colors;
        mesh.vertices = verts;
        mesh.RecalculateBounds();
        boundRecalculated = false;
    }

    bool VertexDown(int id, int level)
    {
        // Returns false for an index outside the tile or an indestructible vertex and true
        // otherwise, including when the vertex was already at or below level, so true does not
        // mean a change happened.
        if (id >= 0 && id < numVerts)
        {
            // With createEntry set, a grid value of 2 becomes 3 even for an indestructible vertex,
            // because this runs before the color check.
            if (createEntry)
                if (tterr.grid[(int)(verts[id].x + pos.x), (int)(verts[id].z + pos.z)] == 2)
                    tterr.grid[(int)(verts[id].x + pos.x), (int)(verts[id].z + pos.z)] = 3;
            if (!(colors[id] == indesColor))
            {
                    // This height check also ends cross-tile recursion: the matching edge vertex
                    // of the neighbouring tile is lowered once, and when it calls back into this
                    // tile the vertex here is already at level.
                    if (!(verts[id].y <= level))
                    {
                        verts[id].y = level;
                        colors[id] = new Color(1, 1, 1, 0);
                        AddChangeNormals(id);
                        // The world cell under the vertex gets grid value 2 with createBasePlace
                        // set, otherwise 1.
                        if (createBasePlace)
                            tterr.grid[(int)(verts[id].x + pos.x), (int)(verts[id].z + pos.z)] = 2;
                        else
                            tterr.grid[(int)(verts[id].x + pos.x), (int)(verts[id].z + pos.z)] = 1;

                        int meshVertsNum = num + 1;


                        // Update neighbours
                        MeshVertex meshVertex = new MeshVertex(meshID, id, meshVertsNum);

                        // id < num + 1 is the x = 0 edge, (id + 1) % (num + 1) == 0 is z = num,
                        // the range test is x = num and id % (num + 1) == 0 is z = 0; each asks
                        // the tile in that direction, and the four corner ids also ask the
                        // diagonal tile.
                        if (id < meshVertsNum)
                            NeighbourVertexDown(meshVertex.NeighbourVertex(-1, 0));
                        if ((id + 1) % meshVertsNum == 0)
                            NeighbourVertexDown(meshVertex.NeighbourVertex(0, 1));
                        if (id >= meshVertsNum * meshVertsNum - meshVertsNum)
                            NeighbourVertexDown(meshVertex.NeighbourVertex(1, 0));
                        if (id % meshVertsNum == 0)
                            NeighbourVertexDown(meshVertex.NeighbourVertex(0, -1));
                        if (id == 0)
                            NeighbourVertexDown(meshVertex.NeighbourVertex(-1, -1));
                        if (id == meshVertsNum - 1)
                            NeighbourVertexDown(meshVertex.NeighbourVertex(-1, 1));
                        if (id == meshVertsNum * meshVertsNum - 1)
                            NeighbourVertexDown(meshVertex.NeighbourVertex(1, 1));
                        if (id == meshVertsNum * meshVertsNum - meshVertsNum)
                            NeighbourVertexDown(meshVertex.NeighbourVertex(1, -1));
                    }
            }
            else
                return false;
            return true;
        }
        else
            return false;
    }

    void NeighbourVertexDown(MeshVertex meshVertex)
    {
        // (int)-2.5f truncates toward zero, so the depth passed on is -2, the same as in
        // MeshUpdate; tiles outside the terrain or missing from it are skipped.
        float level = -2.5f;
        if (!MeshIdOutOfTerrain(meshVertex.meshId))
        {
            T_Mesh mBlock = tterr.GetMBlock((int)meshVertex.meshId.x, (int)meshVertex.meshId.y);
            if (mBlock != null)
            {
                mBlock.VertexDown(meshVertex.vertexId, (int)level);
                tterr.AddAffectedMesh(new AffectedMesh(mBlock));
            }
        }
    }
    bool MeshIdOutOfTerrain(Vector2 testMeshId)
    {
        // True when either coordinate is outside 0..cnt - 1; each test runs only while the
        // previous ones found nothing.
        bool retVal = testMeshId.x < 0;
        if (!retVal)
            retVal = testMeshId.y < 0;
        if (!retVal)
            retVal = testMeshId.x > tterr.cnt - 1;
        if (!retVal)
            retVal = testMeshId.y > tterr.cnt - 1;
        return retVal;
    }

    public virtual void TestIds()
    {
        // Logs, for each listed id, its index in each bordering tile using the same edge tests as
        // VertexDown; with num = 10, id 3 on the x = 0 edge maps to 113 in the tile to its left,
        // and id 21 on z = num maps to 11 above it.
        int[] ids = {0,1,2,3,4,5,6,7,8,9,10,
			21,32,43,54,65,76,87,98,109,120,
			119,118,117,116,115,114,113,112,111,110,
			11,22,33,44,55,66,77,88,99};
        for (int i = 0; i < ids.Length; i++)
        {
            int id = ids[i];
            Debug.Log("ID:" + id);

            //Left
            if (id < (num + 1))
                Debug.Log("Left:" + (id + (num + 1) * (num + 1) - (num + 1)));
            //Top
            if ((id + 1) % (num + 1) == 0)
                Debug.Log("Top:" + (id - num));
            //Right
            if (id >= (num + 1) * (num + 1) - (num + 1))
                Debug.Log("Right:" + (id - ((num + 1) * (num + 1) - (num + 1))));
            //Bottom
            if (id % (num + 1) == 0)
                Debug.Log("Bottom:" + (id + num));

            //-- Corners

            //Corner lower left
            if (id == 0)
                Debug.Log("Corner lower left:" + ((num + 1) * (num + 1) - 1));
            //Corner upper left
            if (id == num)
                Debug.Log("Corner upper left:" + ((num + 1) * (num + 1) - (num + 1)));
            // Corner upper right
            if (id == (num + 1) * (num + 1) - 1)
                Debug.Log("Corner upper right:" + (0));
            // Corner lower right
            if (id == (num + 1) * (num + 1) - (num + 1))
                Debug.Log("Corner lower right:" + (num));

        }
    }

    public virtual AffectedMesh MeshUpdate(float px, float py)
    {
        // Digs with the drill effect on and always returns null; the touched tiles are already
        // registered with the terrain inside the three-argument overload.
        MeshUpdate(px, py, true);
        return null;
    }
    public virtual AffectedMesh MeshUpdate(float px, float py, bool drillEffect)
    {
		float level = -2.5f;
        // World x and z become tile-local and are truncated toward zero: with pos.x = 20, px =
        // 27.8 gives x = 7, while px = 19.5 gives -0.5, which truncates to 0 and still counts as
        // inside.
        px = px - pos.x;
        py = py - pos.z;
        int idv;
        x = (int)px;
        y = (int)py;
        AffectedMesh retVal;
        // x and y may equal num because the vertex grid has num + 1 vertices per side.
        if (x > num || x < 0 || y > num || y < 0)
        {
            retVal = null;
        }
        else
        {
            idv = (num + 1) * x + y;
            bool modified = VertexDown(idv, (int)level);
            Vector3 v1 = verts[idv];
            AffectedMesh affectedMesh1 = null;
    
            // The affected entry carries the vertex position only when VertexDown returned true
            // and drillEffect is on; true also covers a vertex that was already dug.
            if (modified && drillEffect != false)
                affectedMesh1 = new AffectedMesh(this, v1);
            else
                affectedMesh1 = new AffectedMesh(this);
            tterr.AddAffectedMesh(affectedMesh1);


            // All eight neighbours are lowered too; a neighbour's meshId can name another tile, so
            // a hit on an edge also digs into the adjacent tile.
            MeshVertex meshVertex = new MeshVertex(meshID, idv, num + 1);

            MeshVertex[] neighbours = new MeshVertex[8];
            neighbours[0] = meshVertex.NeighbourVertex(0, 1);
            neighbours[1] = meshVertex.NeighbourVertex(0, -1);
            neighbours[2] = meshVertex.NeighbourVertex(1, 0);
            neighbours[3] = meshVertex.NeighbourVertex(1, 1);
            neighbours[4] = meshVertex.NeighbourVertex(-1, 0);
            neighbours[5] = meshVertex.NeighbourVertex(-1, -1);
            neighbours[6] = meshVertex.NeighbourVertex(-1, 1);
            neighbours[7] = meshVertex.NeighbourVertex(1, -1);

            for (int i = 0; i < neighbours.Length; i++)
            {
                if (!MeshIdOutOfTerrain(neighbours[i].meshId))
                {
                    T_Mesh mBlock = tterr.GetMBlock((int)neighbours[i].meshId.x, (int)neighbours[i].meshId.y);
                    if (mBlock != null)
                    {
                        mBlock.VertexDown(neighbours[i].vertexId, (int)level);
                        tterr.AddAffectedMesh(new AffectedMesh(mBlock));
                    }
                }
            }
            retVal = affectedMesh1;
        }

        return retVal;

    }

    public virtual Vector3 GetPos()
    {
        return pos;
    }

    public virtual void OnTriggerStay(Collider other)
    {
        // Runs every physics step while a Drill-tagged collider stays inside, so digging repeats
        // each step; the null from MeshUpdate is what reaches AddAffectedMesh here.
        if (other.tag == ("Drill"))
        {
            tterr.AddAffectedMesh(MeshUpdate(other.transform.position.x, other.transform.position.z));
        }
    }
    public virtual void OnCollisionEnter(Collision collision)
    {
        // Objects on layer 11 dig once, when their collision begins.
        if (collision.gameObject.layer == (11))
        {
            tterr.AddAffectedMesh(MeshUpdate(collision.transform.position.x, collision.transform.position.z));
        }
    }

    public virtual void AddChangeNormals(int id)
    {
        // Besides the vertex itself, the six neighbours joined to it by a triangle edge are
        // queued; each quad's diagonal runs from (x, z) to (x + 1, z + 1), so (-1, 1) and (1, -1)
        // share no edge and are left out.
        needChangeNormals.Add(id);
        MeshVertex meshVertex = new MeshVertex(meshID, id, num + 1);

        MeshVertex[] neighbours = new MeshVertex[6];
        neighbours[0] = meshVertex.NeighbourVertex(0, 1);
        neighbours[1] = meshVertex.NeighbourVertex(0, -1);
        neighbours[2] = meshVertex.NeighbourVertex(1, 0);
        neighbours[3] = meshVertex.NeighbourVertex(1, 1);
        neighbours[4] = meshVertex.NeighbourVertex(-1, 0);
        neighbours[5] = meshVertex.NeighbourVertex(-1, -1);

        for (int i = 0; i < neighbours.Length; i++)
        {
            if (!MeshIdOutOfTerrain(neighbours[i].meshId))
            {
                T_Mesh mBlock = tterr.GetMBlock((int)neighbours[i].meshId.x, (int)neighbours[i].meshId.y);
                if (mBlock != null)
                {
                    mBlock.needChangeNormals.Add(neighbours[i].vertexId);
                    tterr.AddAffectedMesh(new AffectedMesh(mBlock));
                }
            }
        }
    }
    public virtual void UpdateNormals()
    {
        // Recomputes only queued vertices but uploads the whole normals array; duplicates in the
        // queue are just recomputed with the same result.
        for (int i = 0; i < needChangeNormals.Count; i++)
            CalculateNormal(needChangeNormals[i]);
        mesh.normals = normals;
        needChangeNormals.Clear();
    }
    public virtual void CalculateNormal(int id)
    {
        // Derives the normal from the terrain grid around the vertex's world cell, not from
        // heights: it starts from up and, for each of the same six neighbour cells that lies
        // inside the terrain, adds a horizontal push of length about 2 away from a cell holding 0,
        // or up for any other value.
        if (id >= numVerts || id < 0) return;

        int ret;
        Vector3 normal = Vector3.up;
        // Upper checks compare against terrainLength and lower ones against 0, so a vertex on the
        // terrain's outer edge simply skips the missing cells.
        if (!(verts[id].x + pos.x + 1 >= terrainLength) && 
            !(verts[id].z + pos.z + 1 >= terrainLength))
        {
            ret = tterr.grid[(int)(verts[id].x + pos.x + 1), (int)(verts[id].z + pos.z + 1)];
            if (ret == 0)
                normal += 2 * new Vector3(-0.7f, 0, -0.7f);
            else
                normal += Vector3.up;
        }
        if (!(verts[id].x + pos.x + 1 >= terrainLength))
        {
            ret = tterr.grid[(int)(verts[id].x + pos.x + 1), (int)(verts[id].z + pos.z)];
            if (ret == 0)
                normal += 2 * new Vector3(-1, 0, 0);
            else
                normal += Vector3.up;
        }
        if (!(verts[id].x + pos.x - 1 < 0) && 
            !(verts[id].z + pos.z - 1 < 0))
        {
            ret = tterr.grid[(int)(verts[id].x + pos.x - 1), (int)(verts[id].z + pos.z - 1)];
            if (ret == 0)
                normal += 2 * new Vector3(0.7f, 0, 0.7f);
            else
                normal += Vector3.up;
        }
        if (!(verts[id].x + pos.x - 1 < 0))
        {
            ret = tterr.grid[(int)(verts[id].x + pos.x - 1), (int)(verts[id].z + pos.z)];
            if (ret == 0)
                normal += 2 * new Vector3(1, 0, 0);
            else
                normal += Vector3.up;
        }
        if (!(verts[id].z + pos.z + 1 >= terrainLength))
        {
            ret = tterr.grid[(int)(verts[id].x + pos.x), (int)(verts[id].z + pos.z + 1)];
            if (ret == 0)
                normal += 2 * new Vector3(0, 0, -1);
            else
                normal += Vector3.up;
        }
        if (!(verts[id].z + pos.z - 1 < 0))
        {
            ret = tterr.grid[(int)(verts[id].x + pos.x), (int)(verts[id].z + pos.z - 1)];
            if (ret == 0)
                normal += 2 * new Vector3(0, 0, 1);
            else
                normal += Vector3.up;
        }
        // Example: only the +x cell holds 0 and five in-range cells hold other values, so the sum
        // is (-2, 6, 0), normalized to about (-0.32, 0.95, 0); below height 0 the y division gives
        // (-0.32, 0.24, 0), normalized to (-0.8, 0.6, 0).
        normal.Normalize();
        if (verts[id].y < 0)
        {
            //уменьшаем крутизну склонов
            normal.y = normal.y/4;
            normal.Normalize();
        }
        normals[id] = normal;
    }
}
