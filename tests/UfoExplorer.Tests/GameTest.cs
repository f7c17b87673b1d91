using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game in the host on a clean engine with its own save folder, reads what the
// game prints, and fails on any exception that a script threw.
public abstract class GameTest : IDisposable
{
    protected readonly string data = Directory.CreateTempSubdirectory("ufo").FullName;
    protected readonly StringWriter output = new StringWriter();
    protected string statsUrl = "";

    protected GameTest() {
        Console.SetOut(output);
    }

    // Saves the record times of levels 1, 2, ... (-1 for none) as the game does, before it starts.
    protected void saveRecords(params decimal[] times) {
        decimal[,] levelsList = new CrossSceneScript().levelsList;
        for (int i = 0; i < times.Length; i++) {
            levelsList[i, 3] = times[i];
            levelsList[i, 4] = times[i] > -1 ? 1 : 0;
        }
        using (FileStream file = File.Create(Path.Combine(data, "ufoData3.dat"))) {
            new BinaryFormatter().Serialize(file, new UfoData { levelsList = levelsList, totalDeathCount = 4 });
        }
    }

    protected void start() { Host.start(data, statsUrl); }

    protected void run(params string[] commands) {
        foreach (string command in commands) { Host.execute(command); }
    }

    protected static CrossSceneScript cross { get { return CrossSceneScript.crossSceneDataControl; } }
    protected static string scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
    protected static GameObject find(string name) { return GameObject.Find(name); }
    protected static string text(string name) { return find(name).GetComponent<Text>().text; }
    protected static bool clickable(string name) { return find(name).GetComponent<Button>().interactable; }
    protected static UfoScript ufo { get { return find("Ufo1").GetComponent<UfoScript>(); } }
    protected static Rigidbody2D body { get { return find("Ufo1").GetComponent<Rigidbody2D>(); } }

    // Flies like a player watching the screen: for that many frames, each frame it holds the keys that
    // bring the UFO towards (x, y) at a gentle speed, and holds it there.
    protected void fly(float x, float y, int frames, float speed = 3) {
        for (int frame = 0; frame < frames; frame++) {
            Vector2 position = body.position, velocity = body.velocity;
            float wantedX = Mathf.Clamp(2 * (x - position.x), -speed, speed), wantedY = Mathf.Clamp(2 * (y - position.y), -speed, speed);
            bool up = velocity.y < wantedY;
            Engine.keys.Clear();
            if (up || velocity.x < wantedX - 0.2f) { Engine.keys.Add(KeyCode.LeftArrow); }
            if (up || velocity.x > wantedX + 0.2f) { Engine.keys.Add(KeyCode.RightArrow); }
            run("frames 1");
        }
        Engine.keys.Clear();
    }

    // Flies over to the blue pad and lands on it slowly.
    protected void landOnTheBluePad() {
        fly(12, 3, 240, 6);
        fly(12, 0.75f, 300, 2);
    }

    public void Dispose() {
        string[] exceptions = Engine.exceptions.Select(e => e.ToString()).ToArray();
        Engine.Reset();
        Directory.Delete(data, true);
        Assert.Empty(exceptions);
    }
}
