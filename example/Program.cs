using System;
using System.Globalization;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the game on the engine stand-in: loads the logo scene, then plays the commands read from
/// standard input, one a line: wait S, touch ID X Y, move ID X Y, up ID, click NAME.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.Load("Scene_Logo");
        Report();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
            switch (w[0])
            {
                case "wait": Host.Run(F(1)); break;
                case "touch": Host.Touch(int.Parse(w[1]), F(2), F(3)); Host.Frames(1); break;
                case "move": Host.Move(int.Parse(w[1]), F(2), F(3)); Host.Frames(1); break;
                case "up": Host.Up(int.Parse(w[1])); Host.Frames(1); break;
                case "click": Click(w[1]); Host.Frames(1); break;
                default: Console.WriteLine("unknown command: " + w[0]); continue;
            }
            Report();
        }
    }

    // The onClick of the button object of that name, if it is active and enabled.
    public static void Click(string name)
    {
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button != null && button.enabled) button.onClick.Invoke();
        else Console.WriteLine("no button to click: " + name);
    }

    static void Report()
    {
        GameObject player = GameObject.Find("Player");
        string where = player == null ? "-" : player.transform.position.ToString();
        bool dead = player != null && player.GetComponent<PlayerState>().playerDeath;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "t={0:F2} scene={1} player={2} dead={3}",
            Time.time, SceneManager.GetActiveScene().name, where, dead));
    }
}
