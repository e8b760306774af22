/*
 * Holds one static flag, isThrowing, which Program and the tests set directly.
 */
using UnityEngine;

public class RevolveAroundPlayer : MonoBehaviour {
	public static bool isThrowing;
}
