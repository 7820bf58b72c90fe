/*
 * Controls the in-game pause menu and volume. Pause and Resume freeze or restore Time.timeScale,
 * set GameIsPaused (which _MGR_Spaceship checks before reading input), and pause or resume the
 * music. Volume goes to an AudioMixer parameter and to PlayerPrefs.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class _MGR_Pause : MonoBehaviour
{
    #region Variables
    private static _MGR_Pause p_instance = null;
    public static _MGR_Pause Instance
    {
        get { return p_instance; }
    }
    public AudioMixer audioMixer;
    [HideInInspector]public bool GameIsPaused = false;
    public GameObject pauseMenuUI;
    public TextMeshProUGUI scoreText, highScoreText;
    public Slider sliderVolume;
    #endregion
    #region Functions
    private void Awake()
    {
        if (p_instance == null)
        {
            p_instance = this;
        }
        else if (p_instance != this)
        {
            Destroy(gameObject);
        }
    }
    private void Start()
    {
        // With no saved value, GetFloat returns 0, which is written to the mixer and the slider.
        SetVolume(PlayerPrefs.GetFloat("Volume"));
        sliderVolume.value = PlayerPrefs.GetFloat("Volume");
    }
    public void Resume()
    {
        pauseMenuUI.SetActive(false);
        Time.timeScale = 1f;
        GameIsPaused = false;
        _MGR_Music.Instance.StartPauseMusic(GameIsPaused);
    }

    public void Pause()
    {
        pauseMenuUI.SetActive(true);
        UpdateText();
        Time.timeScale = 0f;
        GameIsPaused = true;
        _MGR_Music.Instance.StartPauseMusic(GameIsPaused);
    }

    public void Restart()
    {
        _MGR_Game.Instance.DestroyExistingObjects();
        _MGR_Game.Instance.BeginGame();
        // Resume comes last, so the fresh game starts unfrozen with the menu hidden.
        Resume();
    }

    public void LoadMenu()
    {
        // timeScale is global and survives a scene load, so it is reset first or the loaded scene
        // would stay frozen.
        Time.timeScale = 1f;
        SceneManager.LoadScene("Menu");
        PlayerSetup.Instance.StartMusic();
    }
    public void LoadLevelSelection()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene("LevelSelection");
        PlayerSetup.Instance.StartMusic();
    }

    private void UpdateText()
    {
        highScoreText.text = _MGR_Game.Instance.highScore.ToString();
        scoreText.text = _MGR_Game.Instance.score.ToString();
    }

    public void SetVolume(float volume)
    {
        // The mixer must expose a parameter under the name volume for this to take effect.
        audioMixer.SetFloat("volume", volume);
        PlayerPrefs.SetFloat("Volume", volume);
    }
    #endregion
}
