/*
 * Singleton that runs a round: it spawns the player and waves of asteroids that appear after
 * random delays in a zone above the screen, and it keeps score, lives and wave in the HUD.
 * ShieldController and other collision scripts call IncrementScore, DecrementAsteroids,
 * DecrementLives and DropBonus. When asteroidsRemaining reaches zero, the next wave spawns. On the
 * first loss of all lives a reward panel is shown, and GameRewards can continue the game with one
 * life. The next loss calls EndGame, which saves the results and shows the scoreboard.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;

public class _MGR_Game : MonoBehaviour
{
    public AudioClip soundBonus;
    public AudioClip soundHighscore;
    /// <summary>
    /// Keeps the highscore sound to a single play per game.
    /// </summary>
    private bool highscoreSound;

    public GameObject videoRewards;
    /// <summary>
    /// Set once a lost game has been continued; after that the next death ends the game and AddLife
    /// gives no hearts.
    /// </summary>
    public bool isRestarted;

    [HideInInspector] public int score;
    [HideInInspector] public int highScore;
    private int highWave;

    private GameObject spaceship;
    private Rigidbody2D rb;
    private int lives;
    /// <summary>
    /// True for 3 s after each hit; ShieldController ignores ship contact meanwhile.
    /// </summary>
    [HideInInspector] public bool isInvicible;

    /// <summary>
    /// Set by Shield for the length of the shield bonus; it also blocks ship damage in
    /// ShieldController.
    /// </summary>
    public bool isShield;

    public CameraHit camHit;
    public GameObject bonusLife;
    public int gemsObtained;
    public int jetonsObtained;

    /// <summary>
    /// Asteroids still to destroy in this wave: SplitAsteroid adds 2 and DecrementAsteroids takes
    /// away 1.
    /// </summary>
    [HideInInspector] public int asteroidsRemaining;
    [HideInInspector] public int asteroidDestroyed;
    [HideInInspector] public int wave;
    private int increaseEachWave = 1;

    /// <summary>
    /// Asteroids spawned for the current wave; DestroyExistingObjects reads its first slot to
    /// decide whether to clear.
    /// </summary>
    private GameObject[] asteroidCreated;

    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI highScoreText;
    public TextMeshProUGUI waveText;
    public List<GameObject> heartsList;


    [Header("[Liste des Astéroïdes]")]
    public List<GameObject> aList;
    public GameObject spawnZone;

    private static _MGR_Game p_instance = null;

    public static _MGR_Game Instance { get { return p_instance; } }

    void Awake()
    {
        if(p_instance == null)
        {
            p_instance = this;
        }
        else if(p_instance != this)
        {
            Destroy(gameObject);
        }
        PlayerSetup.Instance.PauseMusic();
    }

    void Start()
    {
        videoRewards.SetActive(false);
        // The zone must exist before BeginGame, because Instanciation picks positions inside it.
        SpawnZoneCreation();
        BeginGame();
    }

    public void BeginGame()
    {
        InstantiatePlayer();
        // Switches off any bonus effects still active, so the round starts without them.
        GameObject rocket = PlayerSetup.Instance.rockets[SaveManager.Instance.state.activeRocket];
        rocket.GetComponent<EuclideanTorus>().enabled = false;
        _MGR_Bonus.Instance.heartBonus = false;
        _MGR_Bonus.Instance._heartBonus.SetActive(false);
        _MGR_Spaceship.Instance.isPortal = false;

        if (_MGR_Spaceship.Instance.sEffect != null)
        {
            Destroy(_MGR_Spaceship.Instance.sEffect);
        }

        _MGR_ScoreBoard.Instance.scoreBoard.SetActive(false);

        // Best score and best wave are stored per level, indexed by activeLevel.
        highScore = SaveManager.Instance.state.highScore[SaveManager.Instance.state.activeLevel];
        highWave = SaveManager.Instance.state.highWave[SaveManager.Instance.state.activeLevel];
        highscoreSound = false;

        gemsObtained = 0;
        jetonsObtained = 0;
        isRestarted = false;
        score = 0;
        lives = 3;
        wave = 1;
        asteroidDestroyed = 0;

        scoreText.text = score.ToString();
        highScoreText.text = highScore.ToString();
        waveText.text = wave.ToString();

        for (int i = 0; i < heartsList.Count; i++)
        {
            heartsList[i].SetActive(true);
        }

        spaceship.transform.position = new Vector3(0f, 0f, 0f);
        spaceship.transform.rotation = Quaternion.Euler(0, 0, 0);
        // rb is only set when the ship is first created, so InstantiatePlayer must run earlier in
        // this method.
        rb.velocity = Vector3.zero;
        isInvicible = false;
        isShield = false;

        // Allocated before SpawnAsteroids because DestroyExistingObjects reads asteroidCreated[0];
        // wave 1 gives 2 slots.
        asteroidCreated = new GameObject[wave + increaseEachWave];
        SpawnAsteroids();
    }

    private void SpawnAsteroids()
    {
        DestroyExistingObjects();
        // Up to wave 12 + difficulty each wave has wave + 1 asteroids, and after that only wave;
        // e.g. at difficulty 2, wave 14 spawns 15 and wave 15 also spawns 15.
        if (wave > 12 + PlayerSetup.Instance.difficulty)
        {
            asteroidsRemaining = wave;
        } else
        {
            asteroidsRemaining = wave + increaseEachWave;
        }
        
        asteroidCreated = new GameObject[asteroidsRemaining];
        ShuffleList(aList);
        Instanciation();
        waveText.text = wave.ToString();
    }

    void Instanciation()
    {
        for (int i = 0; i < asteroidsRemaining; i++)
        {
            // x spans the zone's width around 0, y its height around its local y, and each
            // asteroid gets a random z rotation.
            float _x = Random.Range(-spawnZone.transform.localScale.x / 2, spawnZone.transform.localScale.x / 2);
            float _y = Random.Range((spawnZone.transform.localPosition.y - spawnZone.transform.localScale.y / 2), (spawnZone.transform.localPosition.y + spawnZone.transform.localScale.y / 2));
            GameObject asteroid = Instantiate(aList[UnityEngine.Random.Range(0, aList.Count)], new Vector3(_x + 0, _y, 0), Quaternion.Euler(0, 0, Random.Range(-0f, 359f)));
            asteroidCreated[i] = asteroid;
            // Each asteroid starts hidden and appears after 2 to 8 s; the null check skips one
            // destroyed while it waited.
            StartCoroutine(ApparitionTime(asteroid));
        }
    }

    IEnumerator ApparitionTime(GameObject asteroid)
    {
        asteroid.SetActive(false);
        yield return new WaitForSeconds(Random.Range(2f, 8f));
        if(asteroid != null)
        {
            asteroid.SetActive(true);
        }
    }

    private void SpawnZoneCreation()
    {
        // The field is replaced by the new copy. The zone is centred on x = 0, as tall as the
        // screen and 1.5 screens wide; e.g. for cameraDimensions (9, 5) it is 27 by 10 at y = 10
        // plus Haut's y scale times 9.
        spawnZone = Instantiate(spawnZone, new Vector3(_MGR_Camera.Instance.cameraDimensions.x, _MGR_Camera.Instance.cameraDimensions.y, 0), Quaternion.Euler(0, 0, 0));
        spawnZone.transform.localPosition = new Vector3(0, _MGR_Camera.Instance.cameraDimensions.y * 2 + _MGR_Camera.Instance.Haut.transform.localScale.y * _MGR_Camera.Instance.cameraDimensions.x, 0);
        spawnZone.transform.localScale = new Vector3(_MGR_Camera.Instance.cameraDimensions.x * 3, _MGR_Camera.Instance.cameraDimensions.y * 2, 1);
    }

    public void IncrementScore(int amount)
    {
        score += amount;
        scoreText.text = score.ToString();
        // highScore follows score during play but is only saved in EndGame.
        if (score > highScore)
        {
            if(highscoreSound == false)
            {
                AudioSource.PlayClipAtPoint(soundHighscore, Camera.main.transform.position);
                highscoreSound = true;
            }
            highScore = score;
            highScoreText.text = highScore.ToString();
        }
    }

    public void DecrementLives()
    {
        // Every hit plays the camera animation and starts 3 s of invincibility, even when the
        // heart absorbs it.
        camHit.CamHit();
        StartCoroutine(Invicible(3f));
        if (_MGR_Bonus.Instance.heartBonus == false)
        {
            lives -= 1;
            // Hearts are indexed by the new life count, so they hide in the order 2, 1, 0;
            // heartsList needs at least 3 entries.
            heartsList[lives].SetActive(false);
        } else
        {
            _MGR_Bonus.Instance.heartBonus = false;
            _MGR_Bonus.Instance._heartBonus.SetActive(false);
        }
        // The first time lives reach zero the reward panel is shown; after a continue the game
        // ends.
        if (lives < 1)
        {
            spaceship.SetActive(false);
            DestroyExistingObjects();
            if(isRestarted == false)
            {
                videoRewards.SetActive(true);
            } else if(isRestarted == true)
            {
                EndGame();
            }
        }
    }

    public IEnumerator Invicible(float time)
    {
        isInvicible = true;
        yield return new WaitForSeconds(time);
        isInvicible = false;
    }

    public IEnumerator Shield(float time)
    {
        isShield = true;
        yield return new WaitForSeconds(time);
        isShield = false;
    }

    public void DecrementAsteroids()
    {
        asteroidsRemaining -= 1;
        asteroidDestroyed += 1;
        // The lives check stops a new wave when the last asteroid falls in the same collision that
        // cost the last life.
        if (asteroidsRemaining < 1 && lives >= 1)
        {
            // Wave bonus = (8 + 2 × difficulty) × wave / (4 − difficulty) with integer division;
            // e.g. difficulty 2 and wave 3 give 12 × 3 / 2 = 18. Difficulty must stay below 4 for
            // the divisor to be positive.
            IncrementScore((8 + PlayerSetup.Instance.difficulty + PlayerSetup.Instance.difficulty) * wave / (4 - PlayerSetup.Instance.difficulty));
            wave += 1;
            if(wave > highWave)
            {
                highWave = wave;
            }
            // AddLife runs after wave has gone up, so the odd-wave rule for difficulty 3 sees the
            // new wave number.
            AddLife();
            SpawnAsteroids();
        }
    }

    public void DestroyExistingObjects()
    {
        // The clear runs only while the first slot holds a live object; in Unity a destroyed
        // GameObject compares equal to null.
        if (asteroidCreated[0] != null)
        {
            foreach (GameObject asteroid in asteroidCreated)
            {
                Destroy(asteroid);
            }
            // The tag searches also catch asteroids and bonuses that are not held in
            // asteroidCreated.
            GameObject[] asteroids = GameObject.FindGameObjectsWithTag("T_Asteroid");
            foreach (GameObject asteroid in asteroids)
            {
                Destroy(asteroid);
            }
            GameObject[] bonusList = GameObject.FindGameObjectsWithTag("T_Bonus");
            foreach (GameObject bonus in bonusList)
            {
                Destroy(bonus);
            }
        }
    }

    public void SplitAsteroid()
    {
        // Two more asteroids must be destroyed before the wave ends; e.g. 3 remaining becomes 5.
        asteroidsRemaining += 2;
    }

    private void ShuffleList(List<GameObject> list)
    {
        // Swaps each slot with a random one at or after it, which gives every order the same
        // chance.
        for(int i = 0; i < list.Count; i++)
        {
            GameObject temp = list[i];
            int randomIndex = Random.Range(i, list.Count);
            list[i] = list[randomIndex];
            list[randomIndex] = temp;
        }
    }

    public void EndGame()
    {
        SaveManager.Instance.state.highWave[SaveManager.Instance.state.activeLevel] = highWave;
        SaveManager.Instance.state.numberGames[SaveManager.Instance.state.activeLevel]++;
        // Experience is half the score and tokens are an eighth, both rounded down; e.g. a score
        // of 100 gives 50 experience and 12 tokens.
        _MGR_Experience.Instance.GainExp(score/2);

        jetonsObtained = score / 8;
        SaveManager.Instance.state.m_Jeton += jetonsObtained;

        // highScore already holds the larger of the old record and this game's score.
        SaveManager.Instance.state.highScore[SaveManager.Instance.state.activeLevel] = highScore;
        SaveManager.Instance.Save();

        _MGR_ScoreBoard.Instance.ScoreBoard();
    }

    private void AddLife()
    {
        // No life is added at full health or after a continue. Difficulty 1 refills to 3,
        // difficulty 2 adds one heart, difficulty 3 adds one only on odd waves, and other values
        // add none.
        if(lives == 3 || isRestarted == true)
        {
            return;
        }
        if (PlayerSetup.Instance.difficulty == 1)
        {
            lives = 3;
            for (int i = 0; i < heartsList.Count; i++)
            {
                heartsList[i].SetActive(true);
            }
        } else if(PlayerSetup.Instance.difficulty == 2)
        {
            if(lives == 1)
            {
                lives = 2;
                // Shows every heart but the last, which matches 2 lives when there are 3 hearts.
                for (int i = 0; i < heartsList.Count - 1; i++)
                {
                    heartsList[i].SetActive(true);
                }
                return;
            } else if(lives == 2)
            {
                lives = 3;
                for (int i = 0; i < heartsList.Count; i++)
                {
                    heartsList[i].SetActive(true);
                }
                return;
            }
        } else if(PlayerSetup.Instance.difficulty == 3)
        {
            if(wave % 2 == 1)
            {
                if (lives == 1)
                {
                    lives = 2;
                    for (int i = 0; i < heartsList.Count - 1; i++)
                    {
                        heartsList[i].SetActive(true);
                    }
                    return;
                }
                else if (lives == 2)
                {
                    lives = 3;
                    for (int i = 0; i < heartsList.Count; i++)
                    {
                        heartsList[i].SetActive(true);
                    }
                    return;
                }
            }
        }
    }

    public void DropBonus(GameObject _asteroid, GameObject _bonus)
    {
        // The roll is in [0, 4 + difficulty): 1 drops the asteroid's own bonus prefab and 2 drops
        // an extra life; e.g. at difficulty 1 each has a 1 in 5 chance.
        int chanceToDrop = UnityEngine.Random.Range(0, 4 + PlayerSetup.Instance.difficulty);
        if (chanceToDrop == 1)
        {
            AudioSource.PlayClipAtPoint(soundBonus, Camera.main.transform.position);
            Instantiate(_bonus, new Vector3(_asteroid.transform.position.x - 0.5f, _asteroid.transform.position.y - 0.5f, 0), Quaternion.Euler(0, 0, 0));
        } 
        if (chanceToDrop == 2)
        {
            AudioSource.PlayClipAtPoint(soundBonus, Camera.main.transform.position);
            Instantiate(bonusLife, new Vector3(_asteroid.transform.position.x - 0.5f, _asteroid.transform.position.y - 0.5f, 0), Quaternion.Euler(0, 0, 0));
        }
    }

    private void InstantiatePlayer()
    {
        // The ship is created once and reused; later calls only reactivate it, which keeps rb
        // valid.
        if (spaceship != null)
        {
            spaceship.SetActive(true);
            return;
        }
        spaceship = Instantiate(PlayerSetup.Instance.spaceship[SaveManager.Instance.state.activeSpaceship], new Vector3(0f, 0f, 0f), Quaternion.Euler(0, 0, 0));
        rb = spaceship.GetComponent<Rigidbody2D>();
    }

    public void GameRewards()
    {
        // Continues the lost game once, with one life, fresh asteroids for the current wave, and 3
        // gems saved at once.
        gemsObtained = 3;
        isRestarted = true;
        lives = 1;
        heartsList[0].SetActive(true);
        videoRewards.SetActive(false);
        spaceship.SetActive(true);
        SpawnAsteroids();
        SaveManager.Instance.state.m_Gemme += 3;
        SaveManager.Instance.Save();
    }
}
