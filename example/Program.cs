// The start: plays the engine's part for a level of the game with scripted input (walk right, jump,
// take the weapon, select and fire it at the enemy, reach the goal) and prints what the player would
// see: each second the HUD and the player, and the events as they happen.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
    const float Step = 0.02f;

    public static void Main(string[] args)
    {
        Engine.echo = Array.IndexOf(args, "--log") >= 0;
        Level.Start("example/playerdata");
        Console.WriteLine("scene MainMenu: New Game");
        Engine.Step(Step);
        Engine.Send(GameObject.Find("StartGameNormalButton"), "OnClick");
        Engine.Step(Step);
        string[] watched = { "ScorePickup", "HealthPickup", "LaserPickup", "Zombie", "Goal" };
        HashSet<string> gone = new HashSet<string>();
        string scene = Application.loadedLevelName;
        bool checkpoint = false, goal = false;
        Console.WriteLine("scene " + scene);
        for (int frame = 1; frame <= 60 * 50 && !Engine.quit; frame++)
        {
            Drive(frame);
            Engine.Step(Step);
            foreach (string name in watched)
                if (Application.loadedLevelName == scene && !GameObject.Find(name) && gone.Add(name))
                    Console.WriteLine("  " + (name == "Zombie" ? "enemy killed" : name == "Goal" ? "goal reached" : "pickup taken: " + name));
            if (!checkpoint && GameObject.Find("TextParticle(Clone)") && Near(14)) { checkpoint = true; Console.WriteLine("  checkpoint"); }
            if (!goal && gameController.Get() && gameController.Get().goalHit) { goal = true; Console.WriteLine("  level clear: goal panel shown"); }
            if (Application.loadedLevelName != scene)
            {
                scene = Application.loadedLevelName;
                Console.WriteLine("scene " + scene);
                gone.Clear();
                checkpoint = goal = false;
                if (scene == "MainMenu") break;
            }
            if (frame % 50 == 0) Report();
        }
    }

    static GameObject Player() { return GameObject.FindGameObjectWithTag("Player"); }
    static bool Near(float x) { GameObject p = Player(); return p && Math.Abs(p.transform.position.x - x) < 1.5f; }

    // Walk right; jump now and then; take the laser (Firemode 5) and fire at the zombie while it
    // lives; then on to the goal, and press the level-clear button once the goal panel shows.
    static void Drive(int frame)
    {
        GameObject player = Player(), zombie = GameObject.Find("Zombie");
        float x = player ? player.transform.position.x : 0;
        bool fighting = zombie && x > 15;
        Engine.SetAxis("Horizontal", fighting ? 0 : 1);
        Engine.SetButton("Jump", frame % 300 > 150 && frame % 300 < 160 && !fighting);
        Engine.SetButton("Firemode 5", fighting && ((fireProjectile)player.GetComponent(typeof(fireProjectile))).firemode != firemodes.laser && frame % 10 == 0);
        Engine.SetButton("Fire1", fighting && frame % 20 == 0);
        if (zombie) AimAt(zombie.transform.position);
        if (gameController.Get() && gameController.Get().goalHit && frame % 50 == 0)
            Engine.Send(GameObject.FindGameObjectWithTag("levelClearButton"), "OnClick");
    }

    /// <summary>Puts the mouse on the screen point under a world point, through the main camera.</summary>
    public static void AimAt(Vector3 world)
    {
        Camera cam = Camera.main;
        Vector3 origin = cam.ScreenToWorldPoint(Vector3.zero), unit = cam.ScreenToWorldPoint(Vector3.one) - origin;
        Engine.SetMouse(new Vector3((world.x - origin.x) / unit.x, (world.y - origin.y) / unit.y, 0));
    }

    static string Text(string tag) { GameObject go = GameObject.FindGameObjectWithTag(tag); return go ? go.GetComponent<UILabel>().text : "-"; }

    static void Report()
    {
        GameObject player = Player();
        Console.WriteLine("t=" + Time.time.ToString("F0") + "s  lives " + Text("LivesValue") + "  score " + Text("ScoreValue") + "  time " + Text("TimeValue")
            + (player ? "  player at " + player.transform.position + " health " + ((healthManager)player.GetComponent(typeof(healthManager))).GetHealth() : ""));
    }
}
