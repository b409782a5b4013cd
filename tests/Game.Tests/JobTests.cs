/*
 * Plays the game end to end through Session, which types commands into the host and returns what
 * they printed, then checks the scene objects and GameManager's static fields. Every test builds a
 * new Session, which resets most of GameManager's statics, and most then call Play to click a
 * level button, so the lookups by name and by tag that follow search the scene just loaded. The
 * outputs checked are printed lines such as "sound: X" or "X can't be clicked", along with
 * positions, material names and colours, textures, UI texts and panel visibility. Timed effects
 * are checked after "wait" commands long enough to cover them.
 */
using System.Collections.Generic;
using System.Linq;
using Play;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each job of the game, played through the host example's scenes.</summary>
public class JobTests
{
    /// <summary>
    /// This is true only when the object and all its ancestors are active, so a panel under a
    /// hidden parent counts as not shown.
    /// </summary>
    static bool Shown(string name) => Session.Find(name).activeInHierarchy;
    /// <summary>
    /// Reads the name of the texture on the object's RawImage; a missing RawImage or a null texture
    /// throws, which fails the test.
    /// </summary>
    static string Texture(string name) => Session.Find(name).GetComponent<RawImage>().texture.name;

    [Fact]
    public void TitlePanelPlaysItsSoundHidesAndStaysHidden()
    {
        // The flag is set before the Session is built so that the title panel is up when the menu
        // loads; Session's constructor does not reset it.
        GameManager.titlePanelScreenIsShowing = true;
        var game = new Session();
        Assert.Contains("sound: LevelsList", game.Run("key Space"));
        Assert.True(Shown("TitlePanel"));
        // The panel is gone after 0.6 s, and reloading the menu must not bring it back.
        game.Run("wait 0.6");
        Assert.False(Shown("TitlePanel"));
        game.Run("load menu");
        Assert.False(Shown("TitlePanel"));
    }

    [Fact]
    public void LevelListShowsStarsAndUnlocksFromBestScores()
    {
        // Best scores of 5, 8 and 9 are expected to give one, two and three stars, and level 3 is
        // expected to be clickable.
        new Session(levelsScore: new Dictionary<int, int> { [1] = 5, [2] = 8, [3] = 9 });
        Assert.Equal(new[] { "OneStar", "TwoStars", "ThreeStars" }, new[] { "Level1", "Level2", "Level3" }.Select(Texture));
        Assert.True(Session.Find("Level3").GetComponent<Button>().interactable);

        // With only level 1 scored at 4, it shows no stars and level 2 stays locked, so 4 earns no
        // star and unlocks nothing.
        new Session(levelsScore: new Dictionary<int, int> { [1] = 4 });
        Assert.Equal("NoStars", Texture("Level1"));
        Assert.False(Session.Find("Level2").GetComponent<Button>().interactable);
    }

    [Fact]
    public void ChoosingALevelTakesItsSettingsAndLoadsTheLevelScene()
    {
        // Level 1's score of 9 makes the Level2 button clickable, and Play clicks it.
        new Session(levelsScore: new Dictionary<int, int> { [1] = 9 }).Play(2);
        // Scenes.Levels is zero-based, so index 1 holds level 2's settings.
        var level = Scenes.Levels[1];
        Assert.Equal("wfc_path", Engine.SceneName);
        // The seven statics are compared as one tuple: the level id, then the grid size, path
        // length, power-ups, enemies and the two penalties expected for level 2.
        Assert.Equal((2, 6, 9, 1, 1, 2, 1), (GameManager.idCurrentLevel, GameManager.gridEqualSize, GameManager.minPathLength, GameManager.powerUpsNumber,
            GameManager.enemyNumber, GameManager.deadPenal, GameManager.sunTimeUsesPenal));
        Assert.Equal(level.cameraPos, GameManager.cameraPos);
    }

