// The host's part: builds the run scene, as the engine would load it from the scene file. Lanes
// are at x = -4, 0, 4; the player starts at z = 0. Art is blank placeholders.
using UnityEngine;
using UnityEngine.UI;

public static class RunScene
{
    /// <summary>
    /// In the shown GameObject, AddComponent wakes a behaviour at once when its object is active,
    /// so each field set after an AddComponent call is set after that wake.
    /// </summary>
    public static void Build()
    {
        // Prefab stand-ins: never shown themselves, only copied.
        var prefabs = Make("Prefabs", null, Vector3.zero).transform;
        // Deactivating the root makes everything later built under it inactive in the hierarchy,
        // so AddComponent wakes none of its behaviours and GetComponentsInChildren skips them.
        prefabs.gameObject.SetActive(false);

        // Centred at z 500 with depth 1020, the ground spans z -10 to 1010; width 14 covers x -7
        // to 7 around the lanes, and its top is at y 0.
        var ground = Box("Ground", null, new Vector3(0, -0.5f, 500), new Vector3(14, 1, 1020), "Untagged", false);
        var road = ground.AddComponent<MaterialOffset>();
        road.renderer = ground.AddComponent<Renderer>();
        road.ySpeed = -1;

        var player = Character("Player", new Vector3(0, 0, 0));
        // Built under the inactive root, the UI model is not a child of the player and is not
        // woken here.
        player.playerUIModel = Make("PlayerUIModel", prefabs, Vector3.zero);
        Make("Model", player.playerUIModel.transform, Vector3.zero).AddComponent<Animator>();
        var audio = player.gameObject.AddComponent<Run_PlayerAudio>();
        audio.jumpAudio = Clip("Jump");
        audio.donwAudio = Clip("Down");
        audio.onGroundAudio = Clip("Ground");
        audio.laneChangeAudio = Clip("LaneChange");
        audio.hitAudio = Clip("Hit");
        var effect = player.gameObject.AddComponent<Run_PlayerEffect>();
        effect.groundEffect = Effect("GroundEffect", prefabs);
        effect.hitEffect = Effect("HitEffect", prefabs);
        effect.hitEffect.gameObject.AddComponent<CFX_AutoRotate>().rotation = new Vector3(0, 0, 180);
        effect.hitEffect.gameObject.AddComponent<CFX_ShurikenThreadFix>();
        effect.hitEffect.gameObject.AddComponent<CFX_AutodestructWhenNoChildren>();
        var help = effect.hitEffect.gameObject.AddComponent<CFX_InspectorHelp>();
        help.Title = "Hit effect";
        help.HelpText = "Sparks where the player hits an obstacle.";
        help.Locked = true;
        Make("Sparks", effect.hitEffect.transform, Vector3.zero).AddComponent<ParticleSystem>();
        // These effects are children of the player, made at its position, so they move with it;
        // the ground and hit effects sit under the inactive root instead.
        effect.getGoldEffect = Effect("GoldEffect", player.transform);
        effect.getMagnetEffect = Effect("MagnetEffect", player.transform);
        effect.jetCansEffect = Effect("JetCansEffect", player.transform);
        effect.superManEffect = Effect("SupermanEffect", player.transform);
        effect.operationReversedEffect = Effect("OperationReversedEffect", player.transform);
        effect.shadow = Make("Shadow", player.transform, Vector3.zero);
        effect.shadow.AddComponent<ObjectFixedAngle>();

        // The chaser is built like the player but starts two units behind it, at z -2 in the
        // middle lane.
        var chaser = Character("Chaser", new Vector3(0, 0, -2));
        chaser.isAI = true;

        var startView = Make("StartView", null, new Vector3(-3, 2, 6)).transform;
        // Yaw 160 turns the view from +z to face mostly along -z, back toward the origin where the
        // player starts, pitched 10 degrees down.
        startView.eulerAngles = new Vector3(10, 160, 0);
        var camera = Make("Camera", null, Vector3.zero);
        camera.AddComponent<Animation>();
        var runCamera = camera.AddComponent<Run_Camera>();
        runCamera.startView = startView;
        runCamera.hight = 3;
        runCamera.distance = -6;

        var track = Make("Track", null, Vector3.zero);
        Prop(Run_PropsType.Magnet, track.transform, Lane(0, 15));
        // Five gold coins lie in the left lane at z 30, 33, 36, 39 and 42, three units apart.
        for (int i = 0; i < 5; i++)
            Prop(Run_PropsType.Gold, track.transform, Lane(-1, 30 + 3 * i));
        // Centred at y 0.5 with height 1, the block fills y 0 to 1, x -1.5 to 1.5 of the middle
        // lane, and z 70 to 71.
        Box("LowBlock", track.transform, new Vector3(0, 0.5f, 70.5f), new Vector3(3, 1, 1), "Obstacle", false);
        // The bar fills y 1 to 3 and z 100 to 101, leaving a one-unit gap above the ground.
        Box("HighBar", track.transform, new Vector3(0, 2, 100.5f), new Vector3(3, 2, 1), "Obstacle", false);
        Prop(Run_PropsType.ScoreX2, track.transform, Lane(0, 130));
        Prop(Run_PropsType.OperationReversed, track.transform, Lane(0, 145));
        Prop(Run_PropsType.Superman, track.transform, Lane(0, 220));
        Prop(Run_PropsType.JetCans, track.transform, Lane(0, 360));
        // The wall fills y 0 to 4 and z 480 to 500 of the middle lane.
        Box("Wall", track.transform, new Vector3(0, 2, 490), new Vector3(3, 4, 20), "Obstacle", false);

        // The game manager comes after the player, the chaser and the track, which its fields
        // point to.
        var gameManger = Make("GameManger", null, Vector3.zero).AddComponent<Run_GameManger>();
        gameManger.player = player;
        gameManger.AIPlayer = chaser.gameObject.AddComponent<Run_AIPlayer>();
        gameManger.gameObjectManger = track.AddComponent<Run_GameObjectManger>();

        var ui = Make("UI", null, Vector3.zero);
        ui.AddComponent<UI_GameUIManger>();
        var gameOver = Make("GameOverUI", ui.transform, Vector3.zero).AddComponent<UI_GameOverUI>();
        gameOver.scoreText = Text("Score", gameOver.transform);
        gameOver.goldText = Text("Gold", gameOver.transform);
        gameOver.playerGoldText = Text("PlayerGold", gameOver.transform);
        gameOver.homeButton = Button("Home", gameOver.transform);
        gameOver.boostsButton = Button("Boosts", gameOver.transform);
        gameOver.playButton = Button("Play", gameOver.transform);
        gameOver.playerRoot = Make("PlayerRoot", gameOver.transform, Vector3.zero).transform;
        // rankingPlayers is filled here, not created, so it must already hold at least three
        // slots; they are named Rank1 to Rank3.
        for (int i = 0; i < 3; i++)
        {
            gameOver.rankingPlayers[i] = Make("Rank" + (i + 1), gameOver.transform, Vector3.zero).AddComponent<UI_RankingPlayerUI>();
            gameOver.rankingPlayers[i].scoreText = gameOver.rankingPlayers[i].gameObject.AddComponent<Text>();
        }

        var boosts = Make("BoostsUI", ui.transform, Vector3.zero).AddComponent<UI_BoostsUI>();
        // Four of the six prop kinds are on sale; gold and reversed controls are not.
        var boostsTypes = new[] { Run_PropsType.Magnet, Run_PropsType.JetCans, Run_PropsType.Superman, Run_PropsType.ScoreX2 };
        // UI_BoostsUI pairs slot i of each array with boostsProps[i] and finds a prop by its
        // button's index, so all five arrays share one length and order.
        boosts.boostsProps = new Run_Props[boostsTypes.Length];
        boosts.nameTexts = new Text[boostsTypes.Length];
        boosts.levelTexts = new Text[boostsTypes.Length];
        boosts.priceTexts = new Text[boostsTypes.Length];
        boosts.levelUpButtons = new GUI_Button[boostsTypes.Length];
        for (int i = 0; i < boostsTypes.Length; i++)
        {
            // Built under the inactive root, these props never reach the track.
            boosts.boostsProps[i] = Prop(boostsTypes[i], prefabs, Vector3.zero);
            boosts.nameTexts[i] = Text(boostsTypes[i] + "Name", boosts.transform);
            boosts.levelTexts[i] = Text(boostsTypes[i] + "Level", boosts.transform);
            boosts.priceTexts[i] = Text(boostsTypes[i] + "Price", boosts.transform);
            boosts.levelUpButtons[i] = Button("Buy" + boostsTypes[i], boosts.transform);
        }
        boosts.playerGoldText = Text("BoostsGold", boosts.transform);
        boosts.closeButton = Button("Close", boosts.transform);
    }

