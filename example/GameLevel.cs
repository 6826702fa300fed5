/*
 * Builds the whole level in code. Make creates each object, and Add and Inspector.Set fill each
 * component's fields by name. Build runs in a fixed order: shared data and the always-on UI first,
 * then the soldier and the arena, then the sky-dive opening. Later steps take objects made by
 * earlier ones, such as the inventory asset used for the arena's pickups and the player and arena
 * handed to the diver. The soldier and arena are made inactive, and only the sky-dive objects
 * receive them, as lists of objects to switch and move.
 */
using System.Collections.Generic;
using Belderix.AI;
using BombPlanting;
using Inventoryy;
using ParticleFX01;
using SelnoRel;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Diver = SkyDiver.SkyDiver;

/// <summary>
/// The level "Game", built in code as its scene would be: the scripts' objects wired to each other
/// with the values their fields and comments call for. Sprites and sounds are blank placeholders.
/// </summary>
public static class GameLevel
{
    /// <summary>
    /// Layer numbers shared by the objects built here and by the masks made from them. The bombs'
    /// hit mask is (1 &lt;&lt; 9) | (1 &lt;&lt; 13) = 512 + 8192 = 8704, and the diver's ground
    /// mask is 1 &lt;&lt; 8 = 256.
    /// </summary>
    public const int IgnoreRaycastLayer = 2, GroundLayer = 8, EnemyLayer = 9, PlayerLayer = 13;

