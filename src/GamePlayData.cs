/*
 * Loads level settings from JSON, read from a file or a string, into a dictionary, returning the
 * entry whose key is the level number as text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Security;
using System.IO;
using JsonFx.Json;
[System.Serializable]
public class GamePlayData : IGamePlayData {
	
	public GamePlayData() {
	}
	
	public virtual System.Collections.IDictionary ReadData(int level) {
		return null;
	}
	
	public virtual System.Collections.IDictionary ReadFromFile(System.Collections.IDictionary settings, int level, string path) {
		try {
			// A missing file hands back the caller's settings unchanged instead of throwing.
			if (!File.Exists(path)) return settings;
			StreamReader reader = new StreamReader(path);
			string text = reader.ReadToEnd();
			reader.Close();
			System.Collections.IDictionary data = (System.Collections.IDictionary)JsonFx.Json.JsonReader.Deserialize(text);
			if (level > 0) {
				Boo.Lang.Hash res = new Boo.Lang.Hash(data);
				// The key is the level concatenated with an empty string, so level 3 reads the "3"
				// entry.
				return (System.Collections.IDictionary)res[Boo.Lang.Runtime.RuntimeServices.op_Addition(level, string.Empty)];
			}
			else {
				return new Boo.Lang.Hash(data);
			}
		}
		catch(FileNotFoundException notFound) {
			return settings;
		}
	}
	
	public virtual System.Collections.IDictionary ReadFromString(int level, object content) {
		System.Collections.IDictionary data = (System.Collections.IDictionary)UnityScript.Lang.UnityRuntimeServices.Invoke(typeof(JsonFx.Json.JsonReader), "Deserialize", new System.Object[] {content}, typeof(UnityEngine.MonoBehaviour));
		Boo.Lang.Hash res = new Boo.Lang.Hash(data);
		// Unlike ReadFromFile, the level is always used as a key, even when zero.
		return (System.Collections.IDictionary)res[Boo.Lang.Runtime.RuntimeServices.op_Addition(level, string.Empty)];
	}
	
}
