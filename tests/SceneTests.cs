using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The first scene: its computer ship driven by T_BotControl.</summary>
[Collection("engine")]
public class SceneTests
{
	[Fact]
	public void SceneBotGoesForThePlayerAndFiresAtIt()
	{
		var player = Play.Start("scene1", "--map", "15", "--seed", "4", "--enemies", "1").player_ships[0];
		var computer = GameObject.Find("Computer");
		float start = Vector3.Distance(computer.transform.position, player.transform.position);
		bool fired = false;
		while (!fired && Time.time < 60) {
			Engine.Frame();
			fired = Object.FindObjectsOfType(typeof(T_Laser)).Cast<T_Laser>().Any(l => l.GetFiringEntity() == computer);
		}
		Assert.True(fired);
		Assert.True(Vector3.Distance(computer.transform.position, player.transform.position) < start / 4);
		Assert.StartsWith("stc: watching", ((G_Widget)Object.FindObjectsOfType(typeof(G_Widget)).Single()).GetComponentInChildren<TextMesh>().text);
		var fps = GameObject.Find("P_FPS").guiText;
		Assert.Equal(("29", Color.green), (fps.text, fps.material.color));
	}

	[Fact]
	public void SceneBotWaitsOutItsTargetsRespawnAndIsRespawnedAtHomeWhenDestroyed()
	{
		var player = Play.Start("scene1", "--map", "15", "--seed", "4", "--enemies", "1").player_ships[0].GetComponent<Ship>();
		var computer = GameObject.Find("Computer").GetComponent<Ship>();
		var bot = computer.GetComponent<T_BotControl>();
		var target = typeof(T_BotControl).GetField("target", BindingFlags.NonPublic | BindingFlags.Instance);
		Engine.Run(5);
		player.structure = 0;
		Engine.Run(1);
		Assert.True(player.GetFSM().IsInState(typeof(RespawnPlayerShipState)));
		Assert.Null(target.GetValue(bot));
		Engine.Run(3);
		Assert.Equal(player.transform, target.GetValue(bot));

		computer.structure = 0;
		Engine.Run(0.5f);
		Assert.False(bot.enabled);
		for (float end = Time.time + 6; !bot.enabled && Time.time < end; ) Engine.Frame();
		Assert.True(bot.enabled);
		Assert.True(Vector3.Distance(computer.GetHome(), computer.transform.position) < 1);
		Assert.Equal(0, Debug.errorCount);
	}
}
