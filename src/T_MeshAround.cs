/*
 * Component holding tile-style mesh, collider, terrain and particle fields, of which num,
 * meshTodown, collidSize, dadParticle, mineParticle and triC are public; its per-frame Update has
 * an empty body, so each frame it does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class T_MeshAround : MonoBehaviour
{
    public int num;

    Vector2 meshID;

    public int meshTodown = -2;

    bool change = false;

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
    List<MeshCollider> meshColliders = new List<MeshCollider>();
    int[,] meshIndexColl;
    bool[] bchangeColl;
    int numTriCIndex;
    MeshCollider meshCollider;
    public int collidSize;
    int numColliders;
    int collNum;
    int numColVerts;
    T_PlayerControl controlP;
    T_EntityControl controlE;
    GameObject tmpSphere;
    List<GameObject> tmpHelp = new List<GameObject>();
    public GameObject dadParticle;
    public GameObject mineParticle;
    public int[] triC;
    T_Terrain tterr;
    int state = 0;

    public virtual void Update()
    {
    }
}
