/*
 * Main menu that reads the saved ContinueLevel build index, shows the continue button when that
 * index is past scene 1, and loads either that scene or scene 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour
{
    [SerializeField] private GameObject _continueButton;

    private int _levelToLoad = 1;

    void Start()
    {
        if (PlayerPrefs.HasKey("ContinueLevel")) _levelToLoad = PlayerPrefs.GetInt("ContinueLevel");
        if (_levelToLoad > 1) _continueButton.SetActive(true);
    }

    public void Continue()
    {
        SceneManager.LoadScene(_levelToLoad);
    }

    public void NewGame()
    {
        SceneManager.LoadScene(1);
        if (PlayerPrefs.HasKey("ContinueLevel")) PlayerPrefs.SetInt("ContinueLevel", 1);
    }
}
