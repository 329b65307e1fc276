using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Ball;

/// <summary>
/// Lays out the match scene as its scene file would: the town's floor and pickups, the camera and
/// its pivot, five spawn layouts, the player, four rivals with their arrows, the HUD and screens,
/// the prefabs, the Play Games object and a rotating coin. The art is left out.
/// </summary>
public static class MatchScene
{
    public const string Name = "Match";

    /// <summary>Adds the scenes to the build: the main menu first, then the match.</summary>
    public static void Register()
    {
        // The main menu's scene is not part of this code; an empty one stands in for it.
        Application.RegisterScene("MainMenu", () => { });
        Application.RegisterScene(Name, Layout);
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = new Vector3(x, y, z);
        g.transform.SetParent(parent?.transform);
        return g;
    }

    static GameObject Hidden(string name, GameObject parent)
    {
        GameObject g = Make(name, parent);
        g.SetActive(false);
        return g;
    }

    static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    static void Solid(string name, GameObject parent, float x, float z, string tag, float scale = 1)
    {
        GameObject g = Make(name, parent, x, 0.5f * scale, z, tag);
        g.transform.localScale = Vector3.one * scale;
        g.AddComponent<Collider>();
    }

    static void Layout()
    {
        GameObject floor = Make("Floor", null, 0, -0.5f, 40);
        floor.layer = LayerMask.NameToLayer("Floor");
        floor.AddComponent<Collider>().size = new Vector3(200, 1, 300);

        GameObject pivot = Make("Pivot", null, 0, 25, -20);
        GameObject cameraObject = Make("Main Camera", pivot, 0, 25, -20, "MainCamera");
        cameraObject.transform.rotation = Quaternion.Euler(35, 0, 0);
        Camera camera = cameraObject.AddComponent<Camera>();

        // Five lanes of pickups, each starting ahead of one spawn layout's player spot.
        GameObject small = Make("SmallObjects"), town = Make("Town");
        var positions = new GameObject[5];
        for (int lane = 0; lane < 5; lane++)
        {
            float x = -40 + 20 * lane;
            for (int i = 0; i < 20; i++)
                Solid("Flower", small, x, 4 + 2 * i, "smallobjects");
            for (int i = 0; i < 5; i++)
                Solid("Trash Bin", small, x, 45 + 2 * i, "item2");
            for (int i = 0; i < 3; i++)
                Solid("Car", town, x, 57 + 4 * i, "car");
            Solid("House", town, x, 80, "small_buildings", 3);
            // Rival 1 starts beside the middle of the player's lane, the others at the starts of the next lanes.
            positions[lane] = Make("Position " + lane, null, x, 0.5f, 0);
            Make("Spot 1", positions[lane], x + 3, 0.5f, 20);
            for (int j = 1; j < 4; j++)
                Make("Spot " + (j + 1), positions[lane], -40 + 20 * ((lane + j) % 5), 0.5f, 0);
        }

        GameObject canvas = Make("Canvas");
        Text counter = Label("Countdown", canvas);
        counter.gameObject.SetActive(false);
        GameObject play = Hidden("PlayScreen", canvas), end = Hidden("GameEndScreen", canvas), paused = Hidden("PausedDialogue", canvas);
        GameObject blast = Engine.MakeAsset(Make("Blast"));
        GameObject plus = Engine.MakeAsset(Make("Score Label"));
        plus.AddComponent<Text>();

        var game = Make("GameManager").AddComponent<GamePlayScript>();
        game.Positions = positions;
        game.counterText = counter;
        game.PlayScreen = play;
        game.GameEndScreen = end;
        game.PausedDialouge = paused;
        game.BlastParticles = blast;
        game.PlayerNameText = Label("Player Name", play);
        game.Ai1 = Label("Rival 1 Name", play);
        game.Ai2 = Label("Rival 2 Name", play);
        game.Ai3 = Label("Rival 3 Name", play);
        game.Ai4 = Label("Rival 4 Name", play);
        game.Ai1Screen = Label("Rival 1", end);
        game.Ai2Screen = Label("Rival 2", end);
        game.Ai3Screen = Label("Rival 3", end);
        game.Ai4Screen = Label("Rival 4", end);

        // The first child holds what the player absorbs; the skins follow it.
        GameObject player = game.Player = Make("Player", null, 0, 0.5f, 0, "Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        Make("Absorbed", player);
        var skins = new GameObject[3];
        for (int i = 0; i < skins.Length; i++)
            (skins[i] = Hidden("Skin " + (i + 1), player)).AddComponent<MeshRenderer>();
        Ball ball = player.AddComponent<Ball>();
        ball.enabled = false;
        ball.Balls = skins;
        ball.totalTime = 30;
        ball.pivotTrans = pivot.transform;
        ball.mainCam = camera;
        ball.playerpointsText = Label("Score", play);
        ball.powerText = Label("Power", play);
        ball.timeText = Label("Time", play);
        ball.UpdateText = plus;
        ball.parentOfText = Make("Score Labels", play);
        player.AddComponent<Ball1>();
        player.AddComponent<BallUserControl>();

        Text kill = Label("Kill Message", play);
        var rivals = new[] { game.Ball1 = Make("Rival 1"), game.Ball2 = Make("Rival 2"), game.Ball3 = Make("Rival 3"), game.Ball4 = Make("Rival 4") };
        MonoBehaviour[] ais =
        {
            rivals[0].AddComponent<SimpleAi1>(), rivals[1].AddComponent<SimpleAi2>(),
            rivals[2].AddComponent<SimpleAi3>(), rivals[3].AddComponent<SimpleAi4>(),
        };
        for (int i = 0; i < 4; i++)
        {
            rivals[i].AddComponent<Rigidbody>();
            rivals[i].AddComponent<Collider>();
            rivals[i].AddComponent<MeshRenderer>();
            // The four rival scripts share their field names but no base class.
            dynamic ai = ais[i];
            ai.enabled = false;
            ai.speed = 4f;
            ai.playerpointsText = Label("Rival " + (i + 1) + " Score", play);
            ai.AiballPower = Label("Rival " + (i + 1) + " Power", play);
            ai.parentObj = town;
            ai.SmallObjects = small;
            ai.BlastParticles = blast;
            ai.killText = kill;
            Indicator indicator = rivals[i].AddComponent<Indicator>();
            indicator.enabled = false;
            indicator.player = player;
            indicator.arrow = Hidden("Arrow " + (i + 1), canvas);
        }

        Make("Play Games").AddComponent<GoogleGameCenter>().leaderboadrId = "town_top_scores";
        Rotator coin = Make("Coin", null, 0, 1, 10).AddComponent<Rotator>();
        coin.move = Vector3.up;
        coin.speed = 90;
    }
}
