/*
 * Checks each level's full cycle and the commands that act on the board, driven through Session so
 * every run starts from cleared prefs and a seeded scramble. A win is made by Solve plus a short
 * drag, then read back from the game-over panel, the star bits saved in PlayerPrefs and the menu's
 * icons. Other tests toggle discovery with "mode", rescramble with "replay" and return to the
 * level list with "leave".
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary> Each level, with a board point inside a track it can turn or push when solved. </summary>
    [Theory]
    [InlineData(1, 1, -2f, 0f)]
    [InlineData(1, 2, -2f, 0f)]
    [InlineData(1, 3, 1.2f, 1.2f)]
    [InlineData(1, 4, -2f, 0f)]
    [InlineData(1, 5, 0f, -1f)]
    [InlineData(1, 6, -2f, 0f)]
    [InlineData(2, 1, -2f, 0f)]
    [InlineData(2, 2, 0f, 1.5f)]
    [InlineData(2, 3, 0f, 0.5f)]
    [InlineData(2, 4, 2f, 0f)]
    [InlineData(3, 1, 0f, 0.8f)]
    [InlineData(3, 2, -1.13f, 1.4f)]
    [InlineData(4, 1, -1.13f, 1.6f)]
    [InlineData(4, 2, -1.98f, 1.4f)]
    public void EachLevelLoadsScrambledAndOnceSolvedShowsGameOverAndSavesItsStar(int category, int slot, float x, float z)
    {
        Commands run = Session.Open(category, slot);
        Level level = run.Level();
        Assert.Equal($"C{category}_{slot}", level.GetType().Name);
        Assert.Contains(level.GetPieces(), p => !level.Test(p));

        level.Solve();
        // Solve only places the pieces; the 8-pixel drag inside a track is the input after which
        // the game-over panel is expected.
        run.Drag(x, z, x + 0.08f, z);
        Assert.True(run.scene.game.gameOverPanel.activeSelf);
        // Stars are bits per category: 1 << slot - 1 shifts by slot - 1, so level 2_3 stores 4
        // under key c1.
        Assert.Equal(1 << slot - 1, PlayerPrefs.GetInt($"c{category - 1}"));

        run.Run("ok");
        Menu menu = run.scene.menu;
        Assert.True(menu.levelPanel.activeSelf);
        Assert.False(run.scene.game.gameOverPanel.activeSelf);
        Assert.Same(menu.orangeEntry, menu.categories.GetChild(category - 1).GetChild(slot - 1).GetComponent<Image>().material);
        Assert.StartsWith("1 / ", menu.scroll.GetChild(category - 1).GetChild(2).GetComponent<Text>().text);
    }

    [Fact]
    public void WinningALevelAgainCountsItsStarOnce()
    {
        Commands run = Session.Open(1, 1);
        for (int i = 0; i < 2; i++)
        {
            run.Level().Solve();
            run.Drag(-2, 0, -1.92f, 0);
            run.Run("ok");
            run.Run("level 1");
        }
        // Two wins of level 1_1 still count one star out of six.
        Assert.Equal("1 / 6", run.scene.menu.scroll.GetChild(0).GetChild(2).GetComponent<Text>().text);
    }

    [Fact]
    public void DiscoveryShowsTheSolvedBoardAwardsNoStarAndGivesBackThePlayedOne()
    {
        Commands run = Session.Open(1, 1);
        Level level = run.Level();
        // Kept to show that discovery mode hands back the scrambled board unchanged.
        Vector3[] played = level.GetPieces().Select(p => p.LocalPosition).ToArray();
        run.Run("mode");
        Assert.True(run.scene.game.showWhenDiscovery.activeSelf);
        Assert.False(run.scene.game.showWhenPlay.activeSelf);
        Assert.All(level.GetPieces(), p => Assert.True(level.Test(p)));
        run.Drag(-2, 0, -1.92f, 0);
        Assert.False(run.scene.game.gameOverPanel.activeSelf);
        // A drag in discovery neither ends the game nor saves a star.
        Assert.Equal(0, PlayerPrefs.GetInt("c0"));
        run.Run("mode");
        Assert.True(run.scene.game.showWhenPlay.activeSelf);
        Assert.Equal(played, level.GetPieces().Select(p => p.LocalPosition).ToArray());
    }

    [Fact]
    public void ReplayScramblesAgainInPlayAndSolvesInDiscovery()
    {
        Commands run = Session.Open(1, 1);
        Level level = run.Level();
        run.Arc(-1.27f, 0, 1, 180, 150);
        run.Run("replay");
        // Replay resets every track to state 0 and on position, while the pieces are scrambled
        // again.
        Assert.All(level.tracks, t => Assert.True(t.onRightPosition && t.state == 0));
        Assert.Contains(level.GetPieces(), p => !level.Test(p));
        run.Run("mode");
        run.Arc(-1.27f, 0, 1, 180, 120);
        run.Run("replay");
        // In discovery, replay leaves every piece on its target.
        Assert.All(level.GetPieces(), p => Assert.True(level.Test(p)));
    }

    [Fact]
    public void LeaveClearsTheBoardAndReturnsToTheLevels()
    {
        Commands run = Session.Open(2, 3);
        run.Run("leave");
        Assert.True(run.scene.menu.levelPanel.activeSelf);
        Assert.False(run.scene.menu.gamePanel.activeSelf || run.scene.game.face.activeSelf || run.scene.game.enabled);
        // No pieces remain under the ground after leaving.
        Assert.Equal(0, run.scene.menu.ground.transform.childCount);
    }
}
