/*
 * Covers pooled customer clips and their sounds, frame-timed clip triggers, the text bubble, the
 * tutorial arrow, timed destruction and two tween examples. Each test builds objects through Add
 * or the Clip helper and registers prefabs in the shared pool before spawning. It then advances
 * Engine.Run and asserts positions, colours, sorting orders and playing sounds at chosen times.
 */
using System;
using System.IO;
using System.Linq;
using GAF.Core;
using PathologicalGames;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

public class GameplayTests : Scene
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own pool, created after
    /// the base constructor has reset the engine.
    /// </summary>
    readonly SpawnPool pool;

    public GameplayTests() { pool = Add<SpawnPool>("Pool"); }

    /// <summary>
    /// Compares each axis to two decimal places, because tweened floats land near their targets
    /// rather than exactly on them.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 2);
        Assert.Equal(expected.y, actual.y, 2);
        Assert.Equal(expected.z, actual.z, 2);
    }

    /// <summary>
    /// Builds a named GAFMovieClip prefab with a frame count and parents the given children under
    /// it. For example, Clip("legs", 100) becomes the only child of the walk clip.
    /// </summary>
    static GAFMovieClip Clip(string name, uint frames, params GAFMovieClip[] children)
    {
        GAFMovieClip clip = Prefab.Create<GAFMovieClip>();
        clip.name = name;
        clip.frameCount = frames;
        foreach (GAFMovieClip child in children) child.transform.parent = clip.transform;
        return clip;
    }

    [Fact]
    public void CustomerClipsComeFromThePoolWithTheirSounds()
    {
        // The idle prefab's child names are what Setup is expected to read into idleClip,
        // walkClip, potionDoneClip and potionFailClip, in that order.
        pool.prefabs.Add(Clip("GIRL_CUSTOMER_IDLE", 10, Clip("idle_clip", 10), Clip("walk_clip", 10), Clip("potionDone_clip", 10), Clip("potionFail_clip", 10)).gameObject);
        GAFMovieClip walk = Clip("GIRL_CUSTOMER_WALK", 100, Clip("legs", 100));
        // The Renderer lets the walk clip's sorting order be checked once it is spawned.
        walk.gameObject.AddComponent<Renderer>();
        pool.prefabs.Add(walk.gameObject);
        pool.prefabs.Add(Clip("GIRL_CUSTOMER_POTION_DONE", 10).gameObject);
        CustomerAnimationController controller = Add<CustomerAnimationController>();
        controller.customer = Add<Customer>();
        controller.customer.customerType = "GIRL";

        // Playing idle first lets the switch to walk show that the idle clip is despawned:
        // inactive and parented back under the pool.
        controller.StartCoroutine(controller.CoPlayAnimation(CustomerAnimationController.CustomerAnimation.idle));
        GAFMovieClip idle = controller.customer.swf;
        controller.Setup();
        Assert.Equal(new[] { "idle_clip", "walk_clip", "potionDone_clip", "potionFail_clip" },
            new[] { controller.idleClip.name, controller.walkClip.name, controller.potionDoneClip.name, controller.potionFailClip.name });

        controller.StartCoroutine(controller.CoPlayAnimation(CustomerAnimationController.CustomerAnimation.walk, CustomerAnimationController.WalkState.toPreview));
        Assert.False(idle.gameObject.activeSelf);
        Assert.Same(pool.transform, idle.transform.parent);
        GAFMovieClip walking = controller.customer.swf;
        Assert.Same(controller.transform, walking.transform.parent);
        Assert.Equal(-130, walking.transform.localPosition.y);
        Assert.Equal(4, walking.GetComponent<Renderer>().sortingOrder);
        // Walking toPreview is expected to play the GIRL_walk sound at half volume. Walking
        // toFront, below, plays at full volume.
        Assert.Equal(0.5f, AudioController.playing.Single(a => a.audioID == "GIRL_walk").volume);

        Engine.Run(1);
        // After a second of playback, switching walk state keeps the same clip but rewinds it and
        // all its child clips to frame 1.
        controller.StartCoroutine(controller.CoPlayAnimation(CustomerAnimationController.CustomerAnimation.walk, CustomerAnimationController.WalkState.toFront));
        Assert.Same(walking, controller.customer.swf);
        Assert.All(walking.GetComponentsInChildren<GAFMovieClip>(), c => Assert.Equal(1u, c.currentFrame));
        Assert.Equal(1f, AudioController.playing.Last().volume);

        controller.StartCoroutine(controller.CoPlayAnimation(CustomerAnimationController.CustomerAnimation.potionDone));
        Assert.Equal("Happy_GIRL", AudioController.playing.Last().audioID);
        controller.StartCoroutine(controller.CoPlayAnimation(CustomerAnimationController.CustomerAnimation.walk, CustomerAnimationController.WalkState.toOut));
        // After potionDone and the toOut walk, the test expects exactly three sounds playing in
        // total.
        Assert.Equal(3, AudioController.playing.Count);
    }

    [Fact]
    public void ClipTriggersFireOnTheirFrames()
    {
        // Two 500-frame clips get the sound controller and the event receiver, which are expected
        // to react on frames of their child clips.
        Object.Instantiate(Clip("dwarf", 500, Clip("66_clip", 500))).gameObject.AddComponent<DRAWFSoundController>();
        Object.Instantiate(Clip("water", 500, Clip("74_clip", 500))).gameObject.AddComponent<FlashEventReciever>();
        var output = new StringWriter();
        // Console output is captured so the printed lines can be counted. The finally block
        // restores the real console even if an assert fails, so later tests do not write into this
        // buffer.
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            // Timeline: nothing is printed by 1.9 s and one line by 2.0 s. By 14.1 s there is a
            // second line but no tap sound yet, and by 14.2 s the tap sound is playing.
            Engine.Run(1.9f);
            Assert.Equal("", output.ToString());
            Engine.Run(0.1f);
            Assert.Equal("dorop\n", output.ToString());
            Engine.Run(12.1f);
            Assert.False(AudioController.IsPlaying("Drawf_tap"));
            Assert.Equal("dorop\ndorop\n", output.ToString());
            Engine.Run(0.1f);
            Assert.True(AudioController.IsPlaying("Drawf_tap"));
        }
        finally { Console.SetOut(console); }
    }

    [Fact]
    public void TextBubbleGrowsFadesInThenRisesAndGoesBackToThePool()
    {
        Add<GameController>();
        pool.prefabs.Add(Prefab.Create<TextBubble>().gameObject);
        TextBubble bubble = pool.Spawn("TextBubble").GetComponent<TextBubble>();
        bubble.CreateTextBubble("Hello\nthere", new Color32(255, 0, 0, 255), new Vector3(10, 20, 5));
        // The expected order is derived from GetNextHighestSortLayer minus 10. The shadow must sit
        // one below it and the text one above.
        int layer = GameController.Instance.GetNextHighestSortLayer() - 10;
        Assert.Equal(new[] { layer - 1, layer, layer + 1 }, new[] { bubble.shadow.SortingOrder, bubble.bg.SortingOrder, bubble.text.SortingOrder });
        Assert.Equal(new Vector2(220, 150), bubble.bg.dimensions);
        // The bubble starts at 0.1 scale. By 0.6 s it has grown to 1, with the text and background
        // opaque and the shadow at half alpha.
        Assert.Equal(0.1f, bubble.transform.localScale.x);

        Engine.Run(0.6f);
        Near(Vector3.one, bubble.transform.localScale);
        Assert.Equal(new[] { 1f, 1f, 0.5f }, new[] { bubble.text.color.a, bubble.bg.color.a, bubble.shadow.color.a });

        bubble.StartCoroutine(bubble.CoRemove());
        Engine.Run(0.7f);
        Assert.Equal(new[] { 0f, 0f, 0f }, new[] { bubble.text.color.a, bubble.bg.color.a, bubble.shadow.color.a });
        // Spawned at (10, 20, 5), the bubble ends 0.7 s after CoRemove at (10, 45, 0), fully
        // transparent and inactive, that is, back in the pool.
        Near(new Vector3(10, 45, 0), bubble.transform.localPosition);
        Assert.False(bubble.gameObject.activeSelf);
    }

    [Fact]
    public void TutorialArrowFadesInBobsAndStopsOnceDespawned()
    {
        Add<GameController>();
        pool.prefabs.Add(Prefab.Create<TutorialArrow>().gameObject);
        TutorialArrow arrow = pool.Spawn("TutorialArrow").GetComponent<TutorialArrow>();
        // The arrow spawns transparent and has faded fully in by 0.3 s.
        Assert.Equal(0, arrow.sprite.color.a);
        Engine.Run(0.3f);
        Assert.Equal(1, arrow.sprite.color.a);

        // After PointTo, the arrow's y is 50 at 0.6 s and back at 0 at 1.35 s.
        arrow.PointTo();
        Engine.Run(0.6f);
        Assert.Equal(50, arrow.transform.position.y, 2);
        Engine.Run(0.75f);
        Assert.Equal(0, arrow.transform.position.y, 2);

        arrow.StartCoroutine(arrow.CoRemove());
        Engine.Run(0.8f);
        Assert.False(arrow.gameObject.activeSelf);
        // The position after despawning is recorded, and three more seconds leave it unchanged,
        // showing the bobbing stops with the despawn.
        Vector3 stopped = arrow.transform.position;
        Engine.Run(3);
        Assert.Equal(stopped, arrow.transform.position);
    }

    [Fact]
    public void DestroyAfterTimeRemovesTheObjectOnTime()
    {
        DestroyAfterTime timed = Add<DestroyAfterTime>();
        timed.time = 2;
        // With time 2, the object still exists at exactly 2 s and is gone by 2.05 s. The null
        // checks use Unity's equality for destroyed objects.
        Engine.Run(2);
        Assert.True(timed != null);
        Engine.Run(0.05f);
        Assert.True(timed == null);
    }

    [Fact]
    public void TweenExamplesLoopBackAndForth()
    {
        Basics basics = Add<Basics>();
        basics.cubeA = new GameObject("A").transform;
        basics.cubeB = new GameObject("B").transform;
        Transform target = new GameObject("Target").transform;
        Add<Sequences>().target = target;

        // Timeline: at 1 s both cubes are at (-2, 2, 0). At 2 s the target is at (4, 2, 0), turned
        // 135° about y with y scale 0.2, and cubeA is back at the origin. At 4 s the target is
        // back at the origin. At 10.5 s cubeB is at (-1.5, 1.5, 0) and the target is fully reset.
        Engine.Run(1);
        Near(new Vector3(-2, 2, 0), basics.cubeA.position);
        Near(new Vector3(-2, 2, 0), basics.cubeB.position);
        Engine.Run(1);
        Near(new Vector3(4, 2, 0), target.position);
        Near(new Vector3(0, 135, 0), target.eulerAngles);
        Assert.Equal(0.2f, target.localScale.y, 2);
        Near(Vector3.zero, basics.cubeA.position);

        Engine.Run(2);
        Near(Vector3.zero, target.position);
        Engine.Run(6.5f);
        Near(new Vector3(-1.5f, 1.5f, 0), basics.cubeB.position);
        Near(Vector3.zero, target.position);
        Near(Vector3.zero, target.eulerAngles);
        Assert.Equal(1, target.localScale.y);
    }
}
