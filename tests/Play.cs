using UnityEngine;

/// <summary>Starts the example's level the way the example program does, for the tests.</summary>
static class Play
{
	public static T_Terrain Start(params string[] args)
	{
		Engine.Reset();
		Program.Start(args);
		Debug.output = (kind, message) => { };
		Engine.Frame();
		return Terrain;
	}

	public static T_Terrain Terrain => GameObject.Find("Terr")?.GetComponent<T_Terrain>();
}
