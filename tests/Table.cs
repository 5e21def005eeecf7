using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The example's scene and host, with the console captured: a test types the lines a player
/// types and looks at what the player would see.
/// </summary>
public sealed class Table : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();

    public Table(bool codingMode = false)
    {
        Console.SetOut(log);
        Application.Exit = () => Quit = true;
        Host = new Host(codingMode);
    }

    public bool Quit { get; private set; }

    public Host Host { get; }
    public HomeManager Home => Host.Home;
    public GameStateBase Sm => Home.sm;
    public string Log => log.ToString();

    public void Enter(params string[] lines)
    {
        foreach (var line in lines)
            Host.Enter(line);
    }

    /// <summary>Carries out a line without letting the game run on.</summary>
    public void Do(string line) => Host.Do(line);

    /// <summary>Marks row 1's slots by number, without letting the game run on.</summary>
    public void Mark(params int[] slots)
    {
        foreach (var slot in slots)
            Do("MarkAsSelectedClickHandler Row1Card" + slot);
    }

    public void Wait(float seconds) => PlayerLoop.Run(seconds, Host.FrameStep);

    /// <summary>An object by path from a root name, such as "CPU1Slot/Portraits/hansip".</summary>
    public GameObject At(string path)
    {
        var names = path.Split('/');
        var go = PlayerLoop.Objects.First(x => x.name == names[0]);
        foreach (var name in names.Skip(1))
            go = go.transform.Find(name).gameObject;
        return go;
    }

    public bool Active(string path) => At(path).activeInHierarchy;
    public string Text(string path) => At(path).GetComponent<Text>().text;
    public string Sprite(string path) => At(path).GetComponent<Image>().sprite?.name;
    public int State(string path) => At(path).GetComponent<Animator>().GetInteger("State");
    public string CanvasState => At("Canvas").GetComponent<Animator>().CurrentState;
    public string PopUp => Active("PopUpMenu") ? Text("PopUpMessage") : null;

    /// <summary>The sprites on the active slots of a board or a row, in slot order.</summary>
    public string[] Shown(string parent)
    {
        var t = At(parent).transform;
        return Enumerable.Range(0, t.childCount).Select(t.GetChild)
            .Where(x => x.gameObject.activeInHierarchy)
            .Select(x => x.GetComponent<Image>().sprite?.name.Replace("cards/", "")).ToArray();
    }

    public static List<Card> Cards(params string[] names)
    {
        var deck = HomeManager.GetNewDeck();
        return names.Select(n => deck.Single(c => c.Name == n)).ToList();
    }

    /// <summary>The menus from logging in to a dealt game on the china stage, as fat billy.</summary>
    public void StartRandomGame()
    {
        Enter("LogInClickHandler", "type InputField Alice", "SubmitButtonClicked", "PlayButtonClicked",
            "CharecterSelectClickHandler", "CharecterChoosen fat billy", "CharecterSelectButtonClickHandler",
            "SelectStageClickHandler", "StageChoosen china", "StartGameClickHandler");
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }
}