    /// <summary>
    /// Entry point registered with the engine for the level. Every other method here is called from
    /// it, directly or through BuildHud, BuildInventoryDetail, BuildPlayer, BuildArena and
    /// BuildSkyDive.
    /// </summary>
    public static void Build()
    {
        // ---- always on: game data, HUD, pop-up, inventory, pool ----
        GameData data = ScriptableObject.CreateInstance<GameData>();
        // Each icon sprite is named after the field it fills, so "_data.bombPlantingIcon" gets a
        // sprite called bombPlantingIcon.
        foreach (string icon in new[] { "bombPlantingIcon", "bombDefusingIcon", "doorOpenIcon", "doorCloseIcon" })
            Inspector.Set(data, "_data." + icon, new Sprite(icon));
        // The round starts with both a bomb and a defuse kit in hand.
        Inspector.Set(data, "_data.hasBomb", true);
        Inspector.Set(data, "_data.hasDefuseKit", true);
        Inspector.Set(data, "_data.defuseTime", 10f);
        // Three mini-map icons, in the order airplane, sky diver, soldier.
        Inspector.Set(data, "minMap.playerIcon", new List<Sprite> { new Sprite("AirPlaneIcon"), new Sprite("SkyDiverIcon"), new Sprite("SoldierIcon") });

        GameObject miniMap = Make("MiniMap");
        // The MiniMap component takes an Image made as its own child.
        Add<MiniMap>(miniMap, "playerIcon", Picture("MiniMapIcon", miniMap));
        // maxEnemies is 2, the same as the number of Enemy calls in BuildArena.
        GameController gameController = Add<GameController>(Make("GameController"), "gameData", data, "miniMap", miniMap.GetComponent<MiniMap>(), "maxEnemies", 2);
        RfpsGameController rfps = Add<RfpsGameController>(Make("RfpsGameController"));
        GameObject sound = Make("RfpsSoundController");
        Add<RfpsSoundController>(sound, "soundSource", Make("SoundSource", sound).AddComponent<AudioSource>(),
            "musicSource", Make("MusicSource", sound).AddComponent<AudioSource>(),
            "clips", new List<AudioClip> { new AudioClip("Click"), new AudioClip("GamePlay") });
        Add<AdsManager>(Make("AdsManager"));

        GameObject popUp = Make("PopUp");
        // The panel starts inactive under the always-active PopUp object.
        GameObject panel = Make("PopUpPanel", popUp, false);
        // positiveButton and negativeButton are made with a null onClick, so they get no listener
        // here.
        Add<PopUpReferences>(panel, "_ref.headingText", Label("PopUpHeading", panel), "_ref.instructionText", Label("PopUpInstruction", panel),
            "_ref.displayImage", Picture("PopUpImage", panel), "_ref.positiveButton", Press("PopUpYes", panel, null),
            "_ref.negativeButton", Press("PopUpNo", panel, null));
        // Looks the buttons up by name, so these lines must come after the Press calls above that
        // create PopUpYes and PopUpNo; each label becomes that button's child.
        Label("PopUpYesLabel", Engine.Find("PopUpYes"));
        Label("PopUpNoLabel", Engine.Find("PopUpNo"));
        // PopUpSystem sits on the active parent and holds the references of its hidden panel.
        Add<PopUpSystem>(popUp, "popUp", panel.GetComponent<PopUpReferences>());

        RFPSUIController hud = BuildHud();
        GameObject healthBar = Make("HealthBar");
        Add<UIElement>(healthBar, "uiText", Label("HealthText", healthBar), "uiImage", Picture("HealthFill", healthBar), "isMaxToMinFiller", true);

        InventoryDetail inventory = BuildInventoryDetail();
        GameObject inventoryObject = Make("Inventory");
        // Slots are given the hidden panel as slotParent, so the panel is both what is shown and
        // where slots are placed.
        GameObject inventoryPanel = Make("InventoryPanel", inventoryObject, false);
        // The slot prefab is an Item built with no parent and no detail; its Button is added after
        // Item returns.
        GameObject slot = Engine.MakePrefab(Item("Slot", null, null));
        slot.AddComponent<Button>();
        Add<InventorySystem>(inventoryObject, "inventoryDetail", inventory, "inventoryPanel", inventoryPanel,
            "slotPrefab", slot, "slotParent", inventoryPanel.transform);

        // The pickup prefab is also built with no detail, and the ragdoll hands it to
        // RagdollSettings.
        GameObject pickup = Engine.MakePrefab(Item("Pickup", null, null));
        // The ragdoll is made inactive and unparented, with drag 2 and a standing-body box. It
        // becomes a prefab only after its body parts and settings are added, so the prefab is made
        // from the finished object.
        GameObject ragdoll = Make("EnemyRagdoll", null, false);
        ragdoll.AddComponent<Rigidbody>().drag = 2;
        Body(ragdoll.AddComponent<BoxCollider>());
        Add<RagdollSettings>(ragdoll, "pickupPrefab", pickup,
            "bodyParts", new List<GameObject> { Make("Head", ragdoll), Make("Helmet", ragdoll), Make("Body", ragdoll) });
        Engine.MakePrefab(ragdoll);
        // One pool entry, at index 0, ties the EnemyRagdoll type to that prefab.
        Add<PoolingManager>(Make("Pool"), "poolItems[0].type", PoolObjectType.EnemyRagdoll, "poolItems[0].prefab", ragdoll);

        // The ground box is 1 high with its centre at y -0.5, so its top face lies at y 0, where
        // Body puts every standing object's feet. It spans 4000 by 4000.
        GameObject ground = Make("Ground", null, true, 0, -0.5f, 0);
        ground.layer = GroundLayer;
        ground.AddComponent<BoxCollider>().size = new Vector3(4000, 1, 4000);

        // ---- turned on at landing: the soldier and the arena around him ----
        GameObject player = BuildPlayer();
        // The player's components are handed to RfpsGameController only after BuildPlayer, since
        // they exist only once the player is built.
        rfps.fpsPlayer = player.GetComponent<FPSPlayer>();
        rfps.inputControl = player.GetComponent<InputControl>();
        // Takes the same inventory asset, so the arena's pickups use the details defined in
        // BuildInventoryDetail.
        GameObject arena = BuildArena(inventory);

        // ---- the sky-dive opening ----
        BuildSkyDive(new List<GameObject> { player, arena });
    }

