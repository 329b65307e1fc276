/*
 * Checks the walker, the camera rig, the GoogleGameCenter wrapper over the Play Games platform and
 * the rotator. Each test builds a scene through Engine.Reset with Engine.Load, or through
 * Match.Load. It advances time with Engine.Frame or Engine.Run, then asserts on transforms, on
 * static sign-in and score state, or on console text captured by the local helper.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityStandardAssets.Cameras;
using Xunit;

/// <summary>Jobs 11 to 14: the walker, the camera rig, Play Games and the rotator.</summary>
public class PartsTests
{
    /// <summary>
    /// Exposes the base rig's protected m_Cam and m_Pivot so the test can read what the rig found.
    /// </summary>
    class Rig : PivotBasedCameraRig
    {
        public Transform Cam => m_Cam;
        public Transform Pivot => m_Pivot;
    }

    /// <summary>
    /// Sends Console.Out to a StringWriter while act runs and returns everything written to it; the
    /// finally restores the old writer even if act throws, so later output is not swallowed.
    /// </summary>
    static string Console(Action act)
    {
        TextWriter before = System.Console.Out;
        var seen = new StringWriter();
        System.Console.SetOut(seen);
        try { act(); }
        finally { System.Console.SetOut(before); }
        return seen.ToString();
    }

    [Fact]
    public void WalkerMovesOnTheGroundAndTurnsTowardTheMouseOnTheFloor()
    {
        Engine.Reset();
        GameObject walker = null;
        Engine.Load(() =>
        {
            // A camera 10 units up, looking straight down over a 12 by 12 floor one unit thick
            // centred at y -0.5, so mouse rays can hit the Floor layer.
            var eye = new GameObject("Camera") { tag = "MainCamera" };
            eye.transform.position = new Vector3(0, 10, 0);
            eye.transform.rotation = Quaternion.Euler(90, 0, 0);
            eye.AddComponent<Camera>();
            var floor = new GameObject("Floor") { layer = LayerMask.NameToLayer("Floor") };
            floor.transform.position = new Vector3(0, -0.5f, 0);
            floor.AddComponent<Collider>().size = new Vector3(12, 1, 12);
            walker = new GameObject("Walker");
            walker.AddComponent<Rigidbody>();
            walker.AddComponent<PlayerMovement>();
        });
        Input.mousePosition = new Vector3(600, 300, 0);
        Engine.Frame();
        Assert.Equal(1f, walker.transform.forward.x, 4);

        // Off the floor the heading stays.
        Input.mousePosition = new Vector3(800, 600, 0);
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", 1);
        // Both axes at 1 make a diagonal of length 6, so x and z each come to about 4.243, which
        // is 6 over the square root of 2, while y stays 0.
        Engine.Run(1);
        Vector3 at = walker.transform.position;
        Assert.Equal(6f, at.magnitude, 3);
        Assert.Equal(at.x, at.z, 4);
        Assert.Equal(0f, at.y);
        Assert.Equal(1f, walker.transform.forward.x, 4);
    }

    [Fact]
    public void RigFindsItsCameraAndThePivotAboveIt()
    {
        Engine.Reset();
        Rig rig = null;
        GameObject pivot = null, eye = null;
        Engine.Load(() =>
        {
            var root = new GameObject("Rig");
            pivot = new GameObject("Pivot");
            pivot.transform.SetParent(root.transform);
            eye = new GameObject("Camera");
            eye.transform.SetParent(pivot.transform);
            eye.AddComponent<Camera>();
            // The rig is added after the camera is parented under the pivot and the pivot under
            // the root.
            rig = root.AddComponent<Rig>();
        });
        Assert.Same(eye.transform, rig.Cam);
        Assert.Same(pivot.transform, rig.Pivot);
    }

    [Fact]
    public void PlayGamesSignsInOnceAndServesScoresAndAchievements()
    {
        GamePlayScript game = Match.Load();
        Engine.Frame();
        GoogleGameCenter center = UnityEngine.Object.FindObjectOfType<GoogleGameCenter>();
        Assert.True(GoogleGameCenter.isSignedIn());
        game.RestartClicked();
        Engine.Frame();
        // A restart plus a frame must leave exactly one GoogleGameCenter, the same instance as
        // before.
        Assert.Same(center, Assert.Single(UnityEngine.Object.FindObjectsOfType<GoogleGameCenter>()));

        string board = center.leaderboadrId;
        string shown = Console(() =>
        {
            center.OnGPSSubmitScoreClicked(42);
            center.OnGPSShowScoreClicked();
        });
        Assert.Contains("1. " + Social.localUser.userName + "  42", shown);

        GoogleGameCenter.signOut();
        Assert.False(GoogleGameCenter.isSignedIn());
        // SubmitScore after signOut signs back in, so isSignedIn holds afterwards and 1057 becomes
        // the top score read by getTopScore.
        GoogleGameCenter.SubmitScore(board, 1057);
        Assert.True(GoogleGameCenter.isSignedIn());
        GoogleGameCenter.getTopScore(board);
        Assert.Equal(1057, GoogleGameCenter.topScoreInfo.score);
        Assert.Equal(Social.localUser.userName, GoogleGameCenter.topScoreInfo.name);

        GoogleGameCenter.signOut();
        GoogleGameCenter.unlockAchievement("first_house");
        Assert.Equal(100, PlayGamesPlatform.Instance.achievements["first_house"]);
        // Each show call follows a signOut; the check for 57 is met by the 1057 submitted above.
        shown = Console(() =>
        {
            GoogleGameCenter.signOut();
            GoogleGameCenter.showAcievements();
            GoogleGameCenter.signOut();
            GoogleGameCenter.showLeaderboard(board);
        });
        Assert.Contains("first_house unlocked", shown);
        Assert.Contains("57", shown);
    }

    [Fact]
    public void WhenSignInFailsTheActionIsDroppedAndLogged()
    {
        Match.Load();
        Engine.Frame();
        GoogleGameCenter.signOut();
        PlayGamesPlatform.Instance.SignInFails = true;
        string shown;
        // SignInFails is shared platform state, so the finally clears it even if the capture
        // throws.
        try { shown = Console(() => GoogleGameCenter.SubmitScore("failed_board", 7)); }
        finally { PlayGamesPlatform.Instance.SignInFails = false; }
        Assert.Contains("Failed to In...", shown);
        // After a proper sign-in the board loads with ok true but no scores, so the 7 sent while
        // sign-in failed was dropped.
        GoogleGameCenter.beginSignIn();
        ILeaderboard board = PlayGamesPlatform.Instance.CreateLeaderboard();
        board.id = "failed_board";
        board.LoadScores(ok => Assert.True(ok));
        Assert.Empty(board.scores);
    }

    [Fact]
    public void RotatorTurnsByMoveTimesSpeedDegreesASecond()
    {
        Match.Load();
        Rotator coin = UnityEngine.Object.FindObjectOfType<Rotator>();
        Engine.Run(1);
        Assert.Equal(1f, coin.transform.forward.x, 4);
    }
}
