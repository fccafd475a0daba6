using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene the way the example does, and plays touches on world positions.
/// </summary>
public static class Game
{
    public static void Start(string scene)
    {
        Host.Reset();
        Scenes.Register();
        Host.Load(scene);
        Host.Frames(1);
    }

    public static GameObject Obj(string name) => GameObject.Find(name);
    public static T Get<T>(string name) => Obj(name).GetComponent<T>();
    public static GameObject Player => Obj("Player");
    public static int Count(string name) => GameObject.Find(name) == null ? 0 : 1;

    // Puts the player there, with the camera where it would follow it.
    public static void Place(float x, float y)
    {
        Player.transform.position = new Vector3(x, y, 0);
        Camera.main.transform.position = new Vector3(x + 1.3f, y + 2.2f, -10);
        Host.Frames(2);
    }

    public static Vector2 Screen(Vector3 world)
    {
        const float halfH = 5, halfW = halfH * 16 / 9;
        Vector3 c = Camera.main.transform.position;
        return new Vector2((world.x - c.x) / halfW * 960 + 960, (world.y - c.y) / halfH * 540 + 540);
    }

    public static void Tap(int finger, Vector3 world)
    {
        Vector2 p = Screen(world);
        Host.Touch(finger, p.x, p.y);
        Host.Frames(1);
        Host.Up(finger);
        Host.Frames(1);
    }

    // The movement finger (id 0) down on the left half, then moved dx pixels.
    public static void Swipe(float dx)
    {
        Host.Touch(0, 400, 300);
        Host.Frames(1);
        Host.Move(0, 400 + dx, 300);
    }

    public static void TapRight()
    {
        Host.Touch(5, 1500, 500);
        Host.Frames(1);
        Host.Up(5);
        Host.Frames(1);
    }
}
