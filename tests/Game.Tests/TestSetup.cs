using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Points the engine stand-in's data folder at a fresh temp folder before any test runs.</summary>
static class TestSetup
{
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Init()
    {
        string dir = Path.Combine(Path.GetTempPath(), "GameTests-" + Environment.ProcessId);
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dir);
        UnityEngine.Debug.Quiet = true;
    }
}
