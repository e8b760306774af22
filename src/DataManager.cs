/*
 * Creates the save file on the first run, tracked by the FirstTime PlayerPrefs key, and on later
 * runs reads it to restore the equipped skin. SaveData is the record stored in the file.
 * SaveDataBinder limits deserialization to that one type.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class DataManager : MonoBehaviour { //Game Data

	public static string filepath = "/saveData.dat";

	int firstTimeRun;
	
	void Awake () {
		// GetInt returns 0 when the key has never been set, and that is what marks the first run.
		firstTimeRun = PlayerPrefs.GetInt("FirstTime");
		if(firstTimeRun == 0){
			CreateData();
		} else {
			Load ();
		}
	}

	public void CreateData(){ //create save data for first time
		firstTimeRun = 1;
		PlayerPrefs.SetInt("FirstTime", firstTimeRun);
		BinaryFormatter binaryFormatter = new BinaryFormatter ();
		FileStream file = File.Create (Application.persistentDataPath + filepath);
		SaveData data = new SaveData ();

		binaryFormatter.Serialize (file, data);
		file.Close ();
	}

	public void Load(){
		BinaryFormatter bf = new BinaryFormatter ();
		bf.Binder = new SaveDataBinder ();
		FileStream file = File.Open (Application.persistentDataPath + filepath, FileMode.Open);
		SaveData data = (SaveData) bf.Deserialize (file);
		file.Close ();

		PurchaseSkin.equippedSkin = data.skin;
		Debug.Log (PurchaseSkin.equippedSkin.ToString ());
	}
}

[System.Serializable]
class SaveData{
	public int coin;
	public int highscore;
	public int bestcombo;
	public int skin;
	public bool[] purchasedSkin = new bool[2];
}

class SaveDataBinder : SerializationBinder { //only the save data type may be read back
	public override System.Type BindToType(string assemblyName, string typeName){
		if (typeName == typeof(SaveData).FullName) {
			return typeof(SaveData);
		}
		// Any other type name in the stream stops deserialization with this exception.
		throw new SerializationException ("Unexpected type in save data: " + typeName);
	}
}
