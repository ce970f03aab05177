using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: loads scene 0, then for each input line holds the named input for that many
/// frames (or presses a menu button) and writes what happened.
/// </summary>
public static class Host
{
    public static void Run(TextReader input, TextWriter output)
    {
        Scenes.Register();
        SceneManager.Load(0);
        string line;
        while (!Application.QuitRequested && (line = input.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "NewGame" || words[0] == "Continue")
            {
                var menu = GameObject.Find("Menu").GetComponent<MenuScript>();
                if (words[0] == "NewGame") menu.NewGame();
                else menu.Continue();
                Engine.Step();
            }
            else
            {
                foreach (var axis in new[] { "Horizontal", "Mouse X", "Mouse Y" }) Input.SetAxis(axis, 0);
                foreach (var button in new[] { "Jump", "Run", "SwitchView", "Mouse0", "R", "Escape" })
                    Input.SetHeld(button, words.Contains(button));
                foreach (var pair in words.Skip(1).Select(w => w.Split('=')).Where(p => p.Length == 2))
                    Input.SetAxis(pair[0].Replace("Mouse", "Mouse "), float.Parse(pair[1]));
                Engine.Step(int.Parse(words[0]));
            }

            output.WriteLine(Status());
        }
    }

    private static string Status()
    {
        var status = "scene " + SceneManager.GetActiveScene().buildIndex;
        if (GameObject.Find("Menu")) status += "  continue " + (GameObject.Find("Continue") ? "shown" : "hidden");
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player) status += "  player " + (Vector2)player.transform.position;
        var label = GameObject.FindGameObjectWithTag("CoinUI");
        if (label) status += "  coins " + label.GetComponentsInChildren<Text>()[0].text;
        status += "  sounds: " + string.Join(", ", AudioSource.Played);
        AudioSource.Played.Clear();
        return status;
    }
}
