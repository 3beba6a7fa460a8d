/*
 * Runs the raccoon scene as a text-driven simulation. It loads scene 0, then reads commands one
 * line at a time and turns each into input action values or presses. It advances whole frames
 * through PlayerLoop.Frame and prints only what changed. Report keeps the current scene and the
 * last printed speech and held item in shared locals, so it must run once before any command
 * touches scene.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: builds scene 0 and plays it, a frame at a time, from the commands on standard input.
RaccoonScene scene = null;
string said = null, held = null;
// Register must come before LoadScene, which calls the registered builder that sets
// RaccoonScene.Current.
RaccoonScene.Register();
SceneManager.LoadScene(0);
Report();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        if (words.Length == 4 && words[0] == "move")
        {
            scene.MoveAction.action.SetValue(new Vector2(Number(words[1]), Number(words[2])));
            Play(Number(words[3]));
            // Releases the stick, so a later grab or wait does not keep walking.
            scene.MoveAction.action.SetValue(new Vector2(0f, 0f));
        }
        else if (words.Length == 1 && words[0] == "grab") scene.GrabAction.action.Perform();
        else if (words.Length == 2 && words[0] == "wait") Play(Number(words[1]));
        else throw new FormatException();
    }
    catch (FormatException)
    {
        Console.WriteLine($"cannot read '{line}': use move X Y SECONDS, grab or wait SECONDS");
        continue;
    }
    Report();
    Print($"raccoon at {scene.Raccoon.transform.position}");
}

float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

void Play(float seconds)
{
    // With a 0.02 second frame, wait 1 plays 50 frames. The count is rounded, so wait 0.005 plays
    // none.
    for (int frame = 0; frame < Math.Round(seconds / Time.deltaTime); frame++)
    {
        PlayerLoop.Frame();
        Report();
    }
}

void Report()
{
    if (scene != RaccoonScene.Current)
    {
        scene = RaccoonScene.Current;
        Print("scene 0 loaded");
    }
    string nowSaid = scene.SpeechBubble.activeSelf ? scene.SpeechText.text.Replace('\n', ' ') : null;
    if (nowSaid != said) Print(nowSaid == null ? "bubble hidden" : $"says \"{nowSaid}\"");
    string nowHeld = scene.Grabber.CurrentlyGrabbing ? scene.Grabber.CurrentlyGrabbing.gameObject.name : "nothing";
    if (nowHeld != held) Print($"holds {nowHeld}");
    said = nowSaid;
    held = nowHeld;
}

void Print(string message) => Console.WriteLine($"[{Time.time:0.00}] {message}");
