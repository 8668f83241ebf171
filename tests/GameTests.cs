/*
 * Drives the game through comma-separated text commands run by Program.Run. Commands move the
 * cursor to a cell, click, wait in seconds, press or hover buttons, and drag. Each test checks the
 * returned status line or the object listing that look prints.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Forest points at the forest icon, waits and clicks to load that world. Strike arms the
    /// attack and clicks cell (5, 4). Fresh is the status line of a new game.
    /// </summary>
    const string Forest = "mouse 19 1,wait 2,click,", Strike = "press attack,mouse 5 4,click,",
        Fresh = "player (0, 0, 0) tile (0, 0, 0) | health 1 | flask 1 | souls 0 | sign none | world Hub | you died hidden";

    /// <summary>
    /// xUnit makes a new instance per test, so every test starts a fresh game with the pointer
    /// reset.
    /// </summary>
    public GameTests()
    {
        MouseOverUI.s_mouseOver = false;
        Input.mousePosition = default;
        Program.Start();
    }

    /// <summary>
    /// Trimming the trailing comma avoids an empty command; every command runs in order and the
    /// last output is returned.
    /// </summary>
    static string Run(string commands) => commands.TrimEnd(',').Split(',').Select(Program.Run).ToList().Last();
    static string[] Look(string commands) => Run(commands + "look").Split('\n');
    /// <summary>
    /// If several objects share the name, the last one listed is used.
    /// </summary>
    static T Find<T>(string name) => Engine.objects.Where(g => g.name == name).Select(g => g.GetComponent<T>()).Last();

    [Fact]
    public void StartShowsTheHubWithFullBars() =>
        Assert.Equal(Fresh, Program.Start());

    [Fact]
    public void CursorHighlightsOnlyTheTileUnderIt() =>
        Assert.Equal("Highlight (3, 0, 1)", Assert.Single(Look("mouse 1 2,mouse 3 1,"), l => l.StartsWith("Highlight")));

    [Fact]
    public void ClickWalksUnlessThePointerIsOverAButton()
    {
        // Hovering the attack button swallows the click; after leaving it, the player walks to (2,
        // 0, 2) and is listed on exactly one tile.
        Assert.StartsWith("player (0, 0, 0)", Run("hover attack,mouse 2 2,click,wait 1"));
        Assert.StartsWith("player (2, 0, 2) tile (2, 0, 2)", Run("leave attack,click,wait 1"));
        Assert.Single(Engine.objects.Select(g => g.GetComponent<MapTile>()).Where(t => t && t.objects.Contains(Find<ObjectTileRaycaster>("Player"))));
    }

    [Fact]
    public void StandingOnAWorldsTileShowsItsName()
    {
        Assert.Contains("sign Forest", Run("mouse 4 4,click,wait 2"));
        Assert.Contains("sign none", Run("mouse 3 3,click,wait 1"));
    }

    [Fact]
    public void WorldIconsShowSelectAndLoadWorlds()
    {
        // Icons stay hidden until the cursor rests on them; loading places the player at the
        // forest spawn (4, 0, 4).
        Assert.DoesNotContain(Look("wait 2,"), l => l.StartsWith("ForestIcon"));
        Assert.Contains("ForestIcon (19, 1, 1) material Selected", Look("mouse 19 1,wait 2,"));
        Assert.StartsWith("player (4, 0, 4) tile (4, 0, 4)", Run("click,mouse 10 10"));
        var forest = Find<World>("Forest");
        // All 25 tiles have enabled colliders and one grass each, and reloading reuses the same
        // World.
        Assert.Equal(25, forest.GetComponentsInChildren<BoxCollider>().Count(c => c.enabled && c.GetComponent<MapTile>()));
        Assert.Equal(25, forest.GetComponentsInChildren<Transform>().Count(t => t.gameObject.name == "Grass"));
        Assert.True(Find<ParticleSystem>("SpawnFX").isPlaying && Find<Transform>("Banner").gameObject.activeInHierarchy);
        Assert.Contains("world Hub", Run("mouse 20 0,wait 2,click"));
        Assert.Contains("world Forest", Run(Forest));
        Assert.Same(forest, Find<World>("Forest"));
        var icon = Find<WorldIconSphere>("HubIcon");
        icon.StartDestroy();
        Run("mouse 10 10,wait 5");
        // Unity's null comparison reports the destroyed icon as null.
        Assert.True(icon == null);
    }

    [Fact]
    public void MeleeStrikesTheTileInReachAndTheEnemyStrikesBack()
    {
        // Arming attack selects four tiles. Striking (5, 4) leaves the enemy at 40, and its blow
        // halves the player's health.
        Assert.Equal(4, Look(Forest + "press attack,").Count(l => l.StartsWith("Selection")));
        Assert.Contains("health 0.5", Run("mouse 5 4,click"));
        Assert.Contains("Enemy (5, 0, 4) health 40", Look(""));
        // A click out of reach deals nothing and clears the selection.
        Assert.Contains("health 0.5", Run("press attack,mouse 7 7,click"));
        Assert.DoesNotContain(Look(""), l => l.StartsWith("Selection"));
    }

    [Fact]
    public void DamageNumbersRiseGreenForHealsAndVanish()
    {
        // Numbers float one unit above the object hit; the flask's 50-point heal shows green, and
        // both vanish within 1.5 seconds.
        Assert.Contains("DamageNumber (5, 1, 4) text \"20\"", Look(Forest + Strike));
        Assert.Contains("DamageNumber (4, 1, 4) text \"50\" green", Look("press flask,"));
        Assert.DoesNotContain(Look("wait 1.5,"), l => l.StartsWith("DamageNumber"));
    }

    [Fact]
    public void BarsFollowHealthAndFlasksWithEasedChangeBars()
    {
        Assert.Contains("flask 0.8", Run(Forest + Strike + "press flask"));
        var health = Find<SimpleProgressBar>("HealthBar");
        // The change bar is already at the target 1 while the eased bar is still between 0.5 and
        // 0.9.
        Assert.True(health.barChangeVal == 1 && health.barVal > 0.5f && health.barVal < 0.9f);
        Assert.Contains("health 1 | flask 0.8", Run("wait 2"));
        Assert.Equal(0.8f, Find<SimpleProgressBar>("FlaskBar").m_radialBar.fillAmount);
        // Set clamps 2 to 1, treats NaN as 0, and still works after the change bars are removed.
        health.Set(2);
        Assert.Equal(1, health.barChangeVal);
        health.Set(float.NaN);
        Assert.Equal(0, health.barVal);
        health.m_barChange = null;
        health.m_radialBarChange = null;
        health.enabled = false;
        health.enabled = true;
        health.Set(0.5f);
        Assert.Equal(0.5f, health.barVal);
    }

    [Fact]
    public void FallenTreeDamagesTheThreeTilesInLine()
    {
        var lines = Look(Forest + "press attack,mouse 4 5,click,");
        // Attacking the trunk at (4, 5) selects the three tiles behind it, and the enemy there is
        // gone a second later.
        Assert.Equal(new[] { "Selection (4, 0, 6)", "Selection (4, 0, 7)", "Selection (4, 0, 8)" }, lines.Where(l => l.StartsWith("Selection")));
        Assert.Contains("TreeTrunk (4, 0, 5)", lines);
        Assert.DoesNotContain(Look("wait 1,"), l => l.StartsWith("EnemyBehindTree"));
    }

    [Fact]
    public void KilledEnemyDropsSoulsThatThePlayerCollects()
    {
        Assert.Contains("Souls (4, 1, 6)", Look(Forest + "press attack,mouse 4 5,click,wait 1,"));
        // Walking onto the souls adds 100 and removes the pickup.
        Assert.Contains("souls 100", Run("mouse 4 6,click,wait 6"));
        Assert.DoesNotContain(Look(""), l => l.StartsWith("Souls ("));
    }

    [Fact]
    public void FlaskHealsAndRefillTradesSoulsForAFlask()
    {
        Assert.Contains("Player (4, 0, 4) health 100", Look(Forest + Strike + "press flask,"));
        Program.player.souls = 150;
        // Two refill presses take 150 souls down to 50 and fill the flask bar.
        Assert.Contains("flask 1", Run("press refill,press refill,wait 2"));
        Assert.Equal(50, Program.player.souls);
    }

    [Fact]
    public void FlasksAndRefillNeedStock()
    {
        // Five flasks empty the bar; with no flasks or souls left, refill and flask change
        // nothing.
        Assert.Contains("flask 0", Run(Forest + "press flask,press flask,press flask,press flask,press flask,press refill"));
        Assert.Contains("health 0.5", Run(Strike + "press flask"));
    }

    [Fact]
    public void DeathShowsThePanelThenRestartAndExit()
    {
        // The player is gone with health 0; restart restores Fresh and exit quits.
        Assert.Contains("player none tile none | health 0", Run(Forest + Strike + "press attack,click"));
        Assert.Equal(Fresh, Run("press restart"));
        Run(Forest + Strike + "press attack,click,press exit");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void RightDragOrbitsTheCamera() => Assert.Contains("Camera (0, 20, 0) rotation (-10, 25, 0)", Look("drag 10 4,"));

    [Fact]
    public void FloatingOriginMovesArePassedToTheInstancer() => Assert.Contains("GPUIManager (4, 0, 4) offset (4, 0, 4)", Look(Forest));

    [Fact]
    public void BuildingElementHidesNearThePlayerOrCursor()
    {
        // A cursor at (0, 0, 3) is 1 unit from the wall, inside the 1.5 default radius, so the
        // wall hides. At (2, 0, 0) it is about 4.5 units away and the wall shows. With the player
        // walked to (0, 3), it stays hidden.
        Assert.DoesNotContain("Wall (0, 0, 4)", Look("mouse 0 3,"));
        Assert.Contains("Wall (0, 0, 4)", Look("mouse 2 0,"));
        Assert.DoesNotContain("Wall (0, 0, 4)", Look("mouse 0 3,click,mouse 2 0,wait 1,"));
    }

    [Fact]
    public void GridRadiusAndLineKeepToTheGrid()
    {
        var grid = Find<Grid>("Grid");
        // The corner cell (0, 0) finds 4 tiles and (2, 2) finds 9; the line finds two tiles
        // because (5, 1) has none.
        Assert.Equal(4, grid.GetTilesInRadius(new Vector2Int(0, 0), 1).Count);
        Assert.Equal(9, grid.GetTilesInRadius(new Vector2Int(2, 2), 1).Count);
        Assert.Equal(new[] { 3f, 4f }, grid.GetTilesInLine(new Vector2Int(3, 1), new Vector2Int(1, 0), 3).Select(t => t.tileCenter.z));
    }

    [Fact]
    public void HealingStopsAtMaxAndDeathIsRaisedOnce()
    {
        var alive = Find<AliveObject>("Player");
        int deaths = 0;
        alive.onDie += () => deaths++;
        // Healing -50 at full health stays at 100; 150 kills, and the following 10 is ignored.
        alive.TakeDamage(-50, Vector3.right);
        Assert.Equal(100, alive.health);
        alive.TakeDamage(150, Vector3.right);
        alive.TakeDamage(10, Vector3.right);
        Assert.Equal(1, deaths);
    }
}
