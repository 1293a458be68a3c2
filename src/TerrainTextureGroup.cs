/*
 * Unity component holding five texture slots for walls, floors and indestructible terrain; its
 * Update and Main methods do nothing.
 */
using UnityEngine;

[System.Serializable]
public class TerrainTextureGroup: MonoBehaviour
{
    public Texture textureWall;
    public Texture textureWallNormal;
    public Texture textureFloor;
    public Texture textureFloorNormal;
    public Texture textureIndestructible;

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
