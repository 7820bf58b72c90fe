/*
 * Keeps one persistent object across scenes that plays menu music, holds cosmetic lists and level
 * settings, and on LoadLevel gathers, shuffles and stores a level's clips with the difficulty
 * before loading the Game scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerSetup : MonoBehaviour
{

    #region Singleton
    private static PlayerSetup p_instance = null;

    public static PlayerSetup Instance
    {
        get { return p_instance; }
    }
    #endregion

    public AudioClip soundMenu;
    AudioSource musicSource;      

    public List<Color> colorSpaceship;
    public List<Gradient> colorTrail;
    public List<Color> colorRocket;
    public List<GameObject> rockets;
    public List<GameObject> spaceship;


    public int difficulty;
    public Color levelColor;
    public List<AudioClip> levelMusic;


    void Awake()
    {
        if (p_instance == null)
        {
            p_instance = this;
        }
        else if (p_instance != this)
        {
            // A later duplicate destroys itself, keeping the first instance's state.
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Needs an AudioSource on the same GameObject; without one musicSource is null and Play
        // throws.
        musicSource = GetComponent<AudioSource>();
        musicSource.clip = soundMenu;
        musicSource.Play();
    }

    public void LoadLevel(string _nameLevel, int _difficulty)
    {
        levelMusic.Clear();
        // Loads every clip under Resources/Musics/<level name>; an unknown name gives an empty
        // list.
        levelMusic = new List<AudioClip>(Resources.LoadAll<AudioClip>("Musics/" + _nameLevel));
        ShuffleList(levelMusic);
        difficulty = _difficulty;
        SceneManager.LoadScene("Game");
    }


    void ShuffleList(List<AudioClip> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            AudioClip temp = list[i];
            // Range with ints excludes the upper bound, so randomIndex runs from i to Count-1;
            // with 3 clips, i=0 picks any of the three and i=2 swaps with itself.
            int randomIndex = UnityEngine.Random.Range(i, list.Count);
            list[i] = list[randomIndex];
            list[randomIndex] = temp;
        }
    }

    [System.Serializable]
    public class Musics
    {
        public string m_LevelName;
        public List<AudioClip> m_Music;
    }



    public void PauseMusic()
    {
        musicSource.Pause();
    }

    public void StartMusic()
    {
        musicSource.Play();
    }




}
