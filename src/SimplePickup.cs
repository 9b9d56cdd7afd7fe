/*
 * Turns a trigger collider into a pickup that, when the Player-tagged object enters it, plays an
 * effect from the fxShuriken pool and hands out score, health, a weapon or a magic button, once
 * per spawn. Weapon pickups also poll WeaponGroup every second and deactivate themselves when the
 * hero already holds an equal or stronger weapon. Awake and the pool's OnSpawned both run the same
 * reset, so a reused pooled pickup is shown again and can be collected again.
 */
using PathologicalGames;
using UnityEngine;
using System.Collections;
using System;
using DarkTonic.MasterAudio;

public class SimplePickup : MonoBehaviour
{

	public bool isPickedUp = false;
    public int point = 1;
    public WeaponType weaponType = WeaponType.NA;
    public MagicType magicType = MagicType.NA;
    public int addHealth = 0;
	public GameObject normalState;
	public Transform fx_prefab;

	SpawnPool pool;
	/// <summary>
	/// The lowercased enum names give "axe", "sword" and "swordfire", which must match the
	/// WeaponGroup constants because both the legitimacy check and UpdateWeapon compare or pass
	/// these strings.
	/// </summary>
	public enum WeaponType
    {
        NA,
        Axe,
        Sword,
        SwordFire
    }
    public enum MagicType
    {
        NA,
        magicFire,
		magicBlue,
		magicYellow
    }
    /// <summary>
    /// Started by name so that StopAllCoroutines in OnDisable ends it; non-weapon pickups never
    /// poll.
    /// </summary>
    public void OnEnable()
    {
        if (weaponType != WeaponType.NA)
        {
            StartCoroutine("CheckIfLegitTimer");
        }
    }
    public void OnDisable()
    {
        StopAllCoroutines();
    }
    IEnumerator CheckIfLegitTimer()
    {
        while (gameObject.activeInHierarchy)
        {
            yield return new WaitForSeconds(1f);
            CheckIfLegitWeapon();
        }
    }
    /// <summary>
    /// Returns false and deactivates the pickup when it would not upgrade the hero; SwordFire and
    /// non-weapon pickups always return true. A Sword pickup goes away if the hero holds an axe, a
    /// sword, or a fire sword with charge left; an Axe pickup goes away if the hero holds an axe or
    /// a charged fire sword.
    /// </summary>
    public bool CheckIfLegitWeapon()
    {
        if (WeaponGroup.instance != null && weaponType == WeaponType.Sword)
        {
            if (WeaponGroup.instance.currentWeaponName.ToLower() == WeaponType.Axe.ToString().ToLower())
            {
                gameObject.SetActive(false);
                return false;
            }
            else if (WeaponGroup.instance.currentWeaponName.ToLower() == WeaponType.SwordFire.ToString().ToLower() && WeaponGroup.instance.fireSwordVal > 0)
            {
                gameObject.SetActive(false);
                return false;
            }
            else if (WeaponGroup.instance.currentWeaponName.ToLower() == WeaponType.Sword.ToString().ToLower())
            {
                gameObject.SetActive(false);
                return false;
            }
        }
        if (WeaponGroup.instance != null && weaponType == WeaponType.Axe)
        {
            // && binds tighter than ||, so this reads "axe, or swordfire with fireSwordVal above
            // 0"; a fire sword with charge 0 lets the axe stay.
            if (WeaponGroup.instance.currentWeaponName.ToLower() == WeaponType.Axe.ToString().ToLower() ||
                WeaponGroup.instance.currentWeaponName.ToLower() == WeaponType.SwordFire.ToString().ToLower() && WeaponGroup.instance.fireSwordVal > 0)
            {
                gameObject.SetActive(false);
                return false;
            }
        }
        return true;
    }
    void Awake()
    {
        // A pickup rejected here is already inactive, so normalState and isPickedUp are left as
        // they were.
        if (!CheckIfLegitWeapon())
        {
            return;
        }
        normalState.SetActive(true);
        isPickedUp = false;
    }

    /// <summary>
    /// Called when the object is spawned from a PoolManager pool, so pooled reuse gets the same
    /// reset as a fresh Awake.
    /// </summary>
    void OnSpawned()
    {
        Awake();
    }
    void Start()
    {
		
    }
    void OnTriggerEnter2D(Collider2D target)
    {
        // Blocks repeat triggers until the next reset, since the pickup stays active after
        // collection.
        if(isPickedUp)
        {
			return;
        }

        if (target.gameObject.tag == "Player")
        {
			pool = PoolManager.Pools["fxShuriken"];

			isPickedUp = true;
			normalState.SetActive (false);
			Transform thisFx_prefab = pool.Spawn(fx_prefab);
			// The effect is parented at the pickup's origin so it follows the pickup.
			thisFx_prefab.parent = transform;
			thisFx_prefab.localPosition = Vector3.zero;

            // Only plain score pickups play this sound; the other kinds play their own below.
            if (addHealth == 0 && weaponType == WeaponType.NA && magicType == MagicType.NA)
            {
                MasterAudio.PlaySound("Souls_sfx_pickup-point-01");
            }
                
            // Score is added for every pickup, including point values of 0.
            ScoreHUD.AddPoint(point, ScoreHUD.Type.pickup);

            if (addHealth != 0)
            {
                if (addHealth > 0)
                {
                    AppManager.player.RestoreTarget(addHealth);
                    MasterAudio.PlaySound("heal");
                }
                else
                {
                    // The negative amount is passed on unchanged.
                    AppManager.player.DamageTarget(addHealth);
                }
            }

            if (weaponType != WeaponType.NA)
            {
                WeaponGroup.instance.UpdateWeapon(weaponType.ToString().ToLower());
                MasterAudio.PlaySound("Souls_sfx_pickup-weapon-01");
            }
            if (magicType != MagicType.NA)
            {
                MasterAudio.PlaySound("Souls_sfx_pickup-magic-01");

                switch (magicType)
                {
                    case MagicType.magicFire:
                        MagicBt.fireBt.gameObject.SetActive(true);
                        break;
                    case MagicType.magicBlue:
                        MagicBt.blueBt.gameObject.SetActive(true);
                        break;
                    case MagicType.magicYellow:
                        MagicBt.yellowBt.gameObject.SetActive(true);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
