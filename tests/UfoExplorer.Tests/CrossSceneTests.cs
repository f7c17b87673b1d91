/*
 * Checks CrossSceneScript's saving and loading: the save files written on first start, records and
 * the death total read back from a file that saveRecords wrote, and the stars and unlocked levels
 * worked out from them.
 */
using System.IO;
using Xunit;

// CrossSceneScript on the crossSceneData object that every scene holds.
public class CrossSceneTests : GameTest
{
    [Fact]
    public void firstStartWritesTheSaveFiles() {
        start();
        Assert.True(File.Exists(Path.Combine(data, "ufoData3.dat")));
        Assert.True(File.Exists(Path.Combine(data, "ufoInvC.dat")));
        Assert.Equal(0, cross.starsWon);
        Assert.Equal(1, cross.currentLevel);
    }

    // Levels 1 to 5 played: three stars each open the next two groups, one star each leaves group 2 locked.
    [Theory]
    [InlineData(4.0, 15, 15, 6)]
    [InlineData(20.0, 5, 5, 1)]
    public void savedRecordsLoadBack(double recordTime, int stars, int lastPlayable, int firstUnplayed) {
        // Attribute arguments can't be decimal, so the record time arrives as a double and is
        // converted here.
        decimal time = (decimal)recordTime;
        saveRecords(time, time, time, time, time);
        start();
        Assert.Equal(stars, cross.starsWon);
        Assert.Equal(4, cross.totalDeathCount);
        // The playable levels are read only after this call has worked them out from the loaded
        // records.
        cross.setLastPlayableLevel();
        Assert.Equal(lastPlayable, cross.lastPlayableLevel);
        Assert.Equal(firstUnplayed, cross.firstUnplayedPlayableLevel);
    }

    [Theory]
    [InlineData(-1, 0)]
    [InlineData(9, 1)]
    [InlineData(8, 2)]
    [InlineData(5, 3)]
    public void levelStarsComeFromTheRecordAgainstTheLevelTimes(int recordTime, int stars) {
        start();
        // Row 0, column 3 holds level 1's record. Per these cases, 9 earns one star, 8 two and 5
        // three, while -1, no record, earns none.
        cross.levelsList[0, 3] = recordTime;
        Assert.Equal(stars, cross.getLevelCurrentStars(1));
    }

    [Fact]
    public void ufoXnetRecordsListEachLevelsRecordAndPlays() {
        saveRecords(-1, 12.345m);
        start();
        string records = cross.createUfoXnetRecordsString();
        // Each level adds its number, its record and its column 4 count, each followed by a bar;
        // level 2's 12.345 shows as 12.34.
        Assert.StartsWith("1|-1|0|2|12.34|1|3|-1|0|", records);
        Assert.EndsWith("105|-1|0|", records);
    }
}
