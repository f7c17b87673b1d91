/*
 * Runs a local StatsServer and hands its url to the game, then checks the fields posted for a
 * crash and for a landing on level 1, whose saved 20-second record is worth one star.
 */
using System.Collections.Generic;
using PlayStats;
using Xunit;

public class StatsTests : GameTest
{
    [Fact]
    public void eachPlayIsPostedToTheStatsServer() {
        using (StatsServer stats = new StatsServer()) {
            statsUrl = stats.url;
            saveRecords(20);
            start();
            run("click btnLevels", "click btnLevel1", "hold right 70", "frames 120");
            Dictionary<string, string> play;
            // TryTake waits up to ten seconds for each posted play to arrive.
            Assert.True(stats.plays.TryTake(out play, 10000));
            Assert.Equal("0", play["landed"]);
            Assert.Equal("1", play["level"]);
            Assert.Equal("1", play["levelStartStars"]);
            Assert.Equal(ufo.fuel.ToString(), play["fuel"]);
            run("click deathBtnReplay");
            landOnTheBluePad();
            Assert.True(stats.plays.TryTake(out play, 10000));
            Assert.Equal("1", play["landed"]);
            Assert.Equal("1", play["levelStartStars"]);
            Assert.Equal("2", play["levelStars"]);
        }
    }
}
