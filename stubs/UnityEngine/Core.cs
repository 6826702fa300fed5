// Stand-in for Unity's Time, Debug, Application and the script attributes.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Engine.time;
        /// <summary>0 while timeScale is 0.</summary>
        public static float deltaTime => Engine.inFixedStep ? fixedDeltaTime : Engine.deltaTime;
        /// <summary>
        /// Fixed at 0.02 s and read-only here; Unity's fixedDeltaTime has the same 0.02 s default
        /// but can be set.
        /// </summary>
        public static float fixedDeltaTime => Engine.FrameTime;

        public static float timeScale
        {
            get { return Engine.timeScale; }
            set { Engine.timeScale = value; }
        }
    }

    public static class Debug
    {
        static void Write(string kind, object message) =>
            Engine.Out.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0:0.00}] {1}{2}", Engine.time, kind, message));

        public static void Log(object message) => Write("", message);
        public static void LogError(object message) => Write("Error: ", message);
    }

    public static class Application
    {
        /// <summary>Loads at the end of the frame, after every object of the old level is destroyed.</summary>
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        public static void LoadLevel(int index) => Engine.RequestLoad(index);
        public static int loadedLevel => Engine.loadedLevel;
        public static string loadedLevelName => Engine.loadedLevelName;
    }

    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public class PropertyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// The header text is dropped; Unity keeps it in a readonly header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : PropertyAttribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// min and max are dropped; Unity keeps them as readonly fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
