using UnityEngine;

/// <summary>Starts the example's level the way the example program does, for the tests.</summary>
static class Play
{
	public static T_Terrain Start(params string[] args)
	{
		Engine.Reset();
		// The bot templates draw their values once a process, when first touched: drawn here from one
		// seed, they and every level's random run are the same whichever test comes first.
		Random.seed = 1;
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BotTemplates).TypeHandle);
		Program.Start(args);
		Debug.output = (kind, message) => { };
		Engine.Frame();
		return Terrain;
	}

	public static T_Terrain Terrain => GameObject.Find("Terr")?.GetComponent<T_Terrain>();
}
