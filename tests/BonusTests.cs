/*
 * Checks the pickups from start to finish. xUnit builds a new instance for each test, so the
 * constructor starts a fresh level and clears its wave before every test. Each test then places a
 * pickup prefab where the game would drop it, steps time with Wait and Input, and reads the game
 * singleton and the live objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BonusTests : Play
    {
        private static _MGR_Game Game => _MGR_Game.Instance;

        public BonusTests()
        {
            StartLevel();
            ClearWave();
        }

        /// <summary>A pickup as the game drops it, half a unit down and left of where the asteroid was.</summary>
        private static GameObject Drop(GameObject pickup, Vector3 at) =>
            Object.Instantiate(pickup, at - new Vector3(0.5f, 0.5f, 0), Quaternion.identity);

        [Fact]
        public void An_asteroid_drops_its_own_pickup_or_a_life_one_time_in_five_each_at_difficulty_one()
        {
            var asteroid = AsteroidAhead("AsteroidChase", 4f);
            // A hundred drops from one asteroid: at one in five each, about 20 of each kind are
            // expected, and the range 8 to 35 leaves room for chance.
            for (int i = 0; i < 100; i++) Game.DropBonus(asteroid, Host.Prefabs.BonusShield);
            var drops = Engine.LiveObjects.Where(o => o.tag == "T_Bonus").ToList();
            Assert.InRange(drops.Count(o => o.name == "BonusShield(Clone)"), 8, 35);
            Assert.InRange(drops.Count(o => o.name == "BonusLife(Clone)"), 8, 35);
            // Every drop sits half a unit down and left of the asteroid, the same offset that Drop
            // copies.
            Assert.All(drops, d => Assert.Equal(asteroid.transform.position - new Vector3(0.5f, 0.5f, 0), d.transform.position));
            // Pickups that nobody collects are gone within 3.1 s.
            Wait(3.1f);
            Assert.DoesNotContain(Engine.LiveObjects, o => o.tag == "T_Bonus");
        }

        [Fact]
        public void An_extra_heart_takes_the_next_hit()
        {
            Drop(Host.Prefabs.BonusLife, Ship.transform.position);
            Wait(0.1f);
            Assert.NotNull(Find("HeartBonus"));
            // The hit takes the extra heart first, so the third ordinary heart stays.
            Game.DecrementLives();
            Assert.Null(Find("HeartBonus"));
            Assert.NotNull(Find("Heart3"));
        }

        [Fact]
        public void A_shield_follows_the_ship_stops_hits_and_ends_after_four_seconds()
        {
            Drop(Host.Prefabs.BonusShield, Ship.transform.position);
            Wait(0.1f);
            Assert.True(Game.isShield);
            Input("touch 1920 540 40 0");
            Wait(1f);
            Input("release");
            Assert.Equal(Ship.transform.position, Find("ShieldEffect(Clone)").transform.position);
            Still(Ship, Vector3.zero);
            Still(AsteroidAhead("AsteroidChase"), new Vector3(-0.8f, 0, 0));
            Wait(1f);
            Assert.NotNull(Find("Heart3"));
            // The shield was picked up 0.1 + 1 + 1 + 2.2 = 4.3 s ago, past its four seconds, so
            // the asteroid now costs the third heart.
            Wait(2.2f);
            Assert.Null(Find("ShieldEffect(Clone)"));
            Assert.False(Game.isShield);
            Assert.Null(Find("Heart3"));
        }

        [Fact]
        public void A_rocket_pickup_makes_rockets_wrap_at_the_edges_for_four_seconds()
        {
            // With Drop's offset the pickup lands at the ship plus (0, 3), and 0.2 s after the
            // first shot it must be gone.
            var pickup = Drop(Host.Prefabs.BonusRocket, Ship.transform.position + new Vector3(0.5f, 3.5f, 0));
            Input("tap Shoot");
            Wait(0.2f);
            // A destroyed object tests false, so this gives Assert.Null a real null for it.
            Assert.Null(pickup ? pickup : null);
            Input("tap Shoot");
            Wait(0.4f);
            var rocket = Find("Rocket0(Clone)");
            Assert.InRange(rocket.transform.position.y, -5f, 5f);
            // At 0.2 + 0.4 + 3.5 = 4.1 s after the pickup the wrapping has ended, so the next
            // rocket flies past y = 5.
            Wait(3.5f);
            Input("tap Shoot");
            Wait(0.5f);
            Assert.True(Find("Rocket0(Clone)").transform.position.y > 5f);
        }

        [Fact]
        public void A_portal_rocket_leaves_portals_on_opposite_edges_that_move_the_ship_across()
        {
            Drop(Host.Prefabs.BonusPortal, Ship.transform.position);
            Wait(0.1f);
            // A touch at x 1920 turns the ship to face +x, as the touch test in GameTests shows;
            // the two taps leave a single rocket.
            Input("touch 1920 540 0 0", "release", "tap Shoot", "tap Shoot");
            Assert.Equal(1, Count("Rocket0(Clone)"));
            Wait(0.6f);
            var portals = Engine.LiveObjects.Where(o => o.name == "Portal2(Clone)").Select(o => o.transform.position.x).OrderBy(x => x).ToList();
            Assert.Equal(2, portals.Count);
            Assert.Equal(-portals[0], portals[1], 3);

            Input("touch 1920 540 20 0");
            Wait(0.5f);
            Input("release");
            // Steps one frame at a time, at most 150 frames, until the ship crosses to the left of
            // centre.
            for (int frame = 0; frame < 150 && Ship.transform.position.x > 0; frame++) Wait(Host.Program.Frame);
            Assert.InRange(Ship.transform.position.x, -8.9f, -8f);
            Wait(Host.Program.Frame);
            // The portal it lands by is used up too, while teleporting waits out its 0.2 s.
            Assert.DoesNotContain(Engine.LiveObjects, o => o.name == "Portal2(Clone)");
        }
    }
}
