/*
 * Switches the player between four weapon modes and a timed skill from UI buttons. Each mode
 * method turns on one of the sword, shield, bow or dodge objects and picks which turning script
 * runs: the bow gets free turning, the other three get four-way turning. ActivateSkill sets a flag
 * that Update answers by locking the skill button and starting the active and cooldown timers. The
 * cooldown coroutine clears the flag, after which Update stops the timers.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ActionButtons : MonoBehaviour {
	public Button skillButton, levelUpSkillButton;
	public Text skillButtonText;
	public PlayerMovement turn4Direction;
	public PlayerLook turnAnywhere;
	public Score score;

	public int skillLevel;

	public GameObject sword, shield, bow, dodge, skill;

	private bool usingSkill;

	private const int maxSkillLevel = 5;
	private const float activeTimeInc = 0.5f;
	private const float cooldownTimeDec = 1f;

	public float skillActiveTime = 0.5f;
	public float skillCooldownTime = 20f;

	void Start () {
		skillLevel = 1;
		skillButtonText.text = "Lvl " + skillLevel;
		usingSkill = false;
	}

	void Update () {
		// This runs every frame while the flag is set, so the button stays locked until
		// skillCooldown unlocks it and clears the flag.
		if (usingSkill) {
			skillButton.interactable = false;
			StartCoroutine(skillTimer ());
			StartCoroutine(skillCooldown ());
		} else {
			StopAllCoroutines ();
		}
	}

	public void AttackMode(){
		sword.SetActive (true);
		shield.SetActive (false);
		bow.SetActive (false);
		dodge.SetActive (false);
		PlayerFourDirection ();
	}

	public void DefendMode(){
		sword.SetActive (false);
		shield.SetActive (true);
		bow.SetActive (false);
		dodge.SetActive (false);
		PlayerFourDirection ();
	}

	public void AccuracyMode(){
		sword.SetActive (false);
		shield.SetActive (false);
		bow.SetActive (true);
		dodge.SetActive (false);
		PlayerAllDirection ();
	}

	public void DodgeMode(){
		sword.SetActive (false);
		shield.SetActive (false);
		bow.SetActive (false);
		dodge.SetActive (true);
		PlayerFourDirection ();
	}

	/// <summary>
	/// Leaves the turning scripts as they were; only the mode methods switch them.
	/// </summary>
	public void ActivateSkill(){
		usingSkill = true;
		skill.SetActive (true);
		sword.SetActive (false);
		shield.SetActive (false);
		bow.SetActive (false);
		dodge.SetActive (false);
	}

	public void LevelUpSkill(){
		// From the starting values, level 1 with 0.5 s active and 20 s cooldown becomes level 2
		// with 1 s active and 19 s cooldown.
		skillLevel += 1;
		skillCooldownTime -= cooldownTimeDec;
		skillActiveTime += activeTimeInc;
		skillButtonText.text = "Lvl " + skillLevel;
	}

	IEnumerator skillCooldown(){
		yield return new WaitForSeconds (skillCooldownTime);
		skillButton.interactable = true;
		usingSkill = false;
	}

	IEnumerator skillTimer(){
		yield return new WaitForSeconds (skillActiveTime);
		skill.SetActive (false);
	}

	void PlayerFourDirection(){
		turn4Direction.enabled = true;
		turnAnywhere.enabled = false;
	}

	void PlayerAllDirection(){
		turn4Direction.enabled = false;
		turnAnywhere.enabled = true;
	}
}
