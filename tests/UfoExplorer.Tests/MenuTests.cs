/*
 * Drives the menus by clicking named buttons and checks the scene each click loads, the texts and
 * sprites shown, and the lines printed for links and quitting. The settings test calls start twice
 * on one save folder to see the saved settings read back.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void startScreenShowsTheVersionAndOpensEachScreenAndLink() {
        start();
        Assert.Equal("v1.0", text("versionText"));
        // Each link button prints "Opened URL:" and its address to the console, which GameTest
        // captures in output.
        run("click btnWebsite", "click btnAppStore", "click btnGooglePlay");
        Assert.Contains("Opened URL: http://www.gamestudio.example", output.ToString());
        Assert.Contains("Opened URL: https://itunes.apple.com/us/app/ufo-explorer/", output.ToString());
        Assert.Contains("Opened URL: https://play.google.com/store/apps/details?id=com.example.UFO", output.ToString());
        run("click btnLevels");
        Assert.Equal("ufoLevels", scene);
        run("click btnBack", "click btnAbout");
        Assert.Equal("ufoAboutCredits", scene);
        run("click btnClose", "click btnSettings");
        Assert.Equal("ufoSettings", scene);
        run("click btnClose", "click btnPlay");
        Assert.Equal("ufoLevel1", scene);
        Assert.Equal(1, cross.currentLevel);
    }

    [Fact]
    public void levelSelectionShowsPagesOfLevelsAndOpensOnlyReachableOnes() {
        start();
        run("click btnLevels");
        // With nothing saved, page EASY lists levels 1 to 15 and only level 1 opens. Groups 2 and
        // 3 show the stars they need, 7 and 14, each followed by a space.
        Assert.Equal("0", text("totalStarsDisplay"));
        Assert.Equal("EASY", text("difficultyText"));
        Assert.Equal("5", find("btnLevel5").transform.Find("levelNumber").GetComponent<Text>().text);
        Assert.True(clickable("btnLevel1"));
        Assert.False(clickable("btnLevel2"));
        Assert.Null(find("locked1"));
        Assert.Equal("7 ", text("TextLocked2"));
        Assert.Equal("14 ", text("TextLocked3"));
        // Pages hold 15 levels each, so page 2 starts at 16 and page 7 ends at 105; the arrow is
        // disabled at either end.
        run("click btnRight");
        Assert.Equal("MEDIUM", text("difficultyText"));
        Assert.Equal("16", find("btnLevel1").transform.Find("levelNumber").GetComponent<Text>().text);
        Assert.Equal("21 ", text("TextLocked1"));
        for (int i = 0; i < 6; i++) { run("click btnRight"); }
        Assert.Equal("LEGEND!!!", text("difficultyText"));
        Assert.Equal("105", find("btnLevel15").transform.Find("levelNumber").GetComponent<Text>().text);
        Assert.False(clickable("btnRight"));
        for (int i = 0; i < 7; i++) { run("click btnLeft"); }
        Assert.Equal("EASY", text("difficultyText"));
        Assert.False(clickable("btnLeft"));
        // Clicking a locked level stays on the selection screen.
        run("click btnLevel2");
        Assert.Equal("ufoLevels", scene);
        run("click btnLevel1");
        Assert.Equal("ufoLevel1", scene);
        // Escape in a level returns to the start screen; from there, levels and then back land on
        // it again.
        run("hold escape 1", "click btnLevels", "click btnBack");
        Assert.Equal("ufoStartScreen", scene);
    }

    [Fact]
    public void levelButtonsShowRecordsStarsAndOpenTheNextLevel() {
        saveRecords(4.5m, 6);
        start();
        run("click btnLevels");
        // Records of 4.5 and 6 earn three and two stars, five in all. Level 3 opens since level 2
        // has a record, while level 4 stays locked.
        Assert.Equal("5", text("totalStarsDisplay"));
        Transform level1 = find("btnLevel1").transform, level2 = find("btnLevel2").transform;
        Assert.Equal("4.50", level1.Find("levelRecord").GetComponent<Text>().text);
        Assert.Equal("lvlStarGold", level1.Find("star3").GetComponent<Image>().sprite.name);
        Assert.Equal("lvlStarGold", level2.Find("star2").GetComponent<Image>().sprite.name);
        Assert.Equal("lvlStarBlack", level2.Find("star3").GetComponent<Image>().sprite.name);
        Assert.True(clickable("btnLevel3"));
        Assert.False(clickable("btnLevel4"));
        run("click btnLevel3");
        Assert.Equal("ufoLevel3", scene);
        Assert.Equal(3, cross.currentLevel);
    }

    [Fact]
    public void settingsAreSavedOnCloseAndReadBackAtTheNextStart() {
        start();
        // The slider sets the volume of crossSceneData's AudioSource at once. A track button swaps
        // the clip and the on and off sprites.
        run("click btnSettings", "slide slider 0.3");
        AudioSource music = find("crossSceneData").GetComponent<AudioSource>();
        Assert.Equal(0.3f, music.volume);
        run("click track2");
        Assert.Equal("track2", music.clip.name);
        Assert.Equal("btnOn", find("track2").GetComponent<Image>().sprite.name);
        Assert.Equal("btnOff", find("track1").GetComponent<Image>().sprite.name);
        run("toggle invertToggle", "click btnClose");
        Assert.Equal("ufoStartScreen", scene);
        // Closing settings writes UfoSettings.dat and returns to the start screen.
        Assert.True(File.Exists(Path.Combine(data, "UfoSettings.dat")));

        // A second start on the same folder reads that file back into the music, the control
        // setting and the settings screen's controls.
        start();
        music = find("crossSceneData").GetComponent<AudioSource>();
        Assert.Equal(0.3f, music.volume);
        Assert.Equal("track2", music.clip.name);
        Assert.True(cross.invertControls);
        run("click btnSettings");
        Assert.Equal(0.3f, find("slider").GetComponent<Slider>().value);
        Assert.Equal("btnOn", find("track2").GetComponent<Image>().sprite.name);
        Assert.True(find("invertToggle").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void aboutScreenClosesRatesVisitsAndOpensSettings() {
        start();
        run("click btnAbout", "click btnRate", "click btnWebsite");
        Assert.Contains("Opened URL: market://details?id=com.example.UFO", output.ToString());
        Assert.Contains("Opened URL: http://studio.example/ufoexplorer/privacy_policy.html", output.ToString());
        run("click btnSettings");
        Assert.Equal("ufoSettings", scene);
        run("click btnClose", "click btnAbout", "click btnClose");
        Assert.Equal("ufoStartScreen", scene);
    }

    [Fact]
    public void escapeReturnsToTheStartScreenAndQuitsFromThere() {
        start();
        run("click btnPlay", "hold escape 1");
        Assert.Equal("ufoStartScreen", scene);
        Assert.False(Host.quit);
        run("hold escape 1");
        // Escape on the start screen quits: Host.quit turns true and the game prints
        // Application.Quit.
        Assert.True(Host.quit);
        Assert.Contains("Application.Quit", output.ToString());
    }
}
