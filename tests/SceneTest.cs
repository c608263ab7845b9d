using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine, with what the program prints kept for its asserts.</summary>
public abstract class SceneTest
{
    protected readonly StringWriter output = new();

    protected SceneTest()
    {
        Engine.Reset();
        PGameManager.IsRestart = false;
        Console.SetOut(output);
    }

    protected static string ActiveScene => SceneManager.GetActiveScene().name;
    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}

public class PlayerPrefsExtendTests : SceneTest
{
    [Fact]
    public void StoredArrayComesBackAndAMissingKeyGivesTheDefaults()
    {
        PlayerPrefsExtend.SetIntArray("TheRecordNumber", new[] { 3, 0, 7 });
        Assert.Equal(new[] { 3, 0, 7 }, PlayerPrefsExtend.GetIntArray("TheRecordNumber", 0, 10));
        Assert.Equal(new[] { 4, 4 }, PlayerPrefsExtend.GetIntArray("Other", 4, 2));
    }
}
