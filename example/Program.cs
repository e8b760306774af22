// Plays the engine's part: builds each scene's objects in code, as the engine would load them from
// the scene files, then runs frames and clicks through one short session of the game.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Static host: BuildScene stands in for loading scene files, and Main drives a fixed session,
/// printing one row per step.
/// </summary>
public static class Program {
	/// <summary>
	/// Name of the last scene built, shown in every printed row.
	/// </summary>
	static string scene;
	/// <summary>
	/// Created inactive in each Game build; Main and the tests switch it on by hand.
	/// </summary>
	public static GameObject pausePanel;

	/// <summary>
	/// A null parent leaves the object at the root, which the next LoadScene removes unless the
	/// object is kept.
	/// </summary>
	static GameObject Add (string name, string tag = null, GameObject parent = null, bool active = true) {
		var o = new GameObject (name) { tag = tag };
		o.transform.SetParent (parent?.transform);
		o.SetActive (active);
		return o;
	}

	/// <summary>
	/// Returns the component, not the object, so callers reach further components through its
	/// gameObject.
	/// </summary>
	static T Add<T> (string name, string tag = null) where T : Component, new() => Add (name, tag).AddComponent<T> ();

	/// <summary>
	/// Weapons start hidden unless asked; the tag lets weapon() list only the shown ones, and the
	/// collider is what the Shield block step sends.
	/// </summary>
	static GameObject Weapon (string name, bool active = false) {
		var weapon = Add (name, "Weapon", null, active);
		weapon.AddComponent<Collider> ();
		return weapon;
	}

	// Builds the named scene's objects; set as SceneManager.sceneLoaded, so every LoadScene calls it.
	public static void BuildScene (string name) {
		scene = name;
		// Every scene gets the coin text and the click-sound holder, since Do reads the first
		// GameCoin text and Press finds Buttons by name.
		Add<Text> ("Coins", "GameCoin");
		var buttons = Add<AudioSource> ("Buttons").gameObject.AddComponent<ButtonSound> ();
		buttons.soundclip = new AudioClip { name = "click" };
		if (name == "Main") {
			Add<DataManager> ("DataManager");
			Add<Currency> ("Currency");
			var chapters = Add<ChapterSelection> ("Chapters");
			chapters.leftArrow = Add ("LeftArrow");
			chapters.rightArrow = Add ("RightArrow");
			// The chapters are made in the order 3, 1, 2, not in number order.
			foreach (var i in new[] { 3, 1, 2 }) Add ("Chapter" + i, "Chapter");
			var mode = Add<Mode> ("Modes");
			mode.modeButtons = Enumerable.Range (0, 4).Select (i => Add<Button> ("Mode" + i)).ToArray ();
			// The Unlock object hangs under the second mode button; the Modes steps print which
			// button it sits under.
			mode.unlockButton = Add ("Unlock", null, mode.modeButtons[1].gameObject);
			Add<Camera> ("Main Camera", "MainCamera");
			// The screen size is set before the first frame, so it is in place when the
			// Background's scripts first run.
			Screen.width = 800;
			Screen.height = 600;
			var background = Add<SpriteRenderer> ("Background");
			background.sprite = new Sprite { bounds = new Bounds { size = new Vector3 (2, 1, 0) } };
			background.gameObject.AddComponent<FitToScreen> ();
		} else if (name == "Game") {
			var player = Add<PlayerHealth> ("Player", "Player");
			player.health = 3;
			// The player's collider is what the Hit player step sends to the projectile.
			player.gameObject.AddComponent<Collider> ();
			var actions = Add<ActionButtons> ("ActionButtons");
			// Movement and look scripts live on the player object; weapon() prints their enabled
			// flags.
			actions.turn4Direction = player.gameObject.AddComponent<PlayerMovement> ();
			actions.turnAnywhere = player.gameObject.AddComponent<PlayerLook> ();
			actions.sword = Weapon ("Sword", true);
			actions.shield = Weapon ("Shield");
			actions.shield.AddComponent<Shield> ().toughness = 3;
			actions.bow = Weapon ("Bow");
			actions.dodge = Weapon ("Dodge");
			actions.skill = Weapon ("Skill");
			actions.skillButton = Add<Button> ("SkillButton");
			actions.levelUpSkillButton = Add<Button> ("LevelUpButton");
			actions.skillButtonText = Add ("LevelText", null, actions.levelUpSkillButton.gameObject).AddComponent<Text> ();
			var enemy = Add<Throw> ("Enemy");
			enemy.gameObject.AddComponent<AudioSource> ().clip = new AudioClip { name = "throw" };
			enemy.spawnPoint = Add ("SpawnPoint", null, enemy.gameObject).transform;
			// An inactive template at the root, so its own scripts never run; Instantiate makes
			// active copies, which hit() finds as Projectile(Clone).
			enemy.projectile = Add ("Projectile", null, null, false);
			enemy.projectile.AddComponent<ProjectileMovement> ();
			enemy.projectile.AddComponent<Rigidbody> ();
			pausePanel = Add ("PausePanel", null, null, false);
		} else {
			// Any other name, such as Store, gets only a Skin object on top of the shared two.
			Add ("Skin");
		}
	}

	/// <summary>
	/// GameObject.Find skips inactive objects, so this throws NullReferenceException when the named
	/// object is hidden or absent.
	/// </summary>
	static T Find<T> (string name) => GameObject.Find (name).GetComponent<T> ();

