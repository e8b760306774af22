/*
 * Moves a projectile along its local up axis and registers it in Score.projectileList. If it hits
 * the player it deals damage and is destroyed. If it hits the current weapon it is only
 * deactivated, and a shield also loses toughness.
 */
using UnityEngine;

public class ProjectileMovement : MonoBehaviour {
	public float moveSpeed = 2f;
	public float deathTime = 3f;
	public int damage = 1;
	public static float speedMultiplier = 1;
	public int points = 5;

	private PlayerHealth playerHealth;
	private Rigidbody rigidbody;
	private GameObject player;

	private GameObject weapon;
	private Shield shieldSc;

	private bool isHit;

	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");
		weapon = GameObject.FindGameObjectWithTag ("Weapon");
		rigidbody = GetComponent<Rigidbody> ();
		// speedMultiplier is static, so one change scales every projectile spawned afterwards.
		rigidbody.velocity = transform.up * moveSpeed * speedMultiplier;
		playerHealth = player.GetComponent<PlayerHealth> ();
		Score.projectileList.Add (gameObject);
	}

	void Update () {
		if (weapon == null || weapon.activeSelf == false) {
			// Lookup by tag finds only active objects, so it repeats each frame until a weapon is
			// active.
			weapon = GameObject.FindGameObjectWithTag ("Weapon");
		}

		if (weapon != null && weapon.name == "Shield") {
			shieldSc = weapon.GetComponent<Shield> ();
		}

		Destroy (gameObject, deathTime);
	}

	void OnTriggerEnter(Collider other){
		if (other.gameObject == player) {
			playerHealth.TakeDamage (damage);
			Score.projectileList.Remove (gameObject);
			Destroy (gameObject); //self destruct
		}

		if (other.gameObject == weapon) {
			gameObject.SetActive (false);
			if (other.name == "Shield") {
				shieldSc.ReduceToughness (damage);
			}
		}
	}
}
