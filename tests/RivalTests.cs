/*
 * Drives a started match to check the four rivals, a hand-built park rival and the off-screen
 * arrows. Rivals chase pickups, grow and score into static counters; the tests then force
 * collisions by moving balls onto the player and read the kill text, the blast clone and respawn
 * positions. Ball.ballpower is set directly to make the player stronger than a rival.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Ball;
using Xunit;

/// <summary>Jobs 8 to 10: the rivals, the park rival and the off-screen arrows.</summary>
public class RivalTests
{
    /// <summary>
    /// Unity names an instantiated copy of the Blast prefab "Blast(Clone)", so this finds any live
    /// blast effect.
    /// </summary>
    static bool BlastShown() =>
        Array.Exists(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.gameObject.name == "Blast(Clone)");

    [Fact]
    public void RivalsChaseTheNearestPickupAbsorbItThenTurnToCarsAndBuildings()
    {
        GamePlayScript game = Match.Started();
        SimpleAi2 ai = game.Ball2.GetComponent<SimpleAi2>();
        Transform nearest = null;
        // Recomputes the nearest pickup to the rival; the strict less-than keeps the first one
        // found on a tie.
        foreach (Transform pickup in Match.Children(ai.SmallObjects))
            if (nearest == null || Vector3.Distance(pickup.position, ai.transform.position) < Vector3.Distance(nearest.position, ai.transform.position))
                nearest = pickup;
        Assert.Same(nearest, ai.target);

        Engine.Run(2);
        Assert.True(SimpleAi1.AiScore1 > 0 && SimpleAi2.Aiscore2 > 0 && SimpleAi3.AiScore3 > 0 && SimpleAi4.AiScore4 > 0);
        Assert.Equal(SimpleAi2.Aiscore2.ToString(), ai.playerpointsText.text);
        Assert.NotEmpty(ai.AiballPower.text);
        Assert.True(game.Ball2.transform.localScale.x > 1);

        // Cars need power 2.3, which 19 small pickups give.
        GameObject car = Match.Drop("car", game.Ball2.transform.position);
        // At the rival's starting power the car is not absorbed and keeps its tag.
        Engine.Frame();
        Assert.Equal("car", car.tag);
        // Pickups are fed until the score reaches 20; the car then adds one point, giving the text
        // 21.
        while (SimpleAi2.Aiscore2 < 20)
        {
            Match.Drop("smallobjects", game.Ball2.transform.position);
            Engine.Frame();
        }
        car = Match.Drop("car", game.Ball2.transform.position);
        Engine.Frame();
        Assert.Equal("Untagged", car.tag);
        Assert.Equal("21", ai.playerpointsText.text);

        // Once no pickup is left, a rival turns to the cars and buildings, also when it absorbs the last one.
        SimpleAi4 fourth = game.Ball4.GetComponent<SimpleAi4>();
        Assert.Contains(fourth.target.gameObject.tag, new[] { "smallobjects", "item2" });
        // Retagging every pickup leaves none to chase, so the rival must retarget within 0.1 of
        // Engine.Run.
        foreach (Transform pickup in Match.Children(ai.SmallObjects))
            pickup.gameObject.tag = "Untagged";
        Engine.Run(0.1f);
        Assert.Contains(fourth.target.gameObject.tag, new[] { "car", "small_buildings" });
        // The dropped pickup is absorbed, and the rival still picks a car or building rather than
        // the next pickup.
        Match.Drop("smallobjects", game.Ball4.transform.position);
        Engine.Run(0.1f);
        Assert.Contains(fourth.target.gameObject.tag, new[] { "car", "small_buildings" });
    }

    [Fact]
    public void AStrongerPlayerKnocksARivalOutElseTheRivalKillsThePlayer()
    {
        GamePlayScript game = Match.Started();
        Engine.Run(1);
        Text kill = game.Ball1.GetComponent<SimpleAi1>().killText;
        Transform layout = Match.LayoutOf(game);

        // Equal power goes to the rival.
        game.Ball1.transform.position = game.Player.transform.position;
        Engine.Frame();
        Assert.Equal("You are killed by " + GamePlayScript.firstname, kill.text);
        Assert.True(BlastShown());
        // The rival is moved far away so it cannot strike again; after 0.22 the player sits on one
        // of the respawn positions.
        game.Ball1.transform.position = new Vector3(0, 0.5f, -80);
        Engine.Run(0.22f);
        Assert.Contains(game.Positions, p => p.transform.position.Equals(game.Player.transform.position));
        // The kill text is still up 1.32 after the hit and is cleared by 1.52.
        Engine.Run(1.1f);
        Assert.NotEmpty(kill.text);
        Engine.Run(0.2f);
        Assert.Empty(kill.text);

        // With power 5 the player wins: the rival is moved to layout child 1, its renderer is
        // hidden and the text names it.
        Ball.ballpower = 5;
        Vector3 spot = layout.GetChild(1).position;
        game.Ball2.transform.position = game.Player.transform.position;
        Engine.Frame();
        Assert.Equal("You just kill " + GamePlayScript.secondname, kill.text);
        Assert.Equal(spot, game.Ball2.transform.position);
        MeshRenderer look = game.Ball2.GetComponent<MeshRenderer>();
        Assert.False(look.enabled);
        Engine.Run(1.02f);
        Assert.Empty(kill.text);
        Assert.False(BlastShown());
        // Standing on the hidden rival's spot starts no fight and sets no text.
        game.Player.transform.position = spot;
        Engine.Frame();
        Assert.Empty(kill.text);
        game.Player.transform.position = new Vector3(0, 0.5f, -50);
        // Once the player leaves, the rival stays at its spot through 4.8 and has moved 0.2 later.
        Engine.Run(4.8f);
        Assert.Equal(spot, game.Ball2.transform.position);
        Engine.Run(0.2f);
        Assert.NotEqual(spot, game.Ball2.transform.position);
    }

    [Fact]
    public void ParkRivalAbsorbsByItsTiersAndIsKnockedOutByAStrongerPlayer()
    {
        Engine.Reset();
        SimpleAi ai = null;
        GameObject player = null;
        Engine.Load(() =>
        {
            // The park holds one flower 3 units ahead and the town one car 60 units away; the
            // player starts 50 units off so it does not meet the rival early.
            var park = new GameObject("Park");
            Match.Drop("Flower", new Vector3(0, 0, 3)).transform.SetParent(park.transform);
            var rival = new GameObject("Park Rival");
            rival.AddComponent<Rigidbody>();
            rival.AddComponent<Collider>();
            rival.AddComponent<MeshRenderer>();
            ai = rival.AddComponent<SimpleAi>();
            ai.speed = 2;
            ai.playerpointsText = new GameObject("Points").AddComponent<Text>();
            ai.AiballPower = new GameObject("Power").AddComponent<Text>();
            ai.SmallObjects = park;
            ai.parentObj = new GameObject("Town");
            Match.Drop("car", new Vector3(0, 0, 60)).transform.SetParent(ai.parentObj.transform);
            ai.BlastParticles = Engine.MakeAsset(new GameObject("Blast"));
            player = new GameObject("Player") { tag = "Player" };
            player.transform.position = new Vector3(50, 0, 0);
            player.AddComponent<Collider>();
        });
        Engine.Run(1.5f);
        // After 1.5 the flower has become the rival's child, and with the park empty the car is
        // the target.
        Assert.Equal(1, ai.transform.childCount);
        Assert.Equal("+ 1.06", ai.playerpointsText.text);
        Assert.Equal("1", ai.AiballPower.text);
        Assert.Equal("car", ai.target.gameObject.tag);

        // A GiveWay needs power 1.1: one flower gives 1.07, a trash bin then 1.14.
        GameObject sign = Match.Drop("GiveWay", ai.transform.position);
        Engine.Frame();
        Assert.Equal("GiveWay", sign.tag);
        Match.Drop("Trashbin", ai.transform.position);
        Engine.Frame();
        // After the trash bin, this GiveWay is absorbed, leaving three children: flower, trash bin
        // and sign.
        sign = Match.Drop("GiveWay", ai.transform.position);
        Engine.Frame();
        Assert.Same(ai.transform, sign.transform.parent);
        Assert.Equal(3, ai.transform.childCount);

        Ball.ballpower = 5;
        player.transform.position = ai.transform.position;
        Engine.Frame();
        // Losing to the player shows a blast, disables the rival, sets its speed to 0 and drops
        // all its children.
        Assert.True(BlastShown());
        Assert.False(ai.enabled);
        Assert.Equal(0f, ai.speed);
        Assert.Equal(0, ai.transform.childCount);
        MeshRenderer look = ai.GetComponent<MeshRenderer>();
        bool shown = look.enabled;
        Engine.Run(0.26f);
        // Within 0.26 the renderer has toggled, so the knocked-out rival blinks.
        Assert.NotEqual(shown, look.enabled);
        GameObject flower = Match.Drop("Flower", ai.transform.position);
        // While disabled, the rival leaves a flower at its own position untouched for 5.6; 0.2
        // later it is enabled again with its speed of 2 back.
        Engine.Run(5.6f);
        Assert.Equal("Flower", flower.tag);
        Assert.False(ai.enabled);
        Engine.Run(0.2f);
        Assert.True(ai.enabled);
        Assert.Equal(2f, ai.speed);
    }

    [Fact]
    public void ArrowShowsAtTheScreenEdgeTowardARivalOffScreen()
    {
        GamePlayScript game = Match.Started();
        Indicator indicator = game.Ball3.GetComponent<Indicator>();
        Transform arrow = indicator.arrow.transform;
        // Near the camera the rival is on screen, so no arrow is needed.
        game.Ball3.transform.position = new Vector3(5, 0.5f, 15);
        Engine.Frame();
        Assert.False(indicator.arrow.activeSelf);

        game.Ball3.transform.position = new Vector3(200, 0.5f, 15);
        Engine.Frame();
        Assert.True(indicator.arrow.activeSelf);
        // A rival far to the right puts the arrow margin pixels in from the right edge, its up
        // axis pointing right.
        Assert.Equal((float)(Screen.width - indicator.margin), arrow.position.x);
        Assert.True((arrow.rotation * Vector3.up).x > 0.9f);

        // Behind the camera, down below it.
        game.Ball3.transform.position = new Vector3(0, 25, -40);
        Engine.Frame();
        Assert.True(indicator.arrow.activeSelf);
        // The arrow sits margin pixels above the bottom edge, pointing down.
        Assert.Equal((float)indicator.margin, arrow.position.y);
        Assert.True((arrow.rotation * Vector3.up).y < -0.9f);
    }
}
