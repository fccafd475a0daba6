/*
 * Checks player movement in Scene_2 through simulated touches: walk and run speeds, turning,
 * stopping, jumps and falls, walking off a ledge, and death while dragging. Host.Touch, Host.Move
 * and Host.Up drive numbered fingers by screen pixel, while Game.Swipe and Game.TapRight wrap
 * common gestures. Each check reads positions, animator parameters or component fields after a
 * timed run. The death tests also confirm that Scene_2 is reloaded and that an interstitial is
 * cached for the home-screen location.
 */
using StandIn;
using UnityEngine;
using UnityStandardAssets._2D;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void WalkRunTurnAndStop()
    {
        Game.Start("Scene_2");
        var player = Game.Player.transform;
        var follow = Game.Get<Camera2DFollow>("Main Camera");
        // How far the player goes in a second, once the last touch has taken effect.
        float Moved()
        {
            Host.Frames(2);
            float x = player.position.x;
            Host.Run(1);
            return player.position.x - x;
        }
        // A 30-pixel swipe must walk at about 2.6 units a second, without putting the camera at
        // its limit.
        Game.Swipe(30);
        Assert.Equal(2.6f, Moved(), 1);
        Assert.False(follow.playerOnLimit);
        // Moving finger 0 to screen x 470 must give about 4.8 units a second. Moving it to 330
        // must give the same speed leftward, flip localScale.x negative and set the camera's
        // horizontal offset to -1.3.
        Host.Move(0, 470, 300);
        Assert.Equal(4.8f, Moved(), 1);
        Host.Move(0, 330, 300);
        Assert.Equal(-4.8f, Moved(), 1);
        Assert.True(player.localScale.x < 0);
        Assert.Equal(-1.3f, follow.offset.x, 3);
        Host.Up(0);
        // After the finger is lifted, the player must move less than 0.001 in a second.
        Assert.Equal(0f, Moved(), 3);

        // A movement finger that is not the first one down walks, keeps walking after a jump
        // taken with a later finger, and stops when it is lifted.
        Host.Touch(1, 1500, 500);
        // Finger 1 is put down and held first, so finger 2, the movement finger, is not the first
        // one down. Finger 2 then moves 30 pixels after one frame.
        Host.Run(2);
        Host.Touch(2, 400, 300);
        Host.Frames(1);
        Host.Move(2, 430, 300);
        Assert.Equal(2.6f, Moved(), 1);
        Host.Touch(3, 1500, 500);
        Host.Run(2);
        Assert.Equal(2.6f, Moved(), 1);
        Host.Up(2);
        Assert.Equal(0f, Moved(), 3);
    }

    [Fact]
    public void JumpLandsAliveAndLongFallKills()
    {
        Game.Start("Scene_2");
        var player = Game.Player.transform;
        var state = Game.Get<PlayerState>("Player");
        Game.TapRight();
        // At 0.2 seconds into the jump the player is still at height 1, at 0.5 seconds it is above
        // 1.2, and at 3 seconds it is back at 1, alive and with the ground flag set.
        Host.Run(0.2f);
        Assert.Equal(1f, player.position.y, 2);
        Host.Run(0.3f);
        Assert.True(player.position.y > 1.2f);
        Host.Run(2.5f);
        Assert.Equal(1f, player.position.y, 2);
        Assert.False(state.playerDeath);
        Assert.True(Game.Get<Animator>("Player").GetBool("ground"));

        Game.Place(259, 1);
        // Placing the player at x 259 sets playerOnCliffHigh at once, so the jump from there
        // becomes the killing fall.
        Assert.True(state.playerOnCliffHigh);
        Game.TapRight();
        Host.Run(0.6f);
        // 0.6 seconds into the fall, the camera's vertical offset must be 2.2 - 5.1 = -2.9 to
        // three decimals.
        Assert.Equal(2.2f - 5.1f, Game.Get<Camera2DFollow>("Main Camera").offset.y, 3);
        Host.Run(2.4f);
        Assert.True(state.playerDeath);
        // Two seconds after death the scene has been reloaded: PlayerState is looked up again and
        // must read not dead, with the player back at x 0.
        Host.Run(2);
        Assert.Equal("Scene_2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.False(Game.Get<PlayerState>("Player").playerDeath);
        Assert.Equal(0f, Game.Player.transform.position.x, 2);
        Assert.True(ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.HomeScreen));
    }

    [Fact]
    public void WalkingOffALedgeReportsTheFallThenTheLanding()
    {
        Game.Start("Scene_2");
        var movement = Game.Get<PlayerMovement>("Player");
        var anim = Game.Get<Animator>("Player");
        Game.Place(19, 2.5f);
        Game.Swipe(30);
        bool sawFall = false;
        // Frames are stepped one at a time, up to 100, because the ground flag may be false only
        // briefly while the player drops.
        for (int i = 0; i < 100 && !sawFall; i++)
        {
            Host.Frames(1);
            sawFall = !anim.GetBool("ground");
        }
        Assert.True(sawFall);
        Host.Up(0);
        Host.Run(1.5f);
        Assert.Equal(1f, Game.Player.transform.position.y, 2);
        Assert.True(anim.GetBool("ground"));
        Assert.False(movement.notGroundedOnce);
    }

    [Fact]
    public void DeathDropsTheDraggedObjectAndFailsTheSceneOnce()
    {
        Game.Start("Scene_2");
        Game.Place(111, 1);
        Game.Tap(1, Game.Obj("MO Trunk").transform.position);
        Host.Run(0.6f);
        var state = Game.Get<PlayerState>("Player");
        // PlayerIsDeath is called twice in a row. The drag must still end, movement must be
        // disabled, and a single reload must follow.
        state.PlayerIsDeath();
        state.PlayerIsDeath();
        Assert.False(Game.Get<PlayerDrag>("Player").isDragging);
        Assert.False(Game.Get<PlayerMovement>("Player").enabled);
        Host.Run(2.1f);
        Assert.False(Game.Get<PlayerState>("Player").playerDeath);
        Assert.True(ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.HomeScreen));
    }
}
