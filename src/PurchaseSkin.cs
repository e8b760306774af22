/*
 * Keeps the equipped skin as one static int, shared across scene loads.
 */
using UnityEngine;

public class PurchaseSkin : MonoBehaviour {
	public static int equippedSkin;
}
