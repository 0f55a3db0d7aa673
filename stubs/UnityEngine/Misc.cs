// Stands in for Unity's Debug, Camera and the script attributes the game uses; it is not the engine.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Debug
    {
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
        public static void Log(object message) { EngineHost.Log(Text(message)); }
        public static void LogError(object message) { EngineHost.Log("Error: " + Text(message)); }
    }

    public sealed class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get { return EngineHost.FindAll(typeof(Camera), false).Cast<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
