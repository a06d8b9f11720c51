/*
 * Runs one daily-task-complete banner through its timed sequence on two screen heights, advancing
 * the engine clock in steps. The setup is a GameController with a scaler anchor and a particle
 * prefab. The test checks where the banner lands, the particle, the sound and the anchor shake,
 * then that the banner is destroyed and the display flag is cleared.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FloaterTests : Scene
{
    /// <summary>
    /// Each row pairs a screen height with the local y the banner should settle at: 1920 gives -200
    /// and 2340 gives -500.
    /// </summary>
    [Theory]
    [InlineData(1920, -200)]
    [InlineData(2340, -500)]
    public void TheBannerDropsCelebratesAndLeaves(int screenHeight, float dropTo)
    {
        Screen.height = screenHeight;
        GameController game = Add<GameController>();
        game.scalerAnchor = new GameObject("Anchor").transform;
        // The flag starts true, so the last assert shows the banner clears it when it leaves.
        game.isDisplayingDailyTaskCompleteFloater = true;
        DailyTaskCompleteFloaterController prefab = Prefab.Create<DailyTaskCompleteFloaterController>();
        SortingLayerExposed particles = Prefab.Create<SortingLayerExposed>();
        // The Renderer lets Engine.Find<Renderer> pick out the single spawned particle later.
        particles.gameObject.AddComponent<Renderer>();
        prefab.completeParticlePrefab = particles.gameObject;

        DailyTaskCompleteFloaterController banner = Object.Instantiate(prefab);
        banner.Display();
        Assert.Same(game.scalerAnchor, banner.transform.parent);
        Engine.Run(0.9f);
        Assert.Equal(dropTo, banner.transform.localPosition.y);

        Engine.Run(0.15f);
        Renderer particle = Engine.Find<Renderer>().Single();
        Assert.Equal(101, particle.sortingOrder);
        Assert.Equal(dropTo, particle.transform.position.y);
        Assert.True(AudioController.IsPlaying("dailyTaskComplete"));
        // A nonzero anchor x shows the screen is shaking, and it is back at zero 0.5 s later.
        Assert.NotEqual(0, game.scalerAnchor.localPosition.x);

        Engine.Run(0.5f);
        Assert.Equal(Vector3.zero, game.scalerAnchor.localPosition);
        Assert.NotEqual(Color.white, banner.bg.color);

        Engine.Run(2.5f);
        Assert.True(banner == null);
        Assert.False(game.isDisplayingDailyTaskCompleteFloater);
    }
}
