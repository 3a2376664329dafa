// A plain stand-in for the Unity engine's bridge to Android, for ShareGame: each Call is recorded
// with its method and arguments, so that what the script built can be read back.
using System.Collections.Generic;

namespace UnityEngine;

public class AndroidJavaObject
{
    public readonly string className;
    public readonly List<(string method, object[] args)> calls = new List<(string, object[])>();

    public AndroidJavaObject(string className) => this.className = className;

    public void Call(string methodName, params object[] args) => calls.Add((methodName, args));

    // The Intent's setters give the Intent itself back.
    public T Call<T>(string methodName, params object[] args)
    {
        Call(methodName, args);
        return this is T self ? self : default;
    }
}

public class AndroidJavaClass : AndroidJavaObject
{
    private static readonly Dictionary<string, object> statics = new Dictionary<string, object>
    {
        ["android.content.Intent.ACTION_SEND"] = "android.intent.action.SEND",
        ["android.content.Intent.EXTRA_SUBJECT"] = "android.intent.extra.SUBJECT",
        ["android.content.Intent.EXTRA_TEXT"] = "android.intent.extra.TEXT",
        ["com.unity3d.player.UnityPlayer.currentActivity"] = new AndroidJavaObject("android.app.Activity"),
    };

    public AndroidJavaClass(string className) : base(className) { }

    public T GetStatic<T>(string fieldName) => (T)statics[className + "." + fieldName];
}
