/*
 * Runs the main menu: fills the background with drifting asteroids, opens other scenes and handles
 * the gem reward for watching a video. Start measures the camera's world extents once into
 * cameraDimensions, which every AsteroidMenu reads to wrap around. It then spawns 20 asteroids
 * that appear one by one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using TMPro;

public class _MGR_Menu : MonoBehaviour
{
    #region Variables
    private static _MGR_Menu p_instance = null;
    public static _MGR_Menu Instance
    {
        get { return p_instance; }
    }
    public GameObject FarmGem;
    public Camera myCamera;
    public Vector3 cameraDimensions;
    public List<GameObject> gList;
    private int nb_Asteroid = 20;
    public Animator gemsRewards;
    public GameObject WatchVideos;
    public TextMeshProUGUI gems, jetons;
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
        FarmGem.SetActive(false);
        myCamera = Camera.main;
        // This is the top-right screen corner in world space; spawn ranges and wrap limits use its
        // x and y as plus-or-minus bounds.
        cameraDimensions = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        for (int i = 0; i < nb_Asteroid; i++)
        {
            float xpos = Random.Range(-cameraDimensions.x, cameraDimensions.x);
            float ypos = Random.Range(-cameraDimensions.y, cameraDimensions.y);
            // Random.Range with ints excludes its upper bound, so any prefab in gList can be
            // picked.
            GameObject asteroid = Instantiate(gList[Random.Range(0, gList.Count)], new Vector3(xpos, ypos, 0), Quaternion.Euler(0, 0, Random.Range(-0f, 359f)));
            StartCoroutine(ApparitionTime(asteroid));
        }
    }
    IEnumerator ApparitionTime(GameObject asteroid)
	{
		asteroid.SetActive(false);
		// Each asteroid stays hidden for 1 to 15 seconds, so they do not all appear at once. The
		// null check skips any destroyed in the meantime.
		yield return new WaitForSeconds(Random.Range(1f, 15f));
		if (asteroid != null)
		{
			asteroid.SetActive(true);
		}
	}

    public void LoadLevel()
    {
        SceneManager.LoadScene("LevelSelection");
    }

    public void LoadCustomization()
    {
        SceneManager.LoadScene("Customization");
    }


    public void LoadCredits()
    {
        SceneManager.LoadScene("Credits");
    }

    public void VideoRewards()
    {
		// Plays the reward animation, adds 5 gems and saves at once.
		gemsRewards.SetTrigger ("VideoWatched");
		SaveManager.Instance.state.m_Gemme += 5;
		SaveManager.Instance.Save();
    }

    public void WatchVideo()
    {
        WatchVideos.SetActive(true);
        gems.text = SaveManager.Instance.state.m_Gemme.ToString();
        jetons.text = SaveManager.Instance.state.m_Jeton.ToString();
    }

}
#endregion
