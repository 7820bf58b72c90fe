/*
 * Builds the customization scene: a shop manager with item lists for ships, trails and rockets,
 * buttons wired to its handlers, hidden preview ships that share the category buttons, and a
 * purchase manager with player information, one colour shop per category and a hidden purchase
 * popup. Items and ColorShop create the objects and return the price records that the managers
 * hold. Prices come from the two tables by index, so item and colour counts cannot exceed the
 * table lengths.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;
using ShopItem = _MGR_Customization.Object;

namespace Host
{
    public static partial class Scenes
    {
        // Prices of items and colours by index: tokens, gems, level. Index 0 is owned from the start.
        private static readonly int[][] ItemPrices = { new[] { 0, 0, 0 }, new[] { 100, 0, 1 }, new[] { 300, 10, 3 } };
        /// <summary>
        /// Four colour rows match the four entries of each Prefabs colour array, and three item
        /// rows match the counts of 3; a larger count would throw IndexOutOfRangeException.
        /// </summary>
        private static readonly int[][] ColorPrices = { new[] { 0, 0, 0 }, new[] { 20, 0, 0 }, new[] { 50, 2, 1 }, new[] { 100, 5, 2 } };

        private static void Customization()
        {
            var camera = MainCamera();
            var shop = Add<_MGR_Customization>("_MGR_Customization");
            shop.soundInterface = Clip("Interface");
            shop.soundSelected = Clip("Selected");
            var buySet = Button("BuySet", null, shop.OnObjectBuySet);
            // This is the text that Button put on the same object, so the manager rewrites the
            // button's own caption.
            shop.objectBuySetText = buySet.GetComponent<TMPro.TextMeshProUGUI>();
            var spaceshipButton = Button("Spaceship", null, shop.SpaceshipClick);
            var trailButton = Button("Trail", null, shop.TrailClick);
            var rocketButton = Button("Rocket", null, shop.RocketClick);
            Button("Left", null, shop.LeftClick);
            Button("Right", null, shop.RightClick);
            Button("Back", null, shop.LoadMenu);

            // Each list has one entry per index from 0 to the count, each priced from ItemPrices
            // at that index.
            shop.objSpaceship = Items("Ship", Prefabs.Ships);
            shop.objTrail = Items("Trail", Prefabs.Trails);
            shop.objRocket = Items("Rocket", Prefabs.Rockets);

            var previews = new List<GameObject>();
            // One preview per ship index, each given the same camera and category buttons, and
            // each hidden at start.
            for (int i = 0; i < Prefabs.Ships; i++)
            {
                var ship = Prefabs.ShipBody("Preview" + i);
                var player = ship.AddComponent<MenuPlayer>();
                player.shopCamera = camera;
                // Relies on the "RocketGun" child that ShipBody creates; if that name changes,
                // Find returns null and reading gameObject throws.
                player.rocketGun = ship.transform.Find("RocketGun").gameObject;
                player.spaceship = spaceshipButton;
                player.trail = trailButton;
                player.rocket = rocketButton;
                previews.Add(Hidden(ship));
            }
            // The same list object goes into all three fields, so a change to its contents through
            // one field shows through the others.
            shop.currentSpaceship = previews;
            shop.currentTrail = previews;
            shop.currentRocket = previews;
            shop.rockets = Prefabs.PreviewRockets;

            var purchase = Add<_MGR_Purchase>("_MGR_Purchase");
            purchase.soundSelected = Clip("Selected");
            (purchase.jetonText, purchase.gemmeText, purchase.levelText, purchase.experienceBar, purchase.pourcentage) = PlayerInformation();
            (purchase.spaceshipShop, purchase.colorSpaceshipPanel, purchase.lockpadSpaceshipPanel, purchase.spaceshipColorList) = ColorShop("Spaceship", Prefabs.ShipColors);
            (purchase.trailShop, purchase.colorTrailPanel, purchase.lockpadTrailPanel, purchase.trailColorList) = ColorShop("Trail", Prefabs.TrailColors);
            (purchase.rocketShop, purchase.colorRocketPanel, purchase.lockpadRocketPanel, purchase.rocketColorList) = ColorShop("Rocket", Prefabs.RocketColors);

            // The popup is filled first and hidden last, and the manager keeps its root as
            // purchaseColorMenu.
            var popup = Obj("PurchaseColor");
            purchase.colorBuy = Button("ColorBuy", popup);
            purchase.priceJeton = Text("PriceJeton", popup);
            purchase.priceGemme = Text("PriceGemme", popup);
            purchase.levelRequired = Text("LevelRequired", popup);
            purchase.Color = Image("Swatch", popup);
            // The lambda captures popup, so Close hides this popup and leaves the shop itself in
            // place.
            Button("Close", popup, () => popup.SetActive(false));
            purchase.purchaseColorMenu = Hidden(popup);
        }

        /// <summary>Shop items: each with a "Price" child that shows the price and holds the "selected" marker.</summary>
        private static List<ShopItem> Items(string kind, int count) => Enumerable.Range(0, count).Select(i =>
        {
            var item = Obj(kind + i);
            int[] p = ItemPrices[i];
            // For kind "Trail" and i 1 the text reads "Trail1: 100 tokens, 0 gems, level 1".
            var price = Text("Price", item, $"{kind}{i}: {p[0]} tokens, {p[1]} gems, level {p[2]}").gameObject;
            // The "selected" marker is a hidden child of "Price", not of the item root.
            Hidden(Text("selected", price, kind + i + " selected").gameObject);
            // The record keeps the same prices that the text shows, and the item root starts
            // hidden.
            return new ShopItem { _object = Hidden(item), _priceJeton = p[0], _priceGemme = p[1], _levelRequired = p[2] };
        }).ToList();

        /// <summary>A colour panel with a button per colour, and a padlock panel whose padlocks lie over the
        /// same buttons under the same names, drawn on top.</summary>
        private static (GameObject, Transform, Transform, List<_MGR_Purchase.CustomColor>) ColorShop(string kind, Color[] colors)
        {
            var shop = Obj(kind + "Shop");
            var colorPanel = Obj(kind + "Colors", shop);
            var list = new List<_MGR_Purchase.CustomColor>();
            for (int k = 0; k < colors.Length; k++)
            {
                // Names run kind plus "Color" plus index; "SpaceshipColor2", for example, takes
                // price row 50, 2, 1.
                var button = Button(kind + "Color" + k, colorPanel);
                // The colour shows as an Image on the button's own object.
                button.gameObject.AddComponent<Image>().color = colors[k];
                Hidden(Text("selected", button.gameObject, kind + "Color" + k + " selected").gameObject);
                int[] p = ColorPrices[k];
                list.Add(new _MGR_Purchase.CustomColor { _color = button.gameObject, _priceJeton = p[0], _priceGemme = p[1], _levelRequired = p[2] });
            }
            var padlocks = Obj(kind + "Padlocks", shop);
            // The padlocks are made after the colour buttons, so a lookup for the last live object
            // with a shared name returns the padlock while it is live.
            for (int k = 0; k < colors.Length; k++)
                Button(kind + "Color" + k, padlocks).GetComponent<TMPro.TextMeshProUGUI>().text = "locked";
            // The order of this tuple matches the deconstruction into shop, colour panel, padlock
            // panel and colour list in Customization.
            return (shop, colorPanel.transform, padlocks.transform, list);
        }
    }
}
