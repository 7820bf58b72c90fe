/*
 * Runs the level-selection screen, with one panel per level in gList, matching score labels in
 * levelList and saved stats at the same index. Left and right clicks start a two-phase card flip
 * that Update drives: the shown panel turns edge-on, is swapped for its neighbour, and the
 * neighbour turns back to face the camera. The Level* methods store the chosen index in the save,
 * set a level colour and hand a scene name to PlayerSetup.LoadLevel.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class _MGR_LevelSelection : MonoBehaviour
{
    public AudioClip soundInterface;

    /// <summary>
    /// Holds the three labels that show one level's saved stats, serialized so they can be assigned
    /// in the Inspector.
    /// </summary>
    [System.Serializable]
    public class Level
    {
       public TextMeshProUGUI _highScore;
       public TextMeshProUGUI _highWave;
       public TextMeshProUGUI _numberGames;
    }
    [Header("[Information Joueur]")]
    public TextMeshProUGUI jetonText, gemmeText, levelText;
    public Image experienceBar;
    public TextMeshProUGUI pourcentage;

    /// <summary>
    /// Flip state: rotationVar runs the animation, and buttonRight or buttonLeft picks the
    /// direction. firstPhaseVar is the turn-away, secondPhaseVar is the turn-back, and isCreated
    /// makes the panel swap happen only once.
    /// </summary>
    private bool firstPhaseVar = true, secondPhaseVar = false, rotationVar = false, isCreated = false, buttonRight = false, buttonLeft = false;
    private int _index = 0;
    public List<GameObject> gList;
    public List<Level> levelList;

    // Start is called before the first frame update
    void Start()
    {
        // Reopens on the level last launched, since each Level* method saves _index as
        // activeLevel.
        _index = SaveManager.Instance.state.activeLevel;
        gList[_index].SetActive(true);
        UpdateScore();
        PlayerInformations();
    }

    // Update is called once per frame
    void Update()
    {
        if (rotationVar)
        {
            LevelRotation();
        }
    }

    void LevelRotation()
    {
        // Both directions turn the panel the same way; they differ only in whether _index moves up
        // or down.
        if (buttonRight)
        {
            if (firstPhaseVar)
            {
                // Phase one turns at 170 degrees per second, so reaching 90 degrees takes about
                // half a second.
                gList[_index].transform.Rotate(0, (Time.deltaTime * 170), 0);
            }
            // secondPhaseVar keeps this branch running after the incoming panel drops below 90
            // degrees.
            if (gList[_index].transform.eulerAngles.y >= 90f || secondPhaseVar)
            {
                if (!isCreated)
                {
                    gList[_index].SetActive(false);
                    // Stepping past the last panel wraps to index 0.
                    if ((_index + 1) == gList.Count)
                    {
                        _index = 0;
                        gList[_index].SetActive(true);
                        UpdateScore();
                        // The incoming panel copies the outgoing one's angle, so it appears
                        // already edge-on.
                        gList[_index].transform.localRotation = gList[gList.Count - 1].transform.localRotation;
                        isCreated = true;
                    }
                    else
                    {
                        _index += 1;
                        gList[_index].SetActive(true);
                        UpdateScore();
                        gList[_index].transform.localRotation = gList[(_index - 1)].transform.localRotation;
                        isCreated = true;
                    }
                }
                firstPhaseVar = false;
                secondPhaseVar = true;
                // Phase two turns back 3 degrees per frame, not scaled by time, so from about 90
                // degrees it takes roughly 29 frames to reach 5.
                gList[_index].transform.Rotate(0, -3, 0);
                // The angle is truncated to an int. Reaching 5 or below ends the flip and clears
                // every flag, so another click is accepted.
                if ((int)gList[_index].transform.eulerAngles.y <= 5)
                {
                    secondPhaseVar = false;
                    rotationVar = false;
                    isCreated = false;
                    buttonRight = false;
                }
            }

        }

        if (buttonLeft)
        {
            if (firstPhaseVar)
            {
                gList[_index].transform.Rotate(0, (Time.deltaTime * 170), 0);
            }
            if (gList[_index].transform.eulerAngles.y >= 90f || secondPhaseVar)
            {
                if (!isCreated)
                {
                    gList[_index].SetActive(false);

                    // Stepping left from index 0 wraps to the last panel.
                    if (_index == 0)
                    {
                        _index = gList.Count - 1;
                        gList[_index].SetActive(true);
                        UpdateScore();
                        gList[_index].transform.localRotation = gList[0].transform.localRotation;
                        isCreated = true;
                    }
                    else
                    {
                        _index = (_index - 1);
                        UpdateScore();
                        gList[_index].SetActive(true);

                        gList[_index].transform.localRotation = gList[(_index + 1)].transform.localRotation;
                        isCreated = true;
                    }
                }
                firstPhaseVar = false;
                secondPhaseVar = true;
                gList[_index].transform.Rotate(0, -3, 0);
                if ((int)gList[_index].transform.eulerAngles.y <= 5)
                {
                    secondPhaseVar = false;
                    rotationVar = false;
                    isCreated = false;
                    buttonLeft = false;
                }
            }

        }
    }

    /// <summary>
    /// Arms the animation from its first phase; the direction flag must already be set.
    /// </summary>
    void LevelCondition()
    {
        rotationVar = true;
        firstPhaseVar = true;
    }

    public void RightClick()
    {
        // Clicks are ignored while a flip in either direction is running.
        if (buttonLeft == false && buttonRight == false)
        {
            AudioSource.PlayClipAtPoint(soundInterface, Camera.main.transform.position);
            buttonRight = true;
            LevelCondition();
        }
    }

    public void LeftClick()
    {
        if (buttonLeft == false && buttonRight == false)
        {
            AudioSource.PlayClipAtPoint(soundInterface, Camera.main.transform.position);
            buttonLeft = true;
            LevelCondition();
        }

    }

    /// <summary>
    /// Reads the saved arrays at _index, so levelList and the highScore, highWave and numberGames
    /// arrays need at least as many entries as gList.
    /// </summary>
    void UpdateScore()
    {
        levelList[_index]._highScore.text = SaveManager.Instance.state.highScore[_index].ToString();
        levelList[_index]._highWave.text = SaveManager.Instance.state.highWave[_index].ToString();
        levelList[_index]._numberGames.text = SaveManager.Instance.state.numberGames[_index].ToString();
    }
    /// <summary>
    /// Each Level* method sets the tint PlayerSetup carries, saves _index as activeLevel and loads
    /// the named scene. The second argument differs per level and is passed through unchanged.
    /// </summary>
    public void LevelChill()
    {
        PlayerSetup.Instance.levelColor = new Color32(255, 86, 255, 255);
		SaveManager.Instance.state.activeLevel = _index; 
		PlayerSetup.Instance.LoadLevel("Chill",1);
    }

    public void LevelRap()
    {
        PlayerSetup.Instance.levelColor = new Color32(0, 246, 255, 255);
		SaveManager.Instance.state.activeLevel = _index; 
		PlayerSetup.Instance.LoadLevel("Rap",1);
    }

    public void LevelRock()
    {
        PlayerSetup.Instance.levelColor = new Color32(255, 255, 255, 255);
		SaveManager.Instance.state.activeLevel = _index; 
		PlayerSetup.Instance.LoadLevel("Rock",2);
    }

    public void LevelReggae()
    {
        PlayerSetup.Instance.levelColor = new Color32(21, 188, 45, 255);
		SaveManager.Instance.state.activeLevel = _index; 
		PlayerSetup.Instance.LoadLevel("Reggae",2);
    }

    public void LevelElectro()
    {
        PlayerSetup.Instance.levelColor = new Color32(176, 2, 219, 255);
		SaveManager.Instance.state.activeLevel = _index; 
		PlayerSetup.Instance.LoadLevel("Electro",2);
    }

    public void LevelTrap()
    {
        PlayerSetup.Instance.levelColor = new Color32(0, 0, 0, 255);
		SaveManager.Instance.state.activeLevel = _index; 
		PlayerSetup.Instance.LoadLevel("Trap",3);
    }

    public void LevelDubstep()
    {
        PlayerSetup.Instance.levelColor = new Color32(255, 232, 0, 255);
		SaveManager.Instance.state.activeLevel = _index; 
		PlayerSetup.Instance.LoadLevel("Dubstep",3);
    }

    public void LevelEpic()
    {
        PlayerSetup.Instance.levelColor = new Color32(255, 0, 0, 255);
		SaveManager.Instance.state.activeLevel = _index; 
		PlayerSetup.Instance.LoadLevel("Epic",3);
    }

    public void LevelArcade()
    {
        PlayerSetup.Instance.levelColor = new Color32(0, 56, 255, 255);
		SaveManager.Instance.state.activeLevel = _index; 
		PlayerSetup.Instance.LoadLevel("Arcade",3);
    }

    public void LevelAngry()
    {
        PlayerSetup.Instance.levelColor = new Color32(229, 81, 3, 255);
		SaveManager.Instance.state.activeLevel = _index; 
		PlayerSetup.Instance.LoadLevel("Angry",3);
    }

    public void LoadMenu()
    {
        SceneManager.LoadScene("Menu");
    }

    public void PlayerInformations()
    {
        jetonText.text = SaveManager.Instance.state.m_Jeton.ToString();
        gemmeText.text = SaveManager.Instance.state.m_Gemme.ToString();
        levelText.text = SaveManager.Instance.state.m_Level.ToString();
        // Experience progress as a 0–1 fill. For example, 7 of 13 gives 0.538, shown as 53 %
        // because the cast truncates.
        float ratio = (SaveManager.Instance.state.m_CurrentExp * 1.0F) / (SaveManager.Instance.state.m_LeftExp);
        experienceBar.fillAmount = ratio;
        pourcentage.text = ((int)((SaveManager.Instance.state.m_CurrentExp * 1.0F) / (SaveManager.Instance.state.m_LeftExp)*100)).ToString() + " %";
       
    }
}