    [Fact]
    public void LevelIsBuiltWithOneHardPathFromStartToEnd()
    {
        // With this seed, the first path to reach the end is too short and is drawn again.
        new Session(37, new Dictionary<int, int> { [1] = 9, [2] = 9 }).Play(3);
        var level = Scenes.Levels[2];
        int size = level.gridEqualSize;
        // Collects the positions of every scene object that has a MeshRenderer.
        var tiles = Engine.SceneObjects.Where(g => g.GetComponent<MeshRenderer>() != null).Select(g => g.transform.position).ToList();
        var path = Session.Path();
        // The start tile lies one step left of the grid at x = -1, and the end tile lies one step
        // right of it at x = size.
        Assert.Equal((-1f, (float)size), (path[0].x, path[^1].x));
        // Exactly size*size objects lie inside the grid square (36 for a size of 6), and the next
        // check, which counts distinct positions in the grid's x range at any z, shows that no two
        // of them share a place.
        Assert.Equal(size * size, tiles.Count(t => t.x >= 0 && t.x < size && t.z >= 0 && t.z < size));
        Assert.Equal(size * size, tiles.Where(t => t.x >= 0 && t.x < size).Distinct().Count());
        Assert.True(path.Count >= level.minPathLength);
        // A power-up sits 0.5 above its tile, so subtracting that offset gives the tile under it.
        var powerUps = GameObject.FindGameObjectsWithTag("PowerUp").Select(g => g.transform.position - new Vector3(0, 0.5f, 0)).ToList();
        Assert.Equal(level.powerUpsNumber, powerUps.Count);
        // Each tile under a power-up is one unit from at least one path tile, so a single step
        // from the path reaches it.
        Assert.All(powerUps, p => Assert.Contains(path, t => Vector3.Distance(t, p) == 1));
        Assert.Equal(level.enemyNumber, Engine.SceneObjects.Count(g => g.GetComponent<Enemy>() != null));
        Assert.Equal(level.cameraPos, Session.Find("Main Camera").transform.position);
    }

    [Fact]
    public void KeysStepThePlayerAlongThePathAndTurnIt()
    {
        var game = new Session();
        game.Play(1);
        var path = Session.Path();
        Assert.Equal(Session.StartAt, Session.PlayerAt);
        // Maps each key to the player's expected yaw: W faces +z at 0, D faces +x at 90, S faces
        // 180 and A faces -90.
        var turn = new Dictionary<string, float> { ["W"] = 0, ["D"] = 90, ["S"] = 180, ["A"] = -90 };
        for (int i = 0; i < 3; i++)
        {
            // Each step is one key press followed by a 1.1 s wait, done through Walk.
            Assert.Contains("sound: WalkingSound", game.Walk(path, i, i + 1));
            // The player stands 0.5 above the tile it occupies.
            Assert.Equal(path[i + 1] + new Vector3(0, 0.5f, 0), Session.PlayerAt);
            Assert.Equal(turn[Session.Key(path[i], path[i + 1])], Session.Find("Player").transform.eulerAngles.y);
        }
    }

    [Fact]
    public void SoftTileBreaksAndThePlayerFallsBackToTheStart()
    {
        var game = new Session();
        game.Play(1);
        var path = Session.Path();
        game.Walk(path, 0, 1);
        // Picks a soft tile beside the second path tile; the key that steps onto it comes from the
        // two positions.
        var soft = Session.SoftBeside(path[1]);
        Assert.Contains("sound: SoftTile", game.Run("key " + Session.Key(path[1], soft.transform.position), "wait 0.7"));
        Assert.Equal("Break", soft.GetComponent<MeshRenderer>().material.name);
        // One second later the dive sound plays and the tile is destroyed, so the overloaded ==
        // reports it as null.
        Assert.Contains("sound: DiveSound", game.Run("wait 1"));
        Assert.True(soft == null);
        // The tests take the starting points as 10, so one fall leaves 10 - deadPenal.
        Assert.Equal(10 - GameManager.deadPenal, GameManager.currentPoints);
        Assert.Equal(Session.StartAt, Session.PlayerAt);
    }

