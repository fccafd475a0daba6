/*
 * Drives Scene_2 with scripted touches, swipes and timed runs to check the movable objects:
 * dragging the trunk, the floating trunk and rock, the moving, vertical and gravity platforms, the
 * lever-driven elevator and the terrain limit. Each test starts the scene afresh with Game.Start
 * and places the player with Game.Place. It then alternates input calls with Host.Run, which
 * advances by seconds, or Host.Frames, which advances by frames, before asserting on component
 * fields and positions. The assertions read public fields of the player's components directly, so
 * those fields must keep their names and meaning.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class ObjectTests
{
    [Fact]
    public void DragLiftsTheObjectAndASecondTouchDropsIt()
    {
        Game.Start("Scene_2");
        var trunk = Game.Obj("MO Trunk");
        var drag = Game.Get<PlayerDrag>("Player");
        Game.Place(111, 1);
        // Tapping the trunk starts the drag in the same frame and turns the player to face left,
        // as the next two asserts require.
        Game.Tap(1, trunk.transform.position);
        Assert.False(Game.Get<PlayerMovement>("Player").facingRight);
        Assert.True(drag.isDragging);
        Host.Run(4);
        Vector3 dragPos = Game.Obj("DragPos").transform.position;
        // After four seconds the trunk must have been lifted to within 0.1 of the DragPos marker's
        // height, or higher.
        Assert.True(trunk.transform.position.y >= dragPos.y - 0.1f);
        // A second tap on the trunk's current position ends the drag at once.
        Game.Tap(1, trunk.transform.position);
        Assert.False(drag.isDragging);
        Host.Run(2);
        // Once released, the trunk must settle between heights 0.25 and 0.5 within two seconds,
        // and the player must be able to jump again.
        Assert.InRange(trunk.transform.position.y, 0.25f, 0.5f);
        Assert.True(Game.Get<PlayerMovement>("Player").playerCanJump);

        // A touch while the player is in the air drags nothing, and leaves the object free for
        // the next touch, even one whose first frame has no physics step (60 frames a second).
        Game.Place(111, 1.45f);
        Game.Tap(1, trunk.transform.position);
        Assert.False(drag.isDragging);
        Host.Run(1);
        // The frame time is changed only after the airborne tap has been processed, so only the
        // second tap runs at the shorter frame time.
        Host.FrameTime = 1 / 60f;
        Game.Tap(1, trunk.transform.position);
        Assert.True(drag.isDragging);
    }

    [Fact]
    public void TrunkFloatsAndCarriesThePlayerAndTheRockRises()
    {
        Game.Start("Scene_2");
        var trunk = Game.Obj("MO Trunk");
        // The trunk is moved to x 120 at height 1.5 before anything touches it. Half a second
        // later it must be on layer 8, and the detector object must carry the ObjectMovil tag.
        trunk.transform.position = new Vector3(120, 1.5f, 0);
        Host.Run(0.5f);
        Assert.Equal(8, trunk.layer);
        Assert.Equal("ObjectMovil", Game.Obj("MO Trunk Detector").tag);
        Game.Place(120, 2);
        Host.Run(0.5f);
        var state = Game.Get<PlayerState>("Player");
        Assert.True(state.onMovilObject);
        // The player's x offset from the trunk is sampled once the player stands on it. After the
        // trunk drifts to x 123.9 or beyond, the offset must match to two decimals, which shows
        // the player is carried along.
        float offset = Game.Player.transform.position.x - trunk.transform.position.x;
        Host.Run(8);
        Assert.True(trunk.transform.position.x >= 123.9f);
        Assert.Equal(offset, Game.Player.transform.position.x - trunk.transform.position.x, 2);

        var rock = Game.Obj("MO Rock");
        // The rock is dropped at height 1.5 and its y is compared across two one-second runs. A
        // higher second value shows it rises rather than sinks.
        rock.transform.position = new Vector3(119, 1.5f, 0);
        Host.Run(1);
        float y = rock.transform.position.y;
        Host.Run(1);
        Assert.True(rock.transform.position.y > y);
    }

    [Fact]
    public void Platforms()
    {
        Game.Start("Scene_2");
        Host.Run(1);
        Assert.True(Game.Get<ParticleSystem>("PlatformSplash").isPlaying);

        var moving = Game.Obj("MovingPlatformH").transform;
        float x0 = moving.position.x;
        // Placing the player at the platform's x and at height 2.7 lands it on top, after which
        // the platform must become the player's parent.
        Game.Place(moving.position.x, 2.7f);
        Host.Run(0.5f);
        Assert.Same(moving, Game.Player.transform.parent);
        Host.Run(1);
        Assert.NotEqual(x0, moving.position.x);
        // Precision 0 compares whole units, so the player only has to stay roughly over the
        // platform.
        Assert.Equal(moving.position.x, Game.Player.transform.position.x, 0);
        Host.Run(5);
        // After five more seconds the horizontal platform must still be within x 159.8 to 163.1.
        Assert.InRange(moving.position.x, 159.8f, 163.1f);

        var vertical = Game.Obj("MovingPlatformV").transform;
        float y0 = vertical.position.y;
        Game.Place(168, y0 + 1.2f);
        Host.Run(1);
        Assert.True(vertical.position.y > y0);
        Assert.True(Game.Get<PlayerMovement>("Player").isGrounded);
        // Swiping right for a second and then lifting finger 0 walks the player off the vertical
        // platform, so it must be unparented and past x 170.
        Game.Swipe(70);
        Host.Run(1);
        Host.Up(0);
        Host.Run(1);
        Assert.Null(Game.Player.transform.parent);
        Assert.True(Game.Player.transform.position.x > 170);

        var gravity = Game.Get<Rigidbody2D>("GravityPlatform");
        Game.Place(145, 1.6f);
        Host.Run(3);
        // Standing on the gravity platform must raise its mass above 10 within three seconds, and
        // 2.5 seconds later the object must be gone from the scene.
        Assert.True(gravity.mass > 10);
        Host.Run(2.5f);
        Assert.Null(GameObject.Find("GravityPlatform"));
    }

    [Fact]
    public void LeversMoveTheElevatorUpThenDown()
    {
        Game.Start("Scene_2");
        var elevator = Game.Obj("Elevator").transform;
        var movement = Game.Get<PlayerMovement>("Player");
        Game.Place(178, 1);
        // The lever tap must leave oneJumpRun false and switch Leaver0's animator to LeaverOn.
        Game.Tap(1, Game.Obj("Leaver0").transform.position);
        Assert.False(movement.oneJumpRun);
        Assert.True(Game.Get<Animator>("Leaver0").GetCurrentAnimatorStateInfo(0).IsName("LeaverOn"));
        Game.Place(185, 1.6f);
        Host.Run(0.5f);
        Assert.Same(elevator, Game.Player.transform.parent);
        // The elevator starts at height 0.25 (to two decimals). Within six seconds it must reach
        // 4.9 or more, carrying a grounded player above 5.
        Assert.Equal(0.25f, elevator.position.y, 2);
        Host.Run(6);
        Assert.True(elevator.position.y >= 4.9f);
        Assert.True(Game.Player.transform.position.y > 5);
        Assert.True(movement.isGrounded);
        // Tapping Leaver1 must send the elevator back to 0.35 or below within eight seconds.
        Game.Tap(1, Game.Obj("Leaver1").transform.position);
        Assert.False(movement.oneJumpRun);
        Host.Run(8);
        Assert.True(elevator.position.y <= 0.35f);
    }

    [Fact]
    public void TerrainLimitStopsThePlayerAgainOnEachSwipe()
    {
        Game.Start("Scene_2");
        Game.Place(227, 1);
        Game.Swipe(70);
        Host.Run(2);
        float x = Game.Player.transform.position.x;
        // A 70-pixel swipe from x 227 must stop the player between x 229 and 230.5.
        Assert.InRange(x, 229, 230.5f);
        // Lifting finger 0 and waiting a frame makes the next swipe a new one, yet the player must
        // not pass the stored x, and swipeValueHor must read zero.
        Host.Up(0);
        Host.Frames(1);
        Game.Swipe(70);
        Host.Run(1);
        Assert.Equal(x, Game.Player.transform.position.x, 0);
        Assert.Equal(0f, Game.Get<PlayerMovement>("Player").swipeValueHor);

        // Walking away from the limit frees that direction again.
        Host.Up(0);
        Host.Frames(1);
        Game.Swipe(-70);
        Host.Run(1);
        Host.Up(0);
        Host.Frames(1);
        x = Game.Player.transform.position.x;
        Game.Swipe(70);
        Host.Run(0.5f);
        Assert.True(Game.Player.transform.position.x > x + 1);
    }
}
