/*
 * Spawns one projectile with a sound when RevolveAroundPlayer.isThrowing is set. The static thrown
 * flag is shared by every instance and reset only in Start here, so it blocks further spawns.
 */
using UnityEngine;

public class Throw : MonoBehaviour {
	public static bool thrown;
	public GameObject projectile;
	public Transform spawnPoint;
	AudioSource sfx;

	void Start(){
		thrown = false;
		sfx = gameObject.GetComponentInChildren<AudioSource>();
	}

	void Update () {
		if (RevolveAroundPlayer.isThrowing) {
			if (!thrown) {
				Spawn ();
			}
		}
	}

	void Spawn(){
		Instantiate (projectile, spawnPoint.position, spawnPoint.rotation);
		sfx.Play();
		thrown = true;
	}
}
