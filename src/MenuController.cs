/*
 * Menu buttons that load build scene 1, either fresh or with _isSaved set. The Continue button is
 * hidden when no "survival" pref exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    public GameObject SaveButton;
    public bool _isSaved = false;

    private void Awake()
    {
        // Keeping this object across scene loads means _isSaved is still available after scene 1
        // loads.
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        if (!PlayerPrefs.HasKey("survival"))
        {
            SaveButton.SetActive(false);
        }
    }

    public void StartGame()
    {
        SceneManager.LoadScene(1);
    }

    public void StartSavedGame()
    {
        _isSaved = true;
        SceneManager.LoadScene(1);
    }
}
