/*
 * The engine's part of loading the level scene: creates the objects the scene holds, adds the
 * game's components and sets their fields as the Inspector would, then activates the scene so
 * Unity's Awake/OnEnable run. Prefabs live under an inactive root, as assets outside the scene.
 */
using System.Collections.Generic;
using System.Linq;
using HeroController;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Its public fields keep the components Create makes, so Program can drive and read them once
/// Build has activated the scene.
/// </summary>
public class Level
{
    /// <summary>
    /// root holds every scene object and stays inactive through Create; prefabs is a second
    /// top-level object that is never activated, so the tiles and the effect under it only serve as
    /// templates.
    /// </summary>
    public GameObject root, prefabs;
    public AppManager app;
    public GameObject hero;
    public Camera cam;
    public GroundFactory ground, midground;
    public GroundReseter reseter;
    public Parallaxing parallax;
    public WeaponGroup weapons;
    public AnimSpine_Interface spine;
    public Platformer2DUserControlSwipe userControl;
    public LongTapMe touchPad;
    public SwipePad swipePad;
    public BlackFader fader;
    public ZoomFactorManager zoom;
    public DisableAtDistance marker;
    public GroundSwapZone swapZone;
    public ZoneMusic bossZone;
    public SimplePickup scorePickup, healthPickup, axePickup, firePickup;
    public LeaderboardCom leaderboard;
    public PromoCom promo;
    public ScrollPromoController promoList;
    public ScrollBadgeController badgeList;
    public GameObject promoBoard, badgeAlt;

