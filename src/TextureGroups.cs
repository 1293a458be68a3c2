/*
 * Applies one TerrainTextureGroup, chosen from the components on terrainTextureGroup, to this
 * object's shared material as five textures. Initialize must run before RandomGeneration or
 * AssignTexture, because both index the cached array.
 */
using System;
using UnityEngine;

[Serializable]
public class TextureGroups : MonoBehaviour
{
    public GameObject terrainTextureGroup;
    private TerrainTextureGroup[] levelGroups;

    public virtual void Initialize() => levelGroups = terrainTextureGroup.GetComponents<TerrainTextureGroup>();

    public virtual void RandomGeneration()
    {
        var textureGroupsCount = levelGroups.Length;
        // Rounding a value in [0, count - 1] gives each end half the chance of an inner index.
        // With 3 groups, 0 and 2 each come up about a quarter of the time and 1 about half.
        var t = Mathf.Round(UnityEngine.Random.value * (textureGroupsCount - 1));
        AssignTexture(t);
    }

    public virtual void AssignTexture(object level)
    {
        Texture textureWall = levelGroups[Convert.ToInt32(level)].textureWall;
        Texture textureWallNormal = levelGroups[Convert.ToInt32(level)].textureWallNormal;
        Texture textureFloor = levelGroups[Convert.ToInt32(level)].textureFloor;
        Texture textureFloorNormal = levelGroups[Convert.ToInt32(level)].textureFloorNormal;
        Texture textureIndestructible = levelGroups[Convert.ToInt32(level)].textureIndestructible;
        // Writing to sharedMaterial changes the material for every renderer that shares it, not
        // just this one.
        renderer.sharedMaterial.SetTexture("_MainTex", textureWall);
        renderer.sharedMaterial.SetTexture("_BumpMap", textureWallNormal);
        renderer.sharedMaterial.SetTexture("_Texture2", textureFloor);
        renderer.sharedMaterial.SetTexture("_BumpMap2", textureFloorNormal);
        renderer.sharedMaterial.SetTexture("_Texture3", textureIndestructible);
    }
}
