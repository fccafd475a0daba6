/*
 * Checks the creatures of Scene_2 over simulated time. The plant's shot at a nearby player, the
 * frog's and insect's walking, turning and sleep cycles, and the turtle's single move are all
 * covered. Random.InitState fixes the random draws where a test depends on them. The frame loops
 * step one frame at a time until a visible change, such as a flipped x scale or an animator state,
 * and stop after 1000 frames.
 */
using StandIn;
using UnityEngine;
using Xunit;

public class CreatureTests
{
    [Fact]
    public void PlantShootsThePlayerInSightAndKillsIt()
    {
        Game.Start("Scene_2");
        // The fixed seed makes the plant's random choice repeat. With the player at x 35, the
        // spawn point ends at (-0.18, -0.07, 0.2).
        Random.InitState(1);
        Game.Place(35, 1);
        Host.Run(4);
        Assert.Equal(new Vector3(-0.18f, -0.07f, 0.2f), Game.Obj("PlantSpawn").transform.localPosition);
        Assert.True(Game.Get<PlayerState>("Player").playerDeath);
    }

    [Fact]
    public void PlantUsesTheLowAttackWithinFour()
    {
        Game.Start("Scene_2");
        // No seed is set here, and with the player 2.5 further right the spawn point must end at
        // (0.4, -0.48, 0.2).
        Game.Place(37.5f, 1);
        Host.Run(4);
        Assert.Equal(new Vector3(0.4f, -0.48f, 0.2f), Game.Obj("PlantSpawn").transform.localPosition);
        Assert.True(Game.Get<PlayerState>("Player").playerDeath);
    }

    [Fact]
    public void FrogHopsTurnsAndCroaksOnlyAwake()
    {
        Game.Start("Scene_2");
        Random.InitState(2);
        var frog = Game.Obj("Frog").transform;
        float start = frog.position.x;
        float scale = frog.localScale.x;
        // The loop stops once the frog's x scale changes, meaning it has turned. By then it must
        // be over 3 units left of its start, and 4 s later it must be further right.
        for (int i = 0; i < 1000 && frog.localScale.x == scale; i++) Host.Frames(1);
        Assert.True(frog.position.x < start - 3);
        float far = frog.position.x;
        Host.Run(4);
        Assert.True(frog.position.x > far);

        var controller = Game.Get<FrogController>("Frog");
        var sound = Game.Get<AudioSource>("Frog");
        // The frog is put to sleep and its sound stopped, so the later isPlaying checks can only
        // see a new croak.
        controller.SleepFrog();
        sound.Stop();
        // The player starts 1.5 left of the sleeping frog, swipes, and lets go after one second.
        // It must end more than one unit to the frog's right.
        Game.Place(frog.position.x - 1.5f, 1);
        Game.Swipe(70);
        Host.Run(1);
        Host.Up(0);
        Assert.True(Game.Player.transform.position.x > frog.position.x + 1);
        // The frog stays silent 4.5 s after SleepFrog and croaks by 10.5 s. Then it moves again,
        // staying at height 0.5.
        Host.Run(3.5f);
        Assert.False(sound.isPlaying);
        Assert.Equal(0.5f, frog.position.y, 1);
        Host.Run(6);
        Assert.True(sound.isPlaying);
        float woke = frog.position.x;
        Host.Run(4);
        Assert.NotEqual(woke, frog.position.x);
        Assert.Equal(0.5f, frog.position.y, 1);
    }

    [Fact]
    public void InstructionFrogWaitsForTheInstructions()
    {
        Game.Start("Scene_2");
        var frogObj = Game.Obj("Frog");
        var frog = frogObj.GetComponent<FrogController>();
        frogObj.SetActive(false);
        // The flag is set while the object is inactive, so the frog is active again only with
        // isInstFrog on. It must stay at x 55 until EnableFrogAfterInstructionsDelay is called.
        frog.isInstFrog = true;
        frogObj.SetActive(true);
        Host.Run(10);
        Assert.Equal(55f, frogObj.transform.position.x, 2);
        frog.EnableFrogAfterInstructionsDelay();
        Host.Run(10);
        Assert.True(frogObj.transform.position.x < 54);
    }

    [Fact]
    public void InsectWalksTurnsAndFlies()
    {
        Game.Start("Scene_2");
        Random.InitState(3);
        var insect = Game.Obj("Master_Insect").transform;
        var audio = Game.Get<AudioSource>("Master_Insect");
        var anim = Game.Get<Animator>("Master_Insect");
        Assert.Equal("InsectRun", audio.clip.name);
        Assert.Equal(1.2f, audio.pitch);
        // Waits until the insect's x scale is no longer positive, that is until it turns left. It
        // must be past 69.8 by then and below 69 three seconds later.
        for (int i = 0; i < 1000 && insect.localScale.x > 0; i++) Host.Frames(1);
        Assert.True(insect.position.x > 69.8f);
        Host.Run(3);
        Assert.True(insect.position.x < 69);
        // In the fly state the clip and pitch switch to InsectFly and 1.1, and the insect must
        // rise above 0.6 within 0.5 s. Back in Run both return to InsectRun and 1.2.
        for (int i = 0; i < 1000 && !anim.GetCurrentAnimatorStateInfo(0).IsName("fly"); i++) Host.Frames(1);
        Assert.Equal("InsectFly", audio.clip.name);
        Assert.Equal(1.1f, audio.pitch);
        Host.Run(0.5f);
        Assert.True(insect.position.y > 0.6f);
        for (int i = 0; i < 1000 && !anim.GetCurrentAnimatorStateInfo(0).IsName("Run"); i++) Host.Frames(1);
        Assert.Equal("InsectRun", audio.clip.name);
        Assert.Equal(1.2f, audio.pitch);

        // After SleepInsect the test waits for the Run state again. The insect must be on the
        // ground at 0.5 and moving within 3 s.
        Game.Get<InsectController>("Master_Insect").SleepInsect();
        for (int i = 0; i < 1000 && !anim.GetCurrentAnimatorStateInfo(0).IsName("Run"); i++) Host.Frames(1);
        Assert.Equal("InsectRun", audio.clip.name);
        Assert.Equal(0.5f, insect.position.y, 1);
        float woke = insect.position.x;
        Host.Run(3);
        Assert.NotEqual(woke, insect.position.x);
        Assert.Equal(0.5f, insect.position.y, 1);
    }

    [Fact]
    public void TurtleMovesOnceAndStripsTheRock()
    {
        Game.Start("Scene_2");
        var turtle = Game.Get<TurtleController>("Turtle");
        var audio = Game.Get<AudioSource>("Turtle");
        // One call plays Turtle0 within 1.5 s and Turtle1 by 7.5 s, leaving the turtle between x
        // 85.8 and 86.1.
        turtle.MoveTurtle();
        Host.Run(1.5f);
        Assert.Equal("Turtle0", audio.clip.name);
        Host.Run(6);
        Assert.Equal("Turtle1", audio.clip.name);
        Assert.InRange(turtle.transform.position.x, 85.8f, 86.1f);
        turtle.transform.position = new Vector3(80, 0.6f, 0);
        // A second call after moving the turtle back to 80 must not move it, so it moves only
        // once.
        turtle.MoveTurtle();
        Host.Run(8);
        Assert.Equal(80f, turtle.transform.position.x, 2);

        var rock = Game.Obj("MO Rock");
        // The rock is put 3 above the turtle's x 80. Within a second its collider must be
        // disabled.
        rock.transform.position = new Vector3(80, 3, 0);
        Host.Run(1);
        Assert.False(rock.GetComponent<Collider2D>().enabled);
    }
}
