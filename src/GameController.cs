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
        // The right piece sets this when it snaps into place. It stays set, so the piece stays
        // put, until the next level's MoveCharacter.Start clears it.
        if (MoveCharacter.locked)
        {
            victoryPanel.SetActive(true);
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
