using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Simple start menu wiring buttons to scene load and quit in code.
/// </summary>
public class StartMenu : MonoBehaviour
{
    public RawImage startButtonImage;
    public RawImage quitButtonImage;

    private void Start()
    {
        // Add listeners to button click events
        startButtonImage.GetComponent<Button>().onClick.AddListener(StartGame);
        // Listeners are added each Start; the buttons must carry a Button component.
        quitButtonImage.GetComponent<Button>().onClick.AddListener(QuitGame);
    }

    private void StartGame()
    {
        // Load the item shop scene
        SceneManager.LoadScene("ItemShop");
    }

    private void QuitGame()
    {
        // Quit the game
        Application.Quit();
    }
}