    /// <summary>
    /// Makes the HUD and wires each button's click to a parameterless method of RFPSUIController or
    /// GameFailed. The pause pop-up, failure screen, defuse button and timer start inactive, and
    /// the controller receives them through named fields.
    /// </summary>
    static RFPSUIController BuildHud()
    {
        GameObject hudObject = Make("HUD");
        // The controller is added before any Press call because its methods are the listeners.
        RFPSUIController hud = hudObject.AddComponent<RFPSUIController>();
        GameObject pause = Make("PausePopup", hudObject, false);
        Press("PauseButton", hudObject, hud.PauseBTN);
        Press("ResumeButton", pause, hud.Resume);
        Press("MenuButton", pause, hud.Menu);
        Press("RestartButton", pause, hud.Restart);
        Press("ReloadButton", hudObject, hud.OnReloadButtonClick);
        Press("ZoomButton", hudObject, hud.OnZoomButtonClick);
        Press("GameTypeButton", hudObject, hud.OnGameTypeButtonClick);
        Press("ViewButton", hudObject, hud.FpsToTps);
        Press("InventoryButton", hudObject, hud.OnInventoryButtonClick);
        Press("NextCoverButton", hudObject, hud.OnNextCoverButtonClick);
        GameObject killPanel = Make("KillPanel", hudObject);
        GameObject failedObject = Make("GameFailed", hudObject, false);
        // The failure screen's own buttons, FailedRestart and FailedMenu, call GameFailed's
        // methods, not the HUD's.
        GameFailed failed = Add<GameFailed>(failedObject, "Textparent", Make("FailedTexts", failedObject));
        Inspector.Set(failed, "rankno", Label("FailedRank", failedObject));
        Inspector.Set(failed, "Killcount", Label("FailedKillCount", failedObject));
        Inspector.Set(failed, "scoreText", Label("FailedScore", failedObject));
        Inspector.Set(failed, "msgText", Label("FailedMessage", failedObject));
        Press("FailedRestart", failedObject, failed.Restart);
        Press("FailedMenu", failedObject, failed.Menu);
        GameObject defuseButton = Make("DefuseButton", hudObject, false);
        // The defuse pop-up is a child of the hidden defuse button, so it is visible only while
        // that button is active.
        GameObject defusePopup = Make("DefusePopup", defuseButton);
        Label("DefuseText", defusePopup);
        GameObject timer = Make("Timer", hudObject, false);
        Inspector.Set(hud, "Pausepopup", pause);
        Inspector.Set(hud, "iconImage", Picture("WeaponIcon", hudObject));
        Inspector.Set(hud, "missionFailed", failed);
        Inspector.Set(hud, "killCountText", Label("KillCount", killPanel));
        Inspector.Set(hud, "killCountTextother", Label("KillCountOther", hudObject));
        // The cover buttons are stored as their GameObjects, but each keeps the click listener
        // added by Press.
        Inspector.Set(hud, "leftCoverButton", Press("LeftCover", hudObject, hud.OnLeftCoverButtonClick).gameObject);
        Inspector.Set(hud, "rightCoverButton", Press("RightCover", hudObject, hud.OnRightCoverButtonClick).gameObject);
        // The sprint button and the plain FireButton object are listed together under
        // hideOnThirstAlert.
        Inspector.Set(hud, "hideOnThirstAlert", new List<GameObject> { Press("SprintButton", hudObject, hud.OnSprintButtonClick).gameObject, Make("FireButton", hudObject) });
        Inspector.Set(hud, "defuseButton", defuseButton);
        Inspector.Set(hud, "defusePopup", defusePopup);
        Inspector.Set(hud, "defuseProgress", Picture("DefuseProgress", defusePopup));
        Inspector.Set(hud, "TimerObject", timer);
        Inspector.Set(hud, "timerText", Label("TimerText", timer));
        // A spare button with an Image and no listener, hidden and kept in genericButton.
        Button generic = Press("GenericButton", hudObject, null);
        generic.gameObject.AddComponent<Image>();
        generic.gameObject.SetActive(false);
        Inspector.Set(hud, "genericButton", generic);
        return hud;
    }

