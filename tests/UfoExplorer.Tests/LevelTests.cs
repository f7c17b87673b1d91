/*
 * Plays level scenes frame by frame and checks the UFO's physics, the hazards, and the screens and
 * saved data that follow a landing or a crash. play sets the current level before loading the
 * scene, as the menu buttons do. hold releases every key once its frames are run. saved reads the
 * save file from disk, so the checks see what was written rather than what is in memory.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A level played in the host's level layout with keys and frames.
public class LevelTests : GameTest
{
    void play(int level) {
        start();
        cross.currentLevel = level;
        run("scene ufoLevel" + level);
    }

    void hold(KeyCode key, int frames) {
        Engine.keys.Add(key);
        run("frames " + frames);
        Engine.keys.Clear();
    }

    UfoData saved() {
        using (FileStream file = File.OpenRead(Path.Combine(data, "ufoData3.dat"))) {
            return (UfoData)new BinaryFormatter().Deserialize(file);
        }
    }

    static string sprite(string name) { return find(name).GetComponent<Image>().sprite.name; }

    [Fact]
    public void thrustLiftsLeansUsesFuelAndStartsTheLevel() {
        start();
        run("click btnPlay");
        // The level opens on a start screen, with the timer at 0.00 until the first thrust.
        Assert.Equal("level 1", text("startScreenLevel"));
        Assert.Equal("0.00", text("levelTimer"));
        // The left thruster alone pushes the UFO right and tilts it slightly clockwise, which
        // eulerAngles reports as 350 to 359.9 because angles wrap past 0.
        hold(KeyCode.LeftArrow, 30);
        Assert.NotNull(find("thrusterLightLeft"));
        Assert.Null(find("thrusterLightRight"));
        Assert.True(find("particleLeftThrust").GetComponent<ParticleSystem>().emission.enabled);
        Assert.InRange(find("Ufo1").transform.eulerAngles.z, 350, 359.9f);
        Assert.True(body.velocity.x > 0);
        // Both thrusters together lift the UFO; after 60 frames of thrust in all, fuel sits
        // between 80 and 95 and the start screen is gone.
        run("hold left+right 30");
        Assert.True(body.position.y > 1.5f);
        Assert.InRange(ufo.fuel, 80, 95);
        Assert.Null(find("startScreen"));
        Assert.Null(find("thrusterLightLeft"));
        run("frames 60");
        Assert.NotEqual("0.00", text("levelTimer"));
        Assert.Equal("1", text("levelIndicator"));
        Assert.Equal("--", text("levelRecordTime"));
        Assert.Equal("0", text("deathCount"));
        Assert.EndsWith(" FPS", text("fpsText"));
        Assert.True(find("fuel_mask").GetComponent<RectTransform>().anchoredPosition.x < 15);
    }

    [Fact]
    public void touchesAndInvertedControlsPickTheThruster() {
        start();
        // A touch at screen point (1000, 300), held for 20 frames, sends the UFO left. With
        // controls inverted, the right key then sends it right.
        run("click btnPlay", "touch 1000 300 20");
        Assert.True(body.velocity.x < 0);
        cross.invertControls = true;
        run("hold right 30");
        Assert.True(body.velocity.x > 0);
    }

    [Fact]
    public void fuelBlinksWhenLowAndRunsOut() {
        start();
        run("click btnPlay");
        // 1100 frames of steering keep thrusters firing long enough to empty the tank, setting the
        // low fuel blink on the way.
        fly(-6, 3, 1100);
        Assert.True(find("fuelLow").GetComponent<Animator>().GetBool("fuelLow"));
        Assert.True(ufo.fuel <= 0);
    }

    [Fact]
    public void landingSlowlyOnTheBluePadCompletesTheLevel() {
        start();
        run("click btnPlay");
        fly(12, 3, 240, 6);
        Assert.InRange(find("MainCamera").transform.position.x, 9, 15);
        fly(12, 0.75f, 300, 2);
        Assert.NotNull(find("levelCompletePanel"));
        Assert.NotNull(find("LevelNewRecord"));
        decimal time = cross.levelsList[0, 3];
        // A time between 5 and 8 beats the two-star mark of 8.00 but not the three-star mark of
        // 5.00, so star2 is gold and star3 black.
        Assert.InRange(time, 5, 8);
        Assert.Equal(time, saved().levelsList[0, 3]);
        Assert.Equal(1, saved().levelsList[0, 4]);
        Assert.Equal(text("levelTimer"), text("levelCompleteTime"));
        Assert.Equal("8.00", text("twoStarsText"));
        Assert.Equal("5.00", text("threeStarsText"));
        Assert.Equal("starGold", sprite("star2"));
        Assert.Equal("starBlack", sprite("star3"));
        // The share and rate buttons print the address they would open into the captured console
        // output.
        run("click twitter", "click facebook", "click btnRateThisGame");
        Assert.Contains("Opened URL: http://twitter.com/intent/tweet?text=Playing%20UFO%20Explorer.%20Just%20finished%20level%201%20in%20", output.ToString());
        Assert.Contains("Opened URL: http://www.facebook.com/dialog/feed?app_id=", output.ToString());
        Assert.Contains("Opened URL: market://details?id=com.bellanor.UFO", output.ToString());
        run("click btnContinue");
        Assert.Equal("ufoLevel2", scene);
    }

    [Theory]
    [InlineData(5, "ufoLevels")]
    [InlineData(105, "ufoXnet")]
    public void continueGoesToTheLevelsWhenTheNextIsLockedAndToXnetAfterTheLast(int level, string next) {
        // Level 6 is in a group that needs 7 stars, more than one landing on level 5 can give, so
        // continue leads to level selection; after level 105, the last, it leads to ufoXnet.
        play(level);
        landOnTheBluePad();
        run("click btnContinue");
        Assert.Equal(next, scene);
    }

    [Fact]
    public void replayAndLevelsFromTheCompletedLevel() {
        play(2);
        landOnTheBluePad();
        run("click btnReplay");
        Assert.Equal("ufoLevel2", scene);
        Assert.Null(find("levelCompletePanel"));
        Assert.NotEqual("--", text("levelRecordTime"));
        landOnTheBluePad();
        // Column 4 counts completions: a second landing on level 2 raises it to 2.
        Assert.Equal(2, cross.levelsList[1, 4]);
        run("click btnLevels");
        Assert.Equal("ufoLevels", scene);
    }

    [Fact]
    public void crashingIntoAWallExplodesCountsTheDeathAndOpensTheDeathScreen() {
        start();
        run("click btnPlay");
        // At x -25 the UFO ends in the left wall, past x -17, while the camera stops at -20 + 5 ×
        // 1280/720, about -11.11, instead of following.
        fly(-25, 2, 400, 6);
        run("frames 60");
        Assert.True(body.position.x < -17);
        Assert.Equal(-20 + 5 * 1280 / 720f, find("MainCamera").transform.position.x, 0.01f);
        Assert.True(find("Ufo1").GetComponent<Animator>().GetBool("collision"));
        // The death is counted in memory and in the saved total at once, but the on-screen counter
        // updates only after 30 more frames.
        Assert.Equal(1, cross.deathCount);
        Assert.Equal(1, saved().totalDeathCount);
        Assert.NotNull(find("deathBtnReplay"));
        Assert.NotNull(find("deathBtnLevels"));
        // No checkpoint was reached, so no checkpoint button is offered.
        Assert.Null(find("deathBtnCheckpoint"));
        run("frames 30");
        Assert.Equal("1", text("deathCount"));
        run("click deathBtnReplay");
        Assert.Null(find("deathPanel"));
        fly(-25, 2, 400, 6);
        run("frames 60", "click deathBtnLevels");
        Assert.Equal("ufoLevels", scene);
        Assert.Equal(2, cross.totalDeathCount);
    }

    [Fact]
    public void hittingAPadFasterThanFiveExplodes() {
        start();
        run("click btnPlay");
        // After hovering near y 4.4, 60 frames with no keys let the UFO drop onto the pad fast
        // enough to explode, still above y 0.5.
        fly(0, 4.4f, 120);
        run("frames 60");
        Assert.Equal(1, cross.deathCount);
        Assert.True(body.position.y > 0.5f);
    }

    [Fact]
    public void theTurretsBulletFiresReturnsAndCrashesTheUfo() {
        start();
        // The bullet is at y 20 after 30 frames and falls by frame 80. It is gone by frame 160 and
        // fired again by frame 185.
        run("click btnPlay", "frames 30");
        Transform bullet = find("bullet").transform;
        Assert.Equal(20, bullet.position.y);
        run("frames 50");
        Assert.True(bullet.position.y < 20);
        run("frames 80");
        Assert.Null(find("bullet"));
        run("frames 25");
        Assert.InRange(find("bullet").transform.position.y, 17, 20);
        fly(28, 5, 600, 6);
        Assert.Equal(1, cross.deathCount);
        Assert.InRange(body.position.x, 26, 30);
    }

    [Fact]
    public void aBulletThatHitsNothingIsFiredAgainFromTheTurret() {
        start();
        run("click btnPlay");
        // With no floor under the turret the first shot misses; the next one starts at the turret.
        find("col1").SetActive(false);
        run("frames 150");
        Assert.True(find("bullet").transform.position.y < -5.5f);
        run("frames 35");
        Assert.InRange(find("bullet").transform.position.y, 17, 20);
    }

    [Fact]
    public void theFuelUpZoneRefuelsAndSetsTheCheckpointToReplayFrom() {
        start();
        run("click btnPlay");
        // Hovering at (0, 7) in the fuel-up zone refuels the UFO, marks the checkpoint reached and
        // turns its text white.
        fly(0, 7, 240);
        float fuel = ufo.fuel;
        run("frames 10");
        Assert.True(ufo.fuel > fuel);
        Assert.True(cross.checkpointReached);
        Assert.Equal(Color.white, find("checkpointActive").GetComponent<Text>().color);
        decimal checkpointTime = cross.checkpointTime;
        fly(-20, 7, 300, 6);
        run("frames 60");
        Assert.Null(find("deathBtnReplay"));
        // With a checkpoint reached, the death screen swaps deathBtnReplay for deathBtnReplay2.
        Assert.NotNull(find("deathBtnReplay2"));
        run("click deathBtnCheckpoint");
        Assert.True(Vector2.Distance(new Vector2(0, 7), body.position) < 0.01f);
        Assert.Equal(checkpointTime, find("levelTimer").GetComponent<LevelTimerScript>().levelTime);
        // Replaying from the checkpoint puts the UFO back at (0, 7) with the timer at the
        // checkpoint time and time slowed to 0.01. Sixty frames barely move it, and the first key
        // press restores normal time.
        Assert.Equal(0.01f, Time.timeScale);
        run("frames 60");
        Assert.Equal(7, body.position.y, 0.1f);
        run("hold left 1");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void theEmpFieldStopsTheThrusters() {
        start();
        run("click btnPlay");
        fly(0, 12, 240);
        Assert.True(ufo.thrustersOperational);
        Assert.Null(find("emp_field_active1"));
        run("hold left+right 40");
        Assert.False(ufo.thrustersOperational);
        Assert.NotNull(find("emp_field_active1"));
        Assert.True(find("tesla_coil").GetComponent<Animator>().GetBool("tesla_active"));
        float fuel = ufo.fuel;
        run("hold left+right 5");
        // With the thrusters down, held keys burn no fuel and light no thruster.
        Assert.Equal(fuel, ufo.fuel);
        Assert.Null(find("thrusterLightLeft"));
    }

    [Fact]
    public void theBlackHolePullsTheUfoWithinItsPullDistance() {
        start();
        run("click btnPlay");
        // Hovering at x -6 settles with almost no sideways speed, so the hole's pull is negligible
        // there.
        fly(-6, 4, 300);
        Assert.True(body.velocity.magnitude < 1);
        Assert.Equal(0, body.velocity.x, 0.2f);
        // At the edge of its pull distance the pull is weak, and it grows with the square of nearness.
        fly(-7.5f, 4, 120);
        Assert.Equal(-7.5f, body.position.x, 0.2f);
        fly(-10.5f, 4, 120);
        Assert.True(body.position.x < -11.5f);
    }

    [Fact]
    public void theBrickBlockMovesBackAndForthAndSpinsItsCogs() {
        start();
        run("click btnPlay");
        Transform brick = find("brickBlock").transform;
        float least = 20, most = 20;
        for (int i = 0; i < 200; i++) {
            run("frames 5");
            // Clamp with the current x as upper bound keeps the smaller value, and as lower bound
            // the larger. least and most thus track the extremes of 200 samples taken 5 frames
            // apart, starting from 20.
            least = Mathf.Clamp(least, -100, brick.position.x);
            most = Mathf.Clamp(most, brick.position.x, 100);
        }
        Assert.InRange(least, 15.9f, 16.1f);
        Assert.InRange(most, 23.9f, 24.1f);
        Assert.NotEqual(0, brick.Find("block_inner").localEulerAngles.z);
        Assert.NotEqual(0, brick.Find("block_outter").localEulerAngles.z);
    }

    [Fact]
    public void landingPadsBobAndStayInTheirPlace() {
        start();
        run("click btnPlay");
        Transform pad = find("landingPadBlue").transform;
        run("frames 20");
        // The pad has left y 0 within 20 frames, yet 600 frames later it is within 0.2 of (12, 0).
        Assert.NotEqual(0, pad.position.y);
        run("frames 600");
        Assert.InRange(pad.position.y, -0.2f, 0.2f);
        Assert.InRange(pad.position.x, 11.8f, 12.2f);
    }

    [Fact]
    public void exploreModeHasNoLevelNumberOrRecordAndAllStars() {
        start();
        run("scene ufoLevelExplore1", "frames 30");
        Assert.Equal("Xplore", text("levelIndicator"));
        Assert.Equal("", text("levelRecordTime"));
        landOnTheBluePad();
        Assert.NotNull(find("levelCompletePanel"));
        Assert.Equal("starGold", sprite("star2"));
        Assert.Equal("starGold", sprite("star3"));
        // Landing in explore mode shows both stars gold, yet leaves level 1's saved record at -1
        // and its count at 0.
        Assert.Equal(-1, saved().levelsList[0, 3]);
        Assert.Equal(0, saved().levelsList[0, 4]);
    }
}
