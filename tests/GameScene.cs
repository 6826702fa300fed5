using System.IO;
using UnityEngine;
using Xunit;

// The engine is one static player loop, as Unity's is, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The example's scene, loaded afresh through its host and driven with the host's commands.</summary>
public class GameScene
{
    readonly StringWriter output = new StringWriter();
    readonly Host host;

    public GameScene(params string[] commands)
    {
        Time.timeScale = 1;
        UnityEngine.Random.InitState(7);
        Engine.Exceptions.Clear();
        host = new Host(output);
        Run(commands);
    }

    public GameScene Run(params string[] commands)
    {
        foreach (string command in commands) host.Execute(command);
        Assert.Empty(Engine.Exceptions);
        return this;
    }

    public string Output => output.ToString();

    public GameObject Object(string name) => Engine.Find(name);

    public T Get<T>(string name) => Engine.Find(name).GetComponent<T>();

    /// <summary>A field of the named object's component, private ones too.</summary>
    public T Field<T>(Component component, string path) => (T)Inspector.Get(component, path);

    public string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

    /// <summary>After landing: the soldier and the arena on, as the dive leaves them.</summary>
    public GameScene Soldier() => Run("wait 0.1", "call Player SetActive true", "call Arena SetActive true", "wait 0.1");

    /// <summary>After landing, with the named arena objects off for the jobs that don't need them.</summary>
    public static GameScene Landed(params string[] off)
    {
        GameScene game = new GameScene().Soldier();
        foreach (string name in off) game.Run("call " + name + " SetActive false");
        return game;
    }
}
