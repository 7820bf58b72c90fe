using System;
using System.IO;
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using Xunit;

// The engine stand-in is one world per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Each test is a launch of the start with its own PlayerPrefs file; no script may throw.</summary>
    public abstract class Play : IDisposable
    {
        private readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".json");

        protected Play()
        {
            UnityEngine.Random.InitState(12345);
            Program.Launch(prefs);
        }

        public void Dispose()
        {
            Time.timeScale = 1f;
            File.Delete(prefs);
            Assert.Empty(Engine.Exceptions);
        }

        /// <summary>The next launch of the program, with the same PlayerPrefs file.</summary>
        protected void Relaunch() => Program.Launch(prefs);

        protected static void Input(params string[] lines)
        {
            foreach (var line in lines) Assert.True(Program.Run(line), line);
        }

        protected static void Wait(float seconds) => Program.Wait(seconds);
        protected static GameObject Find(string name) => Program.Find(name);
        protected static T Get<T>(string name) => Find(name).GetComponent<T>();
        protected static string Text(string name) => Get<TextMeshProUGUI>(name).text;
        protected static SaveState State => SaveManager.Instance.state;
        protected static int Count(string name) => Engine.LiveObjects.Count(o => o.name == name);

        /// <summary>From the menu to the level screen, then Play on the level it opens on.</summary>
        protected static void StartLevel(int level = 0)
        {
            State.activeLevel = level;
            Input("tap Play", "tap Play");
            Assert.Equal("Game", Engine.SceneName);
        }

        protected static GameObject Ship => GameObject.FindGameObjectWithTag("T_Spaceship");

        /// <summary>A copy of the game's asteroid of that kind, standing still in front of the ship, as the wave makes them.</summary>
        protected static GameObject AsteroidAhead(string kind, float distance = 2.6f)
        {
            var prefab = _MGR_Game.Instance.aList.First(a => a.name == kind);
            var asteroid = UnityEngine.Object.Instantiate(prefab, new Vector3(0, 20, 0), Quaternion.identity);
            Wait(Program.Frame);
            asteroid.GetComponent<EuclideanTorusOutside>().enabled = false;
            asteroid.GetComponent<EuclideanTorus>().enabled = true;
            Still(asteroid, Ship.transform.position + Ship.transform.up * distance);
            return asteroid;
        }

        protected static void Still(GameObject body, Vector3 at)
        {
            body.transform.position = at;
            body.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            body.GetComponent<Rigidbody2D>().angularVelocity = 0;
        }

        /// <summary>Takes the wave's own asteroids away with the game's own clean-up, so that only a test's asteroids fly.</summary>
        protected static void ClearWave()
        {
            _MGR_Game.Instance.DestroyExistingObjects();
            Wait(Program.Frame);
        }
    }
}
