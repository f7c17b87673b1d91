/*
 * Keeps one object alive across scenes that carries game state and owns the per-level table of
 * star thresholds, best times and play counts. It stores that table and the player's settings as
 * BinaryFormatter files under Application.persistentDataPath. Awake keeps a single surviving
 * instance; Start loads audio and control settings, sets the explore and ufoXnet flags from the
 * active scene name, then loads saved progress, which recounts stars and works out which levels
 * are unlocked. After a level, saveStats updates the current row and rewrites the save, and
 * syvezoStatsPlayPost sends a summary of the attempt, read partly from scene objects, to a stats
 * URL.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.UI;

public class CrossSceneScript : MonoBehaviour {

    /// <summary>
    /// Shared instance set by the first Awake; other scripts reach the persistent data through it,
    /// and Update also goes through it.
    /// </summary>
    public static CrossSceneScript crossSceneDataControl;

    public bool invertControls = false;

    public bool adsEnabled;
    public int adsDisplayDeathsCounter;

    public bool ufoXnet;
    public bool exploreMode;
    public int currentLevel;
    public int lastPlayableLevel;
    public int firstUnplayedPlayableLevel;
    /// <summary>
    /// Used to build the resource name "track" + track in checkSettings, so the default 1 loads
    /// "track1" until a settings file overrides it.
    /// </summary>
    public int track = 1;
    public bool checkpointReached;
    public Vector3 checkpointPosition;
    public decimal checkpointTime;
    public decimal levelTimer;
    public decimal levelRecordTime;
    public float volume;
    public int starsWon;

    public int deathCount;
    public int totalDeathCount;
    /// <summary>
    /// Bounds every loop over levelsList rows, so it must not exceed the number of rows in the
    /// table below.
    /// </summary>
    public int totalLevels = 105;

    /// <summary>
    /// One row per level: column 0 is the level number, column 1 is the time at or under which a
    /// recorded run earns 2 stars, column 2 is the time for 3 stars, column 3 is the best time with
    /// -1 meaning no record, and column 4 counts finished attempts. Row i holds level i + 1. Only
    /// columns 3 and 4 are restored from the save, so columns 0 to 2 always come from this
    /// initializer.
    /// </summary>
    public decimal[,] levelsList = new decimal[,] { {1,8,5,-1,0 }, 
                                                    {2,7,4.5m,-1,0}, 
                                                    {3,9,6,-1,0}, 
                                                    {4,10,7,-1,0}, 
                                                    {5,12,8,-1,0}, 
                                                    {6,15,10,-1,0}, 
                                                    {7,16,10,-1,0}, 
                                                    {8,14,8,-1,0}, 
                                                    {9,16,12,-1,0}, 
                                                    {10,17,13,-1,0},
                                                    {11,18,15,-1,0}, 
                                                    {12,17,13,-1,0}, 
                                                    {13,14,10,-1,0}, 
                                                    {14,16,11,-1,0}, 
                                                    {15,16,12,-1,0}, 
                                                    {16,18,12,-1,0}, 
                                                    {17,23,18,-1,0},
                                                    {18,19,15,-1,0}, 
                                                    {19,15,11,-1,0}, 
                                                    {20,15,11,-1,0}, 
                                                    {21,17,12,-1,0}, 
                                                    {22,20,15,-1,0}, 
                                                    {23,22,17,-1,0}, 
                                                    {24,20,15,-1,0},
                                                    {25,28,22,-1,0}, 
                                                    {26,29,23,-1,0}, 
                                                    {27,22,16,-1,0}, 
                                                    {28,22,16,-1,0}, 
                                                    {29,28,22,-1,0}, 
                                                    {30,30,21,-1,0},
                                                    {31,15,11,-1,0}, 
                                                    {32,25,19,-1,0}, 
                                                    {33,30,24,-1,0}, 
                                                    {34,31,24,-1,0}, 
                                                    {35,23,17,-1,0}, 
                                                    {36,24,18,-1,0},
                                                    {37,18,14,-1,0}, 
                                                    {38,29,23,-1,0}, 
                                                    {39,28,22,-1,0}, 
                                                    {40,37,29,-1,0}, 
                                                    {41,29,23,-1,0}, 
                                                    {42,30,24,-1,0}, 
                                                    {43,47,34,-1,0}, 
                                                    {44,47,34,-1,0},
                                                    {45,27,21,-1,0}, 
                                                    {46,17,12,-1,0}, 
                                                    {47,26,20,-1,0}, 
                                                    {48,26,18,-1,0},
                                                    {49,30,22,-1,0},
                                                    {50,32,23,-1,0},
                                                    {51,16,13,-1,0},
                                                    {52,17,14,-1,0},
                                                    {53,17,14,-1,0},
                                                    {54,20,15,-1,0},
                                                    {55,21,17,-1,0},
                                                    {56,21,17,-1,0},
                                                    {57,24,18,-1,0},
                                                    {58,28,22,-1,0},
                                                    {59,27,21,-1,0},
                                                    {60,14,10,-1,0},
                                                    {61,24,20,-1,0},
                                                    {62,40,30,-1,0},
                                                    {63,20,15,-1,0},
                                                    {64,16,13,-1,0},
                                                    {65,50,35,-1,0},
                                                    {66,25,20,-1,0},
                                                    {67,27,22,-1,0},
                                                    {68,18,14,-1,0},
                                                    {69,15,12,-1,0},
                                                    {70,25,20,-1,0},
                                                    {71,32,25,-1,0},
                                                    {72,32,25,-1,0},
                                                    {73,32,25,-1,0},
                                                    {74,38,32,-1,0},
                                                    {75,18,13,-1,0},
                                                    {76,28,22,-1,0},
                                                    {77,25,20,-1,0},
                                                    {78,24,19,-1,0},
                                                    {79,38,31,-1,0},
                                                    {80,22,17,-1,0},
                                                    {81,30,24,-1,0},
                                                    {82,26,19,-1,0},
                                                    {83,28,21,-1,0},
                                                    {84,32,26,-1,0},
                                                    {85,23,18,-1,0},
                                                    {86,26,20,-1,0},
                                                    {87,26,20,-1,0},
                                                    {88,45,37,-1,0},
                                                    {89,31,25,-1,0},
                                                    {90,75,60,-1,0},
                                                    {91,75,60,-1,0},
                                                    {92,75,60,-1,0},
                                                    {93,75,60,-1,0},
                                                    {94,75,60,-1,0},
                                                    {95,95,80,-1,0},
                                                    {96,55,45,-1,0},
                                                    {97,55,45,-1,0},
                                                    {98,55,45,-1,0},
                                                    {99,75,60,-1,0},
                                                    {100,55,45,-1,0},
                                                    {101,95,80,-1,0},
                                                    {102,70,55,-1,0},
                                                    {103,75,60,-1,0},
                                                    {104,95,80,-1,0},
                                                    {105,15,10,-1,0}
                                                    };

    /// <summary>
    /// Set to true in loadUserLevelsData when the current level already has a stored time; it is
    /// not cleared there.
    /// </summary>
    public bool levelHasRecord;

    public string urlSYVEZOStatsPost = "https://www.ufostats.example/stats/saveplayufo/?api";

    // Use this for initialization
    void Awake() {
        // The first instance marks itself DontDestroyOnLoad and becomes the shared one; any copy
        // created when a later scene loads destroys itself, so the loaded data is never reset by a
        // scene change.
        if (crossSceneDataControl == null) {
            DontDestroyOnLoad(gameObject);
            crossSceneDataControl = this;
        } else if (crossSceneDataControl != this) {
            Destroy(gameObject);
        }
    }

    void Start() {
        // Settings are read first so music and inverted controls apply even when no progress file
        // exists yet.
        checkSettings();

        // The mode flags must be set before loadUserLevelsData, which skips the record lookup for
        // the current level in explore and ufoXnet scenes.
        if (SceneManager.GetActiveScene().name == "ufoLevelExplore1") {
            exploreMode = true;
        } else {
            exploreMode = false;
        }

        if (SceneManager.GetActiveScene().name == "ufoXnet") {
            ufoXnet = true;
        } else {
            ufoXnet = false;
        }

        loadUserLevelsData();
    }

    //data persistency
    public void loadUserLevelsData() {
        // Both counters are reset so a repeated call recounts stars from the stored times instead
        // of adding to the old total.
        lastPlayableLevel = 1;
        BinaryFormatter bf = new BinaryFormatter();
        starsWon = 0;
        UfoInvertControls ifile2 = new UfoInvertControls();
        UfoData ifile = new UfoData();
        if (File.Exists(Application.persistentDataPath + "/ufoData3.dat")) {
            FileStream file = File.Open(Application.persistentDataPath + "/ufoData3.dat", FileMode.Open);
            ifile = (UfoData)bf.Deserialize(file);
            file.Close();

            // Copies only the best time and attempt count from the save, keeping the thresholds
            // from the code table. Stars are recounted here: a recorded level gives 1, plus 1 if
            // its time is at or under column 1, plus 1 if at or under column 2. For level 1 (8 and
            // 5) a time of 6 gives 2 stars and 4.9 gives 3.
            for (int i = 0; i < ifile.levelsList.GetLength(0); i++) {
                levelsList[i, 3] = ifile.levelsList[i, 3];
                levelsList[i, 4] = ifile.levelsList[i, 4];
                if (levelsList[i, 3] > -1) {
                    starsWon++;
                    if (levelsList[i, 3] <= levelsList[i, 1]) {
                        starsWon++;
                    }
                    if (levelsList[i, 3] <= levelsList[i, 2]) {
                        starsWon++;
                    }
                }
            }

            totalDeathCount = ifile.totalDeathCount;
            // Needs the fresh starsWon total from the loop above to decide how many level groups
            // are unlocked.
            setLastPlayableLevel();

            // Inverted controls are kept in their own file; if it is missing it is created with
            // the control inverted off, so later reads find it.
            if (File.Exists(Application.persistentDataPath + "/ufoInvC.dat")) {
                FileStream file2 = File.Open(Application.persistentDataPath + "/ufoInvC.dat", FileMode.Open);
                ifile2 = (UfoInvertControls)bf.Deserialize(file2);
                file2.Close();
                if (ifile2.invertControls) { invertControls = true; } else { invertControls = false; }

            } else {
                ifile2.invertControls = false;
                invertControls = false;
                FileStream file2 = File.Create(Application.persistentDataPath + "/ufoInvC.dat");
                bf.Serialize(file2, ifile2);
                file2.Close();
            }

        } else {
            // First run with no save: the code table, with all records at -1 and all counts at 0,
            // is written as the initial progress file, and a default controls file is written with
            // it.
            ifile.levelsList = levelsList;
            ifile.totalDeathCount = totalDeathCount;
            FileStream file = File.Create(Application.persistentDataPath + "/ufoData3.dat");
            bf.Serialize(file, ifile);
            file.Close();

            ifile2.invertControls = false;
            invertControls = false;
            FileStream file2 = File.Create(Application.persistentDataPath + "/ufoInvC.dat");
            bf.Serialize(file2, ifile2);
            file2.Close();
        }

        if (!exploreMode && !ufoXnet) {
            // Row currentLevel - 1 holds the current level; currentLevel has to be at least 1
            // here.
            levelRecordTime = levelsList[(currentLevel - 1), 3];
            if (levelRecordTime > -1) {
                levelHasRecord = true;
            }
        }

        if (SceneManager.GetActiveScene().name == "ufoStartScreen") {
            // On the start screen the selected level defaults to the last unlocked one.
            currentLevel = lastPlayableLevel;
        }
    }

    /// <summary>
    /// Levels unlock in groups of five. Group g needs g*5 + (g*g)/4 + RoundToInt(g*1.5) stars, with
    /// integer division and Unity rounding half to even: group 0 needs 0, group 1 needs 7, group 2
    /// needs 14, group 3 needs 15 + 2 + 4 = 21. The loop stops at the first group the star total
    /// cannot open. lastPlayableLevel becomes the last level of the highest open group, and
    /// firstUnplayedPlayableLevel becomes the first level without a record inside the open groups.
    /// </summary>
    public void setLastPlayableLevel() {
        firstUnplayedPlayableLevel = 0;

        for (int i = 0; i < totalLevels; i++) {
            int levelGroup = i / 5;
            // Last level number of the group: index 7 is in group 1, giving level 10.
            int levelNum = ((levelGroup + 1) * 5);
            int levelGroupUnlockStars = (levelGroup * 5) + ((levelGroup * levelGroup) / 4) + Mathf.RoundToInt(levelGroup * 1.5f);

            // Group 0 needs 0 stars, so the first five levels are always open when totalLevels is
            // at least 5.
            if (starsWon < levelGroupUnlockStars) {
                break;
            }

            if (levelsList[i, 3] > -1) {
                lastPlayableLevel = levelNum;
                if (lastPlayableLevel > totalLevels) {
                    lastPlayableLevel = totalLevels;
                }
            } else {
                lastPlayableLevel = levelNum;
                // Only the first unrecorded level is kept; later unrecorded ones are ignored.
                if (firstUnplayedPlayableLevel == 0) {
                    firstUnplayedPlayableLevel = (i + 1);
                }
            }
        }
        if (lastPlayableLevel == 0) {
            lastPlayableLevel = 1;
        }
        // If every unlocked level already has a record, the next-to-play level falls back to 1.
        if (firstUnplayedPlayableLevel == 0) {
            firstUnplayedPlayableLevel = 1;
        }

        print("Last Playable: " + lastPlayableLevel);
        print("Next Playable: " + firstUnplayedPlayableLevel);
    }

    public void incrementCurrentLevel() {
        currentLevel++;
    }

    /// <summary>
    /// Reads the final time from the LevelTimerScript on the object named "levelTimer", so that
    /// object must exist in the scene. Outside explore mode every call adds one to the level's
    /// attempt count, win or lose. The time is stored only on success, and only when there is no
    /// record yet or the new time is strictly lower. The whole table is then rewritten to the save
    /// file, even in explore mode. Returns whether a new best time was stored.
    /// </summary>
    public bool saveStats(bool levelSuccess) {
        GameObject levelTimerObj = GameObject.Find("levelTimer");

        levelTimer = levelTimerObj.GetComponent<LevelTimerScript>().levelTime;

        bool newRecord = false;

        BinaryFormatter bf = new BinaryFormatter();
        UfoData ufoData = new UfoData();


        if (exploreMode == false) {
            levelsList[currentLevel - 1, 4]++;
            // A stored -1 means no record, so the first successful run always becomes the record.
            if (levelsList[(currentLevel - 1), 3] > levelTimer || levelsList[(currentLevel - 1), 3] == -1) {
                //if level succesfull set time
                if (levelSuccess) {
                    levelsList[(currentLevel - 1), 3] = levelTimer;
                    newRecord = true;
                }
            }
        }

        ufoData.levelsList = levelsList;
        ufoData.totalDeathCount = totalDeathCount;
        FileStream file = File.Create(Application.persistentDataPath + "/ufoData3.dat");
        bf.Serialize(file, ufoData);
        file.Close();

        return newRecord;
    }

    /// <summary>
    /// Builds "level|best|attempts|" for every level, with the best time cut down, not rounded, to
    /// two decimals. A best of 12.3456 with 3 attempts on level 1 gives "1|12.34|3|", and an
    /// unplayed level keeps -1. Every entry, including the last, ends with a pipe.
    /// </summary>
    public string createUfoXnetRecordsString() {
        string records = string.Empty;
        for (int i = 0; i < totalLevels; i++) {
            // Multiplying by 100, taking the floor and dividing back truncates toward negative
            // infinity: 12.349 becomes 12.34, not 12.35.
            decimal recordRounded = decimal.Floor(levelsList[i, 3] * new decimal(100)) / new decimal(100);
            records += levelsList[i, 0] + "|" + decimal.Round(recordRounded, 2) + "|" + levelsList[i, 4] + "|";
        }
        return records;
    }

    /// <summary>
    /// File.Create replaces both files on each save, so every call rewrites the full volume, track
    /// and invert state.
    /// </summary>
    public void saveSettings() {
        BinaryFormatter bf = new BinaryFormatter();
        SettingsFile settingsData = new SettingsFile();
        settingsData.volume = volume;
        settingsData.track = track;
        FileStream file = File.Create(Application.persistentDataPath + "/UfoSettings.dat");
        bf.Serialize(file, settingsData);
        file.Close();

        UfoInvertControls ifile = new UfoInvertControls();
        ifile.invertControls = invertControls;
        FileStream file2 = File.Create(Application.persistentDataPath + "/ufoInvC.dat");
        bf.Serialize(file2, ifile);
        file2.Close();
    }

    public void checkSettings() {
        BinaryFormatter bf = new BinaryFormatter();
        SettingsFile settings = new SettingsFile();
        // Music is only loaded and started when a settings file exists; without one the
        // AudioSource keeps whatever it had.
        if (File.Exists(Application.persistentDataPath + "/UfoSettings.dat")) {
            FileStream file = File.Open(Application.persistentDataPath + "/UfoSettings.dat", FileMode.Open);
            settings = (SettingsFile)bf.Deserialize(file);
            volume = settings.volume;
            track = settings.track;
            file.Close();

            // The clip comes from a Resources asset named "track" plus the track number, for
            // example "track2".
            GetComponent<AudioSource>().clip = Resources.Load("track" + track) as AudioClip;
            GetComponent<AudioSource>().volume = volume;
            GetComponent<AudioSource>().Play();
        }

        UfoInvertControls ifile = new UfoInvertControls();
        if (File.Exists(Application.persistentDataPath + "/ufoInvC.dat")) {
            FileStream file = File.Open(Application.persistentDataPath + "/ufoInvC.dat", FileMode.Open);
            ifile = (UfoInvertControls)bf.Deserialize(file);
            invertControls = ifile.invertControls;
            file.Close();
        }
    }

    /// <summary>
    /// Same star rule as the recount in loadUserLevelsData, checked from best to worst: a time at
    /// or under column 2 returns 3 even though it also meets column 1. A level with no record (-1)
    /// returns 0. The level number is 1-based.
    /// </summary>
    public int getLevelCurrentStars(int level) {

        if (levelsList[(level - 1), 3] > -1) {
            if (levelsList[(level - 1), 3] <= levelsList[(level - 1), 2]) {
                return 3;
            }
            if (levelsList[(level - 1), 3] <= levelsList[(level - 1), 1]) {
                return 2;
            }
            return 1;
        } else {
            return 0;
        }
    }

    /// <summary>
    /// Sends one attempt as a form POST. The fields include the device's unique identifier, whether
    /// the player landed, whether a checkpoint was hit, and the caller's star count at level start.
    /// levelStars is the count now stored for the current level, by the same rule as
    /// getLevelCurrentStars. The fps, time, fuel and position values are read from scene objects
    /// named "fpsText", "levelTimer" and "Ufo1", so those objects must exist when this is called.
    /// </summary>
    public void syvezoStatsPlayPost(bool success, int levelStartStars) {
        WWWForm form = new WWWForm();

        form.AddField("playerHash", SystemInfo.deviceUniqueIdentifier);
        if (success) {
            form.AddField("landed", "1");
        } else {
            form.AddField("landed", "0");
        }
        if (checkpointReached) {
            form.AddField("checkpoint", "1");
        } else {
            form.AddField("checkpoint", "0");
        }
        form.AddField("levelStartStars", levelStartStars);

        if (levelsList[(currentLevel - 1), 3] > -1) {
            if (levelsList[(currentLevel - 1), 3] <= levelsList[(currentLevel - 1), 2]) {
                form.AddField("levelStars", "3");
            } else if (levelsList[(currentLevel - 1), 3] <= levelsList[(currentLevel - 1), 1]) {
                form.AddField("levelStars", "2");
            } else {
                form.AddField("levelStars", "1");
            }
        } else {
            form.AddField("levelStars", "0");
        }
        form.AddField("level", currentLevel.ToString());
        form.AddField("fps", GameObject.Find("fpsText").GetComponent<Text>().text);
        // This sends the displayed text of the timer object, not the decimal that saveStats reads
        // from its LevelTimerScript.
        form.AddField("levelTime", GameObject.Find("levelTimer").GetComponent<Text>().text);
        form.AddField("totalStars", starsWon.ToString());
        form.AddField("fuel", GameObject.Find("Ufo1").GetComponent<UfoScript>().fuel.ToString());
        form.AddField("x", GameObject.Find("Ufo1").transform.position.x.ToString());
        form.AddField("y", GameObject.Find("Ufo1").transform.position.y.ToString());

        form.AddField("version", Application.version);

        // Creating a WWW with a form starts the POST at once; the coroutine only waits for it to
        // finish.
        WWW www = new WWW(urlSYVEZOStatsPost, form);
        StartCoroutine(WaitForSYVEZOStatsPost(www));
    }

    private IEnumerator WaitForSYVEZOStatsPost(WWW www) {
        // Yielding the WWW object suspends the coroutine until the request completes or fails.
        yield return www;

        // check for errors
        if (www.error == null) {
            if (www.text == "playsaved") {
            }
        }
    }


    // Update is called once per frame
    void Update() {
        // Escape outside the start screen goes back to it with the selected level reset to the
        // last unlocked one; on the start screen it quits the application.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (SceneManager.GetActiveScene().name != "ufoStartScreen") {
                crossSceneDataControl.currentLevel = lastPlayableLevel;
                SceneManager.LoadScene("ufoStartScreen");
            } else {
                Application.Quit();
            }
        }
    }
}

/// <summary>
/// Progress save written to ufoData3.dat; loading uses only its record and attempt columns and its
/// total death count.
/// </summary>
[System.Serializable]
public class UfoData {
    public int totalDeathCount;
    public decimal[,] levelsList;
}

/// <summary>
/// Audio settings written to UfoSettings.dat by saveSettings and read by checkSettings.
/// </summary>
[System.Serializable]
public class SettingsFile {
    public float volume;
    public int track;
}

/// <summary>
/// Stored alone in ufoInvC.dat, which both the settings methods and loadUserLevelsData read and
/// write.
/// </summary>
[System.Serializable]
public class UfoInvertControls
{
    public bool invertControls;
}

[System.Serializable]
public class UfoPlayer {
    public string playerID;
    public bool rateGamePressed;
}