    /// <summary>
    /// One detail per item type, each with its pick amount: for example 25 for Health, 20 for
    /// Drinks and 0 for outfits. Outfits start purchased and reusable, Drinks are marked
    /// isWatchVideo and Health isDirectApply.
    /// </summary>
    static InventoryDetail BuildInventoryDetail()
    {
        InventoryDetail inventory = ScriptableObject.CreateInstance<InventoryDetail>();
        inventory.inventoryDetails = new List<Details>
        {
            Detail(InventoryType.Knife, GroupType.Weapons, 1, "Knife"),
            Detail(InventoryType.Grenade, GroupType.Weapons, 2, "Grenades"),
            Detail(InventoryType.Jeans, GroupType.Outfit, 0, "", purchased: true, reuse: true),
            Detail(InventoryType.BoxerPant, GroupType.Outfit, 0, "", purchased: true, reuse: true),
            Detail(InventoryType.Boots, GroupType.Outfit, 0, "", purchased: true, reuse: true),
            Detail(InventoryType.Sandals, GroupType.Outfit, 0, "", purchased: true, reuse: true),
            Detail(InventoryType.Drinks, GroupType.Consumables, 20, "Thirst", video: true),
            Detail(InventoryType.Health, GroupType.Consumables, 25, "Health", direct: true),
            Detail(InventoryType.LockKey, GroupType.Keys, 1, "Key"),
        };
        return inventory;
    }

    /// <summary>
    /// Sprite names come from the enum's text, so Knife gets KnifeIcon and KnifeAmmountIcon.
    /// </summary>
    static Details Detail(InventoryType type, GroupType group, float pick, string title,
        bool purchased = false, bool reuse = false, bool video = false, bool direct = false)
    {
        Details detail = new Details
        {
            type = type, group = group, pickAmmount = pick, ammountTitle = title, purchased = purchased,
            isReuse = reuse, isWatchVideo = video, isDirectApply = direct,
            ivSprite = new Sprite(type + "Icon"), ammountIconSprite = new Sprite(type + "AmmountIcon"),
        };
        // name is set through Inspector.Set rather than in the initializer, and takes the enum
        // text, such as "Health".
        Inspector.Set(detail, "name", type.ToString());
        return detail;
    }

    /// <summary>An inventory slot or pickup: an InventoryItem with its title, amount and icon.</summary>
    static GameObject Item(string name, GameObject parent, Details detail, float x = 0, float z = 0)
    {
        // Items stand 0.5 above their parent at the given x and z. Their title, amount and icon
        // are children named after the item, such as KeyPickupTitle.
        GameObject go = Make(name, parent, true, x, 0.5f, z);
        go.AddComponent<Image>();
        Add<InventoryItem>(go, "itemDetail.titleText", Label(name + "Title", go), "itemDetail.ammountText", Label(name + "Ammount", go),
            "itemDetail.ammountTitleText", Label(name + "AmmountTitle", go), "itemDetail.iconImage", Picture(name + "Icon", go));
        // With a null detail, as for the slot and pickup prefabs, SetPickDetail is not called.
        if (detail != null) go.GetComponent<InventoryItem>().SetPickDetail(detail);
        return go;
    }

