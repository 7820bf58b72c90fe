/*
 * Tests of the Customization screen, each reached from the menu with chosen m_Jeton, m_Gemme and
 * m_Level. They flip through ships, trails or rockets and read the BuySet label: CURRENT for the
 * active item, SELECT for an owned one and BUY for a locked one. They check previews, purchases
 * and colour popups, with a relaunch or a started game showing the choice was kept.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ShopTests : Play
    {
        private static void OpenShop(int tokens = 0, int gems = 0, int level = 0)
        {
            State.m_Jeton = tokens; State.m_Gemme = gems; State.m_Level = level;
            Input("tap Customization");
        }

        private static void Flip(string direction)
        {
            Input("tap " + direction);
            // 1.5 seconds lets the slide finish, so the new item's objects exist and the old ones
            // are gone.
            Wait(1.5f);
        }

        private static string Label => Text("BuySet");

        [Fact]
        public void Right_and_Left_bring_in_the_next_or_previous_item_wrapping_at_the_ends()
        {
            OpenShop();
            Assert.Equal("CURRENT", Label);
            Flip("Right");
            Assert.NotNull(Find("Ship1"));
            Assert.Null(Find("Ship0"));
            Assert.NotNull(Find("Preview1"));
            Assert.Equal("BUY", Label);
            // The incoming model must have turned back to face front, within 6 degrees.
            Assert.InRange(Find("Ship1").transform.eulerAngles.y, 0, 6);
            // With three ships, Left twice from Ship1 reaches Ship0 and then wraps to Ship2. Right
            // from Ship2 wraps back to the active Ship0.
            Flip("Left");
            Flip("Left");
            Assert.NotNull(Find("Ship2"));
            Assert.NotNull(Find("Preview2"));
            Flip("Right");
            Assert.Equal("CURRENT", Label);
        }

        [Fact]
        public void Each_category_opens_on_its_saved_item_and_its_colour_panel()
        {
            // TrailOwned 0b101 owns indexes 0 and 2. Trail2 opens as CURRENT, Left gives the
            // locked Trail1 as BUY, then the owned Trail0 as SELECT.
            State.activeTrail = 2; State.activeRocket = 1; State.TrailOwned = 0b101;
            OpenShop();
            Input("tap Trail");
            Assert.NotNull(Find("Trail2"));
            Assert.Equal("CURRENT", Label);
            Assert.NotNull(Find("TrailShop"));
            Assert.Null(Find("SpaceshipShop"));
            Flip("Left");
            Assert.Equal("BUY", Label);
            Flip("Left");
            Assert.Equal("SELECT", Label);
            Input("tap Rocket");
            Assert.NotNull(Find("Rocket1"));
            Assert.NotNull(Find("RocketShop"));
            Input("tap Spaceship");
            Assert.NotNull(Find("Ship0"));
            Assert.NotNull(Find("Preview0"));
        }

        [Fact]
        public void The_trail_category_shows_the_trail_on_the_ship_and_pushes_it_forward_once()
        {
            OpenShop();
            Input("tap Trail");
            Wait(Host.Program.Frame);
            var ship = Find("Preview0");
            Assert.NotNull(ship.transform.Find("TrailEffect0").gameObject.activeSelf ? ship : null);
            // The preview gets an upward velocity of 4. After a flip it is still 4, so the push is
            // not applied again.
            Assert.Equal(4f, ship.GetComponent<Rigidbody2D>().velocity.y, 3);
            Flip("Right");
            Assert.True(ship.transform.Find("TrailEffect1").gameObject.activeSelf);
            Assert.True(ship.transform.Find("TrailEffect11").gameObject.activeSelf);
            Assert.False(ship.transform.Find("TrailEffect0").gameObject.activeSelf);
            Assert.Equal(4f, ship.GetComponent<Rigidbody2D>().velocity.y, 3);
            // The particle colour must be the very gradient object at index 0 of TrailGradients.
            Assert.Same(Host.Prefabs.TrailGradients[0], ship.transform.Find("TrailEffect1").GetComponent<ParticleSystem>().colorOverLifetime.color);
        }

        [Fact]
        public void The_rocket_category_fires_the_browsed_rocket_about_every_seven_tenths_of_a_second()
        {
            OpenShop();
            Input("tap Rocket");
            int fired = 0;
            for (int frame = 0; frame < 105; frame++)
            {
                Wait(Host.Program.Frame);
                // Counts frames in which a clone of the first preview rocket is below y 0.75. Over
                // 105 frames, exactly three such frames are expected.
                if (Engine.LiveObjects.Any(o => o.name == "PreviewRocket0(Clone)" && o.transform.position.y < 0.75f)) fired++;
            }
            Assert.Equal(3, fired);
            Flip("Right");
            Wait(0.8f);
            Assert.NotEqual(0, Count("PreviewRocket1(Clone)"));
        }

        [Fact]
        public void BuySet_buys_a_locked_item_only_when_tokens_gems_and_level_suffice()
        {
            OpenShop(tokens: 99, level: 1);
            Flip("Right");
            // With 99 m_Jeton, one short, nothing changes. At 100 the buy spends it all, and the
            // relaunch shows Ship1 owned (0b11) and active.
            Input("tap BuySet");
            Assert.Equal("BUY", Label);
            Assert.Equal((99, 1, 0), (State.m_Jeton, State.SpaceshipOwned, State.activeSpaceship));
            State.m_Jeton = 100;
            Input("tap BuySet");
            Assert.Equal("CURRENT", Label);
            Assert.Equal("0", Text("Jetons"));
            Relaunch();
            Assert.Equal((0, 0b11, 1), (State.m_Jeton, State.SpaceshipOwned, State.activeSpaceship));
        }

        [Fact]
        public void The_next_game_flies_the_chosen_ship_trail_and_rocket()
        {
            // Everything is owned, so BuySet only selects: Ship1, Trail2 two steps right, and
            // Rocket2 by wrapping left from index 0. The game then uses that ship with colour 2,
            // and one Rocket2 appears after Shoot.
            State.SpaceshipOwned = State.TrailOwned = State.RocketOwned = 0b111;
            State.activeSpaceshipColor = 2;
            OpenShop();
            Flip("Right");
            Assert.Equal("SELECT", Label);
            Input("tap BuySet");
            Assert.Equal("CURRENT", Label);
            Input("tap Trail");
            Flip("Right");
            Flip("Right");
            Input("tap BuySet", "tap Rocket");
            Flip("Left");
            Input("tap BuySet", "tap Back", "tap Play", "tap Play", "tap Shoot");
            var ship = GameObject.FindGameObjectWithTag("T_Spaceship");
            Assert.Equal("Spaceship1(Clone)", ship.name);
            Assert.True(ship.transform.Find("TrailEffect2").gameObject.activeSelf);
            Assert.Equal(Host.Prefabs.ShipColors[2], ship.transform.Find("color").GetComponent<SpriteRenderer>().color);
            Assert.Equal(1, Count("Rocket2(Clone)"));
        }

        [Fact]
        public void A_padlock_opens_the_colour_popup_and_its_buy_button_buys_when_affordable()
        {
            // The price is 50, 2 and level 1, so 49 m_Jeton fails and the popup stays with the
            // mask unchanged. At 50 the buy closes it, sets bit 2 (0b101), selects colour 2,
            // paints the preview and leaves a single SpaceshipColor2 entry.
            OpenShop(tokens: 49, gems: 2, level: 1);
            Input("tap SpaceshipColor2");
            Assert.Equal(("50", "2", "1"), (Text("PriceJeton"), Text("PriceGemme"), Text("LevelRequired")));
            Assert.Equal(Host.Prefabs.ShipColors[2], Get<UnityEngine.UI.Image>("Swatch").color);
            Input("tap ColorBuy");
            Assert.NotNull(Find("PurchaseColor"));
            Assert.Equal(0b1, State.spaceshipColorOwned);

            State.m_Jeton = 50;
            Input("tap ColorBuy");
            Assert.Null(Find("PurchaseColor"));
            Assert.Equal((0b101, 2, 0), (State.spaceshipColorOwned, State.activeSpaceshipColor, State.m_Jeton));
            Assert.Equal("SpaceshipColor2 selected", Text("selected"));
            Assert.Equal(Host.Prefabs.ShipColors[2], Find("Preview0").transform.Find("color").GetComponent<SpriteRenderer>().color);
            Assert.Equal(1, Engine.LiveObjects.Count(o => o.name == "SpaceshipColor2"));
        }

        [Fact]
        public void Tapping_an_owned_colour_selects_and_saves_it()
        {
            State.trailColorOwned = 0b11;
            OpenShop();
            Input("tap Trail", "tap TrailColor1");
            // Several objects are named selected, so the last one's text is read.
            Assert.Equal("TrailColor1 selected", Engine.LiveObjects.Where(o => o.name == "selected").Select(o => o.GetComponent<TMPro.TextMeshProUGUI>().text).Last());
            // TrailEffect00 taking TrailGradients[1] shows the owned colour was applied, and the
            // relaunch shows it was saved.
            Assert.Same(Host.Prefabs.TrailGradients[1], Find("Preview0").transform.Find("TrailEffect00").GetComponent<ParticleSystem>().colorOverLifetime.color);
            Relaunch();
            Assert.Equal(1, State.activeTrailColor);
        }
    }
}
