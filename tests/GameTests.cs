// Each test lays out the level as the example does and plays it with clicks and waits.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a new instance whose writer takes the Console output, and Begin reloads the
/// intro, so Said sees only this test's lines. Tests share Game's statics, hence no parallel runs,
/// and Engine time is not reset, so it keeps counting across tests.
/// </summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        Game.Begin();
    }

    /// <summary>
    /// Counts whole lines equal to line, so a product of two counts is 1 only when each line
    /// appeared exactly once.
    /// </summary>
    int Said(string line) => output.ToString().Split(Environment.NewLine).Count(l => l == line);
    static string At(GameObject gameObject) => gameObject.transform.position.ToString();

    /// <summary>
    /// Stops after at most 3000 frames, 60 s of game time, so a condition that never holds ends the
    /// wait and the next assert reports it.
    /// </summary>
    static void Until(Func<bool> done)
    {
        for (int frame = 0; frame < 3000 && !done(); frame++)
            Engine.Frame();
    }

    [Fact]
    public void IntroReachingItsEndLoadsTheLevel()
    {
        // Time alone does not end the intro; only the "end" state from PlayIntro does.
        Engine.Run(3);
        Assert.Equal(0, Said("scene Level loaded"));
        Game.PlayIntro();
        Assert.Equal(1, Said("scene Level loaded"));
    }

    [Fact]
    public void ClickOnTheFloorWalksThePlayerThere()
    {
        Game.PlayIntro();
        var animator = Game.player.GetComponent<Animator>();
        // This point is on the Switch box, x 5 to 7 and z -5 to -3, and the ray meets its top at y
        // 0.5 before the floor, so the player does not move.
        Game.Click(6, -4);
        Engine.Run(1);
        Assert.Equal("(0.00, 0.00, 0.00)", At(Game.player));
        // (3, 3) is about 4.24 away, so half a second in, the player is still walking.
        Game.Click(3, 3);
        Engine.Run(0.5f);
        Assert.True(animator.GetBool("Walk"));
        Engine.Run(1);
        Assert.Equal("(3.00, 0.00, 3.00)", At(Game.player));
        Assert.False(animator.GetBool("Walk"));
    }

    [Fact]
    public void TransmissionCarriesThePlayerAlongItsCornersToItsPair()
    {
        Game.PlayIntro();
        var control = Game.player.GetComponent<PlayerControl>();
        // The first click walks onto Transmission A; clicking it again while standing there starts
        // the trip.
        Game.Click(-6, -10);
        Engine.Run(3.5f);
        Assert.Equal("(-6.00, 0.00, -10.00)", At(Game.player));
        Game.Click(-6, -10);
        Engine.Run(2.7f);
        // This lies on the line from A at z -10 toward Corner 1 at z 4, 13.86 units along.
        Assert.Equal("(-6.00, 0.00, 3.86)", At(Game.player));
        Assert.True(control.suspicious && control.particles.activeSelf && control.elementos[0].activeSelf);
        Assert.Equal(1, Said("hide Player body") * Said("sound Transmission 0"));
        Engine.Run(2.1f);
        Assert.Equal("(8.00, 0.00, 8.00)", At(Game.player));
        Assert.Equal(1, Said("show Player body") * Said("stop Transmission 0"));
        Assert.True(control.suspicious && !control.elementos[0].activeSelf);
        Engine.Run(3);
        Assert.False(control.suspicious || control.particles.activeSelf);
    }

    [Fact]
    public void GuardWalksItsPointsInOrderPausingBetween()
    {
        Game.PlayIntro();
        var agent = Game.guard.GetComponent<NavMeshAgent>();
        // The final 0 checks that the patrol wraps back to its first point.
        foreach (var point in new[] { 0, 1, 2, 0 })
        {
            Until(() => agent.remainingDistance > 0);
            Assert.Equal(Game.guard.GetComponent<Walk>().points[point].position, agent.destination);
            Until(() => agent.remainingDistance == 0);
            // 0.9 s after arriving, the guard still stands, so each pause lasts at least that
            // long.
            Engine.Run(0.9f);
            Assert.Equal(0, agent.remainingDistance);
        }
    }

    [Fact]
    public void GuardSeeingASuspiciousPlayerRestartsTheLevel()
    {
        Game.PlayIntro();
        var guard = Game.guard;
        var exclamation = guard.GetComponent<Vision>().excl;
        Game.Click(8, 8);
        // Standing on B, in the guard's patrol, for 8 s brings no alarm while the player is not
        // suspicious.
        Engine.Run(8);
        Assert.False(exclamation.activeSelf);
        Game.Click(-6, -10);
        Engine.Run(11);
        // Back on A, the second click transmits the player toward B, which makes it suspicious.
        Game.Click(-6, -10);
        Until(() => exclamation.activeSelf);
        var seenAt = At(guard);
        // After the alarm the guard stays put for 1.9 s, and the level reloads within the next 0.1
        // s.
        Engine.Run(1.9f);
        Assert.Equal(seenAt, At(guard));
        Assert.Equal(1, Said("Guard trigger Carai") * Said("scene Level loaded"));
        Engine.Run(0.1f);
        Assert.Equal(2, Said("scene Level loaded"));
    }

    [Fact]
    public void PanelUnlocksTheDoorThatOpensForAnUnsuspiciousPlayer()
    {
        Game.PlayIntro();
        // A floor point past the door; walking into the still-locked door plays its locked sound.
        Game.Click(0, -13);
        Engine.Run(4);
        Assert.Equal(1, Said("sound Door locked"));
        Game.Click(-10, -2);
        Engine.Run(4.5f);
        Assert.Equal(1, Said("Door turns RGBA(0, 1, 0, 1)") * Said("Panel turns RGBA(0, 1, 0, 1)") * Said("sound Password accepted"));
        Game.Click(8, 8);
        Engine.Run(6);
        Game.Click(8, 8);
        Engine.Run(4.8f);
        // Fresh from a transmission, the player is suspicious, and the door stays shut at y 0.
        Game.Click(3.5f, -10);
        Engine.Run(3);
        Assert.Equal("(0.00, 0.00, -10.00)", At(Game.door));
        // Three seconds later the door opens, sinking to y -5.
        Game.Click(-4, -10);
        Engine.Run(3);
        Assert.Equal("(0.00, -5.00, -10.00)", At(Game.door));
        Assert.Equal(1, Said("sound Door opening"));
    }

    [Fact]
    public void SwitchShowsItsObjectsOnce()
    {
        Game.PlayIntro();
        Game.Click(9, -6);
        Engine.Run(4);
        Game.Click(3, -2);
        Engine.Run(2);
        Assert.Equal(1, Said("show Target") * Said("show Gota") * Said("sound Object switched on"));
    }

    [Fact]
    public void ExitZoneLeadsToTheNextLevel()
    {
        Game.PlayIntro();
        // A floor point beyond the Exit box, which spans z -17 to -15, so the walk crosses it.
        Game.Click(0, -18.5f);
        Until(() => Said("sound Level exit") == 1);
        Assert.Equal(1, Said("show Fade"));
        // The next scene loads between 1.9 s and 2 s after the exit sound.
        Engine.Run(1.9f);
        Assert.Equal(0, Said("scene Next loaded"));
        Engine.Run(0.1f);
        Assert.Equal(1, Said("scene Next loaded"));
    }

    [Fact]
    public void RandomizeSfxPlaysOneOfItsClipsAtAHigherPitch()
    {
        Game.PlayIntro();
        var clips = new[] { new AudioClip("Step 1"), new AudioClip("Step 2") };
        var source = SoundManager.instance.efxSource;
        SoundManager.instance.RandomizeSfx(clips);
        Assert.Contains(source.clip, clips);
        Assert.Equal(1.05f, source.pitch);
        // Exactly one play line appears for the chosen clip.
        Assert.Equal(1, Said("sound " + source.clip.name));
    }
}
