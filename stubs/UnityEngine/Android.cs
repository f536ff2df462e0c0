// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject), dispatching by class
// name to two Java-side stand-ins: the ad SDK (com.cocoa.ad.game.GGame) and the activity
// (com.unity3d.player.UnityPlayer). Ad callbacks reach the `Singleton` object on the next frame,
// as UnitySendMessage would.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        static Dictionary<string, Type> s_Classes = new Dictionary<string, Type>
        {
            { "com.cocoa.ad.game.GGame", typeof(GGame) },
            { "com.unity3d.player.UnityPlayer", typeof(UnityPlayer) }
        };

        internal object m_Target;
        internal Type m_Class;

        internal AndroidJavaObject(object target)
        {
            m_Target = target;
            m_Class = target.GetType();
        }

        internal AndroidJavaObject(Type type)
        {
            m_Class = type;
        }

        internal static Type ClassFor(string className)
        {
            Type type;
            if (!s_Classes.TryGetValue(className, out type))
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            }
            return type;
        }

        public void Call(string methodName, params object[] args) { Invoke(m_Target, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(m_Target, methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(null, methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(null, methodName, args)); }

        public T GetStatic<T>(string fieldName)
        {
            // Reads a public static C# property, whereas Unity reads the Java static field of that
            // name.
            PropertyInfo p = m_Class.GetProperty(fieldName, BindingFlags.Static | BindingFlags.Public);
            if (p == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
            }
            return Wrap<T>(p.GetValue(null));
        }

        object Invoke(object target, string methodName, object[] args)
        {
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            // Picks the first public method whose name and argument count match, and converts each
            // argument with Convert.ChangeType. Unity instead builds a JNI signature from the
            // argument types, so overloads with the same number of parameters can resolve
            // differently here.
            foreach (MethodInfo m in m_Class.GetMethods(flags))
            {
                if (m.Name == methodName && m.GetParameters().Length == args.Length)
                {
                    object[] converted = new object[args.Length];
                    ParameterInfo[] ps = m.GetParameters();
                    for (int i = 0; i < args.Length; i++)
                    {
                        converted[i] = args[i] is AndroidJavaObject ? ((AndroidJavaObject)args[i]).m_Target : Convert.ChangeType(args[i], ps[i].ParameterType);
                    }
                    try
                    {
                        return m.Invoke(target, converted);
                    }
                    catch (TargetInvocationException ex)
                    {
                        throw new AndroidJavaException(ex.InnerException.Message);
                    }
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
        }

        static T Wrap<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && value != null && !(value is AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(value);
            }
            return (T)value;
        }

        public override string ToString() { return "AndroidJavaObject(" + m_Class.Name + ")"; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(ClassFor(className)) { }
    }

    /// <summary>
    /// Java side of the ad SDK: the stand-in network always has an ad.
    /// </summary>
    internal class GGame
    {
        static GGame s_Instance = new GGame();

        public static GGame getInstance() { return s_Instance; }

        public static void runShake(object activity, long time, int power)
        {
            Console.WriteLine("[device] vibrate " + time + " ms, power " + power);
        }

        static void Send(string method, string adSite, long time)
        {
            string param = "{\"adSite\":\"" + adSite + "\",\"adReqTime\":" + time + "}";
            Engine.Post(() =>
            {
                GameObject target = GameObject.Find("Singleton");
                if (target != null)
                {
                    target.SendMessage(method, param);
                }
            });
        }

        public void setContext(object activity) { }
        public bool adAvailable(string adSite) { return true; }
        public void adRequest(string adSite, long time) { Send("onAdAvailable", adSite, time); }

        public void displayAd(string adSite)
        {
            Console.WriteLine("[ad] show " + adSite);
            Send("onAdImpressed", adSite, 0);
            Send("onAdPlayCompleted", adSite, 0);
            Send("onAdClosed", adSite, 0);
        }

        public void endSplashScreen() { Console.WriteLine("[ad] splash screen ended"); }
        public void logEvent(string eventName, string eventType) { Console.WriteLine("[event] " + eventName + " " + eventType); }
        public void changeSiteVisibility(string adSite, int visibility) { Console.WriteLine("[ad] " + adSite + (visibility == 0 ? " shown" : " hidden")); }
        public string getSystemVersion() { return "Android 10"; }
        public string appVersion() { return Application.version; }
        public string getDeviceGAID() { return "00000000-0000-4000-8000-000000000000"; }
    }

    /// <summary>
    /// Java side of the Unity activity.
    /// </summary>
    internal class UnityPlayer
    {
        public static UnityPlayer currentActivity { get; } = new UnityPlayer();

        public void ShareText(string title, string content) { Console.WriteLine("[device] share \"" + title + "\": " + content); }
        public void Shake(long time, int power) { Console.WriteLine("[device] shake " + time + " ms, power " + power); }
    }
}
