using UnityEngine;
using UnityStandardAssets.Vehicles.Ball;
using Xunit;

// The engine and the game keep static state, as Unity does, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's match scene the way the main menu would.</summary>
static class Match
{
    public static GamePlayScript Load(string playerName = "Tester", int ball = 1, int music = 1)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("PlayerName", playerName);
        PlayerPrefs.SetInt("Ball", ball);
        PlayerPrefs.SetInt("Music", music);
        MatchScene.Register();
        Application.LoadLevel(MatchScene.Name);
        return GamePlayScript.instance;
    }

    /// <summary>Past the countdown, with every script started.</summary>
    public static GamePlayScript Started()
    {
        GamePlayScript game = Load();
        Engine.Run(3.04f);
        return game;
    }

    public static Ball Ball(this GamePlayScript game) => game.Player.GetComponent<Ball>();

    /// <summary>The spawn layout the player stands on.</summary>
    public static Transform LayoutOf(GamePlayScript game) =>
        System.Array.Find(game.Positions, p => p.transform.position.Equals(game.Player.transform.position)).transform;

    public static Transform[] Children(GameObject parent)
    {
        var children = new Transform[parent.transform.childCount];
        for (int i = 0; i < children.Length; i++)
            children[i] = parent.transform.GetChild(i);
        return children;
    }

    /// <summary>A pickup dropped where something stands, so they touch in the next frame.</summary>
    public static GameObject Drop(string tag, Vector3 at)
    {
        var g = new GameObject(tag) { tag = tag };
        g.transform.position = at;
        g.AddComponent<Collider>();
        return g;
    }
}
