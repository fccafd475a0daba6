/*
 * Runs the full rope sequence in Scene_2: jumping onto the rope, climbing with a vertical drag,
 * swinging with a horizontal drag, and jumping off into a run. While on the rope the player is
 * parented to one rope link. The climb is therefore measured as that link's child index under the
 * Rope object, using the GetSiblingIndexIn extension at the end of the file.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class RopeTests
{
    [Fact]
    public void GrabClimbSwingAndJumpOff()
    {
        Game.Start("Scene_2");
        var rope = Game.Get<PlayerRope>("Player");
        var movement = Game.Get<PlayerMovement>("Player");
        Game.Place(97.6f, 1);
        Game.TapRight();
        // Frames are stepped until onRope turns true, at most 100, because the grab happens
        // partway through the jump.
        for (int i = 0; i < 100 && !rope.onRope; i++) Host.Frames(1);
        Assert.True(rope.onRope);
        Transform link = Game.Player.transform.parent;
        Assert.Equal("rope2D", link.gameObject.tag);
        Assert.False(movement.enabled);
        Assert.True(Game.Get<ParticleSystem>("RopeLeaves").isPlaying);
        Host.Run(1.2f);
        Assert.True(Game.Get<Animator>("Controls").GetCurrentAnimatorStateInfo(0).IsName("RopeIns"));
        // The rope instructions must play and their once-only flag must be saved as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Prefs_onceRopeIns"));
        var line = Game.Get<LineRenderer>("Rope");
        Transform ropeObj = Game.Obj("Rope").transform;
        // The LineRenderer must have one point per link child, and point 5 must sit exactly on the
        // sixth link.
        Assert.Equal(ropeObj.childCount, line.positionCount);
        Assert.Equal(ropeObj.GetChild(5).position, line.GetPosition(5));

        Host.Run(10);
        int index = link.GetSiblingIndexIn(ropeObj);
        // Dragging finger 0 down by 100 pixels must move the player to a link with a higher child
        // index.
        Host.Touch(0, 480, 600);
        Host.Frames(2);
        Host.Move(0, 480, 500);
        Host.Run(0.5f);
        Assert.True(Game.Player.transform.parent.GetSiblingIndexIn(ropeObj) > index);
        Host.Up(0);
        Host.Frames(1);
        // A second finger dragged 80 pixels to the right must give the player's link a positive x
        // velocity.
        Host.Touch(1, 480, 500);
        Host.Frames(2);
        Host.Move(1, 560, 500);
        Host.Frames(3);
        Assert.True(Game.Player.transform.parent.GetComponent<Rigidbody2D>().velocity.x > 0);

        // The swinging finger (not the first one down) is held through the jump and then runs.
        Game.TapRight();
        Host.Run(2);
        Assert.False(rope.onRope);
        Assert.True(movement.enabled);
        Assert.Null(Game.Player.transform.parent);
        Assert.Equal(1f, Game.Player.transform.position.y, 2);
        Assert.False(Game.Get<PlayerState>("Player").playerDeath);
        float x = Game.Player.transform.position.x;
        Host.Run(1);
        // After landing, the still-held finger 1 must keep the player running at about 4.8 units a
        // second until it is lifted.
        Assert.Equal(4.8f, Game.Player.transform.position.x - x, 1);
        Host.Up(1);
        Host.Frames(2);
        x = Game.Player.transform.position.x;
        Host.Run(1);
        Assert.Equal(x, Game.Player.transform.position.x, 3);
    }
}

static class TransformIndex
{
    /// <summary>
    /// Scans the children in order and returns the first index whose child is t; First throws if t
    /// is not a child of parent.
    /// </summary>
    public static int GetSiblingIndexIn(this Transform t, Transform parent) =>
        Enumerable.Range(0, parent.childCount).First(i => parent.GetChild(i) == t);
}
