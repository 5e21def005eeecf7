/*
 * Lays out the scene for HomeManager. Build clears PlayerLoop, puts HomeManager and an Animator on
 * one Canvas object and lets HomeManager fill its character and stage lists. It then names
 * portraits, buttons and background music after those lists. Each menu and panel becomes a child
 * of the Canvas and is assigned to the matching HomeManager field. Decor then adds the moving and
 * sound objects at the scene root.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The scene that Unity would load: every object that the scripts look up by name or hold in
/// fields, with the Canvas animator's controller. Missing art stays a blank placeholder.
/// </summary>
public static class Scene
{
    public static HomeManager Build(bool codingMode)
    {
        // This must run first: it empties the object list, so no object from an earlier Build can
        // answer GameObject.Find, and it clears the EventSystem that is set again near the end.
        PlayerLoop.Reset();
        var canvas = new GameObject("Canvas");
        var hm = canvas.AddComponent<HomeManager>();
        WireController(canvas.AddComponent<Animator>());
        hm.IsCodingMode = codingMode;
        // Both lists must be filled before they are read below, since portrait, button and
        // background names come from them.
        hm.InItCharecters();
        hm.InItStages();
        var characters = hm.CharecterList.Select(x => x.Name).ToArray();
        var stages = hm.StageList.Select(x => x.Name).ToArray();

        // StartMenu is the only menu or panel left shown; every other one is made inactive.
        hm.StartMenu = Child("StartMenu", canvas);
        hm.LogInMenu = Child("LogInMenu", canvas, false);
        // The InputField's children must stay in this order, since Host.Type falls back to child
        // index 2, the Text, for the typed name.
        var input = Child("InputField", hm.LogInMenu);
        Child("Placeholder", input).AddComponent<Text>().text = "Enter your name...";
        Child("Caret", input);
        Child("Text", input).AddComponent<Text>();
        hm.ExitMenu = Child("ExitMenu", canvas, false);
        hm.MainMenu = Child("MainMenu", canvas, false);
        hm.UserNameText = TextChild("UserNameText", hm.MainMenu).gameObject;

        hm.RoomMenu = Child("RoomMenu", canvas, false);
        hm.UserNameTextInCharecterChoose = TextChild("UserNameTextInCharecterChoose", hm.RoomMenu).gameObject;
        // Player one's panel keeps its portraits under a Portraits child, while the other three
        // panels hold them directly.
        Portraits(Child("Portraits", Child("P1Panel", hm.RoomMenu)), characters, false);
        foreach (var panel in new[] { "P2Panel", "P3Panel", "P4Panel" })
            Portraits(Child(panel, hm.RoomMenu), characters, false);

        hm.StageMenu = Child("StageMenu", canvas, false);
        // A stage named X gives a StageXButton with a hidden Check child.
        foreach (var stage in stages)
            Child("Check", Child("Stage" + stage + "Button", hm.StageMenu), false);
        var stageRandom = Child("StageRandomButton", hm.StageMenu);
        stageRandom.AddComponent<Animator>();
        Child("Check", stageRandom, false);
        hm.RandomStageGM = Child("RandomStageGM", hm.StageMenu, false);

        hm.CharacterSelectMenu = Child("CharacterSelectMenu", canvas, false);
        // Random gets a button like the characters. With characters A and B this makes AButton,
        // BButton and RandomButton, each with an Animator, a hidden Check and an inner Button.
        foreach (var character in characters.Append("Random"))
        {
            var button = Child(character + "Button", hm.CharacterSelectMenu);
            button.AddComponent<Animator>();
            Child("Check", button, false);
            Child("Button", button).AddComponent<Button>();
        }
        hm.RandomText = Child("RandomText", hm.CharacterSelectMenu, false);

        hm.Rules = Child("Rules", canvas, false);
        hm.Setting = Child("Setting", canvas, false);
        hm.HighScoreMenu = Child("HighScoreMenu", canvas, false);
        hm.UserNames = TextChild("UserNames", hm.HighScoreMenu);
        hm.Scores = TextChild("Scores", hm.HighScoreMenu);

        hm.GameUI = Child("GameUI", canvas, false);
        var backgrounds = Child("BackgroundSlot", hm.GameUI);
        // Each stage has a background object of its own name whose AudioSource holds a clip named
        // after the stage.
        foreach (var stage in stages)
            Child(stage, backgrounds).AddComponent<AudioSource>().clip = new AudioClip { name = stage + " music" };
        hm.p1CharacterSlot = Child("P1CharacterSlot", hm.GameUI);
        Portraits(Child("Portraits", hm.p1CharacterSlot), characters, true);
        hm.cpu1Slot = CpuSlot("CPU1Slot", hm.GameUI, characters);
        hm.cpu2Slot = CpuSlot("CPU2Slot", hm.GameUI, characters);
        hm.cpu3Slot = CpuSlot("CPU3Slot", hm.GameUI, characters);
        var rows = new GameObject[4];
        for (int row = 1; row <= 4; row++)
        {
            // Only the first of the four card rows starts shown. Each row holds 13 cards, 52 in
            // all, named Row1Card1 to Row4Card13, each with an Image, a CardManager and a Button.
            rows[row - 1] = Child("Row" + row + "Position", hm.GameUI, row == 1);
            for (int i = 1; i <= 13; i++)
            {
                var card = Child("Row" + row + "Card" + i, rows[row - 1]);
                card.AddComponent<Image>();
                card.AddComponent<CardManager>();
                card.AddComponent<Button>();
            }
        }
        (hm.Row1Position, hm.Row2Position, hm.Row3Position, hm.Row4Position) = (rows[0], rows[1], rows[2], rows[3]);
        var boards = new GameObject[4];
        for (int b = 1; b <= 4; b++)
        {
            // The four boards and their five slot Images each, B1Slot1 to B4Slot5, all start
            // hidden.
            boards[b - 1] = Child("B" + b, hm.GameUI, false);
            for (int i = 1; i <= 5; i++)
                Child("B" + b + "Slot" + i, boards[b - 1], false).AddComponent<Image>();
        }
        (hm.B1, hm.B2, hm.B3, hm.B4) = (boards[0], boards[1], boards[2], boards[3]);
        hm.EmptyCard = Child("EmptyCard", hm.GameUI, false);
        hm.EmptyCard.AddComponent<Image>().sprite = new Sprite { name = "empty card" };
        Child("Smileys", Child("SmileyButton", hm.GameUI), false);

        hm.PauseMenu = Child("PauseMenu", canvas, false);
        hm.PopUpMenu = Child("PopUpMenu", canvas, false);
        // The pop-up message is held in no field, so it is reached only through the hierarchy or
        // by name.
        TextChild("PopUpMessage", hm.PopUpMenu);
        hm.EndingPanel = Child("EndingPanel", canvas, false);
        hm.EndingPanel.AddComponent<Animator>();
        hm.ScoresPanel = Child("ScoresPanel", canvas, false);
        var board = Child("ScoresBoard", hm.ScoresPanel);
        foreach (var marker in new[] { "P1Winner", "CPU1Winner", "CPU2Winner", "CPU3Winner" })
            Child(marker, board, false);
        foreach (var text in new[] { "P1Text", "P1ScoreText", "CPU1ScoreText", "CPU2ScoreText", "CPU3ScoreText" })
            TextChild(text, board);
        hm.BackgroundSound = Child("BackgroundSound", canvas).AddComponent<AudioSource>();
        hm.BackgroundSound.clip = new AudioClip { name = "menu music" };

        EventSystem.current = Child("EventSystem", null).AddComponent<EventSystem>();
        Decor();
        return hm;
    }

    /// <summary>
    /// Idle is the entry; any state goes to StartGame on "s", and Continue hands each turn on.
    /// </summary>
    static void WireController(Animator animator)
    {
        // Idle is added first, so the stub makes it the current state; it has no behaviour.
        animator.AddState("Idle");
        animator.AddState("StartGame", new StartGameState());
        animator.AddState("Continue", new ContinueState());
        animator.AddState("P1", new P1State());
        animator.AddState("CPU1", new CPU1State());
        animator.AddState("CPU2", new CPU2State());
        animator.AddState("CPU3", new CPU3State());
        animator.AddState("GameOver", new GameOverState());
        // A null from matches any state, so "s" restarts the game from GameOver or mid-turn alike.
        animator.AddTransition(null, "StartGame", "s");
        animator.AddTransition("StartGame", "Continue", "c");
        // Each turn state is reached from Continue by its own trigger and returns on "c". Because
        // each such transition has a different from, only one "c" transition can match in any
        // state.
        foreach (var (state, trigger) in new[] { ("P1", "p1"), ("CPU1", "cpu1"), ("CPU2", "cpu2"), ("CPU3", "cpu3") })
        {
            animator.AddTransition("Continue", state, trigger);
            animator.AddTransition(state, "Continue", "c");
        }
        animator.AddTransition("Continue", "GameOver", "e");
    }

    static void Decor()
    {
        var ghost = Child("Ghost", null).AddComponent<Ghost>();
        ghost.speed = 2;
        ghost.startWaitTime = 1;
        // The ghost's position stays at the origin, where GhostSpot1 is, and its spots run from
        // there to (4, 0).
        ghost.moveSpots = new[] { Spot("GhostSpot1", 0, 0), Spot("GhostSpot2", 4, 0) };

        var lemurs = Child("Lemurs", null).AddComponent<Lemurs>();
        lemurs.speed = 1;
        lemurs.startWaitTime = 4;
        lemurs.moveSpots = new[] { Spot("LemursSpot1", 0, 2), Spot("LemursSpot2", 3, 2), Spot("LemursSpot3", 3, 5) };
        lemurs.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "lemurs" };
        lemurs.transform.position = new Vector3(0, 2, 0);

        var moon = Child("Moon", null).AddComponent<RotateToPoint>();
        moon.Target = Spot("Planet", 0, 0);
        moon.transform.position = new Vector3(3, 0, 0);

        Child("Main Camera", null).AddComponent<Pixelation>().renderTexture =
            new RenderTexture(256, 144, 24) { name = "pixelation texture" };
        Child("MasterVolume", null).AddComponent<MasterVolume>();

        var sounds = Child("Sounds", null).AddComponent<Sounds>();
        // Public fields of Sounds are filled by type. An AudioClip field gets a clip named after
        // the field, and an AudioSource field gets a child object of that name with its own
        // AudioSource. Fields of other types stay unset.
        foreach (var field in typeof(Sounds).GetFields())
        {
            if (field.FieldType == typeof(AudioClip))
                field.SetValue(sounds, new AudioClip { name = field.Name });
            else if (field.FieldType == typeof(AudioSource))
                field.SetValue(sounds, Child(field.Name, sounds.gameObject).AddComponent<AudioSource>());
        }
    }

    static GameObject Child(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the scene root. The constructor has already put it in
        // the scene list, so it can be found once it is active in the hierarchy.
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static Text TextChild(string name, GameObject parent)
    {
        return Child(name, parent).AddComponent<Text>();
    }

    static void Portraits(GameObject holder, string[] characters, bool animated)
    {
        foreach (var character in characters)
        {
            var portrait = Child(character, holder);
            // Each portrait is named after its character and loads its sprite from "Charecters/"
            // plus that name.
            portrait.AddComponent<Image>().sprite = Resources.Load<Sprite>("Charecters/" + character);
            if (animated)
                portrait.AddComponent<Animator>();
        }
    }

    static GameObject CpuSlot(string name, GameObject parent, string[] characters)
    {
        var slot = Child(name, parent);
        Portraits(Child("Portraits", slot), characters, true);
        var backs = Child("CardBacks", slot);
        // Every CPU slot also gets three card backs, Back1 to Back3.
        for (int i = 1; i <= 3; i++)
            Child("Back" + i, backs);
        return slot;
    }

    static Transform Spot(string name, float x, float y)
    {
        var spot = Child(name, null);
        spot.transform.position = new Vector3(x, y, 0);
        return spot.transform;
    }
}
