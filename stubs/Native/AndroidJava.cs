// Stand-in for Unity's Android Java bridge: only the calls that read the app's package facts, answered from Native/device.json.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        static readonly JsonElement facts = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Native", "device.json"))).RootElement;
        readonly string role;

        internal AndroidJavaObject(string role) { this.role = role; }

        public T GetStatic<T>(string fieldName) => Answer<T>(fieldName, null);
        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public T Get<T>(string fieldName) => Answer<T>(fieldName, null);
        /// <summary>
        /// Does nothing in this stub; Unity's Dispose releases the Java object reference.
        /// </summary>
        public void Dispose() { }

        T Answer<T>(string member, object[] args)
        {
            var packageName = facts.GetProperty("packageName").GetString();
            object answer = (role, member) switch
            {
                ("com.unity3d.player.UnityPlayer", "currentActivity") => new AndroidJavaObject("activity"),
                ("activity", "getPackageManager") => new AndroidJavaObject("packageManager"),
                ("activity", "getPackageName") => packageName,
                ("packageManager", "getPackageInfo") when (string)args[0] == packageName => new AndroidJavaObject("packageInfo"),
                ("packageInfo", "versionCode") => facts.GetProperty("versionCode").GetInt32(),
                _ => throw new NotSupportedException($"Android Java stand-in: {role}.{member} is not offered"),
            };
            return (T)answer;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
