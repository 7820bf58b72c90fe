// Stand-in for the Unity engine's drawing components. There is no screen: they keep the values
// the game sets (colours, the trail gradient, the animator's triggers).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        private Gradient lifetimeColor;

        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        /// <summary>A module struct that writes through to its particle system.</summary>
        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem system;
            internal ColorOverLifetimeModule(ParticleSystem system) { this.system = system; }
            public Gradient color { get => system.lifetimeColor; set => system.lifetimeColor = value; }
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>Every trigger set, in order.</summary>
        public List<string> triggers = new List<string>();

        internal override void AfterClone() { triggers = new List<string>(); }

        public void SetTrigger(string name) => triggers.Add(name);
    }
}
