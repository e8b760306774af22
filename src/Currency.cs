/*
 * Holds the coin count in one object that survives scene loads, reads it from and writes it into
 * the shared save file, and shows it on the text tagged GameCoin. Extra copies made by later scene
 * loads destroy themselves in Awake.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.UI;

public class Currency : MonoBehaviour {

	public static int firstTimeRun;
	public static Currency currency = null;
	public Text coinText;
	public int coin;
	void Awake(){
		if (currency == null) {
			DontDestroyOnLoad (this.gameObject);
			currency = this;
		} else if (currency != this) {
			Destroy (this.gameObject);
		}
	}

	void Start(){
		Load ();
		coinText = GameObject.FindGameObjectWithTag ("GameCoin").GetComponent<Text> ();
		coinText.text = coin.ToString ();
	}

	void Update(){
		// Unity's null check is true once the previous scene's text object has been destroyed, so
		// the coins are reloaded and the new scene's text is looked up again.
		if (coinText == null) { //When back to chapter selection, load the coin text.
			Load ();
			coinText = GameObject.FindGameObjectWithTag ("GameCoin").GetComponent<Text> ();
		}
		coinText.text = coin.ToString ();
	}

	public void Save(){
		BinaryFormatter binaryFormatter = new BinaryFormatter ();
		binaryFormatter.Binder = new SaveDataBinder ();
		FileStream file = File.Open (Application.persistentDataPath + DataManager.filepath, FileMode.OpenOrCreate);

		// Reads the existing record first so fields other than coin are written back unchanged.
		SaveData data = file.Length > 0 ? (SaveData) binaryFormatter.Deserialize (file) : new SaveData ();
		data.coin = coin;

		file.Position = 0;
		binaryFormatter.Serialize (file, data);
		file.Close ();
	}

	public void Load(){
		BinaryFormatter bf = new BinaryFormatter ();
		bf.Binder = new SaveDataBinder ();
		FileStream file = File.Open (Application.persistentDataPath + DataManager.filepath, FileMode.Open);
		SaveData data = (SaveData) bf.Deserialize (file);
		file.Close ();

		coin = data.coin;
	}
}