    /// <summary>
    /// The player starts inactive on layer 13 with a standing-body box, and its mouse-look child
    /// sits 1.6 above its feet.
    /// </summary>
    static GameObject BuildPlayer()
    {
        GameObject player = Make("Player", null, false);
        player.layer = PlayerLayer;
        Body(player.AddComponent<BoxCollider>());
        Animator animator = player.AddComponent<Animator>();
        Add<FPSPlayer>(player);
        Add<PlayerWeapons>(player);
        // InputControl gets the same Animator added two lines above.
        Add<InputControl>(player, "playerAnimator", animator);
        Add<SmoothMouseLook>(Make("MouseLook", player, true, 0, 1.6f, 0));
        // Of the three leg and foot objects, only LegsFoot starts active.
        PlayerInventoryAction outfit = Add<PlayerInventoryAction>(player, "onlyLegs", Make("OnlyLegs", player, false),
            "legsFoot", Make("LegsFoot", player), "onlyFoot", Make("OnlyFoot", player, false));
        // Each outfit entry lists the types it stands in for. BoxerPant is the only mesh that
        // starts worn, so the Jeans, Boots and Sandals meshes start hidden.
        outfit.itemsList = new List<PlayerInventoryAction.PlayerItem>
        {
            Outfit(player, InventoryType.Jeans, false, InventoryType.BoxerPant, InventoryType.Trouser),
            Outfit(player, InventoryType.BoxerPant, true, InventoryType.Jeans, InventoryType.Trouser),
            Outfit(player, InventoryType.Boots, false, InventoryType.Sandals, InventoryType.Sneakers),
            Outfit(player, InventoryType.Sandals, false, InventoryType.Boots, InventoryType.Sneakers),
        };
        return player;
    }

    /// <summary>
    /// The mesh object is a child of the player, named after the type, and is active only when worn
    /// is true.
    /// </summary>
    static PlayerInventoryAction.PlayerItem Outfit(GameObject player, InventoryType type, bool worn, params InventoryType[] similar)
    {
        PlayerInventoryAction.PlayerItem item = new PlayerInventoryAction.PlayerItem
        {
            type = type, itemObject = Make(type + "Mesh", player, worn), similarTypes = new List<InventoryType>(similar),
        };
        Inspector.Set(item, "name", type.ToString());
        return item;
    }

    /// <summary>
    /// Everything in the arena is a child of one inactive object, so switching that object on
    /// brings the enemies, cover, pickups, doors, bombs and planting UI in together.
    /// </summary>
    static GameObject BuildArena(InventoryDetail inventory)
    {
        GameObject arena = Make("Arena", null, false);
        // Enemy1 stands still at (4, 0, 14) wearing a helmet; Enemy2 attacks aggressively at (-6,
        // 0, 16) without one.
        Enemy(arena, "Enemy1", AI.Behaviour.StationaryAttack, 4, 14, true);
        Enemy(arena, "Enemy2", AI.Behaviour.AggressiveAttack, -6, 16, false);
        Add<CoverPoint>(Make("Cover1", arena, true, 3, 0, 10));
        Add<CoverPoint>(Make("Cover2", arena, true, -4, 0, 12));

        // Each pickup takes the inventory's detail for its type. Most sit at z 3 around the
        // arena's origin, and the drink sits at z 5.
        Item("KeyPickup", arena, inventory.getCurrentDetail(InventoryType.LockKey), 2, 3);
        Item("KnifePickup", arena, inventory.getCurrentDetail(InventoryType.Knife), -2, 3);
        Item("HealthPickup", arena, inventory.getCurrentDetail(InventoryType.Health), 4, 3);
        GameObject drink = Item("DrinkPickup", arena, inventory.getCurrentDetail(InventoryType.Drinks), 0, 5);
        // Only the drink pickup has a Rotating component, with speed (0, 90, 0), about the
        // vertical axis.
        Add<Rotating>(drink, "rotationSpeed", new Vector3(0, 90, 0));

        // Both doors sit at z -6; only KickDoor is set to open through a kick.
        Door(arena, "Door", 0, false);
        Door(arena, "KickDoor", 6, true);
        Add<BombPlantingPoint>(Make("PlantPoint", arena, true, -6, 0, -2));

        // The blast effect is made unparented and active, given a duration of 1, and made into a
        // prefab that both bombs share.
        GameObject blast = Make("BlastEffect", null, true);
        Add<CFX_AutoDestructShuriken>(blast);
        blast.GetComponent<ParticleSystem>().duration = 1;
        Engine.MakePrefab(blast);
        // Bomb passes enemyBomb as the active flag, so the player's bomb at x 0 starts hidden and
        // the enemy's bomb at x 8 starts shown. Only the player's bomb is given to the planting
        // controller.
        PlantedBombBehaviour playerBomb = Bomb(arena, "PlayerBomb", blast, false, 0);
        Bomb(arena, "EnemyBomb", blast, true, 8);

        GameObject planting = Make("BombPlanting", arena);
        // The progress bar starts hidden with its fill at 0. The fade image starts clear and
        // inactive, and the planting UI gets fadeColor black, fadeDelay 0.5 and fadeSpeed 1.
        GameObject progress = Make("PlantProgress", planting, false);
        progress.AddComponent<Text>();
        Picture("PlantFill", progress).fillAmount = 0;
        Image fade = Picture("PlantFade", planting);
        fade.color = Color.clear;
        fade.gameObject.SetActive(false);
        BombPlantingUI plantingUI = Add<BombPlantingUI>(planting, "plantButton", Make("PlantButton", planting, false), "progressBar", progress,
            "fadeImage", fade, "fadeColor", Color.black, "fadeDelay", 0.5f, "fadeSpeed", 1f);
        // The controller gets the UI above, the player's bomb, plantTime 3 and blastTime 15.
        Add<BombPlantingController>(planting, "plantingUI", plantingUI, "plantedBomb", playerBomb, "plantTime", 3f, "blastTime", 15f);
        return arena;
    }

