/*
 * Supplies level settings as dictionaries for three game modes. The campaign parses JSON from the
 * CampaignGame resource, while default and duel data pass their static settings and a text file
 * under Application.dataPath to ReadFromFile.
 */
using System.Collections;
using UnityEngine;
using JsonFx.Json;
using Boo.Lang;

[System.Serializable]
public class CampaignData : GamePlayData
{
	public CampaignData ()
	{
	}
	public override IDictionary ReadData (int level)
	{
		TextAsset textFile = Resources.Load ("CampaignGame") as TextAsset;
		Hash campaign = new Hash ((IDictionary)JsonReader.Deserialize (textFile.text));
		// A positive level returns only the entry keyed by the level as text, so level 3 looks up
		// "3". Zero or below returns the whole table.
		if (level > 0) {
			return (IDictionary)campaign [level + string.Empty];
		} else {
			return new Hash (campaign);
		}
	}
}

[System.Serializable]
public class DefaultData : GamePlayData {
	public DefaultData() {
	}

	public override IDictionary ReadData (int level)
	{
		return this.ReadFromFile (Default.levelSettings, 0, Application.dataPath + "/" + "Default.txt");
	}
}

[System.Serializable]
public class DuelData : GamePlayData {
	public DuelData() {
	}

	public override IDictionary ReadData (int level)
	{
		return this.ReadFromFile (DuelGame.duelSettings, 0, Application.dataPath + "/" + "DuelGame.txt");
	}
}
