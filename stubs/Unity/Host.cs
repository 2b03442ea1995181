// Stand-in for Unity: the engine's frame loop, for the program that hosts the game (not Unity API).
// One RunFrame is one frame in Unity's order; time advances by a fixed simulated step.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float Step = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int sceneBeingBuilt = -1;
        internal static bool deferAwake;
        internal static bool buildingAssets;
        internal static KeyCode? pressedKey;

        /// <summary>Whether the pointer is over an object that takes pointer events (EventSystem.IsPointerOverGameObject).</summary>
        public static bool pointerOverGameObject { get; set; }

        /// <summary>Set by Application.Quit: the host's loop ends.</summary>
        public static bool quitRequested { get; internal set; }

        /// <summary>Registers what the scene of a build index creates when it loads.</summary>
        public static void RegisterScene(int buildIndex, Action create)
        {
            scenes[buildIndex] = create;
        }

        /// <summary>Creates objects outside every scene, as prefab assets are: copies of them come to life, they do not.</summary>
        public static T CreateAsset<T>(Func<T> create)
        {
            bool before = buildingAssets;
            buildingAssets = true;
            try
            {
                return create();
            }
            finally
            {
                buildingAssets = before;
            }
        }

        /// <summary>A key press: the current event of the next OnGUI pass.</summary>
        public static void PressKey(KeyCode key)
        {
            pressedKey = key;
        }

        /// <summary>Destroys every object and forgets every scene and the time: a fresh start.</summary>
        public static void Reset()
        {
            destroyQueue.Clear();
            destroyQueue.AddRange(objects.Where(o => o.transform.parent == null));
            DestroyPending();
            objects.Clear();
            scenes.Clear();
            SceneManager.Reset();
            Time.Reset();
            UnityToolbag.Dispatcher.Clear();
            Localization.Settings.LocalizationSettings.Reset();
            Input.Reset();
            pressedKey = null;
            pointerOverGameObject = false;
            quitRequested = false;
            Event.current = new Event();
        }

        internal static void BuildScene(int buildIndex)
        {
            sceneBeingBuilt = buildIndex;
            deferAwake = true;
            try
            {
                scenes[buildIndex]();
            }
            finally
            {
                deferAwake = false;
                sceneBeingBuilt = -1;
            }
            foreach (var root in objects.Where(o => o.scene == buildIndex && o.transform.parent == null).ToList())
            {
                root.Activate();
            }
        }

        private static IEnumerable<Behaviour> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Behaviour>())
                .Where(b => b.isActiveAndEnabled && b.awoken).ToList();
        }

        private static void Call(string message)
        {
            foreach (var b in Live())
            {
                if (b.isActiveAndEnabled)
                {
                    Messages.Call(b, message);
                }
            }
        }

        /// <summary>Runs one frame.</summary>
        public static void RunFrame()
        {
            foreach (var b in Live().Where(b => !b.started))
            {
                if (b.isActiveAndEnabled && !b.started)
                {
                    b.started = true;
                    Messages.Call(b, "Start");
                }
            }
            Time.fixedStep = true;
            // FixedUpdate runs exactly once per frame here, while Unity runs it once per elapsed
            // fixed step, possibly not at all.
            Call("FixedUpdate");
            Time.fixedStep = false;
            // No LateUpdate pass follows Update, unlike Unity, which calls LateUpdate after Update
            // and the coroutines.
            Call("Update");
            // Live lists only active and enabled behaviours, so coroutines of a disabled behaviour
            // on an active object stay paused here. Unity keeps running them.
            foreach (var mb in Live().OfType<MonoBehaviour>())
            {
                foreach (var coroutine in mb.coroutines.ToList())
                {
                    if (mb.isActiveAndEnabled || mb.gameObject.activeInHierarchy)
                    {
                        coroutine.Resume();
                    }
                }
                mb.coroutines.RemoveAll(c => c.done);
            }
            Event.current = pressedKey.HasValue ? Event.KeyboardEvent(pressedKey.Value.ToString()) : new Event();
            pressedKey = null;
            // OnGUI runs once per frame with one event, a key press or a repaint. Unity instead
            // calls it for layout, for repaint and for each input event.
            Call("OnGUI");
            Event.current = new Event();
            UnityToolbag.Dispatcher.RunPending();
            SceneManager.Advance();
            DestroyPending();
            Time.Advance();
        }

        /// <summary>Runs frames until the condition holds or the frames are used up; says whether it holds.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames && !condition() && !quitRequested; i++)
            {
                RunFrame();
            }
            return condition();
        }

        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                RunFrame();
            }
        }

        internal static void DestroyPending()
        {
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var o in batch)
                {
                    if (o.destroyed)
                    {
                        continue;
                    }
                    if (o is GameObject go)
                    {
                        DestroyGameObject(go);
                    }
                    else if (o is Component c)
                    {
                        DestroyComponent(c);
                    }
                    else
                    {
                        o.destroyed = true;
                    }
                }
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.activeInHierarchy)
            {
                go.Deactivate();
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                DestroyGameObject(child.gameObject);
            }
            foreach (var c in go.components.ToList())
            {
                DestroyComponent(c);
            }
            go.transform.parent?.children.Remove(go.transform);
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c is Behaviour b)
            {
                b.Sleep();
                if (b.awoken)
                {
                    Messages.Call(b, "OnDestroy");
                }
            }
            c.destroyed = true;
            if (!(c is Transform))
            {
                c.gameObject.components.Remove(c);
            }
        }
    }
}