    /// <summary>
    /// Each enemy is on layer 9 with a standing-body box, an Animator, a NavMeshAgent and an
    /// AudioSource. Its health text sits 2.2 above its feet and starts hidden, its helmet part is
    /// active only when helmet is true, and its onDeathDropList names Drinks, Health and Grenade.
    /// </summary>
    static void Enemy(GameObject arena, string name, AI.Behaviour behaviour, float x, float z, bool helmet)
    {
        GameObject go = Make(name, arena, true, x, 0, z);
        go.layer = EnemyLayer;
        Body(go.AddComponent<BoxCollider>());
        go.AddComponent<Animator>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<AudioSource>();
        TextMesh health = Make(name + "Health", go, false, 0, 2.2f, 0).AddComponent<TextMesh>();
        Add<Enemy>(go, "currentBehavior", behaviour, "damage", 1f, "knifeDamage", 5f, "grenadeDamage", 10f, "healthText", health, "hitSound", new AudioClip("Hit"), "deathSound", new AudioClip("Death"),
            "onDeathDropList", new List<InventoryType> { InventoryType.Drinks, InventoryType.Health, InventoryType.Grenade },
            "bodyParts", new List<GameObject> { Make("Head", go), Make("Helmet", go, helmet), Make("Body", go) });
    }

    /// <summary>
    /// Both doors open through a hinge child, with openAngle 90 degrees about y, animationDelay 0.5
    /// and animationKickDelay 0.3.
    /// </summary>
    static void Door(GameObject arena, string name, float x, bool kick)
    {
        GameObject door = Make(name, arena, true, x, 0, -6);
        Add<KeySystem>(door, "openRotationObj", Make(name + "Hinge", door), "openAngle", new Vector3(0, 90, 0),
            "openThroughKick", kick, "animationDelay", 0.5f, "animationKickDelay", 0.3f);
    }

