/*
 * The hero's health: pickups restore it up to maxHealth or take damage from it, never below 0.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour {

	public int maxHealth = 100;
	public int health = 100;

	public void RestoreTarget(int amount) {
		health += amount;
		if (health > maxHealth) health = maxHealth;
	}

	// Damage is given as a negative amount by pickups, so only its size counts.
	public void DamageTarget(int amount) {
		health -= Mathf.Abs(amount);
		if (health < 0) health = 0;
	}
}