    /// <summary>The rows of a scroll list: the components T on its content's children.</summary>
    public static T[] Rows<T>(tk2dUIScrollableArea area) where T : Component
    {
        // Children are taken in sibling order, and Where(r => r) uses Unity's bool test on
        // components, which drops children without a T; for PromoScrollItem rows, the footer that
        // Create puts first in each content has none and is left out.
        Transform content = area.contentContainer.transform;
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<T>()).Where(r => r).ToArray();
    }

    public static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        // Parenting first matters: setting transform.parent keeps the world position, so the local
        // position set next is an offset from the parent; Obj("Camera", hero, 0, 0, -10) stays at
        // z -10 from the hero wherever the hero is.
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// Tiles are made under the inactive prefabs object, each 10 wide; with despawnDistance 5,
    /// Tiling3 despawns a tile at x 0 once the camera passes x 15 (its right edge at 10, plus 5).
    /// </summary>
    GameObject Prefab(string name, float width)
    {
        GameObject tile = Obj(name, prefabs);
        Tiling3 tiling = tile.AddComponent<Tiling3>();
        tiling.width = width;
        tiling.despawnDistance = 5;
        return tile;
    }

    SpawnPool Pool(string name, params GameObject[] poolPrefabs)
    {
        // The transition pool's name is the one pooltransitionName is set to below.
        SpawnPool pool = Obj(name, root).AddComponent<SpawnPool>();
        pool.poolName = name;
        // One PrefabPool per prefab, in the order given.
        foreach (GameObject p in poolPrefabs) pool._perPrefabPoolOptions.Add(new PrefabPool(p.transform));
        return pool;
    }

    /// <summary>Two tiles placed in the scene before play, the right one being the factory's latest.</summary>
    List<PreRuntimePoolItem> PlaceTiles(GroundFactory factory, SpawnPool pool, GameObject prefab, float y)
    {
        List<PreRuntimePoolItem> items = new List<PreRuntimePoolItem>();
        // Pass 0 puts a tile at x -10 and pass 1 one at x 0, whose leftGround is the first;
        // latestTileRight is overwritten on each pass, so it ends on the right tile. With the hero
        // at x 0, the factory, 15 ahead of it, is already past that tile's right edge at 10, so
        // Tiling3 spawns the next tile at x 10 in the first frame.
        for (int i = 0; i < 2; i++)
        {
            // Instantiate gives a top-level copy; putting it under root makes it part of the
            // inactive scene, so its Start and Update wait for Build.
            GameObject tile = Object.Instantiate(prefab);
            tile.transform.parent = root.transform;
            tile.transform.position = new Vector3(-10 + 10 * i, y, 0);
            Tiling3 tiling = tile.GetComponent<Tiling3>();
            tiling.groundFactory = factory;
            if (i > 0) tiling.leftGround = items[0].gameObject;
            factory.latestTileRight = tiling;
            // PreRuntimePoolItem marks a tile placed before play: Tiling3 takes its pool from it
            // in Start and, on RESTART, keeps the tile instead of despawning it.
            PreRuntimePoolItem item = tile.AddComponent<PreRuntimePoolItem>();
            item.pool = pool;
            item.prefabName = prefab.name;
            items.Add(item);
        }
        return items;
    }

    SimplePickup Pickup(string name, float x, GameObject fx)
    {
        // Pickups sit at y 0 along the hero's path at the given x; the Collider2D is what the
        // trigger contact that Program plays when the hero reaches that x goes through.
        GameObject g = Obj(name, root, x, 0);
        g.AddComponent<Collider2D>();
        SimplePickup pickup = g.AddComponent<SimplePickup>();
        pickup.normalState = Obj("normalState", g);
        pickup.fx_prefab = fx.transform;
        return pickup;
    }

    TouchGFX Gfx(string name, GameObject parent)
    {
        // The effect object starts hidden; TouchGFX.Show activates it, and Hide deactivates it
        // again, whether called directly or after showTime when auto-hiding.
        GameObject g = Obj(name, parent);
        g.SetActive(false);
        return g.AddComponent<TouchGFX>();
    }

    tk2dTextMesh Text(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<tk2dTextMesh>();
    }

    public static Level Build()
    {
        // Create runs with root inactive, so no Awake or OnEnable runs until every field is set;
        // only then does SetActive(true) run them. Had AppManager woken at AddComponent, its Awake
        // would have copied a still-null gameCamera into AppManager.gameCam, which Tiling3 reads
        // each frame.
        Level level = new Level();
        level.Create();
        level.root.SetActive(true);
        return level;
    }

    void Create()
    {
        root = new GameObject("Level");
        root.SetActive(false);
        prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        app = Obj("AppManager", root).AddComponent<AppManager>();
        Obj("UI_Manager", root).AddComponent<UI_Manager>();

        hero = Obj("Hero", root);
        hero.tag = "Player";
        hero.AddComponent<Collider2D>();
        // AppManager.Awake publishes this PlayerHealth as AppManager.player, and Start records the
        // hero position that Restart puts the hero back to.
        app.hero = hero.AddComponent<PlayerHealth>();
        // Starts below maxHealth 100: RestoreTarget(20) takes it to 90, and a further 20 stops at
        // 100.
        app.hero.health = 70;
        userControl = hero.AddComponent<Platformer2DUserControlSwipe>();
        hero.AddComponent<MoveX_ground>().speed = 0.25f;
        hero.AddComponent<Animator2>();
        spine = hero.AddComponent<AnimSpine_Interface>();
        // GetAxe, GetSword and GetSwordFire each activate one of these children; GetNoWeapon
        // deactivates all three.
        spine.axe = Obj("axe", hero);
        spine.sword = Obj("sword", hero);
        spine.swordFire = Obj("swordFire", hero);
        weapons = hero.AddComponent<WeaponGroup>();
        // The fire sword's sprite and particles sit on the swordFire object, so they show and hide
        // with it.
        weapons.swordFireSprite = spine.swordFire.AddComponent<tk2dSprite>();
        spine.swordFire.AddComponent<Renderer>();
        weapons.swordFire_particleList = new[] { Obj("fireParticles", spine.swordFire).AddComponent<ParticleSystem>() };
        weapons.resetSwordFireColor = new Color(1, 0.5f, 0, 1);
        weapons.stopSwordFireColor = new Color(0.3f, 0.3f, 0.3f, 0.5f);

        // The camera is the hero's child, so it follows the hero; the two ground factories hang
        // under it and move with it too.
        GameObject camObj = Obj("Camera", hero, 0, 0, -10);
        // Unity's Camera.main looks the camera up by the MainCamera tag.
        camObj.tag = "MainCamera";
        // One camera serves both fields; AppManager.Awake copies app.gameCamera into
        // AppManager.gameCam.
        app.gameCamera = cam = camObj.AddComponent<Camera>();
        zoom = camObj.AddComponent<ZoomFactorManager>();
        zoom.tk2dCam = camObj.AddComponent<tk2dCamera>();
        Obj("screenCornerMarker", root).AddComponent<TestScreenToWORL>();

        // Ground: the master factory (midground with static backgrounds) changes group and makes
        // the sub factory (ground, with transition tiles) follow.
        GameObject m1 = Prefab("m1a", 10), m2 = Prefab("m2a", 10);
        // Three tiles per ground group and two groups, one per pool below.
        GameObject g1a = Prefab("g1a", 10), g1b = Prefab("g1b", 10), g1c = Prefab("g1c", 10);
        GameObject g2a = Prefab("g2a", 10), g2b = Prefab("g2b", 10), g2c = Prefab("g2c", 10);
        // The second prefab of each midground pool is made inline, since only the first is placed
        // before play.
        SpawnPool mid1 = Pool("midground1", m1, Prefab("m1b", 10)), mid2 = Pool("midground2", m2, Prefab("m2b", 10));
        SpawnPool ground1 = Pool("ground1", g1a, g1b, g1c), ground2 = Pool("ground2", g2a, g2b, g2c);
        Pool("groundTransition", Prefab("env1_MidgroundTransition_To2", 10), Prefab("env2_MidgroundTransition_To1", 10));
        // One effect object under prefabs is pooled as fxShuriken and is also handed to every
        // pickup as its fx_prefab.
        GameObject fx = Obj("shurikenFx", prefabs);
        Pool("fxShuriken", fx);

        // Local (15, 0, 10) under the camera puts the factory 15 to the right of the hero, at the
        // hero's own z, since the 10 cancels the camera's -10. Tiling3 spawns the next tile when
        // this x reaches the latest tile's right edge, so the ground reaches at least 15 past the
        // camera.
        ground = Obj("GroundFactory", camObj, 15, 0, 10).AddComponent<GroundFactory>();
        // Group 0 uses ground1, the pool that PlaceTiles gives the start ground tiles.
        ground.prefabGroupList = new[] { new GroundFactory.PrefabGroup { spawnPool = ground1 }, new GroundFactory.PrefabGroup { spawnPool = ground2 } };
        ground.pooltransitionName = "groundTransition";
        ground.isRandom = false;

        midground = Obj("MidgroundFactory", camObj, 15, 0, 10).AddComponent<GroundFactory>();
        midground.prefabGroupList = new[] { new GroundFactory.PrefabGroup { spawnPool = mid1 }, new GroundFactory.PrefabGroup { spawnPool = mid2 } };
        midground.isSubChange = false;
        // The midground factory's sub list holds the ground factory, and both factories are listed
        // for swapping.
        midground.subChangeList = new[] { ground };
        midground.groundToSwap = new[] { ground, midground };
        midground.staticBgSwap = new[] { Obj("staticBg1", root), Obj("staticBg2", root) };

        // Ground start tiles sit at y -2 and midground ones at y 1; the two lists go together to
        // GroundReseter, four tiles in all.
        List<PreRuntimePoolItem> placed = PlaceTiles(ground, ground1, g1a, -2);
        placed.AddRange(PlaceTiles(midground, mid1, m1, 1));
        reseter = Obj("GroundReseter", root).AddComponent<GroundReseter>();
        reseter.groundToReset = placed.ToArray();

        // The zones lie further along the hero's path, at x 60 and 90, with the colliders that
        // their trigger contacts need.
        GameObject zone = Obj("GroundSwapZone", root, 60, 0);
        zone.AddComponent<Collider2D>();
        swapZone = zone.AddComponent<GroundSwapZone>();
        GameObject boss = Obj("BossZone", root, 90, 0);
        boss.AddComponent<Collider2D>();
        bossZone = boss.AddComponent<ZoneMusic>();

        parallax = Obj("Parallax", root).AddComponent<Parallaxing>();
        parallax.backgrounds = new[] { Obj("farHills", root, 0, 3, 0.5f).transform, Obj("nearBushes", root, 0, -1, -0.3f).transform };
        parallax.smoothing = 0.2f;

        // Pickups at x 5, 10, 20 and 30, each set up by one field: points, health, a weapon or a
        // magic.
        scorePickup = Pickup("coin", 5, fx);
        scorePickup.point = 5;
        healthPickup = Pickup("heart", 10, fx);
        healthPickup.addHealth = 20;
        axePickup = Pickup("axePickup", 20, fx);
        axePickup.weaponType = SimplePickup.WeaponType.Axe;
        firePickup = Pickup("fireMagic", 30, fx);
        firePickup.magicType = SimplePickup.MagicType.magicFire;

        marker = Obj("startSign", root, 0, 0).AddComponent<DisableAtDistance>();
        marker.target = hero.transform;
        marker.maxDistance = 25;

        GameObject hud = Obj("HUD", root);
        // One button per magic type, named from the enum value plus "Bt"; MagicBt.Awake runs only
        // when Build activates root, so it reads magicType after it is set here, registers the
        // button and hides it.
        foreach (SimplePickup.MagicType type in new[] { SimplePickup.MagicType.magicFire, SimplePickup.MagicType.magicBlue, SimplePickup.MagicType.magicYellow })
            Obj(type + "Bt", hud).AddComponent<MagicBt>().magicType = type;
        GameObject pad = Obj("TouchPad", hud);
        pad.AddComponent<Renderer>();
        touchPad = pad.AddComponent<LongTapMe>();
        swipePad = pad.AddComponent<SwipePad>();
        // LongTapMe and SwipePad share the pad object, which Program names as the picked object of
        // its gestures.
        touchPad.actionList = swipePad;
        touchPad.tapGfx = Gfx("tapGfx", hud);
        touchPad.pressGfx = Gfx("pressGfx", hud);
        swipePad.trail = Obj("trail", hud);
        Obj("ShareButton", hud).AddComponent<tk2dSpriteToTextureConvertor>();

        GameObject black = Obj("BlackFader", hud);
        // An opaque black material; Program reports the alpha of this renderer's material as the
        // fader's state.
        black.AddComponent<Renderer>().sharedMaterial = new Material { color = new Color(0, 0, 0, 1) };
        fader = black.AddComponent<BlackFader>();
        black.AddComponent<Test>();

        GameObject web = Obj("Web", hud);
        leaderboard = web.AddComponent<LeaderboardCom>();
        leaderboard.errorMSG = Text("errorMSG", web);
        promo = web.AddComponent<PromoCom>();

        promoBoard = Obj("PromoBoard", hud);
        GameObject altBoard = Obj("altLeaderBoard", hud);
        promoList = promoBoard.AddComponent<ScrollPromoController>();
        promoList.altLeaderBoard = altBoard;
        promoList.loadingMsg = Obj("loadingMsg", hud);
        // Each board gets its own scroll area with a content object; the footer and then the
        // template row are added to that content.
        promoList.manualScrollableArea = ScrollArea(promoBoard);
        promoList.lastListItem = Obj("footer", promoList.manualScrollableArea.contentContainer).AddComponent<tk2dUILayout>();
        GameObject promoRow = Obj("promoRow", promoList.manualScrollableArea.contentContainer);
        promoList.prefabItem = promoRow.AddComponent<tk2dUILayout>();
        promoRow.AddComponent<PromoScrollItem>().nameText = Text("name", promoRow);

        GameObject badgeBoard = Obj("BadgeBoard", hud);
        badgeList = badgeBoard.AddComponent<ScrollBadgeController>();
        // badgeAlt and the controller's altContent are the same object.
        badgeList.altContent = badgeAlt = Obj("noBadges", hud);
        badgeList.manualScrollableArea = ScrollArea(badgeBoard);
        badgeList.lastListItem = Obj("footer", badgeList.manualScrollableArea.contentContainer).AddComponent<tk2dUILayout>();
        GameObject badgeRow = Obj("badgeRow", badgeList.manualScrollableArea.contentContainer);
        badgeList.prefabItem = badgeRow.AddComponent<tk2dUILayout>();
        BadgeBoxGroup boxes = badgeRow.AddComponent<BadgeBoxGroup>();
        boxes.icon1 = Obj("icon1", badgeRow).AddComponent<tk2dSprite>();
        boxes.text1 = Text("text1", badgeRow);
        boxes.text1b = Text("text1b", badgeRow);
        // box2 is the parent of the second icon and texts, so BadgeBoxGroup.Hide2 hides all three
        // by deactivating it, and Init2 shows them again.
        boxes.box2 = Obj("box2", badgeRow);
        boxes.icon2 = boxes.box2.AddComponent<tk2dSprite>();
        boxes.text2 = Text("text2", boxes.box2);
        boxes.text2b = Text("text2b", boxes.box2);
    }

    static tk2dUIScrollableArea_Ext ScrollArea(GameObject board)
    {
        // contentContainer is a child of the area object; Rows and Program read its children as
        // the list rows.
        tk2dUIScrollableArea_Ext area = Obj("scrollArea", board).AddComponent<tk2dUIScrollableArea_Ext>();
        area.contentContainer = Obj("content", area.gameObject);
        return area;
    }
}
