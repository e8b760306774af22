/*
 * Holds the shield's toughness; ReduceToughness subtracts the damage with no lower bound.
 */
using UnityEngine;

public class Shield : MonoBehaviour {
	public int toughness;

	public void ReduceToughness(int damage){
		toughness -= damage;
	}
}
