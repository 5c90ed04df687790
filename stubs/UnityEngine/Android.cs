// Stand-in of the Unity engine: the Android Java bridge; the device's Java side is not here, so calls print.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (GetType() == typeof(AndroidJavaObject))
                Console.WriteLine("Android: new " + className + "(" + Args(args) + ")");
        }

        internal static string Args(object[] args) =>
            args == null ? "" : string.Join(", ", args.Select(a => a is AndroidJavaObject j ? j.className : a is string s ? "\"" + s + "\"" : a?.ToString() ?? "null"));

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("Android: " + className + "." + methodName + "(" + Args(args) + ")");
            // The ad wall answers through messages to the game's objects: it shows, then is closed.
            if (className == "jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController" && methodName == "show")
            {
                Engine.Broadcast("didShowGameFeat", "didShowGameFeat");
                Engine.Broadcast("didCloseGameFeat", "didCloseGameFeat");
            }
        }

        public void CallStatic(string methodName, params object[] args) =>
            Console.WriteLine("Android: " + className + "." + methodName + "(" + Args(args) + ")");

        /// <summary>A Java object field gives a new AndroidJavaObject; other types their default.</summary>
        public T GetStatic<T>(string fieldName) => Make<T>(className + "." + fieldName);

        static T Make<T>(string name)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(name, true);
            if (typeof(T) == typeof(string)) return (T)(object)"";
            return default;
        }

        AndroidJavaObject(string name, bool quiet) { className = name; }

        /// <summary>Releases the Java reference; here there is none to release.</summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
