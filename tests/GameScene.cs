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
        host = new Host(output);
        Run(commands);
    }

    /// <summary>Fails on a script's logged error or exception, or a command that prints an error.</summary>
    public GameScene Run(params string[] commands)
    {
        foreach (string command in commands) host.Execute(command);
        Assert.DoesNotMatch(@"(^|\n)error: |\] Error: ", Output);
        return this;
    }

    public string Output => output.ToString();

    public GameObject Object(string name) => Engine.Find(name);

    public T Get<T>(string name) => Engine.Find(name).GetComponent<T>();

    /// <summary>A field of the named object's component, private ones too.</summary>
    public T Field<T>(Component component, string path) => (T)Inspector.Get(component, path);

    public string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

    /// <summary>
    /// After the real opening: the jump, the parachute and the landing, which turns the soldier and
    /// the arena on at the landing spot; the named objects are turned off before it.
    /// </summary>
    public static GameScene Landed(params string[] off)
    {
        GameScene game = new GameScene("wait 25", "click JumpButton", "wait 0.5", "click ParachuteButton");
        foreach (string name in off) game.Run("call " + name + " SetActive false");
        for (int i = 0; i < 3000 && !game.Object("Player").activeSelf; i++) game.Run("wait 0.02");
        Assert.True(game.Object("Player").activeSelf);
        // One frame more, so the soldier's and the arena's scripts have started.
        return game.Run("wait 0.02");
    }

    /// <summary>A point of the arena, which stands wherever the diver landed.</summary>
    public Vector3 InArena(float x, float z) => Object("Arena").transform.position + new Vector3(x, 0, z);
}
