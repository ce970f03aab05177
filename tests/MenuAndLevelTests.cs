/*
 * Runs the menu and level 1 through Host.Run, which reads a script of commands; the tests read its
 * output lines in the order of the commands sent. Taking both coins opens the door, and entering
 * it loads scene 2 and stores ContinueLevel 2. A door with an untaken coin stays shut. Continue
 * shows only when a save past level 1 exists, and NewGame resets the save to 1.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuAndLevelTests : World
{
    private static string[] Run(params string[] lines)
    {
        var output = new StringWriter();
        Host.Run(new StringReader(string.Join("\n", lines)), output);
        // TrimEnd drops the trailing newline, so Split leaves no empty last entry.
        return output.ToString().TrimEnd().Split('\n');
    }

    [Fact]
    public void CoinsOpenTheDoorAndItLeadsToTheNextLevel()
    {
        var lines = Run("NewGame", "70 Horizontal=1", "130 Horizontal=1", "150");
        Assert.Contains("coins 1/2", lines[1]);
        Assert.Contains("coins 2/2", lines[2]);
        // The second coin opens the door, and the player enters it in the same stretch of steps.
        Assert.Contains("Coin, Open, Jingle", lines[2]);
        Assert.Contains("Enter", lines[2]);
        Assert.StartsWith("scene 2", lines[3]);
        Assert.Equal(2, PlayerPrefs.GetInt("ContinueLevel"));
    }

    [Fact]
    public void DoorStaysShutUntilEveryCoinIsTaken()
    {
        Engine.Build(Scenes.Level);
        var door = GameObject.FindGameObjectWithTag("Door");
        Engine.Step(5);
        // One coin is moved off the level to x 100, so it can never be taken.
        GameObject.Find("Coin").transform.position = new Vector3(100, 0, 0);
        Input.SetAxis("Horizontal", 1);
        Engine.Step(300);
        Assert.False(door.GetComponent<Animator>().GetBool("Open"));
        Assert.True(GameObject.FindGameObjectWithTag("Player").GetComponent<PlatformerScript>().enabled);
    }

    [Fact]
    public void ContinueShowsPastLevelOneAndNewGameResetsTheSave()
    {
        Assert.Contains("continue hidden", Run("1")[0]);
        Assert.Contains("scene 2", Run("NewGame", "200 Horizontal=1", "150", "5 Escape")[3]);
        Assert.True(Application.QuitRequested);

        // Engine.Reset clears the world but keeps the save from the run above; PlayerPrefs are
        // cleared only when the test class is constructed.
        Engine.Reset();
        var lines = Run("1", "Continue");
        Assert.Contains("continue shown", lines[0]);
        Assert.StartsWith("scene 2", lines[1]);

        Engine.Reset();
        Assert.StartsWith("scene 1", Run("NewGame")[0]);
        Assert.Equal(1, PlayerPrefs.GetInt("ContinueLevel"));
    }
}
