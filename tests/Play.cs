using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in holds one current scene, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes through its own commands, and looks at what they hold.
/// </summary>
public static class Play
{
    static Play()
    {
        Scenes.Register();
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines)
            ScenePlayer.Run(line);
    }

    public static string Output(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run(lines);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static GameObject Object(string name) => SceneManager.sceneObjects.First(o => o.name == name);

    public static string Text(string name) => Object(name).GetComponent<TextMeshProUGUI>()?.text ?? Object(name).GetComponent<TMP_InputField>().text;

    public static EventManager Manager => Object("EventManager").GetComponent<EventManager>();

    public static HyperBall[] Balls => Manager.hyperBalls.Select(b => b.GetComponent<HyperBall>()).ToArray();

    public static Transform Camera => Object("Main Camera").transform;

    /// <summary>
    /// Main with that many balls begun and the camera at rest.
    /// </summary>
    public static void Begin(int balls)
    {
        Run("load Main", "type BallCount " + balls, "click Begin", "wait 2");
    }

    public static void Near(float expected, float actual, float tolerance = 0.01f)
    {
        Assert.InRange(actual, expected - tolerance, expected + tolerance);
    }

    public static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
    {
        Near(expected.x, actual.x, tolerance);
        Near(expected.y, actual.y, tolerance);
        Near(expected.z, actual.z, tolerance);
    }
}
