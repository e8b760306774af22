/*
 * Holds one static list of projectile objects that the tests clear and count.
 */
using UnityEngine;
using System.Collections.Generic;

public class Score : MonoBehaviour {
	public static List<GameObject> projectileList = new List<GameObject> ();
}