    [Fact]
    public void SunModeFadesTheSoftTilesCountsDownAndBlocksMoves()
    {
        var game = new Session();
        game.Play(1);
        // Returns the highest alpha among the objects with the tag, so a value below 0.05 for
        // "Tile" means every soft tile has faded.
        float Alpha(string tag) => GameObject.FindGameObjectsWithTag(tag).Max(t => t.GetComponent<MeshRenderer>().material.color.a);
        game.Run("click SunButton", "wait 2");
        Assert.True(Alpha("Tile") < 0.05f);
        Assert.Equal(1f, Alpha("HardTile"));
        Assert.Equal("3", Session.Find("SunText").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Contains("SunButton can't be clicked", game.Run("click SunButton"));
        Assert.Contains("sound: ErrorSound", game.Run("key D"));
        // Four more seconds end sun mode: the tiles become opaque again and the button is
        // clickable, while the player has not moved and, because the first use is free, the points
        // stay at 10.
        game.Run("wait 4");
        Assert.Equal(Session.StartAt, Session.PlayerAt);
        Assert.True(GameObject.FindGameObjectsWithTag("Tile").All(t => t.GetComponent<MeshRenderer>().material.color.a > 0.95f));
        Assert.True(Session.Find("SunButton").GetComponent<Button>().interactable);
        Assert.Equal(10, GameManager.currentPoints);
    }

    [Fact]
    public void PowerUpGivesItsEffectAndIndicator()
    {
        // With these seeds, level 2's power-up makes the player invincible or sends it back to the start.
        Session TakePowerUp(int seed)
        {
            var game = new Session(seed, new Dictionary<int, int> { [1] = 9 });
            game.Play(2);
            var path = Session.Path();
            var powerUp = GameObject.FindGameObjectWithTag("PowerUp");
            var tile = powerUp.transform.position - new Vector3(0, 0.5f, 0);
            // Finds the first path tile one unit from the power-up's tile; the player walks there
            // and then steps across onto the power-up.
            int beside = path.FindIndex(t => Vector3.Distance(t, tile) == 1);
            game.Walk(path, 0, beside);
            Assert.Contains("sound: PowerupSound", game.Run("key " + Session.Key(path[beside], tile), "wait 1.1"));
            // The power-up that was taken is destroyed.
            Assert.True(powerUp == null);
            return game;
        }

        var game = TakePowerUp(6);
        // Invincibility and its indicator are on right after pickup, and the next check shows both
        // have ended within 5 s.
        Assert.True(GameManager.invincible && Shown("Invincible"));
        game.Run("wait 5");
        Assert.False(GameManager.invincible || Shown("Invincible"));

        // Start again glides the player back, and it can step off again though the glide broke soft tiles.
        game = TakePowerUp(7);
        // The other effect shows the StartAgain indicator and returns the player to the start
        // within a second.
        Assert.True(Shown("StartAgain"));
        game.Run("wait 1");
        Assert.Equal(Session.StartAt, Session.PlayerAt);
        // D steps from the start tile at x = -1 onto the first grid tile, path[1].
        game.Run("key D", "wait 1.1");
        Assert.Equal(Session.Path()[1] + new Vector3(0, 0.5f, 0), Session.PlayerAt);
    }

    [Fact]
    public void EnemyThatTouchesThePlayerSendsItBackToTheStart()
    {
        // With this seed, level 2's enemy meets the player on the path.
        var game = new Session(3, new Dictionary<int, int> { [1] = 9 });
        game.Play(2);
        var path = Session.Path();
        var enemy = Engine.SceneObjects.First(g => g.GetComponent<Enemy>() != null).transform;
        var spawnedAt = enemy.position;
        string walked = "";
        // Steps one tile at a time and stops at the first step whose output holds the death sound,
        // or at the path's end.
        for (int i = 0; !walked.Contains("DeathSound") && i < path.Count - 1; i++) walked = game.Walk(path, i, i + 1);
        Assert.Contains("sound: DeathSound", walked);
        // The enemy must have moved from where it spawned.
        Assert.NotEqual(spawnedAt, enemy.position);
        Assert.Equal(10 - GameManager.deadPenal, GameManager.currentPoints);
        Assert.Equal(Session.StartAt, Session.PlayerAt);
    }

    [Fact]
    public void ReachingTheEndShowsTheMessageForThePoints()
    {
        var game = new Session();
        game.Play(1);
        var path = Session.Path();
        // After the whole path, an extra A press must leave the player on the end tile, and the
        // congrats sound must appear on exactly one line of all the output.
        var walked = game.Walk(path, 0, path.Count - 1) + game.Run("key A", "wait 1.1");
        Assert.Equal(path[^1] + new Vector3(0, 0.5f, 0), Session.PlayerAt);
        Assert.Single(walked.Split('\n'), line => line.StartsWith("sound: CongratsSound"));
        // Each band of points has its fish image and message, the last one for negative points too.
        string[] messages = { "Try again, this is not enough", "Good score, but you can improve it!", "This is very good, but not the best...", "Congrats, you have the best score!" };
        // Pairs each points value with the expected fish index: 10 and 9 give 3, 8 and 6 give 2, 5
        // gives 1, and 4 and -3 give 0; a short wait lets the screen update.
        foreach (var (points, fish) in new[] { (10, 3), (9, 3), (8, 2), (6, 2), (5, 1), (4, 0), (-3, 0) })
        {
            GameManager.currentPoints = points;
            game.Run("wait 0.02");
            Assert.Equal(messages[fish], Session.Find("PointsText").GetComponent<TMPro.TextMeshProUGUI>().text);
            // Only the matching image among Fish0 to Fish3 is shown.
            Assert.Equal(new[] { fish }, Enumerable.Range(0, 4).Where(i => Shown("Fish" + i)));
        }
    }

    [Fact]
    public void ContinueKeepsTheBestScoreReturnsToTheMenuAndFreesTheSunAgain()
    {
        var game = new Session(levelsScore: new Dictionary<int, int> { [1] = 9 });
        game.Play(1);
        var path = Session.Path();
        // The first sun use is free, the next one costs sunTimeUsesPenal; a fall then costs deadPenal.
        game.Run("click SunButton", "wait 5.1");
        Assert.Equal(10, GameManager.currentPoints);
        game.Run("click SunButton", "wait 5.1");
        Assert.Equal(10 - GameManager.sunTimeUsesPenal, GameManager.currentPoints);
        game.Walk(path, 0, 1);
        // Steps onto a soft tile beside path[1] and waits out the fall back to the start, and the
        // next line then walks the whole path.
        game.Run("key " + Session.Key(path[1], Session.SoftBeside(path[1]).transform.position), "wait 2");
        game.Walk(path, 0, path.Count - 1);
        Assert.Equal(10 - GameManager.sunTimeUsesPenal - GameManager.deadPenal, GameManager.currentPoints);
        game.Run("click Continue");
        Assert.Equal("menu", Engine.SceneName);
        // After Continue, level 1's stored best stays 9 with three stars, and the free sun use is
        // restored.
        Assert.Equal(9, GameManager.levelsScore[1]);
        Assert.Equal("ThreeStars", Texture("Level1"));
        Assert.True(GameManager.freeSunTime);
    }

    [Fact]
    public void SlidersSetTheVolumeLevelsAndTheMixer()
    {
        // The level is set before the Session so the menu's slider starts at 0.3; Session does not
        // reset musicLevel.
        GameManager.musicLevel = 0.3f;
        var game = new Session();
        Assert.Equal(0.3f, Session.Find("MusicSlider").GetComponent<Slider>().value);
        // Moving the music slider plays a test sound at the new volume.
        Assert.Contains("sound: TestSound at volume 0.1", game.Run("slide MusicSlider 0.1"));
        game.Run("slide SFXSlider 0.01");
        Assert.Equal((0.1f, 0.01f), (GameManager.musicLevel, GameManager.SFXLevel));
        Scenes.Mixer.GetFloat("MusicLevel", out var music);
        Scenes.Mixer.GetFloat("SFXLevel", out var sfx);
        // Both values fit 20·log10 of the slider level: 0.1 gives -20 and 0.01 gives -40.
        Assert.Equal((-20f, -40f), (music, sfx));
    }

    [Fact]
    public void PauseStopsTheGameResumeHidesThePanelAfterItsClipAndExitQuits()
    {
        var game = new Session();
        game.Play(1);
        // While the game is paused, a D press and a 2 s wait leave the player at the start.
        game.Run("click Pause", "key D", "wait 2");
        Assert.True(Shown("PausePanel"));
        Assert.Equal(Session.StartAt, Session.PlayerAt);
        // Resume plays the panel's clip, and the panel stays up at 0.3 s but is gone by 0.6 s.
        Assert.Contains("sound: PausePanel", game.Run("click Resume", "wait 0.3"));
        Assert.True(Shown("PausePanel"));
        game.Run("wait 0.3");
        Assert.False(Shown("PausePanel"));
        game.Run("wait 1");
        // No key is pressed after Resume, yet the player has left the start by now.
        Assert.NotEqual(Session.StartAt, Session.PlayerAt);
        // Exit on the menu prints the quit line.
        Assert.Contains("Application quit", game.Run("load menu", "click Exit"));
    }

    [Fact]
    public void DropdownSampleShowsBothSelectedValues()
    {
        // Picks options 1 and 2 in the two dropdowns, then clicks the button that writes the
        // selection.
        new Session().Run("load dropdown", "pick DropdownWithoutPlaceholder 1", "pick DropdownWithPlaceholder 2", "click Button");
        Assert.Equal("Selected values:\n1 - 2", Session.Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text);
    }
}
