/*
 * Builds the game scene: a camera with four wall colliders, a hit animator and a shake component,
 * texts for score, best and wave, three hearts and a bonus heart, and the game manager wired to
 * these and to the prefabs. The pause manager's Restart, Menu and Levels methods serve both the
 * final score board and the pause panel. The colour manager gets lists of the hearts, the pause
 * button and the main texts. Heart makes a text with an image, and Wall makes an object with a box
 * collider.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static partial class Scenes
    {
        private static void Game()
        {
            var camera = MainCamera().gameObject;
            // The four walls are created at the root, not under the camera.
            var cameraWalls = camera.AddComponent<_MGR_Camera>();
            cameraWalls.Haut = Wall("Haut");
            cameraWalls.Bas = Wall("Bas");
            cameraWalls.Gauche = Wall("Gauche");
            cameraWalls.Droite = Wall("Droite");
            var hit = camera.AddComponent<CameraHit>();
            // The Animator sits on the camera itself and is handed to CameraHit, which the game
            // manager then receives as camHit.
            hit.camHit = camera.AddComponent<Animator>();
            camera.AddComponent<CameraShake>();

            var score = Text("Score", null, "0");
            var best = Text("Best", null, "0");
            var wave = Text("Wave", null, "1");
            // Three hearts in order Heart1 to Heart3; the bonus heart stays out of this list and
            // goes to _MGR_Bonus.
            var hearts = new List<GameObject> { Heart("Heart1"), Heart("Heart2"), Heart("Heart3") };
            var heartBonus = Heart("HeartBonus");

            var game = Add<_MGR_Game>("_MGR_Game");
            game.soundBonus = Clip("Bonus");
            game.soundHighscore = Clip("Highscore");
            var rewards = Obj("VideoRewards");
            // Continue carries PlayAdGame with inGame set to true, unlike the menu's PlayAd, which
            // gets false.
            Button("Continue", rewards).gameObject.AddComponent<PlayAdGame>().inGame = true;
            // Skip ends the game first and then hides the rewards panel that the lambda captures.
            Button("Skip", rewards, () => { game.EndGame(); rewards.SetActive(false); });
            game.videoRewards = rewards;
            game.camHit = hit;
            game.bonusLife = Prefabs.BonusLife;
            game.scoreText = score;
            game.highScoreText = best;
            game.waveText = wave;
            game.heartsList = hearts;
            // The list keeps the order chase, split, shield.
            game.aList = List(Prefabs.AsteroidChase, Prefabs.AsteroidSplit, Prefabs.AsteroidShield);
            game.spawnZone = Prefabs.SpawnZone;

            Add<_MGR_Bonus>("_MGR_Bonus")._heartBonus = heartBonus;

            var pause = Add<_MGR_Pause>("_MGR_Pause");
            var board = Add<_MGR_ScoreBoard>("_MGR_ScoreBoard");
            var boardPanel = Obj("ScoreBoard");
            board.scoreText = Text("FinalScore", boardPanel);
            board.waveText = Text("FinalWave", boardPanel);
            board.asteroidsText = Text("Asteroids", boardPanel);
            board.gemsObtainedText = Text("GemsObtained", boardPanel);
            board.jetonsObtainedText = Text("JetonsObtained", boardPanel);
            board.levelText = Text("PlayerLevel", boardPanel);
            // The board and the pause panel each have buttons named Restart, Menu and Levels bound
            // to the same pause methods.
            Button("Restart", boardPanel, pause.Restart);
            Button("Menu", boardPanel, pause.LoadMenu);
            Button("Levels", boardPanel, pause.LoadLevelSelection);
            board.scoreBoard = boardPanel;

            pause.audioMixer = Prefabs.Mixer;
            var pausePanel = Obj("PauseMenu");
            Button("Resume", pausePanel, pause.Resume);
            Button("Restart", pausePanel, pause.Restart);
            Button("Menu", pausePanel, pause.LoadMenu);
            Button("Levels", pausePanel, pause.LoadLevelSelection);
            pause.sliderVolume = Add<Slider>("Volume", pausePanel);
            // Each change of the slider's value is passed to SetVolume.
            pause.sliderVolume.onValueChanged.AddListener(pause.SetVolume);
            pause.scoreText = Text("PauseScore", pausePanel);
            pause.highScoreText = Text("PauseBest", pausePanel);
            // The panel is filled before it is hidden and then kept as pauseMenuUI.
            pause.pauseMenuUI = Hidden(pausePanel);
            var pauseButton = Button("Pause", null, pause.Pause);
            pauseButton.gameObject.AddComponent<Image>();

            var musicObject = Obj("_MGR_Music");
            musicObject.AddComponent<AudioSource>();
            var title = Text("MusicTitle");
            musicObject.AddComponent<_MGR_Music>().musicName = title;

            var colors = Add<_MGR_Color>("_MGR_Color");
            // The initializer copies the three hearts and appends the bonus heart and the pause
            // button, five objects, leaving the hearts list itself unchanged.
            colors.colorGameObjects = new List<GameObject>(hearts) { heartBonus, pauseButton.gameObject };
            colors.colorText = new List<TextMeshProUGUI> { score, best, wave, title };

            Add<_MGR_Experience>("_MGR_Experience");
            // The Shoot button gets no click listener; ShootController sits on the same object.
            Button("Shoot").gameObject.AddComponent<ShootController>();
        }

        private static GameObject Heart(string name)
        {
            // The label "<3" and an Image share one object.
            var heart = Text(name, null, "<3").gameObject;
            heart.AddComponent<Image>();
            return heart;
        }

        private static GameObject Wall(string name)
        {
            var wall = Obj(name);
            // The box collider keeps its default size.
            wall.AddComponent<BoxCollider2D>();
            return wall;
        }
    }
}
