using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public GameObject victoryPanel;
    public string link;
    // Start is called before the first frame update
    void Start()
    {
        victoryPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        // A piece sets this when it snaps into place. Clearing it here opens the panel once
        // instead of every frame.
        if (MoveCharacter.locked)
        {
            victoryPanel.SetActive(true);

            MoveCharacter.locked = false;
        }
    }
    public void RateUs(string link)
    {
        Application.OpenURL(link);
    }
    public void loadLevel()
    {
        victoryPanel.SetActive(false);
        // Needs a next scene in the build settings.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
    public void goHm()
    {
        SceneManager.LoadScene(0);
    }
    public void GoRate()
    {
        Application.OpenURL(link);
    }
}
