/*
 * Tests of the menu scene, each starting from a fresh launch and its own PlayerPrefs file. They
 * act only through taps, waits and direct edits to the save state, then read scene names,
 * component fields and on-screen texts. Relaunch shows whether a value reached the save file
 * rather than only memory.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests : Play
    {
        /// <summary>
        /// Matches by prefix, so clones of either asteroid kind, named like MenuAsteroid0(Clone),
        /// are counted together.
        /// </summary>
        private static int MenuAsteroids => Engine.LiveObjects.Count(o => o.name.StartsWith("MenuAsteroid"));

        [Fact]
        public void Launch_plays_the_menu_music_creates_the_save_and_brings_in_twenty_drifting_asteroids()
        {
            var music = Get<AudioSource>("PlayerSetup");
            Assert.Equal("Menu Theme", music.clip.name);
            Assert.True(music.isPlaying);
            Assert.True(PlayerPrefs.HasKey("__save"));

            // The asteroids arrive over time, so fewer than twenty exist at launch. The count may
            // only grow from one second to the next and must reach exactly twenty within fifteen
            // seconds.
            int seen = MenuAsteroids;
            Assert.True(seen < 20);
            for (int second = 0; second < 15; second++)
            {
                Wait(1);
                Assert.True(MenuAsteroids >= seen);
                seen = MenuAsteroids;
            }
            Assert.Equal(20, seen);

            // Either kind may have been spawned, so whichever clone is found is used.
            var asteroid = Find("MenuAsteroid0(Clone)") ?? Find("MenuAsteroid1(Clone)");
            Vector3 before = asteroid.transform.position;
            Wait(0.5f);
            Assert.NotEqual(before, asteroid.transform.position);
            Vector3 edge = _MGR_Menu.Instance.cameraDimensions;
            // The asteroid is placed 0.9 short of cameraDimensions.x. One frame later it must be
            // at negative x, so it wraps to the other side instead of leaving.
            asteroid.transform.position = new Vector3(edge.x - 0.9f, 0, 0);
            Wait(Host.Program.Frame);
            Assert.True(asteroid.transform.position.x < 0);
            Assert.All(Engine.LiveObjects.Where(o => o.name.StartsWith("MenuAsteroid")), a =>
                Assert.InRange(a.transform.position.y, -edge.y, edge.y));
        }

        [Fact]
        public void The_next_launch_reads_the_save_the_first_one_made()
        {
            State.m_Gemme = 9;
            SaveManager.Instance.Save();
            Relaunch();
            Assert.Equal(9, State.m_Gemme);
        }

        [Theory]
        [InlineData("Play", "LevelSelection")]
        [InlineData("Customization", "Customization")]
        [InlineData("Credits", "Credits")]
        public void Menu_buttons_open_their_scene_and_Back_brings_the_menu_again(string button, string scene)
        {
            Input("tap " + button);
            Assert.Equal(scene, Engine.SceneName);
            Input("tap Back");
            Assert.Equal("Menu", Engine.SceneName);
            Assert.True(Get<AudioSource>("PlayerSetup").isPlaying);
        }

        [Fact]
        public void A_watched_video_gives_five_gems_saved_at_once()
        {
            // Opening the video panel must not change the shown counts. Only PlayAd grants gems,
            // so 3 becomes 3 + 5 = 8, and the relaunch shows this was saved at once.
            State.m_Gemme = 3;
            State.m_Jeton = 8;
            Input("tap WatchVideo");
            Assert.Equal("3", Text("Gems"));
            Assert.Equal("8", Text("Jetons"));
            Input("tap PlayAd");
            Assert.Equal(8, State.m_Gemme);
            Assert.Contains("VideoWatched", Get<Animator>("GemsRewards").triggers);
            Input("tap Close");
            Assert.Null(Find("WatchVideos"));

            Relaunch();
            Assert.Equal(8, State.m_Gemme);
        }

        [Fact]
        public void The_level_screen_opens_on_the_last_level_and_flips_both_ways_with_wrapping()
        {
            // Index 9 shows ANGRY. Right shows CHILL with highScore[0], so the index wraps from 9
            // to 0. Left twice then walks back through ANGRY to ARCADE.
            State.activeLevel = 9;
            State.highScore[9] = 120; State.highWave[9] = 4; State.numberGames[9] = 2;
            State.highScore[0] = 70;
            State.m_Jeton = 15; State.m_Gemme = 6; State.m_Level = 3; State.m_CurrentExp = 5; State.m_LeftExp = 20;
            Input("tap Play");
            Assert.Equal("ANGRY", Text("LevelName"));
            Assert.Equal(("120", "4", "2"), (Text("HighScore"), Text("HighWave"), Text("NumberGames")));
            // Pourcentage and the bar both come from m_CurrentExp over m_LeftExp: 5 / 20 = 0.25,
            // shown as 25 %.
            Assert.Equal(("15", "6", "3", "25 %"), (Text("Jetons"), Text("Gemmes"), Text("Level"), Text("Pourcentage")));
            Assert.Equal(0.25f, Get<UnityEngine.UI.Image>("ExperienceBar").fillAmount);

            Input("tap Right");
            // 1.5 seconds lets the turn settle, leaving the new model's y angle within 6 degrees.
            Wait(1.5f);
            Assert.Equal("CHILL", Text("LevelName"));
            Assert.Equal("70", Text("HighScore"));
            Assert.InRange(Find("Chill").transform.eulerAngles.y, 0, 6);

            Input("tap Left");
            Wait(1.5f);
            Assert.Equal("ANGRY", Text("LevelName"));
            Input("tap Left");
            Wait(1.5f);
            Assert.Equal("ARCADE", Text("LevelName"));
            // Flipping must reuse the one LevelName label instead of adding another.
            Assert.Single(Engine.LiveObjects, o => o.name == "LevelName");
        }
    }
}
