// The start, doing Unity's part: stores what the main menu would have (player name, ball skin
// 1-3, music 0/1), loads the match scene, holds the forward axis as a player would and prints each
// change of what the screen shows until the end screen; then presses the Play Games buttons.
// The forward axis is held from the moment the countdown ends.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Ball;

PlayerPrefs.SetString("PlayerName", args.Length > 0 ? args[0] : "");
PlayerPrefs.SetInt("Ball", args.Length > 1 ? int.Parse(args[1]) : 1);
PlayerPrefs.SetInt("Music", args.Length > 2 ? int.Parse(args[2]) : 1);
MatchScene.Register();
Application.LoadLevel(MatchScene.Name);

GamePlayScript game = GamePlayScript.instance;
var shown = new Dictionary<Object, string>();
void Show(Object thing, string what)
{
    if (!shown.TryGetValue(thing, out string was) || was != what)
        System.Console.WriteLine($"[{Time.time,6:0.00}] " + (shown[thing] = what));
}
for (int frame = 0; frame < 100000 && !game.GameEndScreen.activeSelf; frame++)
{
    Input.SetAxis("Vertical", game.PlayScreen.activeSelf ? 1 : 0);
    Engine.Frame();
    foreach (Text text in Object.FindObjectsOfType<Text>())
        Show(text, text.gameObject.name + ": " + text.text);
    foreach (GameObject screen in new[] { game.PlayScreen, game.GameEndScreen })
        Show(screen, screen.name + (screen.activeSelf ? " shown" : " hidden"));
}

GoogleGameCenter playGames = Object.FindObjectOfType<GoogleGameCenter>();
playGames.OnGPSSubmitScoreClicked(Ball.totalPlayerPoints);
playGames.OnGPSShowScoreClicked();
