/*
 * Plays the match scene through Match.Load or Match.Started, moves time on with Engine.Run and
 * Engine.Frame, and feeds keys, axes and buttons through Input, then checks the countdown, pause,
 * restart and home flow, the clock and end screen, absorbing by power tier, and movement and
 * jumping. Every test starts over with Match.Load, Match.Started or Engine.Reset, because the
 * engine and the game keep static state. Much of the timing leans on the three-second countdown:
 * Match.Started runs 3.04 seconds so play has begun.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Ball;
using Xunit;

/// <summary>Jobs 1 to 7: the match scene as the example lays it out, driven as a player would.</summary>
public class MatchTests
{
    /// <summary>
    /// The order matches Ai1 to Ai4, SimpleAi1 to SimpleAi4 and the layout's children 0 to 3, which
    /// the loops below index by the same i.
    /// </summary>
    static GameObject[] Rivals(GamePlayScript game) => new[] { game.Ball1, game.Ball2, game.Ball3, game.Ball4 };

    [Fact]
    public void CountdownThenPlayerRivalsAndArrowsStart()
    {
        // Right after loading the counter shows "3", and each second of Engine.Run takes it down
        // by one.
        GamePlayScript game = Match.Load();
        Assert.Equal("3", game.counterText.text);
        Engine.Run(1);
        Assert.Equal("2", game.counterText.text);
        Engine.Run(1);
        Assert.Equal("1", game.counterText.text);
        // With less than three seconds gone, the play screen is hidden, the player's Ball script
        // is off and isGameStart is false.
        Assert.False(game.PlayScreen.activeSelf || game.Ball().enabled || GamePlayScript.isGameStart);
        // The third second ends the countdown: the counter hides and the play screen, player,
        // rival AIs and rival indicators all switch on.
        Engine.Run(1);
        Assert.False(game.counterText.gameObject.activeSelf);
        Assert.True(game.PlayScreen.activeSelf && game.Ball().enabled && GamePlayScript.isGameStart);
        Assert.True(game.Ball1.GetComponent<SimpleAi1>().enabled && game.Ball2.GetComponent<SimpleAi2>().enabled);
        Assert.True(game.Ball3.GetComponent<SimpleAi3>().enabled && game.Ball4.GetComponent<SimpleAi4>().enabled);
        Assert.All(Rivals(game), rival => Assert.True(rival.GetComponent<Indicator>().enabled));
    }

    [Fact]
    public void SetUpTakesNameMusicRivalNamesLayoutAndSkin()
    {
        // An empty name falls back to "Player" and is also written back to PlayerPrefs, music 0
        // sets the volume to 0, and Ball 2 picks skin index 1, so the Ball preference counts from
        // 1.
        GamePlayScript game = Match.Load("", 2, 0);
        Assert.Equal("Player", game.PlayerNameText.text);
        Assert.Equal("Player", PlayerPrefs.GetString("PlayerName"));
        Assert.Equal(0f, AudioListener.volume);
        string[] names = { GamePlayScript.firstname, GamePlayScript.secondname, GamePlayScript.thirdname, GamePlayScript.fourthname };
        Text[] hud = { game.Ai1, game.Ai2, game.Ai3, game.Ai4 }, endScreen = { game.Ai1Screen, game.Ai2Screen, game.Ai3Screen, game.Ai4Screen };
        Transform layout = Match.LayoutOf(game);
        for (int i = 0; i < 4; i++)
        {
            Assert.NotEmpty(names[i]);
            Assert.Equal(names[i], hud[i].text);
            Assert.Equal(names[i], endScreen[i].text);
            // Each rival stands on the child of the player's layout with the same index; LayoutOf
            // finds that layout by exact position equality with the player.
            Assert.Equal(layout.GetChild(i).position, Rivals(game)[i].transform.position);
        }
        GameObject[] skins = game.Ball().Balls;
        Assert.Same(skins[1], Ball.SelectedBall);
        Assert.True(skins[1].activeSelf);
        Assert.False(skins[0].activeSelf || skins[2].activeSelf);

        // Load clears the engine and PlayerPrefs first, so reloading in the same test gives a
        // clean second match.
        game = Match.Load("Zoe", 1, 1);
        Assert.Equal("Zoe", game.PlayerNameText.text);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void ResetPosSendsEachRivalBackToItsSpotOfTheChosenLayout()
    {
        GamePlayScript game;
        int seed = 0;
        // Reseeds Random and reloads until the player lands on a layout other than Positions[0],
        // so a ResetPos that always used the first layout would fail.
        do
        {
            UnityEngine.Random.InitState(seed++);
            game = Match.Load();
        } while (game.Player.transform.position.Equals(game.Positions[0].transform.position));
        Transform layout = Match.LayoutOf(game);
        foreach (GameObject rival in Rivals(game))
            rival.transform.position = new Vector3(99, 0, 99);
        game.ResetPos1();
        game.ResetPos2();
        game.ResetPos3();
        game.ResetPos4();
        for (int i = 0; i < 4; i++)
            Assert.Equal(layout.GetChild(i).position, Rivals(game)[i].transform.position);
    }

    [Fact]
    public void EscapeStopsTimeUntilResume()
    {
        GamePlayScript game = Match.Load();
        Input.PressKey(KeyCode.Escape);
        // Pausing during the countdown freezes it: after two seconds the counter still reads "3"
        // and timeScale is 0.
        Engine.Run(2);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(game.PausedDialouge.activeSelf);
        Assert.Equal("3", game.counterText.text);
        game.ResumeClicked();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(game.PausedDialouge.activeSelf);
        // 3.5 seconds pass the countdown; Escape then needs one frame to pause before totalTime is
        // read, and two paused seconds must leave it unchanged.
        Engine.Run(3.5f);
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        float left = game.Ball().totalTime;
        Engine.Run(2);
        Assert.Equal(left, game.Ball().totalTime);
    }

    [Fact]
    public void RestartLaysOutTheMatchAgainAndHomeLoadsTheMenu()
    {
        GamePlayScript game = Match.Started();
        // A small object dropped on the player gives one point; the same frame that absorbs it
        // also handles Escape.
        Match.Drop("smallobjects", game.Player.transform.position);
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal(1, Ball.totalPlayerPoints);

        // Restart reloads the match scene: the old script compares equal to null, time runs again,
        // the counter is back at "3", rival names are set again, and after the new countdown the
        // points read 0.
        game.RestartClicked();
        GamePlayScript again = GamePlayScript.instance;
        Assert.True(game == null);
        Assert.Equal(MatchScene.Name, Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GamePlayScript.isGameStart);
        Assert.Equal("3", again.counterText.text);
        Assert.Equal(GamePlayScript.firstname, again.Ai1.text);
        Engine.Run(3.04f);
        Assert.Equal(0, Ball.totalPlayerPoints);

        // Home is tried from the paused state, so it has to bring timeScale back to 1 as it loads
        // MainMenu.
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        again.HomeClicked();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Null(UnityEngine.Object.FindObjectOfType<GamePlayScript>());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ClockCountsDownThenGameOverShowsTheEndScreen()
    {
        GamePlayScript game = Match.Load();
        Ball ball = game.Ball();
        // The clock is set during the countdown and holds still until play starts; 1.04 seconds
        // later play has begun, and about 65.46 seconds left shows as "1 : 05", minutes then
        // seconds.
        ball.totalTime = 65.5f;
        Engine.Run(2);
        Assert.Equal(65.5f, ball.totalTime);
        Engine.Run(1.04f);
        Assert.Equal("1 : 05", ball.timeText.text);
        // With half a second left, 0.52 seconds ends the match: isGameComplete is set and the play
        // screen, player and rivals switch off, but the end screen only appears within the next
        // half second.
        ball.totalTime = 0.5f;
        Engine.Run(0.52f);
        Assert.True(GamePlayScript.isGameComplete);
        Assert.False(game.PlayScreen.activeSelf || ball.enabled || game.GameEndScreen.activeSelf);
        Assert.All(Rivals(game), rival => Assert.False(rival.activeSelf));
        Assert.False(game.Ball1.GetComponent<SimpleAi1>().enabled || game.Ball4.GetComponent<SimpleAi4>().enabled);
        Engine.Run(0.5f);
        Assert.True(game.GameEndScreen.activeSelf);
    }

    [Fact]
    public void PlayerAbsorbsByPowerTiers()
    {
        GamePlayScript game = Match.Started();
        Ball ball = game.Ball();
        Vector3 at = game.Player.transform.position, pivot = ball.pivotTrans.position;
        // An item2 needs power 1.3, above the starting power, so the bin stays active and keeps
        // its tag.
        GameObject bin = Match.Drop("item2", at);
        Engine.Frame();
        Assert.True(bin.activeSelf);
        Assert.Equal("item2", bin.tag);

        // A small object is absorbed: it is switched off and untagged, and it adds one point and
        // 0.07 power (1.07). The skin grows to 1.1, the pivot moves up 0.2 and back 0.15, and a "+
        // 1.1" text appears under parentOfText and is gone within a second.
        GameObject flower = Match.Drop("smallobjects", at);
        Engine.Frame();
        Assert.False(flower.activeSelf);
        Assert.Equal("Untagged", flower.tag);
        Assert.Equal("1", ball.playerpointsText.text);
        Assert.Equal("1", ball.powerText.text);
        Assert.Equal(1, Ball.totalPlayerPoints);
        Assert.Equal(1.07f, Ball.ballpower, 4);
        Assert.Equal(1.1f, Ball.SelectedBall.transform.localScale.x, 4);
        Assert.Equal(pivot.y + 0.2f, ball.pivotTrans.position.y, 4);
        Assert.Equal(pivot.z - 0.15f, ball.pivotTrans.position.z, 4);
        Assert.Equal("+ 1.1", ball.parentOfText.transform.GetChild(0).GetComponent<Text>().text);
        Engine.Run(1);
        Assert.Equal(0, ball.parentOfText.transform.childCount);

        // Each tier is tried 0.01 below its threshold, where the object must stay, and then
        // exactly at it, where it must be absorbed: item2 1.3, car 2.3, small_buildings 8,
        // medium_building 15, large_buildings 25.
        foreach ((string tag, float power) in new[] { ("item2", 1.3f), ("car", 2.3f), ("small_buildings", 8f), ("medium_building", 15f), ("large_buildings", 25f) })
        {
            Ball.ballpower = power - 0.01f;
            GameObject below = Match.Drop(tag, at);
            Engine.Frame();
            Assert.True(below.activeSelf, tag);
            Ball.ballpower = power;
            GameObject reached = Match.Drop(tag, at);
            Engine.Frame();
            Assert.False(reached.activeSelf, tag);
        }
        // 1.1, then 1.12 and 1.1, then three buildings of 10 and more.
        Assert.Equal(33, Ball.totalPlayerPoints);
    }

    [Fact]
    public void AxesMoveThePlayerRelativeToTheMainCamera()
    {
        GamePlayScript game = Match.Load();
        // Pitched 35 degrees down and turned 90 about y, the camera's forward is about (0.82,
        // -0.57, 0), which points along +x on the ground, so holding Vertical moves the player
        // along +x with no z.
        Camera.main.transform.rotation = Quaternion.Euler(35, 90, 0);
        Vector3 start = game.Player.transform.position;
        Input.SetAxis("Vertical", 1);
        Engine.Run(1);
        Vector3 moved = game.Player.transform.position - start;
        Assert.True(moved.x > 4);
        Assert.Equal(0, moved.z, 4);
    }

    [Fact]
    public void WithoutACameraAxesAreWorldAxesAndJumpLiftsOnlyFromTheGround()
    {
        // A bare scene with no MainCamera, so input axes are taken as world axes: Vertical moves
        // along +z and leaves x at exactly 0.
        Engine.Reset();
        GameObject grounded = null, airborne = null;
        // Each ball gets a Rigidbody, a unit box collider and the two player scripts.
        GameObject Ball(float x, float y)
        {
            var b = new GameObject("Ball");
            b.transform.position = new Vector3(x, y, 0);
            b.AddComponent<Rigidbody>();
            b.AddComponent<Collider>();
            b.AddComponent<Ball1>();
            b.AddComponent<BallUserControl>();
            return b;
        }
        Engine.Load(() =>
        {
            // The floor box is 1 high and centred on the origin, so its top at y 0.5 meets the
            // bottom of the ball placed at y 1; the ball at y 10 touches nothing.
            new GameObject("Floor").AddComponent<Collider>().size = new Vector3(20, 1, 20);
            grounded = Ball(0, 1);
            airborne = Ball(5, 10);
        });
        Input.SetAxis("Vertical", 1);
        Engine.Run(0.5f);
        Assert.True(grounded.transform.position.z > 2);
        Assert.Equal(0f, grounded.transform.position.x);

        Input.SetAxis("Vertical", 0);
        Input.SetButton("Jump", true);
        Engine.Run(0.1f);
        Assert.True(grounded.transform.position.y > 1);
        Assert.Equal(10f, airborne.transform.position.y);
    }
}
