/*
 * Each call returns a new IGamePlayData for the given GamePlayType, and any value the switch does
 * not list falls back to DuelData.
 */
using System;

[System.Serializable]
public class GamePlayDataFactory {

	public static IGamePlayData Initialize(GamePlayType type) {
		switch (type) {
			case GamePlayType.Campaign:
				return new CampaignData();
			case GamePlayType.Duel:
				return new DuelData();
			case GamePlayType.Default:
				return new DefaultData();
			case GamePlayType.SpecialEdition:
				return new SpecialEditionData();
			default:
				return new DuelData();
		}
	}
}