    /// <summary>
    /// Bombs stand at z 4. hitMask covers the enemy and player layers (8704), with hitRadius 5 and
    /// bombExplosionTime 30. The component is returned so the player's bomb can be given to
    /// BombPlantingController.
    /// </summary>
    static PlantedBombBehaviour Bomb(GameObject arena, string name, GameObject blast, bool enemyBomb, float x)
    {
        GameObject bomb = Make(name, arena, enemyBomb, x, 0, 4);
        return Add<PlantedBombBehaviour>(bomb, "blastEffect", blast, "blastIndicator", Make(name + "Light", bomb, false),
            "showDigit", Label(name + "Digits", bomb), "audioSource", bomb.AddComponent<AudioSource>(),
            "beepSound", new AudioClip("Beep"), "fastBeepSound", new AudioClip("FastBeep"),
            "hitMask", (LayerMask)((1 << EnemyLayer) | (1 << PlayerLayer)), "hitRadius", 5f, "bombExplosionTime", 30f, "IsEnemyBomb", enemyBomb);
    }

    /// <summary>
    /// soldier holds the player and the arena, in that order. The lobby is unparented, so its exit
    /// child at local (0, 0, 12) lies at world (-40, 0, -68).
    /// </summary>
    static void BuildSkyDive(List<GameObject> soldier)
    {
        GameObject lobbyObject = Make("Lobby", null, true, -40, 0, -80);
        GameObject exit = Make("LobbyExit", lobbyObject, true, 0, 0, 12);
        SkyDiver.PlayerLobby lobby = Add<SkyDiver.PlayerLobby>(lobbyObject, "destination", exit.transform);
        // Three lobby players, LobbyPlayer1 to LobbyPlayer3 at x 0, 2 and 4. Each starts inactive,
        // and entry players[i] gets that player and the same exit as its target.
        for (int i = 0; i < 3; i++)
        {
            GameObject one = Make("LobbyPlayer" + (i + 1), lobbyObject, false, i * 2, 0, 0);
            one.AddComponent<Animator>();
            one.AddComponent<NavMeshAgent>();
            Inspector.Set(lobby, "players[" + i + "].player", one);
            Inspector.Set(lobby, "players[" + i + "].agentTarget", exit.transform);
        }

        // The screen fader's image starts inactive.
        GameObject fader = Make("ScreenFader");
        Image faderImage = Picture("FadeImage", fader);
        faderImage.gameObject.SetActive(false);
        Add<ScreenFader>(fader, "fadeImage", faderImage);

        // The results are not kept; both points are found again by name when the airplane is set
        // up, so they must be created first. They lie 60 apart along z at height 30, and the plane
        // starts at PlaneStart's position.
        Make("PlaneStart", null, true, 0, 30, -60);
        Make("PlaneTarget", null, true, 0, 30, 0);
        // The route line starts hidden, and its two end markers sit 0.1 above its origin.
        GameObject route = Make("RouteLine", null, false, 0, 0, 0);
        route.AddComponent<LineRenderer>();
        Make("RouteStart", route, true, 0, 0.1f, 0);
        Make("RouteEnd", route, true, 0, 0.1f, 0);
        GameObject plane = Make("Airplane", null, true, 0, 30, -60);
        Add<SkyDiver.AirplaneController>(plane, "speed", 10f, "cameraPoint", Make("PlaneCamera", plane, true, 0, 4, -12).transform,
            "startPoint", Engine.Find("PlaneStart").transform, "targetPoint", Engine.Find("PlaneTarget").transform,
            "wings[0].wingTransform", Make("Wing", plane).transform, "wings[0].rotation", new Vector3(0, 0, 360),
            "lineRenderer", route.GetComponent<LineRenderer>());

        // The diver is a child of the airplane, so it moves with it, and it is on layer 2 (Ignore
        // Raycast).
        GameObject diverObject = Make("SkyDiver", plane);
        diverObject.layer = IgnoreRaycastLayer;
        Diver diver = diverObject.AddComponent<Diver>();
        // The Rigidbody and BoxCollider are read from the object after the Diver is added. The
        // body is kinematic, so gravity does not move it while it rides in the plane.
        Rigidbody body = diverObject.GetComponent<Rigidbody>();
        body.drag = 1;
        body.isKinematic = true;
        Body(diverObject.GetComponent<BoxCollider>());
        // Six camera offsets behind and above the diver. Each becomes a child named CameraPoint0
        // to CameraPoint5 and is appended to cameraFollowTransform in this order.
        Vector3[] followPoints = { new Vector3(0, 2, -6), new Vector3(0, 3, -8), new Vector3(0, 2, -5), new Vector3(0, 6, -4), new Vector3(0, 4, -8), new Vector3(0, 2, -4) };
        for (int i = 0; i < followPoints.Length; i++)
            diver.cameraFollowTransform.Add(Make("CameraPoint" + i, diverObject, true, followPoints[i].x, followPoints[i].y, followPoints[i].z).transform);
        // The parachute, 2.5 above the diver, and the free-fall effect both start hidden.
        diver.parachuteTransform = Make("Parachute", diverObject, false, 0, 2.5f, 0).transform;
        diver.flayerEffect = Make("FreeFallEffect", diverObject, false);
        // Only layer 8, the ground: 1 << 8 = 256.
        diver.hitLayer = 1 << GroundLayer;
        // Every soldier object's transform goes to PostionObjects, but only the player's goes to
        // RotationObjects.
        Inspector.Set(diver, "ActiveOrDeactiveObjs", soldier);
        Inspector.Set(diver, "PostionObjects", soldier.ConvertAll(go => go.transform));
        Inspector.Set(diver, "RotationObjects", new List<Transform> { soldier[0].transform });

        GameObject rig = Make("CameraRig");
        Make("AutoCam", rig).AddComponent<AutoCam>();

        GameObject canvas = Make("SkyDiverCanvas");
        GameObject uiObject = Make("SkyDiverUI", canvas);
        GameObject timer = Make("LobbyTimer", uiObject);
        // The jump and parachute buttons are wired to the diver and hidden by Hidden, which
        // returns their GameObjects. The joystick also starts hidden.
        Add<SkyDiver.SkyDiverUI>(uiObject, "jumpButton", Hidden(Press("JumpButton", uiObject, diver.JumpButton)),
            "parachuteButton", Hidden(Press("ParachuteButton", uiObject, diver.ParachuteButton)),
            "joystick", Make("Joystick", uiObject, false), "timerObject", timer, "timerText", Label("LobbyTimerText", timer));
    }

