/*
 * Controls the shop scene's menus: the shop page, two highscore pages, two edit-stats pages and
 * two cosmetics pages. Pages switch through button listeners wired in Start and through
 * Escape/Space shortcuts in Update. Three flags, inShop, inStatsView and inStatsEdit, decide what
 * each key does. Scene changes go through coroutines that wait out the click sound. PlayerPrefs
 * flags plus "BackgroundMusicTime" carry the music position and the direction of travel between
 * the start menu, the shop and the game scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class ItemShop : MonoBehaviour
{

    //BUTTONS
    public RawImage startButtonImage;
    /// <summary>
    /// Each of these RawImages must carry a Button component; Start fetches it to add a listener,
    /// and a missing Button throws there.
    /// </summary>
    public RawImage page1NextButtonImage;
    public RawImage page2BackButtonImage;
    public RawImage editPage1NextButtonImage;
    public RawImage editPage2BackButtonImage;
    public RawImage quitButtonImage;

    //NAV BUTTONS
    public RawImage highscoresButtonImage;
    public RawImage highscoreBackButtonImage;
    public RawImage highscoreBackButtonPage2Image;
    public RawImage editStatsButtonImage;
    public RawImage editStatsButtonPage2Image;
    public RawImage editStatsBackButtonImage;
    public RawImage editStatsBackButtonPage2Image;
    public RawImage cosmeticsRightButtonImage;
    public RawImage cosmeticsLeftButtonImage;

    public TMP_Text collectedHighscore;
    public TMP_Text goldHighscore;
    public TMP_Text pointsHighscore;

    //PAGES
    public GameObject itemShopPage;
    public GameObject highScoresPage1;
    public GameObject highScoresPage2;
    public GameObject editStatsPage1;
    public GameObject editStatsPage2;
    public GameObject cosmeticsPage1;
    public GameObject cosmeticsPage2;

    //OTHER
    public GameObject crawfish;

    //SOUND 
    public AudioSource buttonClick;

    public AudioSource backgroundMusicSFX;


    //STATE VARIABLES
    private bool inShop;
    private bool inStatsView;
    private bool inPage1;
    private bool inPage2;
    private bool inEditPage1;
    private bool inEditPage2;
    private bool inStatsEdit;
    private bool inCosmeticsPage1;
    private bool inCosmeticsPage2;


    private bool isQuitting;
    private float firstStartTime;
    private float lastStartTime;


    // Start is called before the first frame update
    void Start()
    {

        // Initial layout: the shop page and the first cosmetics page are visible, and every stats
        // page is hidden.
        cosmeticsPage2.SetActive(false);
        cosmeticsPage1.SetActive(true);
        editStatsPage1.SetActive(false);
        editStatsPage2.SetActive(false);
        highScoresPage1.SetActive(false);
        highScoresPage2.SetActive(false);
        itemShopPage.SetActive(true);

        inShop = true;
        inStatsView = false;
        inPage1 = false;
        inPage2 = false;
        inEditPage1 = false;
        inEditPage2 = false;
        inStatsEdit = false;
        isQuitting = false;

        // Listeners are added in code, on top of any set in the Inspector; Start runs once, so
        // each is added once.
        startButtonImage.GetComponent<Button>().onClick.AddListener(StartGame);
        page1NextButtonImage.GetComponent<Button>().onClick.AddListener(OpenPage2ClosePage1);
        // Back from highscore page 2 reuses OpenHighscoresPage, which shows page 1 and hides page
        // 2.
        page2BackButtonImage.GetComponent<Button>().onClick.AddListener(OpenHighscoresPage);
        editPage1NextButtonImage.GetComponent<Button>().onClick.AddListener(OpenEditPage2ClosePage1);
        // Back from edit page 2 reuses OpenEditStatsPage, which resets to edit page 1.
        editPage2BackButtonImage.GetComponent<Button>().onClick.AddListener(OpenEditStatsPage);
        quitButtonImage.GetComponent<Button>().onClick.AddListener(QuitGame);

        highscoresButtonImage.GetComponent<Button>().onClick.AddListener(OpenHighscoresPage);

        highscoreBackButtonImage.GetComponent<Button>().onClick.AddListener(CloseHighscoresPage);
        highscoreBackButtonPage2Image.GetComponent<Button>().onClick.AddListener(CloseHighscoresPage);
        editStatsButtonImage.GetComponent<Button>().onClick.AddListener(OpenEditStatsPage);
        editStatsButtonPage2Image.GetComponent<Button>().onClick.AddListener(OpenEditStatsPage);
        editStatsBackButtonImage.GetComponent<Button>().onClick.AddListener(CloseEditStatsPage);
        editStatsBackButtonPage2Image.GetComponent<Button>().onClick.AddListener(CloseEditStatsPage);
        cosmeticsRightButtonImage.GetComponent<Button>().onClick.AddListener(OpenSecondCosmeticPage);
        cosmeticsLeftButtonImage.GetComponent<Button>().onClick.AddListener(CloseSecondCosmeticPage);

        // From the start menu, music resumes at the saved time clamped to the clip; from the game,
        // it restarts at 0. Each flag is cleared after use, so a later load with neither flag set
        // leaves the music time unchanged.
        if (PlayerPrefs.GetInt("IsGoingToShopFromMainMenu", 0) == 1)
        {
            backgroundMusicSFX.time = Mathf.Clamp(PlayerPrefs.GetFloat("BackgroundMusicTime", 0f), 0f, backgroundMusicSFX.clip.length);
            PlayerPrefs.SetInt("IsGoingToShopFromMainMenu", 0);
            PlayerPrefs.Save();
        }
        else if (PlayerPrefs.GetInt("IsGoingToShopFromGame", 0) == 1)
        {
            backgroundMusicSFX.time = 0f;
            PlayerPrefs.SetInt("IsGoingToShopFromGame", 0);
            PlayerPrefs.Save();
        }


    }

    // Update is called once per frame
    void Update()
    {
        // The shop block runs before the stats block, so when Escape closes the highscores and
        // sets inShop again, the shop shortcut has already been checked and does not also fire
        // that frame.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
        {
            if (inShop)
            {
                buttonClick.Play();
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    QuitGame();
                }
                else if (Input.GetKeyDown(KeyCode.Space))
                {
                    StartGame();
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
        {
            // Space starts the game from the highscore view too; Escape returns to the shop.
            if (inStatsView)
            {
                buttonClick.Play();
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    CloseHighscoresPage();
                }
                else if (Input.GetKeyDown(KeyCode.Space))
                {
                    StartGame();
                }
            }
        }

        // CloseEditStatsPage sets inStatsView after the stats block has run, so one Escape press
        // closes only the edit pages.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (inStatsEdit)
            {
                buttonClick.Play();
                CloseEditStatsPage();
            }
        }
    }

    void StartGame()
    {
        buttonClick.Play();
        // The flag marks the next scene load as coming from the shop; the load itself waits in
        // StartSFXTimer.
        PlayerPrefs.SetInt("IsGoingToGameFromShop", 1);
        PlayerPrefs.Save();
        StartCoroutine(StartSFXTimer());

    }

    void QuitGame()
    {
        buttonClick.Play();
        StartCoroutine(QuitSFXTimer());
        
        // quitting to menu instead of application
    }

    IEnumerator StartSFXTimer()
    {
        // Waits one click-clip length so the scene load does not cut the sound off.
        yield return new WaitForSeconds(buttonClick.clip.length);
        SceneManager.LoadScene("TestScene");
    }
    IEnumerator QuitSFXTimer()
    {
        yield return new WaitForSeconds(buttonClick.clip.length);
        // The music position and exit flag are saved before LoadScene destroys this scene's
        // objects.
        PlayerPrefs.SetFloat("BackgroundMusicTime", backgroundMusicSFX.time);
        PlayerPrefs.SetInt("IsExitingtoMainMenuFromShop", 1);
        PlayerPrefs.Save();
        SceneManager.LoadScene("StartMenu");
    }

    /// <summary>
    /// Leaves the shop for highscore page 1; the crawfish object is hidden while stats are shown.
    /// </summary>
    void OpenHighscoresPage()
    {
        buttonClick.Play();
        inShop = false;
        itemShopPage.SetActive(false);
        highScoresPage1.SetActive(true);
        highScoresPage2.SetActive(false);
        crawfish.SetActive(false);
        inStatsView = true;
        inPage1 = true;
        inPage2 = false;
    }

    /// <summary>
    /// Restores the shop and the crawfish, and hides both highscore pages whichever one was open.
    /// </summary>
    void CloseHighscoresPage()
    {
        buttonClick.Play();

        inStatsView = false;
        highScoresPage1.SetActive(false);
        highScoresPage2.SetActive(false);
        itemShopPage.SetActive(true);
        crawfish.SetActive(true);
        inShop = true;
        inPage1 = false;
    }

    /// <summary>
    /// Reached from either highscore page; inShop is already false there, so in Update, Escape then
    /// only closes the edit pages.
    /// </summary>
    void OpenEditStatsPage()
    {
        buttonClick.Play();
        inStatsView = false;
        highScoresPage1.SetActive(false);
        highScoresPage2.SetActive(false);
        editStatsPage1.SetActive(true);
        editStatsPage2.SetActive(false);
        inStatsEdit = true;
    }

    /// <summary>
    /// Returns to highscore page 1, whichever highscore page was open before editing.
    /// </summary>
    void CloseEditStatsPage()
    {
        buttonClick.Play();
        inStatsEdit = false;
        editStatsPage1.SetActive(false);
        editStatsPage2.SetActive(false);
        highScoresPage1.SetActive(true);
        inStatsView = true;
    }


    /// <summary>
    /// Moves from highscore page 1 to page 2; inStatsView stays true, so Escape and Space still
    /// work.
    /// </summary>
    void OpenPage2ClosePage1()
    {
        buttonClick.Play();
        inPage1 = false;
        highScoresPage1.SetActive(false);
        highScoresPage2.SetActive(true);
        inPage2 = true;
    }

    /// <summary>
    /// Moves from edit page 1 to page 2; inStatsEdit stays true, so Escape still closes editing.
    /// </summary>
    void OpenEditPage2ClosePage1()
    {
        buttonClick.Play();
        inEditPage1 = false;
        editStatsPage1.SetActive(false);
        editStatsPage2.SetActive(true);
        inEditPage2 = true;
    }

    /// <summary>
    /// The cosmetics pages sit beside the shop page, so paging them leaves the other views and key
    /// flags unchanged.
    /// </summary>
    void OpenSecondCosmeticPage()
    {
        buttonClick.Play();
        inCosmeticsPage1 = false;
        cosmeticsPage1.SetActive(false);
        cosmeticsPage2.SetActive(true);
        inCosmeticsPage2 = true;
    }

    /// <summary>
    /// Reverses OpenSecondCosmeticPage, showing cosmetics page 1 again.
    /// </summary>
    void CloseSecondCosmeticPage()
    {
        buttonClick.Play();
        inCosmeticsPage1 = true;
        cosmeticsPage2.SetActive(false);
        cosmeticsPage1.SetActive(true);
        inCosmeticsPage2 = false;
    }
}
