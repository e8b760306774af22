/*
 * Has no members of its own; Program and the tests read its enabled flag.
 */
using UnityEngine;

public class PlayerLook : MonoBehaviour {
}
