/*
 * Menu buttons: loadLevel opens a scene by build index, and the rate-us panel starts hidden, is
 * toggled by WantToRate and NotRated, while RateUs opens Link.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManger : MonoBehaviour
{
    public GameObject RateUsPanel;
    public string Link;
    // Start is called before the first frame update
    void Start()
    {
        RateUsPanel.SetActive(false);
    }

    public void loadLevel(int index)
    {
        SceneManager.LoadScene(index);
    }
    public void RateUs()
    {
        Application.OpenURL(Link);
    }
    public void WantToRate()
    {
        RateUsPanel.SetActive(true);
    }
    public void NotRated()
    {
        RateUsPanel.SetActive(false);
    }
}
