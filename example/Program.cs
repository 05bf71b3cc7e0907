// The start: plays the engine's part for one level of the game and prints what the player would see.
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Engine.echo = Array.IndexOf(args, "--log") >= 0;
        Level.Start("example/playerdata");
        for (int second = 0; second < 10 && !Engine.quit; second++)
        {
            Engine.Run(1f);
            Report();
        }
    }

    static string Text(string tag) { GameObject go = GameObject.FindGameObjectWithTag(tag); return go ? go.GetComponent<UILabel>().text : "-"; }

    static void Report()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        Console.WriteLine("t=" + Time.time.ToString("F0") + " lives " + Text("LivesValue") + " score " + Text("ScoreValue") + " time " + Text("TimeValue")
            + (player ? " player at " + player.transform.position + " health " + ((healthManager)player.GetComponent(typeof(healthManager))).GetHealth() : ""));
    }
}
