/*
 * Checks scenery behaviour in Scene_2: crater eruptions and spray, the pulsing cave light, the
 * tree that reacts to running, parallax tiling, UI placement at the screen edge, and the magic
 * projectile effects. Time-based effects are sampled at two moments and compared. Effects that
 * appear at random or after travelling are waited for frame by frame, up to a fixed limit.
 */
using MagicArsenal;
using StandIn;
using UnityEngine;
using Xunit;

public class SceneryTests
{
    [Fact]
    public void CratersErupt()
    {
        Game.Start("Scene_2");
        // Seeding Unity's random generator with 4 makes the eruption timing repeatable, and up to
        // 600 frames are stepped until the crater collider turns on.
        Random.InitState(4);
        var crater = Game.Get<BoxCollider2D>("Crater");
        bool burst = false;
        for (int i = 0; i < 600 && !burst; i++)
        {
            Host.Frames(1);
            burst = crater.enabled;
        }
        Assert.True(burst);
        Assert.True(Game.Get<ParticleSystem>("Eruption0").isPlaying);
        Assert.True(Game.Get<ParticleSystem>("Eruption1").isPlaying);
        Assert.True(Game.Get<AudioSource>("Crater").isPlaying);
        // The crater collider must switch off again within 0.6 seconds.
        Host.Run(0.6f);
        Assert.False(crater.enabled);

        var spray = Game.Get<Animator>("CraterSpray");
        Assert.True(spray.GetCurrentAnimatorStateInfo(0).IsName("sprayOn"));
        Assert.True(Game.Get<AudioSource>("CraterSpray").isPlaying);
        // The spray must pass from sprayOn to sprayOff within eight seconds.
        Host.Run(8);
        Assert.True(spray.GetCurrentAnimatorStateInfo(0).IsName("sprayOff"));
    }

    [Fact]
    public void CaveLightPulses()
    {
        Game.Start("Scene_2");
        var ray = Game.Get<SpriteRenderer>("LightRay");
        Host.Run(0.1f);
        // The alpha 0.1 seconds in is taken as a low point. 1.5 seconds later it must be more than
        // 0.2 higher, with LightFlash at the same alpha.
        float low = ray.color.a;
        Host.Run(1.5f);
        Assert.True(ray.color.a > low + 0.2f);
        Assert.Equal(ray.color.a, Game.Get<SpriteRenderer>("LightFlash").color.a);
    }

    [Fact]
    public void TreeWakesWhenThePlayerRunsAndFollowsIt()
    {
        Game.Start("Scene_2");
        var tree = Game.Get<Animator>("Tree");
        Game.Place(243, 1);
        Game.Swipe(70);
        Host.Frames(2);
        // The tree must be awake within two frames of a run starting, and asleep within two frames
        // of the finger lifting.
        Assert.True(tree.GetBool("awake"));
        Host.Run(1);
        Assert.True(Game.Get<AudioSource>("Tree").isPlaying);
        Host.Up(0);
        Host.Frames(2);
        Assert.False(tree.GetBool("awake"));
        // TreeTop sits at (247, 4.5), shifted by a tenth of the player's offset from (247, 2) and
        // capped at length 0.3. For a player at (250, 1) the shift is (0.3, -0.1), whose length of
        // about 0.32 is clamped to 0.3.
        Assert.Equal(Vector3.ClampMagnitude((Game.Player.transform.position - new Vector3(247, 2, 0)) * 0.1f, 0.3f) + new Vector3(247, 4.5f, 0),
            Game.Obj("TreeTop").transform.position);
    }

    [Fact]
    public void ParallaxFollowsTheCameraAndRecyclesTiles()
    {
        Game.Start("Scene_2");
        var parallax = Game.Obj("Parallax").transform;
        var tile = Game.Obj("LayerOne0").transform;
        Camera.main.transform.position = new Vector3(20, 3, -10);
        Host.Frames(1);
        // With the camera at x 20, the parallax root must be at (20 - 1.3) * 0.5 = 9.35, and tile
        // LayerOne0 must sit 20 units beyond LayerOne2 at z 30.
        Assert.Equal((20 - 1.3f) * 0.5f, parallax.position.x, 2);
        Assert.Equal(Game.Obj("LayerOne2").transform.position.x + 20, tile.position.x, 2);
        Assert.Equal(30f, tile.position.z);
    }

    [Fact]
    public void UIIsAdjustedToTheScreenEdge()
    {
        Game.Start("Scene_2");
        var uiCamera = Game.Get<Camera>("UI Camera");
        // UIAdjust must sit one unit left of the world x that the UI camera maps screen point
        // (1920, 1080) to.
        Assert.Equal(uiCamera.ScreenToWorldPoint(new Vector3(1920, 1080, 0)).x - 1, Game.Obj("UIAdjust").transform.position.x, 3);
    }

    [Fact]
    public void MagicEffectsFadeAndRotate()
    {
        Game.Start("Scene_2");
        Game.Place(22, 1);
        Game.Tap(1, Game.Obj("Target").transform.position);
        Host.Run(0.6f);
        // The projectile's particle clone must change rotation within five frames.
        var particle = GameObject.Find("PlayerProjectileParticle(Clone)").transform;
        Quaternion before = particle.rotation;
        Host.Frames(5);
        Assert.NotEqual(before, particle.rotation);

        Game.Start("Scene_2");
        Game.Place(35, 1);
        // A tap at (40.6, 0.75) from x 35 fires a projectile, and frames are stepped until its
        // impact clone appears. Five frames later its light must be between 0 and 1. After 0.2
        // more seconds the Light must be destroyed, which Unity's bool conversion reports as
        // false.
        Game.Tap(1, new Vector3(40.6f, 0.75f, 0));
        for (int i = 0; i < 100 && GameObject.Find("PlayerProjectileImpact(Clone)") == null; i++) Host.Frames(1);
        var light = GameObject.Find("PlayerProjectileImpact(Clone)").GetComponent<Light>();
        Host.Frames(5);
        Assert.True(light.intensity < 1 && light.intensity > 0);
        Host.Run(0.2f);
        Assert.False(light);
    }
}