	/// <summary>
	/// Imitates a button click: plays the click sound, then starts the chosen coroutine, whose
	/// first part runs at once and the rest on later frames.
	/// </summary>
	static Action Press (Func<ButtonSound, IEnumerator> delay) => () => {
		var buttons = Find<ButtonSound> ("Buttons");
		buttons.playSound ();
		buttons.StartCoroutine (delay (buttons));
	};

	// One step of the session: a click or a hit, frames for the given time and one more, then what changed.
	static void Do (string step, Action act, Func<string> state, float seconds = 0.1f) {
		act ();
		Engine.Step (seconds);
		// A coroutine never resumes in the frame that scheduled it, so this extra frame lets work
		// set up in the first one finish before the row is printed.
		Engine.Step (0.1f);
		Console.WriteLine ($"{step,-16}| {scene,-5}| coins {GameObject.FindGameObjectWithTag ("GameCoin").GetComponent<Text> ().text} | {state ()}");
	}

	public static void Main () {
		// Must be set before the first LoadScene, or no scene objects are built.
		SceneManager.sceneLoaded = BuildScene;
		Do ("Start", () => SceneManager.LoadScene ("Main"), () => $"equipped skin {PurchaseSkin.equippedSkin}, background scale {GameObject.Find ("Background").transform.localScale}");
		Do ("Play", Press (b => b.DelayForPlay ()), () => $"health {Find<PlayerHealth> ("Player").health}", 0.2f);
		var actions = Find<ActionButtons> ("ActionButtons");
		var player = Find<PlayerHealth> ("Player");
		var shield = actions.shield.GetComponent<Shield> ();
		string weapon () => $"weapon {string.Join (",", GameObject.FindGameObjectsWithTag ("Weapon").Select (o => o.name))}, movement {actions.turn4Direction.enabled}, look {actions.turnAnywhere.enabled}, skill button open {actions.skillButton.interactable}";
		Do ("Attack mode", actions.AttackMode, weapon);
		Do ("Defend mode", actions.DefendMode, weapon);
		Do ("Accuracy mode", actions.AccuracyMode, weapon);
		Do ("Dodge mode", actions.DodgeMode, weapon);
		Do ("Skill", actions.ActivateSkill, weapon);
		Do ("Level up skill", actions.LevelUpSkill, () => $"{actions.skillButtonText.text}, cooldown {actions.skillCooldownTime} s, active {actions.skillActiveTime} s");
		// Empty actions only let time pass: 1 s, then a 20 s frame.
		Do ("Skill ends", () => { }, weapon, 1);
		Do ("Cooldown over", () => { }, weapon, 20);

		GameObject projectile = null;
		// GameObject.Find misses the clone once it is hidden or destroyed, so ?? keeps the last
		// one found; == null then uses the engine's overload and shows destruction.
		string hit () => $"{(projectile = GameObject.Find ("Projectile(Clone)") ?? projectile).name} velocity {projectile.GetComponent<Rigidbody> ().velocity}, shown {projectile.activeSelf}, destroyed {projectile == null}, in list {Score.projectileList.Count}, health {player.health}, toughness {shield.toughness}";
		Do ("Throw", () => RevolveAroundPlayer.isThrowing = true, hit);
		// SendMessage stands in for the physics trigger, calling OnTriggerEnter on each script of
		// the projectile with the player's collider.
		Do ("Hit player", () => projectile.SendMessage ("OnTriggerEnter", player.GetComponent<Collider> ()), hit);
		// The shield is shown and the static Throw.thrown cleared before the next throw.
		Do ("Throw again", () => { actions.DefendMode (); Throw.thrown = false; }, hit);
		Do ("Shield block", () => projectile.SendMessage ("OnTriggerEnter", actions.shield.GetComponent<Collider> ()), hit);
		Do ("Stop throwing", () => RevolveAroundPlayer.isThrowing = false, hit, 3);

		Do ("Coins earned", () => { Currency.currency.coin += 10; Currency.currency.Save (); }, () => "saved");
		Do ("Pause", () => pausePanel.SetActive (true), () => $"pause panel shown {pausePanel.activeSelf}");
		Do ("Resume", Press (b => b.DelayForResume ()), () => $"pause panel shown {pausePanel.activeSelf}", 0.2f);
		Do ("Store", Press (b => b.DelayForStore ()), () => $"skin panel shown {GameObject.Find ("Skin") != null}", 0.2f);
		Do ("Close skin", Press (b => b.DelayForBackToStore ()), () => $"skin panel shown {GameObject.Find ("Skin") != null}", 0.2f);
		Do ("Main menu", Press (b => b.DelayForBackToMainMenu ()), () => $"equipped skin {PurchaseSkin.equippedSkin}", 0.2f);

		var chapters = Find<ChapterSelection> ("Chapters");
		string arrows () => $"chapters shown {string.Join (",", ChapterSelection.chapterList.Where (c => c.activeSelf).Select (c => c.name))}, left arrow {chapters.leftArrow.activeSelf}, right arrow {chapters.rightArrow.activeSelf}";
		Do ("Chapters", () => { }, arrows);
		Do ("Swipe right", () => chapters.SwipeRight (null), arrows);
		Do ("Swipe right", () => chapters.SwipeRight (null), arrows);
		Do ("Swipe left", () => chapters.SwipeLeft (null), arrows);

		var modes = Find<Mode> ("Modes");
		string open () => $"open {string.Join (",", modes.modeButtons.Where (b => b.interactable).Select (b => b.name))}, unlock button on {modes.unlockButton.transform.parent.name}";
		Do ("Modes", () => { }, open);
		Do ("Unlock mode", modes.UnlockMode, open);
	}
}