    public static Vector3 Lane(int lane, float z)
    {
        // Lanes -1, 0 and 1 give x -4, 0 and 4, and y 1 lifts a unit pickup box to span y 0.5 to
        // 1.5; Lane(-1, 30) is (-4, 1, 30).
        return new Vector3(lane * 4, 1, z);
    }

    static GameObject Make(string name, Transform parent, Vector3 position)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.position = position;
        return gameObject;
    }

    static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, string tag, bool isTrigger)
    {
        var gameObject = Make(name, parent, position);
        gameObject.tag = tag;
        var box = gameObject.AddComponent<BoxCollider>();
        box.size = size;
        // Only pickups are triggers; the ground and obstacles are solid boxes.
        box.isTrigger = isTrigger;
        return gameObject;
    }

    // A runner of the track: the player, or the chaser.
    static Run_Player Character(string name, Vector3 position)
    {
        var gameObject = Make(name, null, position);
        var controller = gameObject.AddComponent<CharacterController>();
        controller.center = new Vector3(0, 1, 0);
        // The model is given the character's own world position, so it sits at local zero under
        // it, at z -2 for the chaser.
        Make("Model", gameObject.transform, position).AddComponent<Animator>();
        var player = gameObject.AddComponent<Run_Player>();
        gameObject.AddComponent<Run_PlayerAnimator>().animatorController = new RuntimeAnimatorController { name = name };
        return player;
    }

    static Run_Effect Effect(string name, Transform parent)
    {
        // Placed at the parent's world position, the effect has zero local offset.
        var gameObject = Make(name, parent, parent.position);
        gameObject.AddComponent<ParticleSystem>();
        return gameObject.AddComponent<Run_Effect>();
    }

    static Run_Props Prop(Run_PropsType type, Transform parent, Vector3 position)
    {
        // Each pickup is a unit trigger box tagged Props and named after its kind, such as Magnet.
        var gameObject = Box(type.ToString(), parent, position, Vector3.one, "Props", true);
        gameObject.AddComponent<ObjectRotate>();
        var props = gameObject.AddComponent<Run_Props>();
        props.propsType = type;
        props.propsName = type.ToString();
        // Gold gets three pickup sounds, and every other kind gets one.
        props.getAudio = type == Run_PropsType.Gold ? new[] { Clip("Gold1"), Clip("Gold2"), Clip("Gold3") } : new[] { Clip("Props") };
        return props;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    static Text Text(string name, Transform parent)
    {
        return Make(name, parent, Vector3.zero).AddComponent<Text>();
    }

    static GUI_Button Button(string name, Transform parent)
    {
        var gameObject = Make(name, parent, Vector3.zero);
        gameObject.AddComponent<Button>();
        return gameObject.AddComponent<GUI_Button>();
    }
}
