/*
 * Drives pickups, weapons and a boss music zone through a built test level. Each test builds the
 * level, mostly steps the engine once so components start, then fires 2D trigger contacts or calls
 * weapon methods. It then checks the static score, player health, weapon value and the list of
 * played sounds, which the base class clears before each test.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

public class PickupWeaponTests : SceneTest
{
    [Fact]
    public void Pickups_GiveScoreHealthWeaponAndMagic_OncePerSpawn()
    {
        Level level = Level.Build();
        EngineHost.Step();
        // The fire magic button starts hidden, so the later check proves the fire pickup turned it
        // on.
        Assert.False(MagicBt.fireBt.gameObject.activeSelf);
        foreach (SimplePickup p in new[] { level.scorePickup, level.healthPickup, level.axePickup, level.firePickup })
            EngineHost.Trigger2D(level.hero, p.gameObject);
        // A second contact with the already collected score pickup adds nothing: the expected 5 +
        // 1 + 1 + 1 = 8 counts it once.
        EngineHost.Trigger2D(level.hero, level.scorePickup.gameObject);

        Assert.Equal(5 + 1 + 1 + 1, ScoreHUD.score);
        Assert.Equal(90, AppManager.player.health);
        Assert.Equal(WeaponGroup.AXE, level.weapons.currentWeaponName);
        Assert.True(level.spine.axe.activeSelf);
        Assert.False(level.spine.sword.activeSelf);
        Assert.Equal(1, GlobalData.weaponVal);
        Assert.True(MagicBt.fireBt.gameObject.activeSelf);
        Assert.False(level.scorePickup.normalState.activeSelf);
        Assert.Equal(2, level.scorePickup.transform.childCount);
        Assert.Contains("heal", MasterAudio.played);

        // OnSpawned restores the normal state so the pickup can be collected again, and 13 = 8 + 5
        // shows it pays its 5 points once more.
        level.scorePickup.SendMessage("OnSpawned");
        Assert.True(level.scorePickup.normalState.activeSelf);
        EngineHost.Trigger2D(level.hero, level.scorePickup.gameObject);
        Assert.Equal(13, ScoreHUD.score);
    }

    [Fact]
    public void NegativeHealthPickup_Damages()
    {
        Level level = Level.Build();
        level.healthPickup.addHealth = -30;
        EngineHost.Trigger2D(level.hero, level.healthPickup.gameObject);
        Assert.Equal(40, AppManager.player.health);
    }

    [Fact]
    public void WeaponPickups_LeaveWhenTheyWouldNotUpgradeTheHero()
    {
        Level level = Level.Build();
        EngineHost.Step();
        // A sword pickup is not legit while the hero still holds the starting sword, because it
        // would be no upgrade.
        level.axePickup.weaponType = SimplePickup.WeaponType.Sword;
        Assert.False(level.axePickup.CheckIfLegitWeapon());

        // With the fire sword and no charges left, the axe would be an upgrade, so it stays
        // through 70 steps. Once a charge is back, it deactivates within 70 steps.
        level.weapons.UpdateWeapon(WeaponGroup.SWORDFIRE);
        level.weapons.fireSwordVal = 0;
        level.axePickup.gameObject.SetActive(true);
        level.axePickup.weaponType = SimplePickup.WeaponType.Axe;
        EngineHost.Steps(70);
        Assert.True(level.axePickup.gameObject.activeSelf);

        level.weapons.fireSwordVal = 1;
        EngineHost.Steps(70);
        Assert.False(level.axePickup.gameObject.activeSelf);
    }

    [Fact]
    public void WeaponGroup_Multipliers_FireSwordChargesRunOut()
    {
        Level level = Level.Build();
        EngineHost.Step();
        WeaponGroup w = level.weapons;
        Assert.Equal((1f, 1f), (w.speedMultiplicator, w.damageMultiplicator));
        w.UpdateWeapon(WeaponGroup.AXE);
        Assert.Equal((0.8f, 1.5f), (w.speedMultiplicator, w.damageMultiplicator));

        w.UpdateWeapon(WeaponGroup.SWORDFIRE);
        Assert.Equal(10, w.fireSwordVal);
        Assert.Equal((1.1f, 2f), (w.speedMultiplicator, w.damageMultiplicator));
        // Each attack spends one of the 10 charges. After the tenth, the weapon falls to the
        // 0.8/0.8 pair and the fire particles stop emitting.
        for (int i = 0; i < 10; i++) w.OnPlayerAttack();
        Assert.Equal((0.8f, 0.8f), (w.speedMultiplicator, w.damageMultiplicator));
        Assert.False(w.swordFire_particleList[0].enableEmission);
        // The fire sprite then fades until, after 130 steps, its alpha matches stopSwordFireColor
        // to three decimals.
        EngineHost.Steps(130);
        Assert.Equal(w.stopSwordFireColor.a, w.swordFireSprite.color.a, 3);
    }

    [Fact]
    public void WeaponGroup_WithTk2dRig_CountsPickupButLeavesWeapon()
    {
        Level level = Level.Build();
        EngineHost.Step();
        // With the tk2d animator interface set, UpdateWeapon keeps the sword but still counts the
        // pickup in weaponVal.
        HeroController.Animator2.instance.anim2dtk_Interface = level.hero.transform;
        level.weapons.UpdateWeapon(WeaponGroup.AXE);
        Assert.Equal(WeaponGroup.SWORD, level.weapons.currentWeaponName);
        Assert.Equal(1, GlobalData.weaponVal);
    }

    [Fact]
    public void ZoneMusic_PlaysBossMusicForPlayerOnly()
    {
        Level level = Level.Build();
        MasterAudio.played.Clear();
        GameObject enemy = Obj("enemy");
        // The enemy has a collider so its contact reaches the zone, yet no music plays because it
        // is not the player.
        enemy.AddComponent<Collider2D>();
        EngineHost.Trigger2D(enemy, level.bossZone.gameObject);
        Assert.Empty(MasterAudio.played);
        EngineHost.Trigger2D(level.hero, level.bossZone.gameObject);
        Assert.Equal(new[] { "Souls_music_Boss-A" }, MasterAudio.played);
    }
}
