/*
 * Holds the player's health; TakeDamage subtracts the damage with no lower bound.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour {
	public int health;

	public void TakeDamage(int damage){
		health -= damage;
	}
}
