/*
 * Helpers that create engine objects in code: bare objects under an optional parent, components
 * that each get a fresh object of their own, texts, images, buttons that carry their own label, a
 * hide step, a silent clip and a tagged camera. Every helper here that makes a component builds on
 * Obj, so each such component sits on a new object named by the caller.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>What the engine's inspector and scene files do: objects, texts, images and wired buttons.</summary>
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            // A null parent leaves the object at the scene root.
            go.transform.SetParent(parent);
            return go;
        }

        /// <summary>
        /// The null-conditional turns a missing parent into a null transform, so the root case
        /// takes the same path.
        /// </summary>
        public static GameObject Obj(string name, GameObject parent) => Obj(name, parent?.transform);

        public static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Obj(name, parent).AddComponent<T>();

        public static TextMeshProUGUI Text(string name, GameObject parent = null, string text = "")
        {
            var t = Add<TextMeshProUGUI>(name, parent);
            t.text = text;
            return t;
        }

        public static Image Image(string name, GameObject parent = null) => Add<Image>(name, parent);

        /// <summary>A button with its label, so that the screen shows it.</summary>
        public static Button Button(string name, GameObject parent = null, UnityAction onClick = null)
        {
            // The Button shares its object with the text, whose caption is the name itself, so
            // "Play" shows "Play".
            var b = Text(name, parent, name).gameObject.AddComponent<Button>();
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        public static GameObject Hidden(GameObject go)
        {
            // Returns the same object so that building and hiding chain in one expression.
            go.SetActive(false);
            return go;
        }

        /// <summary>A blank sound: one silent second.</summary>
        public static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

        public static Camera MainCamera()
        {
            var go = Obj("Main Camera");
            go.tag = "MainCamera";
            // At z -10 the camera sits in front of objects on the z 0 plane.
            go.transform.position = new Vector3(0, 0, -10);
            return go.AddComponent<Camera>();
        }

        /// <summary>
        /// Copies the arguments into a new list in call order.
        /// </summary>
        public static List<T> List<T>(params T[] items) => new List<T>(items);
    }
}
