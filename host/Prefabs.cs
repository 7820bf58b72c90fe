/*
 * Creates the game's prefabs and assets on first request and caches them by string key in one
 * shared dictionary, so each later read returns the same object until Clear empties the cache.
 * Properties that return lists build a new List on each read but fill it with cached prefabs.
 * Prefabs refer to one another through these properties, such as asteroids to the impact effect
 * and bonuses and a ship to the portal rocket, so building one can build and cache several others.
 * Private builders add the bodies, colliders, tags and game components.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using static Host.Build;

namespace Host
{
    /// <summary>The prefabs and assets, built once and kept. Art is left blank: no picture on any object.</summary>
    public static class Prefabs
    {
        /// <summary>
        /// Three of each, matching the three rows of ItemPrices used by the customization shop.
        /// </summary>
        public const int Ships = 3, Rockets = 3, Trails = 3;
        /// <summary>
        /// Each colour array has four entries, one per row of ColorPrices.
        /// </summary>
        public static readonly Color[] ShipColors = { Color.white, new Color(1, 0.2f, 0.2f), new Color(0.2f, 0.9f, 1), new Color(1, 0.85f, 0.1f) };
        public static readonly Color[] TrailColors = { new Color(1, 0.5f, 0), new Color(0.6f, 0.2f, 1), new Color(0.1f, 1, 0.4f), new Color(1, 0.3f, 0.7f) };
        public static readonly Color[] RocketColors = { Color.white, new Color(1, 0.4f, 0.1f), new Color(0.3f, 0.6f, 1), new Color(0.5f, 1, 0.2f) };

        /// <summary>
        /// Values are stored as object and cast back to the caller's type on each read.
        /// </summary>
        private static readonly Dictionary<string, object> made = new Dictionary<string, object>();

        public static void Clear() => made.Clear();

        /// <summary>
        /// On a hit the stored value is returned; on a miss make runs, its result is stored under
        /// the key and returned. A key read with the wrong T throws InvalidCastException.
        /// </summary>
        private static T Once<T>(string key, Func<T> make) where T : class =>
            (T)(made.TryGetValue(key, out var p) ? p : made[key] = make());

        /// <summary>
        /// Stores whatever Engine.Prefab returns for the builder under the key, so the builder is
        /// handed over only on the first read.
        /// </summary>
        private static GameObject Prefab(string key, Func<GameObject> make) => Once(key, () => Engine.Prefab(make));

        /// <summary>
        /// One blank Gradient per trail colour, four in all.
        /// </summary>
        public static List<Gradient> TrailGradients => Once("gradients", () => TrailColors.Select(_ => new Gradient()).ToList());
        public static AudioMixer Mixer => Once("mixer", () => new AudioMixer { name = "Master" });

        /// <summary>
        /// Keys "ship0" to "ship2"; a new list on each read holds the same three cached ships.
        /// </summary>
        public static List<GameObject> Spaceships => Enumerable.Range(0, Ships).Select(i => Prefab("ship" + i, () => Ship(i))).ToList();
        public static List<GameObject> RocketList => Enumerable.Range(0, Rockets).Select(i => Prefab("rocket" + i, () => Rocket("Rocket" + i, true))).ToList();
        /// <summary>
        /// Preview rockets are built without EuclideanTorus; those in RocketList get it.
        /// </summary>
        public static List<GameObject> PreviewRockets => Enumerable.Range(0, Rockets).Select(i => Prefab("preview" + i, () => Rocket("PreviewRocket" + i, false))).ToList();
        public static List<GameObject> MenuAsteroids => Enumerable.Range(0, 3).Select(i => Prefab("menuAsteroid" + i, () =>
        {
            var a = Obj("MenuAsteroid" + i);
            a.AddComponent<Rigidbody2D>();
            // The radius grows with the index: 0.3, 0.45 and 0.6 for i 0, 1 and 2.
            a.AddComponent<CircleCollider2D>().radius = 0.3f + 0.15f * i;
            a.AddComponent<AsteroidMenu>();
            return a;
        })).ToList();

        public static GameObject SpawnZone => Prefab("spawnZone", () => Obj("SpawnZone"));
        public static GameObject ImpactEffect => Prefab("impact", () => { var e = Obj("ImpactEffect"); e.AddComponent<ParticleSystem>(); return e; });
        public static GameObject ShieldEffect => Prefab("shield", () => { var e = Obj("ShieldEffect"); e.AddComponent<SpriteRenderer>(); return e; });
        public static GameObject BonusLife => Prefab("bonusLife", () => Pickup<BonusLife>("BonusLife"));
        public static GameObject BonusShield => Prefab("bonusShield", () => Pickup<BonusShield>("BonusShield"));
        public static GameObject BonusRocket => Prefab("bonusRocket", () => Pickup<BonusRocket>("BonusRocket"));
        public static GameObject BonusPortal => Prefab("bonusPortal", () => Pickup<BonusPortal>("BonusPortal"));
        public static GameObject Portal => Prefab("portal", () => PortalGate("Portal"));
        public static GameObject Portal2 => Prefab("portal2", () => PortalGate("Portal2"));

        public static GameObject PortalRocket => Prefab("portalRocket", () =>
        {
            var r = Obj("PortalRocket");
            r.AddComponent<Rigidbody2D>();
            r.AddComponent<SpriteRenderer>();
            r.AddComponent<RocketController>();
            var p = r.AddComponent<PortalRocket>();
            // Reading Portal and Portal2 here builds and caches both gates if they do not exist
            // yet.
            p.portal = Portal;
            p.portal2 = Portal2;
            return r;
        });

        public static GameObject AsteroidChase => Prefab("chase", () =>
        {
            var a = Asteroid("AsteroidChase", "T_Asteroid", 0.5f);
            var c = a.AddComponent<AsteroidChase>();
            c.speed = 1.5f;
            c.detectingDistance = 3f;
            c.impactEffect = ImpactEffect;
            c.bonus = BonusShield;
            return a;
        });

        public static GameObject AsteroidPiece => Prefab("piece", () =>
        {
            var a = Obj("AsteroidPiece");
            a.tag = "T_Asteroid";
            a.AddComponent<Rigidbody2D>();
            a.AddComponent<CircleCollider2D>().radius = 0.3f;
            a.AddComponent<AsteroidSplitChild>().impactEffect = ImpactEffect;
            a.AddComponent<EuclideanTorus>();
            return a;
        });

        public static GameObject AsteroidSplit => Prefab("split", () =>
        {
            var a = Asteroid("AsteroidSplit", "T_AsteroidSplit", 0.6f);
            var s = a.AddComponent<AsteroidSplit>();
            // All three split fields point to the same piece prefab.
            s.asteroidSplitA = s.asteroidSplitB = s.asteroidSplitC = AsteroidPiece;
            s.impactEffect = ImpactEffect;
            s.bonus = BonusRocket;
            return a;
        });

        // Four shield layers, each wider than the last by more than a rocket moves in one step, so
        // a rocket breaks one layer at a time.
        public static GameObject AsteroidShield => Prefab("shieldAsteroid", () =>
        {
            var a = Asteroid("AsteroidShield", "T_Asteroid", 0.5f);
            var s = a.AddComponent<AsteroidShield>();
            s.impactEffect = ImpactEffect;
            s.bonus = BonusPortal;
            for (int k = 1; k <= 4; k++)
            {
                var layer = Obj("Shield" + k, a);
                var col = layer.AddComponent<CircleCollider2D>();
                col.isTrigger = true;
                // Layer radii are 0.8, 1.15, 1.5 and 1.85 for k 1 to 4, each 0.35 wider than the
                // one before and all wider than the body's 0.5.
                col.radius = 0.45f + 0.35f * k;
                var sc = layer.AddComponent<ShieldController>();
                sc.asteroidParent = a;
                // Each broken-shield object is a hidden child of the asteroid, not of its layer.
                sc.shieldBroken = Hidden(Obj("ShieldBroken" + k, a));
                sc.impactEffect = ImpactEffect;
                // Every layer uses the same portal bonus as the asteroid itself.
                sc.bonus = BonusPortal;
            }
            return a;
        });

        private static GameObject Asteroid(string name, string tag, float radius)
        {
            var a = Obj(name);
            a.tag = tag;
            a.AddComponent<Rigidbody2D>();
            a.AddComponent<CircleCollider2D>().radius = radius;
            a.AddComponent<EuclideanTorusOutside>();
            // Both wrap components are added; the EuclideanTorus starts disabled while the other
            // stays enabled.
            a.AddComponent<EuclideanTorus>().enabled = false;
            return a;
        }

        private static GameObject Pickup<T>(string name) where T : MonoBehaviour, new()
        {
            var p = Obj(name);
            // Every pickup is tagged "T_Bonus" with a 0.4 trigger circle, and T picks the bonus
            // component.
            p.tag = "T_Bonus";
            var col = p.AddComponent<CircleCollider2D>();
            col.isTrigger = true;
            col.radius = 0.4f;
            p.AddComponent<T>();
            return p;
        }

        private static GameObject PortalGate(string name)
        {
            var p = Obj(name);
            var col = p.AddComponent<CircleCollider2D>();
            col.isTrigger = true;
            p.AddComponent<PortalController>();
            return p;
        }

        private static GameObject Rocket(string name, bool inGame)
        {
            var r = Obj(name);
            r.tag = "T_Rocket";
            var col = r.AddComponent<CircleCollider2D>();
            col.isTrigger = true;
            col.radius = 0.15f;
            r.AddComponent<Rigidbody2D>();
            r.AddComponent<SpriteRenderer>();
            r.AddComponent<RocketController>();
            // Only the in-game rocket gets EuclideanTorus.
            if (inGame) r.AddComponent<EuclideanTorus>();
            return r;
        }

        /// <summary>A ship: the "color" sprite, a gun at the nose, and two hidden particle trails per trail kind.</summary>
        public static GameObject ShipBody(string name)
        {
            var s = Obj(name);
            s.AddComponent<Rigidbody2D>();
            Obj("color", s).AddComponent<SpriteRenderer>();
            // The gun sits 0.7 above the ship's centre in local space, at its nose.
            Obj("RocketGun", s).transform.localPosition = new Vector3(0, 0.7f, 0);
            for (int t = 0; t < Trails; t++)
            {
                Hidden(Obj("TrailEffect" + t, s)).AddComponent<ParticleSystem>();
                // The second name repeats the digit: t 1 gives "TrailEffect1" and "TrailEffect11",
                // t 2 gives "TrailEffect2" and "TrailEffect22".
                Hidden(Obj("TrailEffect" + t + t, s)).AddComponent<ParticleSystem>();
            }
            return s;
        }

        private static GameObject Ship(int i)
        {
            var s = ShipBody("Spaceship" + i);
            s.tag = "T_Spaceship";
            s.AddComponent<CircleCollider2D>().radius = 0.4f;
            var m = s.AddComponent<_MGR_Spaceship>();
            // Relies on the "RocketGun" child that ShipBody makes.
            m.rocketGun = s.transform.Find("RocketGun").gameObject;
            m.portalRocket = PortalRocket;
            m.shieldEffect = ShieldEffect;
            return s;
        }
    }
}
