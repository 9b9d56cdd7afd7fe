/*
 * Tests the scrolling ground on a built level. This covers tile spawning and despawning through
 * group pools, group changes with transition tiles, and the swap zone. It also covers restart, the
 * per-frame mover, parallax, distance culling and the screen-to-world marker. Most tests step
 * frames through EngineHost and then check tile positions and names. Contiguity is checked by
 * walking from the rightmost tile along leftGround links. At each link the tile's x must equal its
 * left neighbour's Get3D_DistForNextGroundRightSpawn.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void Ground_TilesSpawnContiguouslyInOrderAheadOfCamera_AndDespawnBehind()
    {
        Level level = Level.Build();
        EngineHost.Steps(30);
        // By frame 30 the scene's first resettable tile has already gone inactive.
        Assert.False(level.reseter.groundToReset[0].gameObject.activeSelf);
        EngineHost.Steps(90);
        Tiling3 tile = level.ground.latestTileRight;
        string names = "";
        for (int i = 0; i < 3; i++)
        {
            Tiling3 left = tile.leftGround.GetComponent<Tiling3>();
            Assert.Equal(tile.transform.position.x, left.Get3D_DistForNextGroundRightSpawn());
            // Names are put in front of the string while walking left, so the result reads left to
            // right: g1c, g1a, g1b.
            names = tile.name.Substring(0, 3) + " " + names;
            tile = left;
        }
        Assert.Equal("g1c g1a g1b ", names);
        Assert.Equal(40, level.ground.latestTileRight.transform.position.x);
    }

    [Fact]
    public void GroupChange_SpawnsTransitionNamedByGroups_ThenNewGroup_OldTilesDespawnThroughPreviousPool()
    {
        Level level = Level.Build();
        EngineHost.Step();
        GameObject old = level.ground.Spawn("", 0);
        // Changing group makes the next spawn a transition tile named after both groups; only the
        // spawn after it comes from group 2.
        level.ground.GotoNextGroupIfSub(1);
        Assert.StartsWith("env1_MidgroundTransition_To2", level.ground.Spawn("", 0).name);
        Assert.StartsWith("g2", level.ground.Spawn("", 0).name);
        // old came from group 1's pool and is despawned after the change, yet it is still freed.
        level.ground.Despawn(old.transform);
        Assert.False(old.activeSelf);

        // On the midground factory the same call leaves the group at 0.
        level.midground.GotoNextGroupIfSub(1);
        Assert.Equal(0, level.midground.indexPrefabGroup);
    }

    [Fact]
    public void MasterGroupChange_WithoutTransition_SpawnsFromTheNewGroupsList()
    {
        Level level = Level.Build();
        EngineHost.Step();
        GroundFactory master = level.midground;
        // Group 1 gets a single name, the first two limits never end a group, and the third ends
        // one after a single tile, so the master keeps changing groups. Each of the 40 spawns must
        // still come from whichever group is current.
        master.prefabGroupList[1].prefabNameList = new[] { "m2a" };
        master.numMaxPrefabSameGroupNext1 = master.numMaxPrefabSameGroupNext2 = 9999;
        master.numMaxPrefabSameGroupNext3 = 1;
        for (int i = 0; i < 40; i++)
            Assert.Contains(master.Spawn("", -1).name.Substring(0, 3), master.prefabGroupList[master.indexPrefabGroup].prefabNameList);
    }

    [Fact]
    public void GroupChangedTwiceToSameGroup_TilesOfFirstGroupStillDespawnThroughTheirPool()
    {
        Level level = Level.Build();
        EngineHost.Steps(30);
        Tiling3 tile = level.ground.latestTileRight;
        Assert.StartsWith("g1", tile.name);
        string log = Captured(() =>
        {
            level.ground.GotoNextGroupIfSub(1);
            level.ground.GotoNextGroupIfSub(1);
            // Two changes in a row must still return the first group's tile to its own pool; the
            // check is that the log holds no "is not spawned" message.
            Assert.True(EngineHost.RunUntil(() => !tile.gameObject.activeSelf));
        });
        Assert.DoesNotContain("is not spawned", log);
    }

    [Fact]
    public void MasterGroupChange_MovesSubGround_SwapZoneFastForwardsGroundAndSwapsStaticBackground()
    {
        Level level = Level.Build();
        // Once the master midground reaches group 1, the ground has followed it to 1.
        Assert.True(EngineHost.RunUntil(() => level.midground.indexPrefabGroup == 1));
        Assert.Equal(1, level.ground.indexPrefabGroup);
        Assert.Same(level.midground.groundToSwap, GroundSwapZone.groundToSwap);
        Assert.True(level.midground.staticBgSwap[0].activeSelf);

        // A collider that is not the hero enters the zone first; only the hero's entry starts the
        // swap.
        GameObject other = Obj("enemy");
        other.AddComponent<Collider2D>();
        EngineHost.Trigger2D(other, level.swapZone.gameObject);
        EngineHost.Trigger2D(level.hero, level.swapZone.gameObject);
        EngineHost.Steps(4);
        // Four frames later the ground has been fast-forwarded past x 25, and the static
        // backgrounds have swapped from the first to the second.
        Assert.Equal(3, level.ground.swapIndexDebug);
        Assert.True(level.ground.transform.localPosition.x > 25);
        Assert.False(level.midground.staticBgSwap[0].activeSelf);
        Assert.True(level.midground.staticBgSwap[1].activeSelf);
    }

    [Fact]
    public void Restart_PutsHeroBack_ResetsGroundFactoryReseterParallaxAndWeapon_GroundGoesOnFromStartTiles()
    {
        Level level = Level.Build();
        EngineHost.Steps(100);
        level.weapons.UpdateWeapon(WeaponGroup.AXE);
        Tiling3 old = level.ground.latestTileRight;
        // Restart right away puts the hero at the origin and deactivates the tile that was
        // rightmost.
        level.app.Restart();
        Assert.Equal(Vector3.zero, level.hero.transform.position);
        Assert.False(old.gameObject.activeSelf);
        EngineHost.Steps(2);
        // Two frames after restart the ground sits back at (15, 0, 10).
        Assert.Equal(new Vector3(15, 0, 10), level.ground.transform.localPosition);
        // The reseter moves the scene's tile back, or spawns one from its pool there when it is despawned.
        Transform scene = level.reseter.groundToReset[0].transform.parent;
        Assert.Contains(Enumerable.Range(0, scene.childCount).Select(scene.GetChild),
            t => t.gameObject.activeSelf && t.GetComponent<Tiling3>() && t.localPosition.Equals(new Vector3(-10, -2, 0)));
        // Restart sets the parallax index to 1 and the weapon back from AXE to SWORD.
        Assert.Equal(1, level.parallax.restartIndex);
        Assert.Equal(WeaponGroup.SWORD, level.weapons.currentWeaponName);

        EngineHost.Steps(30);
        Tiling3 tile = level.ground.latestTileRight;
        Assert.True(tile.transform.position.x > level.cam.transform.position.x);
        // Walking left from the rightmost tile must reach x 0 with no gaps, so spawning resumed
        // from the start tiles.
        while (tile.transform.position.x > 0)
        {
            Tiling3 left = tile.leftGround.GetComponent<Tiling3>();
            Assert.True(left.gameObject.activeSelf);
            Assert.Equal(tile.transform.position.x, left.Get3D_DistForNextGroundRightSpawn());
            tile = left;
        }
        Assert.Equal(0, tile.transform.position.x);
    }

    [Fact]
    public void MoveXGround_MovesBySpeedEachFrame()
    {
        MoveX_ground mover = Obj("mover").AddComponent<MoveX_ground>();
        mover.speed = 0.5f;
        // Four frames at speed 0.5 give x = 2. The expected value does not include the 0.1 passed
        // to Steps, so the move is per frame.
        EngineHost.Steps(4, 0.1f);
        Assert.Equal(2f, mover.transform.position.x, 4);
    }

    [Fact]
    public void Parallax_FarLayerFollowsCamera_NearLayerMovesAgainstIt()
    {
        Level level = Level.Build();
        level.hero.GetComponent<MoveX_ground>().speed = 1;
        EngineHost.Step();
        // One frame with the hero at speed 1 moves the far layer +0.1 and the near layer −0.06.
        Assert.Equal(0.1f, level.parallax.backgrounds[0].position.x, 4);
        Assert.Equal(-0.06f, level.parallax.backgrounds[1].position.x, 4);
    }

    [Fact]
    public void DisableAtDistance_HidesWhenTargetBeyondMaxDistance()
    {
        GameObject target = Obj("target");
        GameObject root = Obj("root");
        // The sign is added under an inactive root, so it first runs when the root is switched on.
        root.SetActive(false);
        DisableAtDistance sign = Obj("sign", root, 10).AddComponent<DisableAtDistance>();
        sign.target = target.transform;
        sign.maxDistance = 20;
        root.SetActive(true);
        EngineHost.Steps(30);
        Assert.True(sign.gameObject.activeSelf);
        // Moving the target to x 50 puts it beyond maxDistance 20, and within 70 frames the sign
        // turns itself off.
        target.transform.position = new Vector3(50, 0, 0);
        EngineHost.Steps(70);
        Assert.False(sign.gameObject.activeSelf);
    }

    [Fact]
    public void ScreenToWorldMarker_SitsAtCameraBottomLeft()
    {
        Level level = Level.Build();
        EngineHost.Step();
        Vector3 marker = ((TestScreenToWORL)Object.FindObjectOfType(typeof(TestScreenToWORL))).transform.position;
        Vector3 cam = level.cam.transform.position;
        // Camera.ScreenToWorldPoint with size 5 on 1280 by 720 makes a view 10 high and about
        // 17.78 wide. Screen point (0, 0) therefore lands at cam.x − 8.889 and cam.y − 5.
        Assert.Equal(cam.x - 5f * 1280 / 720, marker.x, 3);
        Assert.Equal(cam.y - 5f, marker.y, 3);
    }
}
