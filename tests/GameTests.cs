using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The scripts keep statics, so the tests run one at a time, each from a fresh save folder.
public class GameTests {
	public GameTests () {
		Application.persistentDataPath = Directory.CreateTempSubdirectory ().FullName;
		// Currency.currency survives scene loads, as the coin test expects the same instance back,
		// so a leftover one is destroyed and the static cleared.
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

	static T Find<T> (string name) => GameObject.Find (name).GetComponent<T> ();
	static string[] Shown (string tag) => GameObject.FindGameObjectsWithTag (tag).Select (o => o.name).ToArray ();

	static GameObject Spawn () {
		// Clones the Enemy's inactive projectile template; in the stub the clone is active, and
		// the frame then runs its scripts.
		var projectile = Object.Instantiate (Find<Throw> ("Enemy").projectile, new Vector3 (), new Quaternion ());
		Engine.Step (0.1f);
		return projectile;
	}

	[Fact]
	public void EachModeShowsItsWeaponAloneAndOnlyTheBowTurnsAnywhere () {
		Load ("Game");
		var a = Find<ActionButtons> ("ActionButtons");
		foreach (var (mode, weapon) in new (Action, GameObject)[] { (a.AttackMode, a.sword), (a.DefendMode, a.shield), (a.AccuracyMode, a.bow), (a.DodgeMode, a.dodge) }) {
			mode ();
			Assert.Equal (new[] { weapon.name }, Shown ("Weapon"));
			Assert.Equal (weapon != a.bow, a.turn4Direction.enabled);
			Assert.Equal (weapon == a.bow, a.turnAnywhere.enabled);
		}
	}

	[Fact]
	public void SkillHidesTheWeaponsEndsAndComesBackAfterTheCooldown () {
		Load ("Game");
		var a = Find<ActionButtons> ("ActionButtons");
		a.ActivateSkill ();
		Engine.Step (0.1f);
		Assert.Equal (new[] { "Skill" }, Shown ("Weapon"));
		Assert.False (a.skillButton.interactable);
		Engine.Step (0.5f);
		Assert.Empty (Shown ("Weapon"));
		Spawn ();
		Assert.False (a.skillButton.interactable);
		// The button stays closed through the 0.5 s frame and Spawn's 0.1 s, and must open after a
		// 20 s frame.
		Engine.Step (20);
		Assert.True (a.skillButton.interactable);
		a.LevelUpSkill ();
		a.LevelUpSkill ();
		Assert.Equal (("Lvl 3", 18f, 1.5f), (a.skillButtonText.text, a.skillCooldownTime, a.skillActiveTime));
	}

	[Fact]
	public void MenuButtonsLoadTheSceneAfterTheClickAndHidePanels () {
		Load ("Main");
		var b = Find<ButtonSound> ("Buttons");
		b.StartCoroutine (b.DelayForPlay ());
		// One 0.1 s frame is too soon and the next is enough, so the scene load is expected to
		// wait for the click's delay.
		Engine.Step (0.1f);
		Assert.Null (GameObject.Find ("Player"));
		Engine.Step (0.1f);
		Assert.NotNull (GameObject.Find ("Player"));
		Program.pausePanel.SetActive (true);
		// Found again because loading Game removed the Main scene's Buttons and built new ones.
		b = Find<ButtonSound> ("Buttons");
		b.StartCoroutine (b.DelayForResume ());
		Engine.Step (0.2f);
		Assert.False (Program.pausePanel.activeSelf);
	}

	[Fact]
	public void ArrowsAndSwipesWalkTheChaptersInOrder () {
		SceneManager.LoadScene ("Main");
		// Added after LoadScene but before the frame, so it is present when the chapter scripts
		// first run; the expected order 1, 2, 3, 10 is numeric, where text order would put
		// Chapter10 before Chapter2.
		new GameObject ("Chapter10") { tag = "Chapter" };
		Engine.Step (0.1f);
		var c = Find<ChapterSelection> ("Chapters");
		var list = ChapterSelection.chapterList;
		Assert.Equal (new[] { "Chapter1", "Chapter2", "Chapter3", "Chapter10" }, list.Select (o => o.name));
		Assert.Equal ((false, true), (c.leftArrow.activeSelf, c.rightArrow.activeSelf));
		c.SwipeRight (null);
		Assert.Equal ((false, true), (list[0].activeSelf, list[1].activeSelf));
		c.SwipeLeft (null);
		Assert.Equal ((true, false), (list[0].activeSelf, list[1].activeSelf));
		c.SwipeRight (null);
		c.SwipeRight (null);
		c.SwipeRight (null);
		// From Chapter1, three swipes right reach the last of the four chapters; the arrows are
		// read after a frame has run.
		Engine.Step (0.1f);
		Assert.Equal ((true, false), (c.leftArrow.activeSelf, c.rightArrow.activeSelf));
	}

	[Fact]
	public void OneKeptCoinHolderShowsTheSavedCoinsInEachScene () {
		Load ("Main");
		var currency = Currency.currency;
		currency.coin = 25;
		currency.Save ();
		currency.coin = 3;
		// Store has no branch of its own in BuildScene; the text must show 25, the saved value,
		// not the unsaved 3.
		Load ("Store");
		Assert.Equal ("25", Find<Text> ("Coins").text);
		Load ("Main");
		Assert.Equal ("25", Find<Text> ("Coins").text);
		Assert.True (Currency.currency == currency);
		currency.gameObject.SetActive (false);
		Assert.Null (GameObject.Find ("Currency"));
	}

	[Fact]
	public void SaveDataIsCreatedOnTheFirstRunAndLoadedLater () {
		Load ("Main");
		Assert.True (File.Exists (Application.persistentDataPath + DataManager.filepath));
		Assert.Equal (1, PlayerPrefs.GetInt ("FirstTime"));
		PurchaseSkin.equippedSkin = 7;
		Load ("Main");
		Assert.Equal (0, PurchaseSkin.equippedSkin);
		using (var file = File.Create (Application.persistentDataPath + DataManager.filepath))
			new BinaryFormatter ().Serialize (file, new SaveData { skin = 1 });
		Currency.currency.Save ();
		Load ("Main");
		Assert.Equal (1, PurchaseSkin.equippedSkin);
	}

	[Fact]
	public void SaveFileOfAnotherTypeIsRefused () {
		Load ("Main");
		using (var file = File.Create (Application.persistentDataPath + DataManager.filepath))
			new BinaryFormatter ().Serialize (file, new System.Collections.Generic.List<int> ());
		Assert.Throws<SerializationException> (() => Currency.currency.Load ());
		// Load leaves the file open when it throws, until its stream is finalized.
		GC.Collect ();
		GC.WaitForPendingFinalizers ();
		Assert.Throws<SerializationException> (() => Find<DataManager> ("DataManager").Load ());
	}

	[Fact]
	public void BackgroundStretchesOverTheViewAndAPlainObjectKeepsItsScale () {
		foreach (var (width, height, x, y) in new[] { (800, 600, 20 / 3f, 10f), (600, 800, 5f, 40 / 3f) }) {
			SceneManager.LoadScene ("Main");
			(Screen.width, Screen.height) = (width, height);
			// The screen size is set between LoadScene and the frame, so the new Background's
			// scripts first run with it.
			Engine.Step (0.1f);
			var scale = GameObject.Find ("Background").transform.localScale;
			Assert.Equal (x, scale.x, 3);
			Assert.Equal (y, scale.y, 3);
		}
		var plain = new GameObject ("Plain");
		plain.AddComponent<FitToScreen> ();
		Engine.Step (0.1f);
		Assert.Equal (new Vector3 (1, 1, 1), plain.transform.localScale);
	}

	[Fact]
	public void UnlockModeOpensTheNextButtonUntilAllAreOpen () {
		Load ("Main");
		var m = Find<Mode> ("Modes");
		Assert.Equal (new[] { true, false, false, false }, m.modeButtons.Select (b => b.interactable));
		m.UnlockMode ();
		// Each unlock is expected to move the Unlock object to the next button, here Mode2.
		Assert.Equal ("Mode2", m.unlockButton.transform.parent.name);
		m.UnlockMode ();
		m.UnlockMode ();
		Assert.All (m.modeButtons, b => Assert.True (b.interactable));
		Assert.False (m.unlockButton.activeSelf);
	}

	[Fact]
	public void ProjectileHitsThePlayerOrIsStoppedByTheShield () {
		Load ("Game");
		var a = Find<ActionButtons> ("ActionButtons");
		var player = Find<PlayerHealth> ("Player");
		ProjectileMovement.speedMultiplier = 2;
		var p = Spawn ();
		// The clone's rotation is the zero quaternion, whose up in the stub is (2·0, 1 − 0, 2·0) =
		// (0, 1, 0); the expected velocity points along that axis.
		Assert.Equal (new Vector3 (0, 4, 0), p.GetComponent<Rigidbody> ().velocity);
		p.SendMessage ("OnTriggerEnter", player.GetComponent<Collider> ());
		Assert.Equal (2, player.health);
		Assert.Empty (Score.projectileList);
		// == is the stub's overload, true once the hit projectile has been destroyed.
		Assert.True (p == null);
		a.DefendMode ();
		p = Spawn ();
		p.SendMessage ("OnTriggerEnter", a.shield.GetComponent<Collider> ());
		Assert.False (p.activeSelf);
		Assert.Equal (2, a.shield.GetComponent<Shield> ().toughness);
		// A blocked projectile is at first only hidden, and must be gone after the next 3 s frame.
		Engine.Step (3);
		Assert.True (p == null);
	}

	[Fact]
	public void ThrowSpawnsOneProjectileUntilThrownIsCleared () {
		Load ("Game");
		RevolveAroundPlayer.isThrowing = true;
		Engine.Step (0.1f);
		Engine.Step (0.1f);
		Engine.Step (0.1f);
		Assert.Single (Score.projectileList);
		Throw.thrown = false;
		// Clearing the static Throw.thrown must let exactly one more projectile be spawned.
		Engine.Step (0.1f);
		Engine.Step (0.1f);
		Assert.Equal (2, Score.projectileList.Count);
	}
}
