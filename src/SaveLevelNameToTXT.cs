using System;
using System.IO;
using UnityEngine;

public class SaveLevelNameToTXT : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		string Value = string.Empty;
		string NameRead = string.Empty;

		// Application.persistentDataPath has no trailing separator, so one is added before the file
		// name. A missing file throws here.
		using(StreamReader Reader = new StreamReader(Application.persistentDataPath + "/LevelUnlocked.txt"))
		{
			NameRead = Reader.ReadLine();
		}

		Value = NameRead;

		using (StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/LevelUnlocked.txt")) {
			// Scene names are stored as one line separated by '!'. Appending and then removing
			// duplicates keeps each name once.
			Value += Application.loadedLevelName + "!";

			char[] delimiters = new char[] {'!'};
			string[] parts = Value.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
			for (int i=0; i<parts.Length; i++) {
				for (int j=0; j<parts.Length; j++) {
					// Only the earlier copy of a duplicate is nulled, so the last copy keeps its
					// place and the list order shifts to the newest visit.
					if (i!= j && parts [i] == parts [j]) {
						parts [i] = null;
					}
				}
			}

			Value = string.Empty;

			for(int i = 0; i < parts.Length; i ++)
			{
				if (parts [i] != null) {
					Value += parts [i] + "!";
				}
			}

			writer.WriteLine (Value);
		}
	}
}
