/*
 * Plays the level playlist from PlayerSetup.levelMusic in order and loops back to the start. Each
 * track schedules the next with Invoke, and _MGR_Pause calls StartPauseMusic to pause or resume.
 */
using UnityEngine;
using TMPro;

public class _MGR_Music : MonoBehaviour
{
    #region Variables
    private static _MGR_Music p_instance = null;
    public static _MGR_Music Instance
    {
        get { return p_instance; }
    }
    public TextMeshProUGUI musicName;
    private AudioSource musicSource;
    private int i = 0;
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

    // Start is called before the first frame update
    void Start()
    {
        musicSource = GetComponent<AudioSource>();
        StartMusic();
    }

    private void StartMusic()
    {
        if (i >= PlayerSetup.Instance.levelMusic.Count)
        {
            i = 0;
        }
       musicSource.clip = PlayerSetup.Instance.levelMusic[i];
       musicSource.Play();
       musicName.text = "TITLE : " + PlayerSetup.Instance.levelMusic[i].name;
       i++;
       // Invoke runs on scaled time, so while the pause menu sets timeScale to 0, the next-track
       // timer also waits. The extra half second leaves a gap between tracks.
       Invoke("StartMusic", musicSource.clip.length+0.5f);
    }

    public void StartPauseMusic(bool _pause)
    {
        if (_pause == true)
        {
            musicSource.Pause();
        }
        else
        {
            musicSource.Play();
        }
    }
    #endregion
}
