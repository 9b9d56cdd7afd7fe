/*
 * Holds the hero's current weapon as a name string and derives speed and damage multipliers from
 * it, while driving the matching Spine weapon through AnimSpine_Interface. Equipping the fire
 * sword loads fireSwordValMax charges that OnPlayerAttack spends one per attack; at zero the fire
 * particles stop, the sprite fades, and the multipliers drop below the plain sword's. The instance
 * is published in Awake for pickups and other scripts, and a RESTART event puts the hero back on
 * the sword.
 */
using UnityEngine;
using DG.Tweening;

public class WeaponGroup : MonoBehaviour
{
    /// <summary>
    /// These strings are what currentWeaponName holds; SimplePickup produces them from its
    /// lowercased enum names.
    /// </summary>
    public const string SWORD = "sword";
    public const string AXE = "axe";
    public const string SWORDFIRE = "swordfire";
    public static WeaponGroup instance;
    [ReadOnly]
    [SerializeField]
    int _fireSwordVal = 0;
    /// <summary>
    /// Remaining fire-sword attacks; it only affects the multipliers while currentWeaponName is
    /// swordfire.
    /// </summary>
    public int fireSwordVal
    {
        get
        {
            return _fireSwordVal;
        }
        set
        {
            _fireSwordVal = value;
        }
    }
    public int fireSwordValMax = 10;
    public string currentWeaponName;
    float _speedMultiplicator = 0;
    float _damageMultiplicator = 0;
    /// <summary>
    /// Recomputed from currentWeaponName on every read, so a value given to the setter is
    /// overwritten at the next get. Axe gives 0.8, sword 1, fire sword 1.1 while charged and 0.8
    /// once empty, any other name 1.
    /// </summary>
    public float speedMultiplicator
    {
        get
        {
            switch (currentWeaponName)
            {
                case AXE:
                    _speedMultiplicator = 0.8f;
                    break;
                case SWORD:
                    _speedMultiplicator = 1f;
                    break;
                case SWORDFIRE:
                    if (fireSwordVal > 0)
                    {
                        _speedMultiplicator = 1.1f;
                    }
                    else
                    {
                        _speedMultiplicator = 0.8f;
                    }
                    break;
                default:
                    _speedMultiplicator = 1f;
                    break;
            }
            return _speedMultiplicator;
        }
        set
        {
            _speedMultiplicator = value;
        }
    }
    /// <summary>
    /// Same pattern as speedMultiplicator: axe 1.5, sword 1, charged fire sword 2, empty fire sword
    /// 0.8, anything else, including the empty name from HideWeapon, 1.
    /// </summary>
    public float damageMultiplicator
    {
        get
        {
            switch (currentWeaponName)
            {
                case AXE:
                    _damageMultiplicator = 1.5f;
                    break;
                case SWORD:
                    _damageMultiplicator = 1f;
                    break;
                case SWORDFIRE:
                    if (fireSwordVal > 0)
                    {
                        _damageMultiplicator = 2f;
                    }
                    else
                    {
                        _damageMultiplicator = 0.8f;
                    }
                    break;
                default:
                    _damageMultiplicator = 1f;
                    break;
            }
            return _damageMultiplicator;
        }
        set
        {
            _damageMultiplicator = value;
        }
    }

    public ParticleSystem[] swordFire_particleList;
    public tk2dSprite    swordFireSprite;
    public Color         resetSwordFireColor;
    public Color         stopSwordFireColor;
    Renderer _swordFireSpriteRend;
    /// <summary>
    /// Looks up the sprite's Renderer on first read and caches it.
    /// </summary>
    public Renderer swordFireSpriteRend
    {
        get
        {
            if (_swordFireSpriteRend == null)
            {
                _swordFireSpriteRend = swordFireSprite.GetComponent<Renderer>();
            }
            return _swordFireSpriteRend;
        }
        set
        {
            _swordFireSpriteRend = value;
        }
    }
    void Awake()
    {
        // Each Awake overwrites instance, so the last WeaponGroup awoken is the one other scripts
        // see.
        instance = this;
    }
	void Start () {
        currentWeaponName = WeaponGroup.SWORD;
        GlobalEventManager.AddListener("RESTART", HideAll, this);
	}
    public void OnDestroy()
    {
        GlobalEventManager.RemoveListenerOnDestroy("RESTART", HideAll, this);
    }

    /// <summary>
    /// With fireSwordValMax 10, the tenth attack brings the charge to 0 and stops the fire; the
    /// name stays swordfire, so later attacks keep lowering the value and call StopSwordFire again.
    /// </summary>
    public void OnPlayerAttack()
    {
        if (currentWeaponName == SWORDFIRE)
        {
            fireSwordVal--;
            if (fireSwordVal <= 0)
            {
                StopSwordFire();
            }
        }
    }
    void HideAll()
    {
        UpdateWeaponSpine(WeaponGroup.SWORD);
    }
    void HideWeapon()
    {
        UpdateWeaponSpine(string.Empty);
    }
    /// <summary>
    /// GlobalData.weaponVal counts every call; the weapon itself changes only when
    /// HeroController.Animator2.instance.anim2dtk_Interface is null.
    /// </summary>
    public void UpdateWeapon(string weaponName)
    {
        GlobalData.weaponVal++;

        if (HeroController.Animator2.instance.anim2dtk_Interface != null)
        {
        }
        else
        {
            UpdateWeaponSpine(weaponName);
        }
    }
    void UpdateWeaponSpine(string p_weaponName)
    {
        this.currentWeaponName = p_weaponName;
        // Clears any equipped weapon before the switch attaches the new one.
        AnimSpine_Interface.instance.GetNoWeapon();

        switch (currentWeaponName)
        {
            case AXE:
                AnimSpine_Interface.instance.GetAxe();
                fireSwordVal = 0;
                break;
            case SWORD:
                AnimSpine_Interface.instance.GetSword();
                fireSwordVal = 0;
                break;
            case SWORDFIRE:
                AnimSpine_Interface.instance.GetSwordFire();
                // A newly equipped fire sword always starts full, whatever charge was left before.
                fireSwordVal = fireSwordValMax;
                ResetSwordFire();
                break;
            // Unknown names, including string.Empty, show the sword but keep the given name in
            // currentWeaponName, so both multipliers fall back to 1.
            default:
                AnimSpine_Interface.instance.GetSword();
                fireSwordVal = 0;
                break;
        }
    }


    void ResetSwordFire()
    {
        for (int i = 0; i < swordFire_particleList.Length; i++)
        {
            swordFire_particleList[i].enableEmission = true;
        }
        // The lit colour returns in 0.1 seconds, while StopSwordFire fades to its colour over 2
        // seconds.
        swordFireSprite.DOColor(resetSwordFireColor, 0.1f);
    }
    void StopSwordFire()
    {
        for (int i = 0; i < swordFire_particleList.Length; i++)
        {
            swordFire_particleList[i].enableEmission = false;
        }
        swordFireSprite.DOColor(stopSwordFireColor, 2f);
    }
}
