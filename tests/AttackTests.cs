/*
 * Checks the player's attack in Scene_2 by tapping at scene objects. The tests check the delay
 * before the shot, its launch speed, the bar that must reload before another shot, and the player
 * turning toward a target behind it. They also check what each creature or object does once hit.
 * Every test, and every Shoot call, begins with Game.Start, so each target in ProjectileHits is
 * shot after its own start.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class AttackTests
{
    [Fact]
    public void TouchOnTargetFiresOnceAndTheBarReloads()
    {
        Game.Start("Scene_2");
        var bar = Game.Get<BarController>("Bar");
        Game.Place(22, 1);
        Vector3 target = Game.Obj("Target").transform.position;
        Game.Tap(1, target);
        // The shot must appear between 0.4 and 0.6 s after the tap: there is none after 0.4 s and
        // one after 0.6 s.
        Host.Run(0.4f);
        Assert.Null(GameObject.Find("PlayerProjectile(Clone)"));
        Host.Run(0.2f);
        var projectile = GameObject.Find("PlayerProjectile(Clone)").GetComponent<Rigidbody2D>();
        // Speed 15 to two decimals, moving up and to the right toward the target.
        Assert.Equal(15f, projectile.velocity.magnitude, 2);
        Assert.True(projectile.velocity.x > 0 && projectile.velocity.y > 0);
        Assert.False(bar.barLoaded);
        // By 2.7 s after the tap the projectile must be gone.
        Host.Run(2.1f);
        Assert.Null(GameObject.Find("PlayerProjectile(Clone)"));

        // A tap right after the first shot must not fire while the bar is unloaded; the bar must
        // report loaded within 8 s of this tap.
        Game.Tap(1, target);
        Host.Run(1);
        Assert.Null(GameObject.Find("PlayerProjectile(Clone)"));
        Host.Run(7);
        Assert.True(bar.barLoaded);

        // At 60 frames a second the tap's first frame has no physics step.
        Host.FrameTime = 1 / 60f;
        Game.Tap(1, target);
        Host.Run(0.6f);
        Assert.NotNull(GameObject.Find("PlayerProjectile(Clone)"));
    }

    [Fact]
    public void TargetBehindThePlayerTurnsIt()
    {
        Game.Start("Scene_2");
        Game.Place(30, 1);
        Game.Tap(1, Game.Obj("Target").transform.position);
        Assert.False(Game.Get<PlayerMovement>("Player").facingRight);
        Assert.True(Game.Player.transform.localScale.x < 0);
    }

    /// <summary>
    /// Places the player at playerX, height 1, then taps at the target's x plus tapDx and at height
    /// tapY, and runs one second.
    /// </summary>
    static void Shoot(string target, float playerX, float tapY = 0.1f, float tapDx = 0)
    {
        Game.Start("Scene_2");
        Game.Place(playerX, 1);
        Vector3 low = Game.Obj(target).transform.position;
        Game.Tap(1, new Vector3(low.x + tapDx, tapY, 0));
        Host.Run(1);
    }

    [Fact]
    public void ProjectileHits()
    {
        Shoot("Plant", 35, 0.75f, 0.6f);
        Assert.True(Game.Get<Animator>("Plant").GetCurrentAnimatorStateInfo(0).IsName("sleep"));
        Host.Run(4);
        Assert.True(Game.Get<Animator>("Plant").GetCurrentAnimatorStateInfo(0).IsName("wakeUp"));

        Shoot("Frog", 51);
        var frog = Game.Get<FrogController>("Frog");
        Assert.True(frog.isSleeping);
        Host.Run(6);
        Assert.False(frog.isSleeping);

        Shoot("Master_Insect", 61);
        var insect = Game.Get<InsectController>("Master_Insect");
        Assert.True(insect.isSleeping);
        Host.Run(5);
        Assert.False(insect.isSleeping);

        Shoot("Rock", 89, 3.7f);
        Assert.True(Game.Get<Animator>("FallingRock").GetCurrentAnimatorStateInfo(0).IsName("fall"));
        Assert.True(Game.Get<AudioSource>("FallingRock").isPlaying);
        Assert.False(Game.Get<PolygonCollider2D>("Rock").enabled);

        Shoot("Turtle", 76);
        Host.Run(8);
        // After 9 s in all, the turtle must stand between x 85.8 and 86.1.
        Assert.InRange(Game.Obj("Turtle").transform.position.x, 85.8f, 86.1f);
    }
}
