// Stand-in of Unity's Android Java bridge and of the device behind it: no Java runs. Every call prints
// one line; the package manager gives a launch intent only for a package in installedPackages, which
// the host or a test fills.
using System;
using System.Collections.Generic;

public class AndroidJavaObject : IDisposable
{
    public static readonly List<string> installedPackages = new List<string>();
    readonly string className;
    readonly object[] args;

    public AndroidJavaObject(string className, params object[] args)
    {
        this.className = className;
        this.args = args;
    }

    public T GetStatic<T>(string fieldName)
    {
        Log(fieldName);
        return (T)(object)new AndroidJavaObject("android.app.Activity");
    }

    public T Call<T>(string methodName, params object[] args)
    {
        Log(methodName, args);
        if (methodName == "getPackageManager")
        {
            return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
        }
        string package = (string)args[0];
        return (T)(object)(installedPackages.Contains(package) ? new AndroidJavaObject("android.content.Intent", package) : null);
    }

    public void Call(string methodName, params object[] args) => Log(methodName, args);

    public void CallStatic(string methodName, params object[] args) => Log(methodName, args);

    public void Dispose()
    {
    }

    void Log(string member, params object[] values) => Console.WriteLine($"Java call: {className}.{member}({string.Join(", ", values)})");

    public override string ToString() => $"{className}({string.Join(", ", args)})";
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string className) : base(className)
    {
    }
}
