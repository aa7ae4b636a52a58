using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The stand-ins keep static state, as Unity and the SDK do, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes with its typed commands.</summary>
static class Play
{
    /// <summary>Runs the commands as typed into the example and returns what it printed.</summary>
    public static string Do(params string[] commands)
    {
        var printed = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(printed);
        try
        {
            foreach (string command in commands) Host.Do(command);
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    public static string Text(string path) => GameObject.Find(path).GetComponent<TextMeshProUGUI>().text;

    public static string Sprite(string path) => GameObject.Find(path).GetComponent<Image>().sprite.name;

    public static string Message => Text("MessageBoard/MessageBoard");

    /// <summary>A fresh run whose new player registers through the login button.</summary>
    public static string Register()
    {
        Host.Start("LoginScene");
        return Do("type EmailTXT farmer@example.com", "type PasswordTXT secret1", "click LoginBTN");
    }

    /// <summary>A new player's farm, as the login scene's next button opens it.</summary>
    public static void Farm()
    {
        Register();
        Do("wait 2.05", "click NextBTN");
    }

    /// <summary>Buys seeds, plants Slot1 and waits until the redraw finds it ready.</summary>
    public static void GrowSlot1()
    {
        Do("click BuySeedsBTN", "click Slot1", "wait 6.15", "click RefreshBTN");
    }
}
