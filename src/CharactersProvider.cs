/*
 * Reads the character catalog from the "Characters" object of the bundled JSON resource. Each
 * catalog entry is keyed by its unique id, while the "default" key holds the id of the starting
 * character rather than an entry. Unlocked ids are kept as a JSON list in a file under
 * persistentDataPath, and the active id is kept in PlayerPrefs. The first time the list is read
 * and no file exists, the default character is unlocked, which writes the file. The catalog is
 * reloaded and parsed on every call.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using System.IO;
using System.Text;
using System.Linq;

public static class CharactersProvider {

	/// <summary>
	/// The constructor does not set uniqueId; callers assign it from the catalog key.
	/// </summary>
	public class CharacterInfo {
		public string displayName;
		public int coinsPrice;
		public string uniqueId;
		public string prefabName;

		public CharacterInfo(Dictionary<string, object> aDict)
		{
			displayName = (string)aDict ["displayName"];
			// MiniJSON gives numbers as long, so the price is narrowed to int.
			coinsPrice = (int)((long)aDict ["coinsPrice"]);
			prefabName = (string)aDict ["prefabName"];
		}
	}

	static string UNLOCKED_FILE = "UnlockedCharacters";

	public static bool IsCharacterUnlocked(CharacterInfo aCharacterInfo) {
		// If the unlock file does not exist yet, this call creates it with the default character.
		return UnlockedCharacters ().Contains (aCharacterInfo.uniqueId);
	}

	public static void MakeActiveCharacter(CharacterInfo aCharacterInfo)
	{
		PlayerPrefs.SetString ("activeCharacter", aCharacterInfo.uniqueId);
		PlayerPrefs.Save ();
	}

	static string PathToUnlock() {
		return Application.persistentDataPath + "/" + UNLOCKED_FILE;
	}

	/// <summary>
	/// Records the unlock twice, as a PlayerPrefs flag "&lt;id&gt;_unlocked" and in the JSON list
	/// file. An id already in the list leaves the file untouched.
	/// </summary>
	static void UnlockCharacter(string uniqueId)
	{
		PlayerPrefs.SetInt (uniqueId + "_unlocked", 1);
		PlayerPrefs.Save ();

		List<string> lUnlockedCharacters = null;
		var path = PathToUnlock ();
		// The existence check keeps this from calling UnlockedCharacters when there is no file,
		// since that method would call back into this one.
		if (File.Exists (path)) {
			lUnlockedCharacters = UnlockedCharacters ();
		}
		if (lUnlockedCharacters == null) {
			lUnlockedCharacters = new List<string> ();
		}

		if (lUnlockedCharacters.Contains (uniqueId))
			return;
		
		lUnlockedCharacters.Add (uniqueId);
		var jsonString = Json.Serialize (lUnlockedCharacters);

		// CreateText replaces the whole file with the updated list.
		var fileWriter = File.CreateText (path);
		fileWriter.Write (jsonString);
		fileWriter.Close ();
	}

	public static void UnlockCharacter(CharacterInfo aCharacterInfo) {
		
		UnlockCharacter (aCharacterInfo.uniqueId);
	}

	public static List<string> UnlockedCharacters()
	{
		var path = PathToUnlock ();
		if (File.Exists (path)) {
			var gameDataFileContents = File.ReadAllText (path, Encoding.UTF8);
			var deserialized = Json.Deserialize(gameDataFileContents) as List<object>;
			return deserialized.Select(s => (string)s).ToList();
		} else {
			var loadedCharactersDict = CharactersDict ();
			// The recursion ends because UnlockCharacter has just written the file, so the second
			// call reads it.
			UnlockCharacter (loadedCharactersDict ["default"] as string);
			return UnlockedCharacters();
		}
	}

	static Dictionary<string, object> CharactersDict()
	{
		string jsonString = Resources.Load<TextAsset>("Game-era.data").text;
		var dic = Json.Deserialize(jsonString) as Dictionary<string, object>;
		return dic ["Characters"] as Dictionary<string, object>;
	}

	public static CharacterInfo CharacterById(string aCharacterId)
	{
		var loadedCharactersDict = CharactersDict ();
		// An unknown id falls back to the default character, and so does the empty string that
		// GetString returns when no active character was saved.
		if (!loadedCharactersDict.ContainsKey (aCharacterId)) {
			aCharacterId = loadedCharactersDict ["default"] as string;
		}
		return new CharacterInfo (loadedCharactersDict [aCharacterId] as Dictionary<string, object>) {
			uniqueId = aCharacterId
		};
	}

	public static CharacterInfo[] Characters()
	{
		List<CharacterInfo> infos = new List<CharacterInfo>();
		var loadedCharactersDict = CharactersDict ();
		foreach (var pair in loadedCharactersDict) {
			// "default" is a pointer to another entry, not a character of its own.
			if (pair.Key.Equals ("default")) {
				continue;
			}
			var info = new CharacterInfo (pair.Value as Dictionary<string, object>);
			info.uniqueId = pair.Key;

			infos.Add (info);
		}

		// Ascending by price, so prices 500, 0 and 100 come out as 0, 100, 500.
		infos.Sort((info1, info2) => info1.coinsPrice.CompareTo(info2.coinsPrice));

		return infos.ToArray ();
	}

	public static CharacterInfo ActiveCharacterInfo()
	{
		var uniqId = PlayerPrefs.GetString ("activeCharacter");
		return CharacterById (uniqId);
	}

}