    // ---- building blocks ----

    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
    {
        // The parent is set first and then localPosition, so x, y and z are relative to the
        // parent, or world coordinates when there is none. The active state is set last.
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, z);
        go.SetActive(active);
        return go;
    }

    /// <summary>Adds the component and sets its fields as the Inspector would: name, value, name, value…</summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        // fields must hold name, value pairs. Because i steps by 2, an odd count makes fields[i +
        // 1] read past the end and throw. Each name is cast to string.
        for (int i = 0; i < fields.Length; i += 2) Inspector.Set(component, (string)fields[i], fields[i + 1]);
        return component;
    }

    static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    static Image Picture(string name, GameObject parent) => Make(name, parent).AddComponent<Image>();

    static Button Press(string name, GameObject parent, UnityAction onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        // A null onClick, as for the pop-up's buttons, leaves the button with no listener.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static GameObject Hidden(Button button)
    {
        button.gameObject.SetActive(false);
        return button.gameObject;
    }

    /// <summary>A standing body's box, its feet at the object's position.</summary>
    static void Body(BoxCollider box)
    {
        // A centre of 0.9 with a height of 1.8 spans y 0 to 1.8, and the box is 0.6 wide and deep.
        box.center = new Vector3(0, 0.9f, 0);
        box.size = new Vector3(0.6f, 1.8f, 0.6f);
    }
}
