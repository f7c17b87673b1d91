/*
 * Checks that a crash opens the ad screen in place of the usual death screen on the tenth death,
 * and not when ads are off. It drives the game with host commands and checks which named objects
 * exist.
 */
using UnityEngine;
using Xunit;

public class AdsTests : GameTest
{
    // Slides along the pad faster than 5, a crash, then waits past the ad's moment.
    void crash() {
        int deaths = cross.deathCount;
        run("hold right 70");
        // Steps one frame at a time until the death counter moves, so the wait fits however long
        // the crash takes.
        while (cross.deathCount == deaths) { run("frames 1"); }
        run("frames 40");
    }

    [Fact]
    public void everyTenthCrashOpensTheAdScreenWhoseAdCanBePlayed() {
        start();
        run("click btnPlay");
        for (int i = 1; i < 10; i++) {
            crash();
            Assert.Null(find("deathAdPanel"));
            run("frames 30");
            Assert.NotNull(find("deathPanel"));
            run("click deathBtnReplay");
        }
        crash();
        Assert.NotNull(find("deathAdPanel"));
        Assert.NotNull(find("deathBtnAdPlayAd"));
        Assert.Null(find("deathBtnAdReplayLevel"));
        Assert.Null(find("deathBtnAdLevels"));
        // The replay and levels buttons are hidden when the ad screen opens and show up within the
        // next 120 frames.
        run("frames 120");
        Assert.NotNull(find("deathBtnAdReplayLevel"));
        Assert.NotNull(find("deathBtnAdLevels"));
        Assert.Null(find("deathBtnAdCheckpoint"));
        run("click deathBtnAdPlayAd");
        Assert.Contains("Ad shown", output.ToString());
        Assert.Equal(1, AdsManagerScript.adsControl.lastAdStatus);
        Assert.NotNull(find("awesomeText"));
        Assert.Null(find("pleaseWatchText"));
        Assert.Null(find("deathBtnAdPlayAd"));
        run("click deathBtnAdReplayLevel");
        Assert.Equal("ufoLevel1", scene);
        Assert.Null(find("deathAdPanel"));
    }

    [Fact]
    public void noAdWhenAdsAreDisabled() {
        start();
        cross.adsEnabled = false;
        run("scene ufoLevel1");
        // Nine deaths are already counted, so this crash is the tenth, the one that brings the ad
        // screen when ads are on.
        cross.deathCount = 9;
        crash();
        Assert.Null(find("deathAdPanel"));
    }
}
