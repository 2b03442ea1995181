// Stand-in for Unity: time, input, events, logging, application, screen and resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool fixedStep;
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float deltaTime => Host.Step;

        internal static void Advance()
        {
            frameCount++;
            time += Host.Step;
            // realtimeSinceStartup advances by the fixed step just like time, unlike Unity, where
            // it follows the real clock.
            realtimeSinceStartup += Host.Step;
        }

        internal static void Reset()
        {
            frameCount = 0;
            time = 0;
            realtimeSinceStartup = 0;
        }
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The pointer's position on the screen, in pixels; the host moves it.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>
        /// An axis that was never set reads 0 in this stub, unlike Unity, which throws for an axis
        /// that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

        /// <summary>What an axis reads this frame (the host's input).</summary>
        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void Reset()
        {
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None,
        Escape,
        F5,
        F11,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4
    }

    public enum EventType
    {
        Repaint,
        KeyDown
    }

    public class Event
    {
        public static Event current { get; internal set; } = new Event();

        public EventType type { get; set; } = EventType.Repaint;
        public KeyCode keyCode { get; set; }

        public static Event KeyboardEvent(string key)
        {
            Enum.TryParse(key, true, out KeyCode code);
            return new Event { type = EventType.KeyDown, keyCode = code };
        }

        public override bool Equals(object obj)
        {
            return obj is Event e && e.type == type && e.keyCode == keyCode;
        }

        public override int GetHashCode() => (type, keyCode).GetHashCode();
    }

    public interface ILogger
    {
        void Log(string tag, object message);
    }

    public static class Debug
    {
        private class Logger : ILogger
        {
            public void Log(string tag, object message)
            {
                Debug.Log(tag + ": " + message);
            }
        }

        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Kivi_Data");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        public static void Quit()
        {
            Host.quitRequested = true;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum ScreenOrientation
    {
        Portrait,
        PortraitUpsideDown,
        LandscapeLeft,
        LandscapeRight,
        AutoRotation
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        /// <summary>
        /// Fixed at 1920×1080 and unchanged by SetResolution, unlike Unity, which reports the
        /// display's current mode.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;

        /// <summary>
        /// The new size applies at once here, whereas Unity applies a resolution change only once
        /// the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum DeviceType
    {
        Unknown,
        Handheld,
        Console,
        Desktop
    }

    public static class SystemInfo
    {
        public static DeviceType deviceType => DeviceType.Desktop;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Resources
    {
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            // Only host objects and their components are found, unlike Unity, which also returns
            // assets such as materials.
            var all = Host.objects.Where(o => !o.destroyed).SelectMany(o => new Object[] { o }.Concat(o.components));
            return all.OfType<T>().Where(o => !o.destroyed).ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true, progress = 1 };
        }
    }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
