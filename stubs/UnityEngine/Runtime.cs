// Stand-in for the Unity engine's logging, IMGUI, camera, screen and application services. The
// screen is standard output.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object _message) => Console.WriteLine(_message);
        public static void LogWarning(object _message) => Console.WriteLine("Warning: " + _message);
        public static void LogError(object _message) => Console.WriteLine("Error: " + _message);
        public static void LogException(Exception _exception) => Console.WriteLine("Exception: " + _exception.GetType().Name + ": " + _exception.Message);
    }

    public enum FontStyle
    {
        Normal,
        Bold
    }

    public class GUIStyle
    {
        public FontStyle fontStyle;
        public int fontSize = 12;

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle _other)
        {
            fontStyle = _other.fontStyle;
            fontSize = _other.fontSize;
        }
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();

        public static void Label(Rect _position, string _strText, GUIStyle _style)
        {
            Console.WriteLine($"[GUI] {_strText} at {_position.position}");
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, where Unity reports the real window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    /// <summary>
    /// Looks straight down the Y axis: one world unit is c_fPixelsPerUnit pixels, and the camera's
    /// X and Z are the screen's centre.
    /// </summary>
    public class Camera : Behaviour
    {
        private const float c_fPixelsPerUnit = 20f;

        /// <summary>
        /// Returns the first active camera found, without the MainCamera tag check that Unity
        /// makes.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

        public Vector3 WorldToScreenPoint(Vector3 _v3World)
        {
            Vector3 v3Camera = transform.position;
            return new Vector3(Screen.width / 2f + (_v3World.x - v3Camera.x) * c_fPixelsPerUnit,
                Screen.height / 2f + (_v3World.z - v3Camera.z) * c_fPixelsPerUnit,
                v3Camera.y - _v3World.y);
        }

        public Vector3 ScreenToWorldPoint(Vector3 _v3Screen)
        {
            Vector3 v3Camera = transform.position;
            return new Vector3(v3Camera.x + (_v3Screen.x - Screen.width / 2f) / c_fPixelsPerUnit,
                v3Camera.y - _v3Screen.z,
                v3Camera.z + (_v3Screen.y - Screen.height / 2f) / c_fPixelsPerUnit);
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Runs a blocking garbage collection and returns nothing. Unity's call returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
            GC.Collect();
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string strPath = Path.Combine(Path.GetTempPath(), "ELLEDEX");
                Directory.CreateDirectory(strPath);
                return strPath;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeReference : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }
}

namespace UnityEngine.Profiling.Memory.Experimental
{
    public static class MemoryProfiler
    {
        public static void TakeSnapshot(string _strPath, Action<string, bool> _finishCallback)
        {
            // Writes a one-line text file of managed memory rather than a real snapshot, and
            // reports success at once.
            File.WriteAllText(_strPath, "Managed memory in use: " + GC.GetTotalMemory(false) + " bytes" + System.Environment.NewLine);
            _finishCallback?.Invoke(_strPath, true);
        }
    }
}
