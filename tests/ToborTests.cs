/*
 * xUnit checks of the golem controller. Each test builds a fresh level with Level.Build, which
 * clears the static Engine.world. It then either feeds the scroll and steps Engine.Frame, or calls
 * the controller's actions directly, and asserts on the spoken text, the held item, the awake flag
 * and positions. Because the world and Level's fields are static, the assembly attribute turns off
 * parallel runs.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ToborTests
{
    /// <summary>
    /// A Python golem class whose Frame adds one to a counter and speaks it, so the text shows how
    /// many frames the script has run.
    /// </summary>
    const string Counter = "class golem:\n def __init__(s, b): s.b = b; s.n = 0\n def Frame(s): s.n += 1; s.b.GolemSpeak(str(s.n))";

    /// <summary>
    /// The brain flag is set before FeedScroll, so the feed sees it.
    /// </summary>
    static ToborControler Fed(string script, float deltaTime, int frames, bool brain = false)
    {
        var tobor = Level.Build(script);
        tobor.loadGolemBrainFromStreamingAssets = brain;
        tobor.FeedScroll(Level.scroll);
        for (int i = 0; i < frames; i++) {
            Engine.Frame(deltaTime);
        }
        return tobor;
    }

    [Fact]
    public void FedScriptRunsItsGolemFrameEachFrameAfterOneStartUp()
    {
        // With 0.25 s frames the feed ends exactly at zero, on the sixth frame.
        var tobor = Fed(Counter, 0.25f, 8);
        // Frames seven and eight each ran Frame once.
        Assert.Equal("2", tobor.tm.text);
        Engine.Frame(0.25f);
        Assert.Equal("3", tobor.tm.text);
    }

    [Fact]
    public void BrainFromStreamingAssetsFetchesTheItemInPlaceOfTheScroll()
    {
        // The scroll text is not valid Python, so holding the item can only come from the brain
        // file.
        var tobor = Fed("not python (", 1 / 30f, 90, brain: true);
        Assert.Same(Level.item, tobor.heldItem);
        tobor.PutDown();
        Assert.Equal(tobor.transform.position + tobor.transform.forward, Level.item.transform.position);
    }

    [Fact]
    public void ReloadScriptRunsTheChangedScript()
    {
        var tobor = Fed(Counter, 0.25f, 8);
        // Flipping += to -= makes the first frame after the reload speak -1 rather than 3.
        tobor.script = Counter.Replace("+=", "-=");
        tobor.ReloadScript = true;
        Engine.Frame(0.25f);
        Assert.Equal("-1", tobor.tm.text);
    }

    [Fact]
    public void LookAroundReportsWhatLiesWithinRange()
    {
        var tobor = Level.Build("");
        // The rock sits 3 units away and this one 7.6, so only the rock should be in range.
        var far = Level.Put<Item>("far", new Vector3(7.6f, 0, 0));
        Assert.Contains(Level.item, tobor.LookAround());
        Assert.DoesNotContain(far, tobor.LookAround());
    }

    [Fact]
    public void FailedPickUpKeepsTheHeldItem()
    {
        var tobor = Level.Build("");
        // The rock is moved onto the golem so that the first pickup succeeds, while the second
        // item, 5 units off, does not.
        Level.item.transform.position = tobor.transform.position;
        tobor.PickUp(Level.item);
        tobor.PickUp(Level.Put<Item>("far", new Vector3(5, 0, 0)));
        Assert.Same(Level.item, tobor.heldItem);
    }

    [Fact]
    public void AttackHurtsEachEnemyOnceASwingAndDestroysItAtZero()
    {
        var tobor = Level.Build("");
        var enemy = Level.enemy;
        enemy.transform.position = tobor.transform.position + tobor.transform.forward;
        // A second collider under the enemy checks that two colliders in reach still mean one hurt
        // per swing.
        Level.Put<Collider>("arm", Vector3.zero, enemy.transform);
        tobor.Attack();
        tobor.Attack();
        // Two calls in the first swing are expected to take health from 10 to 7.
        Assert.Equal(7, enemy.health);
        for (int i = 0; i < 3; i++) {
            // Each frame of attackTime lets a new swing start, and three more swings bring health
            // to zero or below.
            Engine.Frame(tobor.attackTime);
            tobor.Attack();
        }
        Assert.False(enemy);
        Assert.DoesNotContain(enemy, tobor.LookAround());
    }

    [Theory]
    [InlineData("class golem(", 6)]
    [InlineData("x = 1", 6)]
    [InlineData("class golem:\n def __init__(s, b): pass\n def Frame(s): 1 / 0", 7)]
    public void ScriptThatFailsSpitsTheScrollOutAndSleeps(string script, int frames)
    {
        // Six 0.25 s frames finish the feed; the script that fails inside Frame needs a seventh to
        // run it.
        var tobor = Fed(script, 0.25f, frames);
        Assert.False(tobor.awoken);
        Assert.Null(tobor.currentScroll);
        Assert.Equal(tobor.transform.position + tobor.transform.forward, Level.scroll.transform.position);
    }
}
