/*
 * Drives the menu through text commands, starting either from Session.Start or from a new Commands
 * after seeding PlayerPrefs directly, since the menu shows saved stars as soon as it is built.
 * Assertions cover panel visibility, the category icons' texts and materials, scroll limits, link
 * commands echoed to the console and the quit commands that end the run.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PlayOpensTheCategoriesAndBackReturnsToTheTitle()
    {
        Commands run = Session.Start();
        Menu menu = run.scene.menu;
        run.Run("play");
        Assert.False(menu.title.activeSelf || menu.menuPanel.activeSelf);
        Assert.True(menu.levelPanel.activeSelf && menu.scroll.gameObject.activeSelf);
        run.Run("back");
        Assert.True(menu.title.activeSelf && menu.menuPanel.activeSelf);
        Assert.False(menu.levelPanel.activeSelf);
    }

    [Fact]
    public void CategoryIconsCountSavedStarsAndScrollWithinBounds()
    {
        PlayerPrefs.DeleteAll();
        // 0b101 sets the bits for levels 1 and 3 of category 2, which the icon shows as 2 / 4.
        PlayerPrefs.SetInt("c1", 0b101);
        Commands run = new Commands();
        RectTransform scroll = run.scene.menu.scroll;
        Assert.Equal(new[] { "Category 2", "Circle chains", "2 / 4" }, Texts(scroll.GetChild(1)));
        // Category 1 has no saved key, so it counts 0 / 6.
        Assert.Equal("0 / 6", Texts(scroll.GetChild(0))[2]);
        run.Run("play");
        run.Run("scroll -300");
        Assert.Equal(190, scroll.localPosition.x);
        run.Run("scroll -5000");
        // A far larger scroll stops at -490, the limit of the strip.
        Assert.Equal(-490, scroll.localPosition.x);
    }

    [Fact]
    public void ACategoryListsItsLevelButtonsAndOpensItsLevels()
    {
        PlayerPrefs.DeleteAll();
        // Only level 2 of category 4 is starred, so the first button gets no material and the
        // second the orange one.
        PlayerPrefs.SetInt("c3", 0b10);
        Commands run = new Commands();
        Menu menu = run.scene.menu;
        run.Run("play");
        run.Run("category 4");
        Transform panel = menu.categories.GetChild(3);
        Assert.True(panel.gameObject.activeSelf);
        Assert.False(menu.scroll.gameObject.activeSelf);
        Assert.Equal(2, panel.childCount);
        // Each level button holds its number text and an image of the level's sprite.
        Assert.Equal("2.", panel.GetChild(1).GetChild(0).GetComponent<Text>().text);
        Assert.Equal("4_2", panel.GetChild(1).GetChild(1).GetComponent<Image>().sprite.name);
        Assert.Null(panel.GetChild(0).GetComponent<Image>().material);
        Assert.Same(menu.orangeEntry, panel.GetChild(1).GetComponent<Image>().material);
        run.Run("level 2");
        Assert.IsType<C4_2>(run.Level());
        Assert.True(menu.gamePanel.activeSelf && run.scene.game.enabled);
        Assert.False(menu.levelPanel.activeSelf);
        // The game panel shows the chosen level's sprite.
        Assert.Equal("4_2", run.scene.game.showWhenPlay.GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void BackFromACategoryReturnsToTheCategoryList()
    {
        Commands run = Session.Start();
        run.Run("play");
        run.Run("category 2");
        run.Run("back");
        Assert.True(run.scene.menu.scroll.gameObject.activeSelf);
        Assert.False(run.scene.menu.categories.GetChild(1).gameObject.activeSelf);
        Assert.True(run.scene.menu.levelPanel.activeSelf);
    }

    [Fact]
    public void AdAndDeveloperOpenTheirLinks()
    {
        Commands run = Session.Start();
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Link commands write their result to the console; it is captured here and restored in
        // finally so later tests keep the real one.
        Console.SetOut(output);
        try
        {
            run.Run("ad");
            run.Run("developer");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Opened https://store.example/app/100000", output.ToString());
        Assert.Contains("Opened https://store.example/developer/100000", output.ToString());
    }

    [Theory]
    [InlineData("exit")]
    [InlineData("escape")]
    public void QuitAndEscapeEndTheGame(string command)
    {
        Commands run = Session.Start();
        run.Run(command);
        Assert.True(run.Ended);
    }

    /// <summary>
    /// Reads a category icon's three texts in order: number, name and star count, as the asserts
    /// above expect.
    /// </summary>
    static string[] Texts(Transform t) => new[]
    {
        t.GetChild(0).GetComponent<Text>().text, t.GetChild(1).GetComponent<Text>().text, t.GetChild(2).GetComponent<Text>().text
    };
}
