/*
 * Registers the five scenes under their names and builds the menu, credits and level selection
 * scenes; Game and Customization belong to the same partial class. Each builder makes its camera,
 * adds the scene's manager, wires buttons to its methods and hands it texts, prefabs and clips.
 * PlayerInformation makes the player texts and bar shared by level selection and the purchase
 * manager, in the order that the tuple assignments deconstruct them.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using static Host.Build;

namespace Host
{
    /// <summary>The scenes that the game loads, each built from the game's own components.</summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Ten names; LevelSelection pairs index i with plays[i], so the two orders must match.
        /// </summary>
        public static readonly string[] Levels = { "Chill", "Rap", "Rock", "Reggae", "Electro", "Trap", "Dubstep", "Epic", "Arcade", "Angry" };

        public static void Register()
        {
            // These names are the keys that Engine.LoadScene takes; Program.Launch starts with
            // "Menu".
            Engine.RegisterScene("Menu", Menu);
            Engine.RegisterScene("Credits", Credits);
            Engine.RegisterScene("LevelSelection", LevelSelection);
            Engine.RegisterScene("Game", Game);
            Engine.RegisterScene("Customization", Customization);
        }

        private static void Menu()
        {
            MainCamera();
            var save = Add<SaveManager>("SaveManager");
            save.soundBuy = Clip("Buy");
            save.soundError = Clip("Error");

            var setupObject = Obj("PlayerSetup");
            setupObject.AddComponent<AudioSource>();
            var setup = setupObject.AddComponent<PlayerSetup>();
            setup.soundMenu = Clip("Menu Theme");
            // ToList copies each array into a list of its own for the setup.
            setup.colorSpaceship = Prefabs.ShipColors.ToList();
            // The gradient list is cached; ToList gives a new list that holds the same Gradient
            // objects.
            setup.colorTrail = Prefabs.TrailGradients.ToList();
            setup.colorRocket = Prefabs.RocketColors.ToList();
            setup.rockets = Prefabs.RocketList;
            setup.spaceship = Prefabs.Spaceships;
            // No level music clips are given: the list starts empty.
            setup.levelMusic = new List<AudioClip>();

            var menu = Add<_MGR_Menu>("_MGR_Menu");
            menu.FarmGem = Obj("FarmGem");
            menu.gList = Prefabs.MenuAsteroids;
            menu.gemsRewards = Add<Animator>("GemsRewards");
            var videos = Obj("WatchVideos");
            menu.gems = Text("Gems", videos);
            menu.jetons = Text("Jetons", videos);
            // PlayAd here gets inGame false, unlike the game scene's rewards button.
            Button("PlayAd", videos).gameObject.AddComponent<PlayAd>().inGame = false;
            Button("Close", videos, () => videos.SetActive(false));
            // Children are made first, then the panel is hidden and handed over.
            menu.WatchVideos = Hidden(videos);

            Button("Play", null, menu.LoadLevel);
            Button("Customization", null, menu.LoadCustomization);
            Button("Credits", null, menu.LoadCredits);
            Button("WatchVideo", null, menu.WatchVideo);
        }

        /// <summary>The player's tokens, gems and level, and the experience bar with its percentage.</summary>
        private static (TextMeshProUGUI, TextMeshProUGUI, TextMeshProUGUI, UnityEngine.UI.Image, TextMeshProUGUI) PlayerInformation() =>
            (Text("Jetons"), Text("Gemmes"), Text("Level"), Image("ExperienceBar"), Text("Pourcentage"));

        private static void Credits()
        {
            MainCamera();
            var credits = Add<_MGR_Credits>("_MGR_Credits");
            Text("Title", null, "CREDITS");
            Button("Back", null, credits.LoadMenu);
        }

        private static void LevelSelection()
        {
            MainCamera();
            var selection = Add<_MGR_LevelSelection>("_MGR_LevelSelection");
            selection.soundInterface = Clip("Interface");
            (selection.jetonText, selection.gemmeText, selection.levelText, selection.experienceBar, selection.pourcentage) = PlayerInformation();

            // The order must match Levels: index 0 is Chill and goes to LevelChill.
            UnityAction[] plays = { selection.LevelChill, selection.LevelRap, selection.LevelRock, selection.LevelReggae, selection.LevelElectro,
                                    selection.LevelTrap, selection.LevelDubstep, selection.LevelEpic, selection.LevelArcade, selection.LevelAngry };
            selection.gList = new List<GameObject>();
            selection.levelList = new List<_MGR_LevelSelection.Level>();
            for (int i = 0; i < Levels.Length; i++)
            {
                var panel = Obj(Levels[i]);
                // "Chill" shows as "CHILL"; invariant casing keeps the result the same under any
                // culture.
                Text("LevelName", panel, Levels[i].ToUpperInvariant());
                // The record holds only the three texts; the name and Play button stay on the
                // panel.
                selection.levelList.Add(new _MGR_LevelSelection.Level
                {
                    _highScore = Text("HighScore", panel),
                    _highWave = Text("HighWave", panel),
                    _numberGames = Text("NumberGames", panel),
                });
                Button("Play", panel, plays[i]);
                // Every panel starts hidden, and gList index i matches levelList index i.
                selection.gList.Add(Hidden(panel));
            }
            Button("Left", null, selection.LeftClick);
            Button("Right", null, selection.RightClick);
            Button("Back", null, selection.LoadMenu);
        }
    }
}
