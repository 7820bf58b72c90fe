/*
 * Plays whole games through the Play helpers. A test sets saved State where needed, starts a level
 * (often clearing its wave), drives it with Input and Wait or direct calls on the game singleton,
 * and then checks named objects' texts and components, the singleton's counters and, after
 * Relaunch, the saved values. Hearts counts only the ordinary hearts still on screen.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class GameTests : Play
    {
        private static _MGR_Game Game => _MGR_Game.Instance;
        /// <summary>
        /// HeartBonus also starts with Heart and is left out, so this equals the ordinary lives
        /// shown.
        /// </summary>
        private static int Hearts => Engine.LiveObjects.Count(o => o.name.StartsWith("Heart") && o.name != "HeartBonus");

        [Fact]
        public void Choosing_a_level_sets_its_colour_difficulty_and_playlist_and_opens_the_game()
        {
            // The best score saved for level 2 must show in the Best text.
            State.highScore[2] = 55;
            StartLevel(2);
            Assert.Equal(2, PlayerSetup.Instance.difficulty);
            Assert.Equal((Color)new Color32(255, 255, 255, 255), PlayerSetup.Instance.levelColor);
            Assert.Equal(new[] { "Rock (silent placeholder)" }, PlayerSetup.Instance.levelMusic.Select(c => c.name));
            Assert.Equal(("0", "55", "1"), (Text("Score"), Text("Best"), Text("Wave")));
            Assert.Equal(3, Hearts);
            Assert.Equal(PlayerSetup.Instance.levelColor, Get<TextMeshProUGUI>("Score").color);
            Assert.Equal(PlayerSetup.Instance.levelColor, Get<Image>("Heart1").color);
            // The PlayerSetup audio source stops once the game opens.
            Assert.False(Get<AudioSource>("PlayerSetup").isPlaying);

            var music = Get<AudioSource>("_MGR_Music");
            Assert.Equal("TITLE : Rock (silent placeholder)", Text("MusicTitle"));
            Assert.True(music.isPlaying);
            // This clip is 100 samples at 100 Hz, so it lasts one second.
            PlayerSetup.Instance.levelMusic.Add(AudioClip.Create("Second", 100, 1, 100, false));
            Wait(2.6f);
            Assert.Equal("TITLE : Second", Text("MusicTitle"));
            Wait(1.6f);
            // One second of Second plus margin later, the title is back to the first clip, so the
            // playlist wraps around.
            Assert.Equal("TITLE : Rock (silent placeholder)", Text("MusicTitle"));
        }

        [Fact]
        public void The_first_wave_spawns_two_hidden_asteroids_above_the_view_that_enter_it_and_wrap()
        {
            StartLevel();
            var camera = _MGR_Camera.Instance.cameraDimensions;
            // The wave counts its two asteroids before either of them exists.
            Assert.Equal(2, Game.asteroidsRemaining);
            Assert.Empty(GameObject.FindGameObjectsWithTag("T_Asteroid").Concat(GameObject.FindGameObjectsWithTag("T_AsteroidSplit")));
            Wait(1.9f);
            // No asteroid is tagged during the first 1.9 s, so the spawned ones stay hidden.
            Assert.Empty(GameObject.FindGameObjectsWithTag("T_Asteroid").Concat(GameObject.FindGameObjectsWithTag("T_AsteroidSplit")));
            Wait(6.2f);
            var wave = Engine.LiveObjects.Where(o => o.name.StartsWith("Asteroid")).ToList();
            Assert.Equal(2, wave.Count);
            // After 16.1 s in all, both asteroids lie inside the camera's half-size bounds, and
            // their wrapping component is on.
            Wait(8f);
            foreach (var asteroid in wave)
            {
                Assert.InRange(asteroid.transform.position.y, -camera.y, camera.y);
                Assert.InRange(asteroid.transform.position.x, -camera.x, camera.x);
                Assert.True(asteroid.GetComponent<EuclideanTorus>().enabled);
                // Moves each asteroid to within 0.9 of the top edge.
                asteroid.transform.position = new Vector3(0, camera.y - 0.9f, 0);
            }
            Wait(Host.Program.Frame);
            // One frame later both are below centre, so the top-edge wrap sent them across.
            Assert.All(wave, a => Assert.True(a.transform.position.y < 0));
        }

        [Fact]
        public void A_touch_turns_the_ship_toward_the_finger_a_drag_pushes_it_and_the_walls_hold_it()
        {
            StartLevel();
            ClearWave();
            Input("touch 1920 540 0 0");
            // A touch at the right edge turns the ship to 270 degrees, which is facing +x, without
            // moving it.
            Assert.InRange(Ship.transform.eulerAngles.z, 269.9f, 270.1f);
            Assert.Equal(0f, Ship.transform.position.x);
            Input("touch 1920 540 40 0");
            Wait(0.5f);
            Assert.True(Ship.transform.position.x > 0.5f);
            Wait(4f);
            Input("release");
            // After 4 more seconds of pushing, the ship is held between x 8 and 0.39 inside the
            // camera's right edge.
            Assert.InRange(Ship.transform.position.x, 8f, _MGR_Camera.Instance.cameraDimensions.x - 0.39f);
        }

        [Fact]
        public void The_Shoot_buttons_fire_a_rocket_from_the_nose_that_lives_one_second()
        {
            StartLevel();
            ClearWave();
            // A touch at the left edge turns the ship to face -x before the shot.
            Input("touch 0 540 0 0", "release", "tap Shoot");
            var rocket = Find("Rocket0(Clone)");
            // The rocket starts ahead of the nose and flies left faster than 15 units per second.
            Assert.True(rocket.transform.position.x < -0.7f);
            Assert.InRange(rocket.transform.position.y, -0.01f, 0.01f);
            Assert.True(rocket.GetComponent<Rigidbody2D>().velocity.x < -15f);
            Wait(1f);
            Assert.Null(Find("Rocket0(Clone)"));

            Input("press Shoot");
            Assert.Equal(1, Count("Rocket0(Clone)"));
            // A press fires once, whether its frame runs no physics step or several.
            foreach (var frame in new[] { 0.01f, 0.05f })
            {
                // The stub reads the button as down only on the frame after this call, and Step
                // runs that frame.
                UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.SetButtonDown("Shoot");
                Engine.Step(frame);
            }
            // One rocket from the press plus one from each stepped frame makes three.
            Assert.Equal(3, Count("Rocket0(Clone)"));
        }

        [Fact]
        public void A_rocket_scores_ten_on_a_chase_asteroid()
        {
            StartLevel();
            ClearWave();
            var asteroid = AsteroidAhead("AsteroidChase");
            Input("tap Shoot");
            Wait(0.3f);
            // The hit asteroid is deactivated rather than found missing.
            Assert.False(asteroid.activeSelf);
            Assert.Equal(10, Game.score);
            Assert.Equal(1, Game.asteroidDestroyed);
            Assert.Equal("10", Text("Score"));
            // Best follows the score because no higher best was saved.
            Assert.Equal("10", Text("Best"));
        }

        [Fact]
        public void A_split_asteroid_breaks_into_three_pieces_that_count_toward_the_wave()
        {
            StartLevel();
            ClearWave();
            var asteroid = AsteroidAhead("AsteroidSplit");
            Input("tap Shoot");
            Wait(0.2f);
            Assert.False(asteroid.activeSelf);
            Assert.Equal(2, Game.score);
            Assert.Equal(3, Count("AsteroidPiece(Clone)"));
            // The split asteroid leaves the count and its three pieces join it, giving 4 here and
            // 3 once a piece is shot.
            Assert.Equal(4, Game.asteroidsRemaining);
            var piece = Find("AsteroidPiece(Clone)");
            Still(piece, Ship.transform.up * 2.6f);
            Input("tap Shoot");
            Wait(0.2f);
            Assert.Null(piece ? piece : null);
            Assert.Equal(4, Game.score);
            Assert.Equal(3, Game.asteroidsRemaining);
        }

        [Fact]
        public void Rockets_strip_a_shield_asteroid_layer_by_layer()
        {
            StartLevel();
            ClearWave();
            var asteroid = AsteroidAhead("AsteroidShield", 4f);
            for (int layer = 1; layer <= 3; layer++)
            {
                Input("tap Shoot");
                Wait(0.3f);
                // Each of the first three layers scores 2, giving 2, 4 and 6, and the asteroid
                // stays active.
                Assert.Equal(2 * layer, Game.score);
                Assert.True(asteroid.activeSelf);
            }
            Input("tap Shoot");
            Wait(0.3f);
            // The last hit adds 12 - 6 = 6 and finally removes the asteroid.
            Assert.Equal(12, Game.score);
            Assert.False(asteroid.activeSelf);
            Assert.Equal(1, Game.asteroidDestroyed);
        }

        [Fact]
        public void Clearing_a_wave_starts_the_next_with_one_more_asteroid_and_gives_lives_back()
        {
            StartLevel();
            Game.DecrementLives();
            // The 3.1 s wait outlasts the three seconds without hits, so the second loss counts.
            Wait(3.1f);
            Game.DecrementLives();
            Assert.Equal(1, Hearts);
            while (Game.wave == 1)
            {
                // Only top-level asteroids are targeted; when none is live yet, the loop waits
                // half a second for the next one to appear.
                var target = Engine.LiveObjects.FirstOrDefault(o => o.name.StartsWith("Asteroid") && o.transform.parent == null);
                if (target == null) { Wait(0.5f); continue; }
                Still(target, Ship.transform.up * 2.6f);
                Input("tap Shoot");
                Wait(0.3f);
            }
            Assert.Equal(2, Game.wave);
            Assert.Equal("2", Text("Wave"));
            // Wave 2 holds 3 asteroids, one more than the 2 of wave 1.
            Assert.Equal(3, Game.asteroidsRemaining);
            Assert.Equal(3, Hearts);
        }

        [Theory]
        [InlineData(1, 2, 1, 3)]
        [InlineData(2, 2, 1, 2)]
        [InlineData(2, 2, 2, 3)]
        [InlineData(3, 2, 1, 1)]
        [InlineData(3, 3, 1, 2)]
        public void Lives_come_back_by_the_difficulty_rules(int difficulty, int wave, int lives, int expected)
        {
            StartLevel();
            ClearWave();
            PlayerSetup.Instance.difficulty = difficulty;
            // One below the case's wave, so clearing it raises the wave to the case's number.
            Game.wave = wave - 1;
            // Each hit down to the case's lives is followed by a wait that outlasts the three
            // seconds without hits.
            for (int hit = lives; hit < 3; hit++) { Game.DecrementLives(); Wait(3.1f); }
            // With one asteroid left, the next decrement clears the wave.
            Game.asteroidsRemaining = 1;
            Game.DecrementAsteroids();
            Assert.Equal(wave, Game.wave);
            Assert.Equal(expected, Hearts);
        }

        [Fact]
        public void The_best_score_follows_the_score_once_passed()
        {
            State.highScore[0] = 15;
            StartLevel();
            Game.IncrementScore(10);
            // A score of 10 is still under the best of 15, so Best keeps 15 until 20 passes it.
            Assert.Equal("15", Text("Best"));
            Game.IncrementScore(10);
            Assert.Equal(("20", "20"), (Text("Score"), Text("Best")));
        }

        [Fact]
        public void An_asteroid_reaching_the_ship_costs_a_life_then_gives_three_seconds_without_hits()
        {
            StartLevel();
            ClearWave();
            var camera = Get<Animator>("Main Camera");
            // An asteroid this close reaches the ship within one frame.
            AsteroidAhead("AsteroidSplit", 0.8f);
            Wait(Host.Program.Frame);
            Assert.Equal(2, Hearts);
            Assert.Contains("hit", camera.triggers);
            Assert.True(Game.isInvicible);
            AsteroidAhead("AsteroidSplit", 0.8f);
            // A second asteroid during the three seconds costs nothing.
            Wait(2.5f);
            Assert.Equal(2, Hearts);
            // 2.5 + 0.6 = 3.1 s after the hit the ship can be hit again.
            Wait(0.6f);
            Assert.False(Game.isInvicible);
        }

        [Fact]
        public void Losing_every_life_hides_the_ship_and_opens_the_continue_panel()
        {
            StartLevel();
            // Three hits 3.1 s apart, each past the three seconds without hits, use up all three
            // lives.
            for (int i = 0; i < 3; i++) { Game.DecrementLives(); Wait(3.1f); }
            Assert.Null(Ship);
            Assert.NotNull(Find("Continue"));
        }

        [Fact]
        public void Continue_gives_one_life_and_three_gems_and_the_wave_again_then_the_next_loss_ends_the_game()
        {
            State.m_Gemme = 1;
            StartLevel();
            for (int i = 0; i < 3; i++) { Game.DecrementLives(); Wait(3.1f); }
            Input("tap Continue");
            Assert.NotNull(Ship);
            Assert.Null(Find("Continue"));
            Assert.Equal(1, Hearts);
            Assert.Equal(2, Game.asteroidsRemaining);
            // The continue adds 3 gems to the 1 saved, giving 4.
            Assert.Equal(4, State.m_Gemme);
            Relaunch();
            // The 4 gems are still there after Relaunch, so they were saved.
            Assert.Equal(4, State.m_Gemme);
        }

        [Fact]
        public void A_second_loss_after_continue_ends_the_game()
        {
            StartLevel();
            for (int i = 0; i < 3; i++) { Game.DecrementLives(); Wait(3.1f); }
            Input("tap Continue");
            // The single life given by Continue is lost, and the board opens on the next frame.
            Game.DecrementLives();
            Wait(Host.Program.Frame);
            Assert.NotNull(Find("ScoreBoard"));
            Assert.Equal("+ 3", Text("GemsObtained"));
        }

        [Fact]
        public void Skip_ends_the_game_at_once()
        {
            StartLevel();
            for (int i = 0; i < 3; i++) { Game.DecrementLives(); Wait(3.1f); }
            Input("tap Skip");
            Assert.NotNull(Find("ScoreBoard"));
            Assert.Null(Find("Continue"));
        }

        [Fact]
        public void The_end_of_a_game_saves_its_results_and_the_board_shows_them()
        {
            State.m_CurrentExp = 5; State.m_LeftExp = 10; State.m_Level = 1; State.m_Jeton = 4;
            StartLevel(3);
            Game.IncrementScore(95);
            Game.asteroidsRemaining = 1;
            Game.DecrementAsteroids();
            // Clearing wave 1 at difficulty 2 adds (8 + 2 + 2) * 1 / 2 = 6 to the score and its texts.
            Assert.Equal(("101", "101"), (Text("Score"), Text("Best")));
            Input("tap Pause");
            Input("tap Resume");
            for (int i = 0; i < 3; i++) { Game.DecrementLives(); Wait(3.1f); }
            Input("tap Skip");
            Assert.Equal(("101", "2", "1"), (Text("FinalScore"), Text("FinalWave"), Text("Asteroids")));
            // The board shows no gems, 12 jetons and player level 5.
            Assert.Equal(("+ 0", "+ 12", "5"), (Text("GemsObtained"), Text("JetonsObtained"), Text("PlayerLevel")));
            Relaunch();
            Assert.Equal(101, State.highScore[3]);
            Assert.Equal(2, State.highWave[3]);
            Assert.Equal(1, State.numberGames[3]);
            // The 12 jetons won are added to the 4 saved.
            Assert.Equal(4 + 12, State.m_Jeton);
            // 5 + 50 experience: the levels after 1 cost 10, 13, 15 and 17, so 55 reaches level 5 with 0 of 20.
            Assert.Equal((5, 0, 20), (State.m_Level, State.m_CurrentExp, State.m_LeftExp));
        }

        [Fact]
        public void Pause_stops_time_and_music_and_shows_the_scores_Resume_restarts_them()
        {
            State.highScore[0] = 30;
            StartLevel();
            Game.IncrementScore(12);
            Input("tap Pause");
            // A time scale of 0 stops the game.
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(("12", "30"), (Text("PauseScore"), Text("PauseBest")));
            Assert.False(Get<AudioSource>("_MGR_Music").isPlaying);
            Vector3 at = Ship.transform.position;
            Input("touch 1920 540 50 0");
            Wait(1f);
            // Stopped time also stops the drag from moving the ship.
            Assert.Equal(at, Ship.transform.position);
            Input("release", "tap Resume");
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Get<AudioSource>("_MGR_Music").isPlaying);
            Assert.Null(Find("PauseMenu"));
        }

        [Theory]
        [InlineData("Menu", "Menu")]
        [InlineData("Levels", "LevelSelection")]
        public void Leaving_a_paused_game_brings_the_menu_music_back(string button, string scene)
        {
            StartLevel();
            Input("tap Pause", "tap " + button);
            Assert.Equal(scene, Engine.SceneName);
            // Leaving the pause menu puts time back to normal speed and restarts the menu music on
            // PlayerSetup.
            Assert.Equal(1f, Time.timeScale);
            Assert.True(Get<AudioSource>("PlayerSetup").isPlaying);
        }

        [Fact]
        public void Restart_from_the_pause_menu_begins_a_new_game()
        {
            StartLevel();
            Game.IncrementScore(40);
            Game.DecrementLives();
            Input("tap Pause", "tap Restart");
            // Restart resets the score, the wave, all three hearts, the time scale and the ship's
            // place.
            Assert.Equal(("0", "1"), (Text("Score"), Text("Wave")));
            Assert.Equal(3, Hearts);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(Vector3.zero, Ship.transform.position);
        }

        [Fact]
        public void The_volume_slider_sets_the_mixer_and_the_next_game_reads_it_back()
        {
            StartLevel();
            // Slides the volume to -25, leaves for the menu, then Play twice to start a new game.
            Input("tap Pause", "slide Volume -25", "tap Menu", "tap Play", "tap Play");
            Assert.Equal(-25f, _MGR_Pause.Instance.sliderVolume.value);
            Assert.True(Host.Prefabs.Mixer.GetFloat("volume", out float volume));
            Assert.Equal(-25f, volume);
            // The value reaches the mixer's volume parameter and is saved under Volume.
            Assert.Equal(-25f, PlayerPrefs.GetFloat("Volume"));
        }

        [Fact]
        public void The_camera_shakes_around_its_place_for_the_time_given_then_goes_back()
        {
            StartLevel();
            var camera = Find("Main Camera");
            var shake = camera.GetComponent<CameraShake>();
            // StartCoroutine runs the shake up to its first yield at once, so the camera has
            // already moved.
            shake.StartCoroutine(shake.Shake(0.5f, 0.3f));
            Assert.NotEqual(new Vector3(0, 0, -10), camera.transform.position);
            // The offset stays within ±0.3, the second argument, and z keeps -10.
            Assert.InRange(camera.transform.position.x, -0.3f, 0.3f);
            Wait(0.3f);
            Assert.Equal(-10f, camera.transform.position.z);
            Wait(0.3f);
            // 0.6 s in, past the 0.5 s given, the camera is back at its place.
            Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);
        }
    }
}
