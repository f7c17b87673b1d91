/*
 * Builds the level selection page from the saved level data held by
 * CrossSceneScript.crossSceneDataControl. Start loads that data, wires the arrow and back buttons,
 * and opens the page that holds the first unplayed playable level. refillLevelButtons then
 * repaints the current page's fifteen level buttons, its difficulty banner and its three
 * star-count lock overlays. scrollRight and scrollLeft keep pageNumber within 1..numberOfPages and
 * redraw the page. previousComplete is carried from one button to the next, so a level becomes
 * clickable once the level before it has been played. Choosing a level stores it as the current
 * level, clears the checkpoint flag and loads its scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
 
 
public class LevelSelectionScript : MonoBehaviour {
 
    public Sprite lvlBtnGreen;
    public Sprite lvlBtnBlue;
    public Sprite lvlStarBlack;
    public Sprite lvlStarGold;
    GameObject btnRight;
    GameObject btnLeft;
    GameObject PanelScrollable;
    GameObject tmpBtnLevel;
    GameObject btnBack;
    GameObject difficulty;
    GameObject difficultyText;
    GameObject locked1;
    GameObject locked2;
    GameObject locked3;
    float oldX;
    float oldY;
    float newX;
    float newY;
    bool previousComplete;
    int numberOfPages;
    int starsWon;
    GameObject starsWonDisplay;
    int totalLevels;
    /// <summary>
    /// Rows are levels. Column 0 is the level number and column 3 the best time in seconds: above
    /// -1 it lights the first star and unlocks the next level, and above 0 it is shown as the
    /// record. Columns 1 and 2 are the time limits for the second and third stars.
    /// </summary>
    decimal[,] levelsList;
    GameObject btnPanel;
    private GameObject fadePanel;
    /// <summary>
    /// One-based page of fifteen levels; refillLevelButtons reads rows (pageNumber - 1) * 15 up to
    /// that plus 14.
    /// </summary>
    int pageNumber = 1;
 
	// Use this for initialization
	void Start () {
        CrossSceneScript.crossSceneDataControl.loadUserLevelsData();
        totalLevels = CrossSceneScript.crossSceneDataControl.totalLevels;
        levelsList = CrossSceneScript.crossSceneDataControl.levelsList;
        starsWon = CrossSceneScript.crossSceneDataControl.starsWon;
        starsWonDisplay = GameObject.Find("totalStarsDisplay");
        starsWonDisplay.GetComponent<Text>().text = starsWon.ToString();
        difficulty = GameObject.Find("difficulty");
        difficultyText = GameObject.Find("difficultyText");
        btnLeft = GameObject.Find("btnLeft");
        btnRight = GameObject.Find("btnRight");
        btnBack = GameObject.Find("btnBack");
        // Fifteen levels per page, rounded up: 100 levels give 6.67, so 7 pages.
        numberOfPages = Mathf.CeilToInt(totalLevels / 15f);
        if (numberOfPages == pageNumber)
        {
            btnRight.GetComponent<Button>().interactable = false;
        }
        btnRight.GetComponent<Button>().onClick.AddListener(() =>
        {
            scrollRight();
        });
        btnLeft.GetComponent<Button>().onClick.AddListener(() =>
        {
            scrollLeft();
        });
        btnBack.GetComponent<Button>().onClick.AddListener(() =>
        {
            SceneManager.LoadScene("ufoStartScreen");
        });
 
        fadePanel = GameObject.Find("fadePanel");
        fadePanel.SetActive(false);
        btnPanel = GameObject.Find("PanelLevels");
        locked1 = GameObject.Find("locked1");
        locked2= GameObject.Find("locked2");
        locked3 = GameObject.Find("locked3");
        locked1.SetActive(false);
        locked2.SetActive(false);
        locked3.SetActive(false);
        // Integer division maps a zero-based level index to its page, so index 31 gives 31 / 15 +
        // 1 = 3; the result is then capped at the last page.
        pageNumber = CrossSceneScript.crossSceneDataControl.firstUnplayedPlayableLevel / 15 + 1;
        if (pageNumber > numberOfPages)
        {
            pageNumber = numberOfPages;
        }
        refillLevelButtons();
	}
	
	private void refillLevelButtons ()
    {
        // Each page has three lock overlays, numbered across all pages, so page 2 uses 3, 4 and 5.
        int lockScreen = (pageNumber-1) * 3;
        int lockScreen2 = ((pageNumber - 1) * 3) + 1;
        int lockScreen3 = ((pageNumber - 1) * 3) + 2;
        // Banner colour and label come from the page number; a page above 7 matches no case and
        // keeps whatever the previous page set.
        if (pageNumber == 1)
        {
            difficulty.GetComponent<Image>().color = new Color(0f,1f,1f,1f);
            difficultyText.GetComponent<Text>().color = new Color(0f, 1f, 1f, 0.8f);
            difficultyText.GetComponent<Text>().text = "EASY";
        }
 
        if (pageNumber == 2)
        {
            difficulty.GetComponent<Image>().color = new Color(0f, 1f, 0f, 1f);
            difficultyText.GetComponent<Text>().color = new Color(0f, 1f, 0f, 0.8f);
            difficultyText.GetComponent<Text>().text = "MEDIUM";
        }
 
        if (pageNumber == 3)
        {
            difficulty.GetComponent<Image>().color = new Color(1f, 1f, 0f, 1f);
            difficultyText.GetComponent<Text>().color = new Color(1f, 1f, 0f, 0.8f);
            difficultyText.GetComponent<Text>().text = "ADVANCED";
        }
 
        if (pageNumber == 4)
        {
            difficulty.GetComponent<Image>().color = new Color(1f, .5f, 0f, 1f);
            difficultyText.GetComponent<Text>().color = new Color(1f, .5f, 0f, 0.8f);
            difficultyText.GetComponent<Text>().text = "HARD";
        }
 
        if (pageNumber == 5)
        {
            difficulty.GetComponent<Image>().color = new Color(.8f, 0f, 1f, 1f);
            difficultyText.GetComponent<Text>().color = new Color(.8f, 0f, 1f, 0.8f);
            difficultyText.GetComponent<Text>().text = "VERY HARD";
        }
 
        if (pageNumber == 6)
        {
            difficulty.GetComponent<Image>().color = new Color(1f, 0f, 0f, 1f);
            difficultyText.GetComponent<Text>().color = new Color(1f, 0f, 0f, 0.8f);
            difficultyText.GetComponent<Text>().text = "BRUTAL";
        }
 
        if (pageNumber == 7)
        {
            difficulty.GetComponent<Image>().color = new Color(1f, 0f, 0f, 1f);
            difficultyText.GetComponent<Text>().color = new Color(0.9f, 0.9f, 0.9f, 1f);
            difficultyText.GetComponent<Text>().text = "LEGEND!!!";
        }
 
        // Stars needed for lock n are n*5 + n*n/4 (integer division) + RoundToInt(n*1.5), which
        // rounds halves to even. So n = 3 gives 15 + 2 + 4 = 21, n = 4 gives 20 + 4 + 6 = 30 and n
        // = 5 gives 25 + 6 + 8 = 39.
        int scoreToUnlock = lockScreen * 5 + (lockScreen * lockScreen)/4 + (Mathf.RoundToInt(lockScreen*1.5f));
        // Only page 1 reaches this case, and its first lock needs no stars.
        if (lockScreen == 0)
        {
            scoreToUnlock = 0;
        }
 
        // An overlay is shown, with its star count, only while starsWon is below the limit;
        // otherwise it is hidden, so a previous page's state does not carry over.
        if (starsWon < scoreToUnlock) {
            locked1.SetActive(true);
            GameObject.Find("TextLocked1").GetComponent<Text>().text = scoreToUnlock.ToString() + " ";
        }
        else
        {
            locked1.SetActive(false);
        }
        int scoreToUnlock2 = lockScreen2 * 5 + (lockScreen2 * lockScreen2) / 4 + (Mathf.RoundToInt(lockScreen2 * 1.5f));
        if (starsWon < scoreToUnlock2)
        {
            locked2.SetActive(true);
            GameObject.Find("TextLocked2").GetComponent<Text>().text = scoreToUnlock2.ToString() + " ";
        }
        else
        {
            locked2.SetActive(false);
        }
        int scoreToUnlock3 = lockScreen3 * 5 + (lockScreen3 * lockScreen3) / 4 + (Mathf.RoundToInt(lockScreen3 * 1.5f));
        if (starsWon < scoreToUnlock3)
        {
            locked3.SetActive(true);
            GameObject.Find("TextLocked3").GetComponent<Text>().text = scoreToUnlock3.ToString() + " ";
        }
        else
        {
            locked3.SetActive(false);
        }
 
        for (int i = 0; i < 15; i++)
        {
            Debug.Log("page number: " + pageNumber);
            int num = (pageNumber - 1) * 15 + i;
            // Button 0 of page 1 is always unlockable. Button 0 of a later page is unlocked when
            // the previous page's last level has a record above 0, and otherwise keeps the value
            // left by the last refill. Every later button inherits the value set by the button
            // before it.
            if (i == 0 && pageNumber == 1)
            {
                previousComplete = true;
            }
            if (i == 0 && pageNumber > 1 && levelsList[num - 1,3] > 0)
            {
                previousComplete = true;
            }
            // The first fifteen children of PanelLevels are reused on every page, so their
            // listeners are cleared before new ones are added; without that, each visit to a page
            // would stack another handler.
            tmpBtnLevel = btnPanel.gameObject.transform.GetChild(i).gameObject;
            tmpBtnLevel.GetComponent<Button>().onClick.RemoveAllListeners();
            if (i % 2 == 0)
            {
                tmpBtnLevel.transform.Find("Image").GetComponent<Image>().sprite = lvlBtnBlue;
            }
            else
            {
                tmpBtnLevel.transform.Find("Image").GetComponent<Image>().sprite = lvlBtnGreen;
            }
            tmpBtnLevel.transform.Find("levelNumber").GetComponent<Text>().text = levelsList[num,0].ToString();
            if (levelsList[num,3] > 0)
            {
                tmpBtnLevel.transform.Find("levelRecord").GetComponent<Text>().text = formatGameTime(levelsList[num, 3]);
            }
            else
            {
                tmpBtnLevel.transform.Find("levelRecord").GetComponent<Text>().text = " ";
            }
            if (previousComplete)
            {
                // Held in a loop-local so each lambda keeps its own level number.
                decimal tmpLevelNumber = levelsList[num,0];
                tmpBtnLevel.GetComponent<Button>().interactable = true;
                tmpBtnLevel.GetComponent<Button>().onClick.AddListener(() =>
                {
                    CrossSceneScript.crossSceneDataControl.currentLevel = (int)tmpLevelNumber;
                    CrossSceneScript.crossSceneDataControl.checkpointReached = false;
                    fadeScreen();
                    SceneManager.LoadScene("ufoLevel" + tmpLevelNumber);
                });
            }
            tmpBtnLevel.transform.Find("star1").GetComponent<Image>().sprite = lvlStarBlack;
            tmpBtnLevel.transform.Find("star2").GetComponent<Image>().sprite = lvlStarBlack;
            tmpBtnLevel.transform.Find("star3").GetComponent<Image>().sprite = lvlStarBlack;
            // A record above -1 marks the level as played: it lights star 1 and sets
            // previousComplete, so the next button becomes clickable. Otherwise previousComplete
            // is cleared for the next button.
            if (levelsList[num, 3] > -1)
            {
                previousComplete = true;
                tmpBtnLevel.transform.Find("star1").GetComponent<Image>().sprite = lvlStarGold;
               
                // Lower times are better. Star 2 needs the record at or under column 1, and star 3
                // also needs it at or under column 2, so star 3 never shows without star 2. With
                // limits 40 and 30, a record of 35 gives two stars.
                if (levelsList[num, 1] >= levelsList[num, 3])
                {
                    tmpBtnLevel.transform.Find("star2").GetComponent<Image>().sprite = lvlStarGold;
                    if (levelsList[num, 2] >= levelsList[num, 3])
                    {
                        tmpBtnLevel.transform.Find("star3").GetComponent<Image>().sprite = lvlStarGold;
                    }
                }
            }
            else
            {
                previousComplete = false;
            }
        }
    }
 
    void scrollRight ()
    {
        pageNumber++;
        // Stepping past the last page undoes the step and disables the right arrow; the page is
        // still redrawn.
        if (pageNumber == numberOfPages + 1)
        {
            btnRight.GetComponent<Button>().interactable = false;
            pageNumber = numberOfPages;
        }
        btnLeft.GetComponent<Button>().interactable = true;
        refillLevelButtons();
    }
    void scrollLeft()
    {
        pageNumber--;
        // Stepping below page 1 resets to 1 and disables the left arrow without redrawing.
        if (pageNumber == 0)
        {
            btnLeft.GetComponent<Button>().interactable = false;
            pageNumber = 1;
        }
        else
        {
            btnRight.GetComponent<Button>().interactable = true;
            refillLevelButtons();
        }
    }
 
    /// <summary>
    /// Formats seconds as s.hh under a minute and as m:ss.hh from a minute on, truncating rather
    /// than rounding: 9.5 gives 9.50 and 65.057 gives 1:05.05.
    /// </summary>
    private string formatGameTime(decimal timeInSeconds)
    {
        int minutes = (int)decimal.Floor(timeInSeconds / 60);
        int seconds = ((int)decimal.Floor(timeInSeconds)) % 60;
        int hundreds = (int)decimal.Floor((timeInSeconds - decimal.Floor(timeInSeconds)) * 100);
        string tempTimeString = seconds + ".";
        if (hundreds < 10)
        {
            tempTimeString = tempTimeString + "0" + hundreds;
        }
        else
        {
            tempTimeString = tempTimeString + hundreds;
        }
 
        if (minutes > 0)
        {
            if (seconds < 10)
            {
                tempTimeString = "0" + tempTimeString;
            }
            tempTimeString = minutes + ":" + tempTimeString;
        }
        return tempTimeString;
    }
 
    /// <summary>
    /// Shows the panel that Start hid; a level button calls it just before loading the level scene.
    /// </summary>
    private void fadeScreen()
    {
        fadePanel.SetActive(true);
    }
}
