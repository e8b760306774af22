using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The scripts keep statics, so the tests run one at a time, each from a fresh save folder.
public class JobTests {
	public JobTests () {
		Application.persistentDataPath = Directory.CreateTempSubdirectory ().FullName;
		if (Currency.currency != null) Object.Destroy (Currency.currency.gameObject);
		Currency.currency = null;
		Score.projectileList.Clear ();
		ProjectileMovement.speedMultiplier = 1;
		RevolveAroundPlayer.isThrowing = false;
		SceneManager.sceneLoaded = Program.BuildScene;
	}

	static void Load (string scene) {
		SceneManager.LoadScene (scene);
		Engine.Step (0.1f);
	}

	[Fact]
	public void SaveDataIsCreatedOnTheFirstRunAndLoadedLater () {
		Load ("Main");
		Assert.True (File.Exists (Application.persistentDataPath + DataManager.filepath));
		Assert.Equal (1, PlayerPrefs.GetInt ("FirstTime"));
		PurchaseSkin.equippedSkin = 7;
		Load ("Main");
		Assert.Equal (0, PurchaseSkin.equippedSkin);
	}
}
