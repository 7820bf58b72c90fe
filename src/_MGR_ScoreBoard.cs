/*
 * Shows the end-of-game score board. The panel is hidden at Start, and ScoreBoard reveals it and
 * fills its labels from _MGR_Game's run totals and the saved player level.
 */
using UnityEngine;
using TMPro;

public class _MGR_ScoreBoard : MonoBehaviour
{
    #region Variables
    private static _MGR_ScoreBoard p_instance = null;
    public static _MGR_ScoreBoard Instance
    {
        get { return p_instance; }
    }

    public TextMeshProUGUI scoreText, waveText, asteroidsText, gemsObtainedText, jetonsObtainedText, levelText;
    public GameObject scoreBoard;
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
        scoreBoard.SetActive(false);

    }

    public void ScoreBoard()
    {
        scoreBoard.SetActive(true);
        // Gains are shown with a leading plus, so 3 gems reads "+ 3".
        gemsObtainedText.text = "+ " + _MGR_Game.Instance.gemsObtained.ToString();
        jetonsObtainedText.text = "+ " + _MGR_Game.Instance.jetonsObtained.ToString();
        // Level comes from the save rather than _MGR_Game, so it reflects any level-up already
        // written there.
        levelText.text = SaveManager.Instance.state.m_Level.ToString();
        scoreText.text = _MGR_Game.Instance.score.ToString();
        waveText.text = _MGR_Game.Instance.wave.ToString();
        asteroidsText.text = _MGR_Game.Instance.asteroidDestroyed.ToString();
    }
    #endregion
}
