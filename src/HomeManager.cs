/*
 * Drives the menus of a card game: it shows and hides UI panels, pins each shown panel to its
 * parent's top-left corner through RenderPanel, builds the character and stage lists, draws random
 * opponents and stores high scores as JSON in PlayerPrefs. Play itself is handed to a
 * GameStateBase created in Start, which gets this component and its Animator, and many click
 * handlers only forward to it. Start must therefore run before any handler that touches sm.
 * Characters and stages are looked up in the scene by name, so list names must match object names
 * in the hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeManager : MonoBehaviour
{
    public GameObject StartMenu;
    public GameObject LogInMenu;
    public GameObject ExitMenu;
    public GameObject MainMenu;
    public GameObject RoomMenu;
    public GameObject StageMenu;
    public GameObject CharacterSelectMenu; 
    public GameObject Rules;
    public GameObject Setting;
    public GameObject HighScoreMenu;
    public GameObject GameUI;
    public GameObject PauseMenu;
    /// <summary>
    /// Panel to bring back when the exit menu closes. ExitButtonClickHandler and
    /// ShowExitMenuFromExitButtonClickHandler set it, and CloseExitPanelClickHandler reads it.
    /// </summary>
    public GameObject CurrentPanel;
    public GameObject UserNameText;
    public GameObject UserNameTextInCharecterChoose;
    public GameObject PopUpMenu;
    public GameObject EndingPanel;
    public GameObject ScoresPanel;
    /// <summary>
    /// Rebuilt by InItCharecters. Its Nr values 1 to 5 are what the random picks draw from, and
    /// each Name is used to find scene objects.
    /// </summary>
    public List<Charecter> CharecterList;
    public List<Stage> StageList;
    public GameObject p1CharacterSlot;
    public GameObject cpu1Slot;
    public GameObject cpu2Slot;
    public GameObject cpu3Slot;
    /// <summary>
    /// When true, Start skips the menus and starts a game with fixed choices.
    /// </summary>
    public bool IsCodingMode;
    public AudioSource BackgroundSound;
    public GameObject RandomStageGM;
    public Text UserNames;
    public Text Scores;
    /// <summary>
    /// Must name a child of "BackgroundSlot". StartGameClickHandler and RestartGameClickHandler
    /// look the stage up with it.
    /// </summary>
    public string StageName;
    /// <summary>
    /// Starts false, so the first smiley toggle shows the panel.
    /// </summary>
    bool isAllSmileyVisible = false;
    public GameObject Row1Position;
    public GameObject Row2Position;
    public GameObject Row3Position;
    public GameObject Row4Position;
    public GameObject B1;
    public GameObject B2;
    public GameObject B3;
    public GameObject B4;
    public GameObject EmptyCard;

	/// <summary>
	/// Created in Start. Every game action, the player and CPU names and the current game go
	/// through it.
	/// </summary>
	public GameStateBase sm;

    public GameObject RandomText;
	
	// Update is called once per frame
	public void Update()
	{
    }

    public void InItAnimation()
    {
    }

    /// <summary>
    /// Returns a new 52-card list on each call, so callers can shuffle or remove cards without
    /// touching other decks. Rank orders all cards by value first and suit second, with 4 *
    /// (ValueForStraight - 3) plus a suit offset of D=1, C=2, H=3, S=4. For example, club J gives 4
    /// * 8 + 2 = 34 and spades 2 gives 4 * 12 + 4 = 52, the top card. ValueForStraight maps J, Q,
    /// K, A and 2 to 11 through 15. Position counts 1 to 52 in list order, suit by suit. Points is
    /// set by hand per card.
    /// </summary>
    public static List<Card> GetNewDeck()
    {
		    return new List<Card>()
			{
				new Card {Name = "diamond 3", Value="3",ValueForStraight="3", Sign='D', Rank = 1, Position =1,Points=2},
				new Card {Name = "diamond 4", ValueForStraight="4",Value="4", Sign='D', Rank = 5, Position =2,Points=2},
				new Card {Name = "diamond 5", ValueForStraight="5", Value="5", Sign='D', Rank = 9, Position =3,Points=0},
				new Card {Name = "diamond 6", Value="6",ValueForStraight="6", Sign='D', Rank =13, Position =4,Points=0},
				new Card {Name = "diamond 7", Value="7",ValueForStraight="7", Sign='D', Rank =17, Position =5,Points=1},
				new Card {Name = "diamond 8", Value="8",ValueForStraight="8", Sign='D', Rank =21, Position =6,Points=1},
				
				new Card {Name = "diamond 9", Value="9",ValueForStraight="9", Sign='D', Rank =25, Position =7,Points=0},
				new Card {Name = "diamond 10", Value="10",ValueForStraight="10", Sign='D', Rank =29, Position =8,Points=3},
				new Card {Name = "diamond J", Value="J",ValueForStraight="11", Sign='D', Rank =33, Position =9,Points=3},
				new Card {Name = "diamond Q", Value="Q",ValueForStraight="12", Sign='D', Rank =37, Position =10,Points=3},
				new Card {Name = "diamond K", ValueForStraight="13",Value="K", Sign='D', Rank =41, Position =11,Points=3},
				new Card {Name = "diamond A", ValueForStraight="14",Value="A", Sign='D', Rank =45, Position =12,Points=3},
				new Card {Name = "diamond 2", ValueForStraight="15",Value="2", Sign='D', Rank =49, Position =13,Points=3},
				
				new Card {Name = "club 3", ValueForStraight="3",Value="3", Sign='C', Rank = 2, Position =14,Points=0},
				new Card {Name = "club 4", ValueForStraight="4",Value="4", Sign='C', Rank = 6, Position =15,Points=0},
				new Card {Name = "club 5", Value="5",ValueForStraight="5", Sign='C', Rank =10, Position =16,Points=1},
				new Card {Name = "club 6", Value="6",ValueForStraight="6", Sign='C', Rank =14, Position =17,Points=0},
				new Card {Name = "club 7", Value="7",ValueForStraight="7", Sign='C', Rank =18, Position =18,Points=1},
				new Card {Name = "club 8", Value="8",ValueForStraight="8", Sign='C', Rank =22, Position =19,Points=0},

				new Card {Name = "club 9", Value="9",ValueForStraight="9", Sign='C', Rank =26, Position =20,Points=2},
				new Card {Name = "club 10", Value="10",ValueForStraight="10", Sign='C', Rank =30, Position =21,Points=3},
				new Card {Name = "club J", Value="J",ValueForStraight="11", Sign='C', Rank =34, Position =22,Points=1},
				new Card {Name = "club Q", Value="Q",ValueForStraight="12", Sign='C', Rank =38, Position =23,Points=0},
				new Card {Name = "club K", Value="K",ValueForStraight="13", Sign='C', Rank =42, Position =24,Points=1},
				new Card {Name = "club A", Value="A",ValueForStraight="14", Sign='C', Rank =46, Position =25,Points=0},
				new Card {Name = "club 2", Value="2",ValueForStraight="15", Sign='C', Rank =50, Position =26,Points=2},
				
				new Card {Name = "heart 3", ValueForStraight="3",Value="3", Sign='H', Rank = 3, Position =27,Points=0},
				new Card {Name = "heart 4", ValueForStraight="4",Value="4", Sign='H', Rank = 7, Position =28,Points=0},
				new Card {Name = "heart 5", ValueForStraight="5",Value="5", Sign='H', Rank =11, Position =29,Points=0},
				new Card {Name = "heart 6", Value="6",ValueForStraight="6", Sign='H', Rank =15, Position =30,Points=0},
				new Card {Name = "heart 7", Value="7",ValueForStraight="7", Sign='H', Rank =19, Position =31,Points=0},
                new Card {Name = "heart 8", ValueForStraight="8",Value="8", Sign='H', Rank =23, Position =32,Points=0},

				new Card {Name = "heart 9", Value="9",ValueForStraight="9", Sign='H', Rank =27, Position =33,Points=0},
				new Card {Name = "heart 10", Value="10",ValueForStraight="10", Sign='H', Rank =31, Position =34,Points=1},
				new Card {Name = "heart J", Value="J",ValueForStraight="11", Sign='H', Rank =35, Position =35,Points=1},
				new Card {Name = "heart Q", Value="Q",ValueForStraight="12", Sign='H', Rank =39, Position =36,Points=0},
				new Card {Name = "heart K", Value="K",ValueForStraight="13", Sign='H', Rank =43, Position =37,Points=0},
				new Card {Name = "heart A", Value="A",ValueForStraight="14", Sign='H', Rank =47, Position =38,Points=1},
				new Card {Name = "heart 2", Value="2",ValueForStraight="15", Sign='H', Rank =51, Position =39,Points=2},

				new Card {Name = "spades 3", ValueForStraight="3",Value="3", Sign='S', Rank = 4, Position =40,Points=1},
				new Card {Name = "spades 4", ValueForStraight="4",Value="4", Sign='S', Rank = 8, Position =41,Points=0},
				new Card {Name = "spades 5", ValueForStraight="5",Value="5", Sign='S', Rank =12, Position =42,Points=0},
				new Card {Name = "spades 6", Value="6",ValueForStraight="6", Sign='S', Rank =16, Position =43,Points=0},
				new Card {Name = "spades 7", Value="7",ValueForStraight="7", Sign='S', Rank =20, Position =44,Points=0},
				new Card {Name = "spades 8", Value="8",ValueForStraight="8", Sign='S', Rank =24, Position =45,Points=1},

				new Card {Name = "spades 9", Value="9",ValueForStraight="9", Sign='S', Rank =28, Position =46,Points=2},
				new Card {Name = "spades 10", Value="10",ValueForStraight="10", Sign='S', Rank =32, Position =47,Points=2},
				new Card {Name = "spades J", Value="J",ValueForStraight="11", Sign='S', Rank =36, Position =48,Points=3},
				new Card {Name = "spades Q", Value="Q",ValueForStraight="12", Sign='S', Rank =40, Position =49,Points=1},
				new Card {Name = "spades K", Value="K",ValueForStraight="13", Sign='S', Rank =44, Position =50,Points=2},
				new Card {Name = "spades A", Value="A",ValueForStraight="14", Sign='S', Rank =48, Position =51,Points=2},
				new Card {Name = "spades 2", Value="2",ValueForStraight="15", Sign='S', Rank =52, Position =52,Points=3}
			};
    }

     /// <summary>
     /// Replaces the list rather than appending, so calling it again leaves exactly these five
     /// entries with Nr 1 to 5.
     /// </summary>
     public void InItCharecters()
    {        
        CharecterList=new List<Charecter>();
        CharecterList.Add(new Charecter{Nr=1,Name="chinese trader",Image="chinese trader.png"});
        CharecterList.Add(new Charecter{Nr=2,Name="fat billy",Image="fat billy.png"});
        CharecterList.Add(new Charecter{Nr=3,Name="hansip",Image="hansip.png"});
        CharecterList.Add(new Charecter{Nr=4,Name="king kofassa",Image="king kofassa.png"});
        CharecterList.Add(new Charecter{Nr=5,Name="mr plutonian",Image="mr plutonian.png"});
    }
    
    /// <summary>
    /// Replaces the list. Each name must match a child of "BackgroundSlot" and a "Stage" + name +
    /// "Button" object. StageChoosen and StartGameClickHandler call it before reading StageList.
    /// </summary>
    public void InItStages()
    {
        StageList=new List<Stage>();
        StageList.Add(new Stage{Nr=1,Name="africa"});
        StageList.Add(new Stage{Nr=2,Name="china"});
        StageList.Add(new Stage{Nr=3,Name="indo"});
        StageList.Add(new Stage{Nr=4,Name="pluto"});
        StageList.Add(new Stage{Nr=5,Name="usa"});
    }

    /// <summary>
    /// Hides the pause menu first, so the character picker is not opened on top of it.
    /// </summary>
    public void ShowCharecterSelectMenu()
    {
        PauseMenu.SetActive(false);
        CharacterSelectMenu.SetActive(true);
        RenderPanel(CharacterSelectMenu);
    }

    public void CloseEndingPanel()
    {
        sm.CloseEndingPanel();
    }

    public void ShowScoresPanel()
	{
        sm.ShowScoresPanel();
	}

    /// <summary>
    /// Clears both high-score columns so no stale rows show before the high-score menu fills them.
    /// </summary>
    public void InItUI()
	{
        UserNames.text = string.Empty;
        Scores.text = string.Empty;
	}

    // Start is called before the first frame update
    public void Start()
    {
        // Fills CharecterList before the coding-mode path below, because CharecterChoosen loops
        // over it.
        InItCharecters();
        InItUI();
        // The state object keeps this HomeManager for calling back into the UI, and the Animator
        // on the same object, which gets the "s" trigger when a game starts.
        sm = new GameStateBase
        {
            hm = this.GetComponent<HomeManager>(),
            a = this.GetComponent<Animator>()
        };

        // Walks the same path a player would take (play, character menu, choice, stage, start). It
        // sets the three CPU names directly instead of drawing them at random.
        if (IsCodingMode)
		{
            sm.NumberOfCards = 13;
            PlayButtonClicked();
            ShowCharecterSelectMenu();
            CharecterChoosen("fat billy");
            sm.PlayerName = "fat billy";
            sm.CPU1 = "hansip";
            sm.CPU2 = "mr plutonian";
            sm.CPU3= "king kofassa";
            StageName = "china";
            StartGameClickHandler();
        }
    }

    public void LogInClickHandler() 
    {
        Debug.Log("Login Clicked!");

        LogInMenu.gameObject.SetActive(true);
        StartMenu.gameObject.SetActive(false);
        RenderPanel(LogInMenu);
    }

    public void ExitGame() {
        Debug.Log("QUIT!");
        Application.Quit();
    }
    
    /// <summary>
    /// InItStages runs here because StageList is otherwise built only by StageChoosen. Every stage
    /// background is hidden first and then only StageName's one is shown, so a stage from an
    /// earlier game does not stay visible.
    /// </summary>
    public void StartGameClickHandler() {

        BackgroundSound.Stop();
        RandomStageGM.gameObject.SetActive(false);
        InItStages();
        Debug.Log("GAME STARTED!");
        
        RoomMenu.SetActive(false);
        GameUI.SetActive(true);
        RenderPanel(GameUI);

        
            foreach (var item in StageList)
            {
                // Transform.Find searches only direct children of BackgroundSlot by exact name.
                var panel = GameObject.Find("BackgroundSlot").transform.Find(item.Name);
                panel.gameObject.SetActive(false);
            }

            var stage = GameObject.Find("BackgroundSlot").transform.Find(StageName);
            stage.gameObject.SetActive(true);
        
        
        // The game is set up before the animator trigger fires, so the start animation runs
        // against a started game.
        sm.StartGame();
        sm.a.SetTrigger("s");
    }

    /// <summary>
    /// Sets "usa" as the default StageName, so a game started without picking a stage still finds a
    /// background.
    /// </summary>
    public void SelectStageClickHandler() {
        Debug.Log("Select state clicked");
        RandomStageGM.gameObject.SetActive(true);
        RoomMenu.SetActive(false);
        StageMenu.SetActive(true);
        RenderPanel(StageMenu);
        StageName = "usa";
    }


    public void UpClickHandler() {
        sm.UpButtonClicked();
    }

    public void DownClickHandler() 
    {
        sm.DownButtonClicked();
    }

    public void ClearClickHandler() {
        sm.ClearButtonClicked();
    }

    public void PassClickHandler() {
        sm.PassButtonClicked();
    }

    /// <summary>
    /// PopUpMenu is activated before the lookup because GameObject.Find only returns active
    /// objects. The message text must sit on an object named "PopUpMessage".
    /// </summary>
    public void ShowPopUpMessage(string msg) {
        PopUpMenu.SetActive(true);
        GameObject.Find("PopUpMessage").GetComponent<Text>().text = msg;
        RenderPanel(PopUpMenu);
    }

    public void PauseButtonClickHandler() 
    {
        PauseMenu.SetActive(true);
        RenderPanel(PauseMenu);
    }

    /// <summary>
    /// Records StartMenu as the panel to return to, then swaps it for the exit menu.
    /// </summary>
    public void ExitButtonClickHandler()
    {
        CurrentPanel = StartMenu;
        StartMenu.SetActive(false);
        ExitMenu.SetActive(true);
        RenderPanel(ExitMenu);
    }

    /// <summary>
    /// Same as ExitButtonClickHandler, but the caller names the panel to hide and later restore.
    /// </summary>
    public void ShowExitMenuFromExitButtonClickHandler(GameObject currentPanel)
    {
        CurrentPanel = currentPanel;
        CurrentPanel.SetActive(false);
        ExitMenu.SetActive(true);
        RenderPanel(ExitMenu);
    }

    public void RulesClickHandler()
    {
        Rules.gameObject.SetActive(true);
        RenderPanel(Rules);
    }

    public void DisableRulesClickHandler()
    {
        Rules.gameObject.SetActive(false);
    }

    public void SettingsClickHandler() {
        Setting.gameObject.SetActive(true);
        RenderPanel(Setting);
    }

    public void DisableSettingsClickHandler() {
        Setting.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sends the name of the UI object the EventSystem currently has selected, the button just
    /// clicked, so sm can tell which card was chosen.
    /// </summary>
    public void MarkAsSelectedClickHandler()
    {
        sm.MarkAsSelected(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
    }

    /// <summary>
    /// Reads the JSON stored under "Highscores". When nothing parses, hs is null and both columns
    /// stay empty. Entries are listed highest score first, one line each in the two Text fields so
    /// names and scores line up. Names longer than 15 characters are cut to their first 15 in the
    /// loaded copy only, not in storage.
    /// </summary>
    public void HighScoreMenuClickHandler() {
        HighScoreMenu.gameObject.SetActive(true);
        RenderPanel(HighScoreMenu);
        UserNames.text = string.Empty;
        Scores.text = string.Empty;
        var hs = JsonUtility.FromJson<HighScores>(PlayerPrefs.GetString("Highscores"));        
        if(hs == null)
            return;
        var highScores = hs.HighscoresList.OrderByDescending(x => x.Score);
        foreach (var item in highScores)
        {
            if(item.UserName.Length >15)
			{
                item.UserName = item.UserName.Remove(15);
			}
            UserNames.text += item.UserName + Environment.NewLine;
            Scores.text += item.Score + Environment.NewLine;
        }
    }

    /// <summary>
    /// Appends only when one of the first two stored entries, in stored order rather than sorted,
    /// has a score of 0 or a score at or below the new one. For example, stored [50, 80] with a new
    /// 60 is added since 50 &lt;= 60, but stored [90, 80] is not. A stored list with no entries
    /// gets nothing added. With nothing stored, a new list holding just this score is created. The
    /// result is written back every time.
    /// </summary>
    public void SetHighScore(HighScore highScore)
    {
        var hs = JsonUtility.FromJson<HighScores>(PlayerPrefs.GetString("Highscores"));
        if (hs != null)
        {
            if (hs.HighscoresList.Take(2).Any(x => x.Score == 0 || x.Score <= highScore.Score))
                hs.HighscoresList.Add(highScore);
        }
        else {
            hs = new HighScores { HighscoresList = new List<HighScore>() { highScore}  };
        }
        PlayerPrefs.SetString("Highscores", JsonUtility.ToJson(hs));
    }

    /// <summary>
    /// Deleting the key makes the next read yield no list, so SetHighScore starts a fresh one.
    /// </summary>
    public void ResetHighScore() 
    {
        PlayerPrefs.DeleteKey("Highscores");
        UserNames.text = string.Empty;
        Scores.text = string.Empty;
    }

    public void DisableHighScoreClickHandler() 
    {
        HighScoreMenu.gameObject.SetActive(false);
    }

    public void GoClickHandler() 
    {
        sm.GoClickHandler();
    }

    /// <summary>
    /// CurrentPanel must have been set by one of the exit handlers before this runs.
    /// </summary>
    public void CloseExitPanelClickHandler() 
    {
        ExitMenu.SetActive(false);
        CurrentPanel.SetActive(true);
        RenderPanel(CurrentPanel);
    }

    public void BackRulesPanelClickHandler()
    {
        Rules.SetActive(false);
        MainMenu.SetActive(true);
        RenderPanel(MainMenu);
    }

    /// <summary>
    /// Replays the stage already chosen. Unlike StartGameClickHandler it does not rebuild StageList
    /// or switch backgrounds, and it plays the stage object's own AudioSource in place of the menu
    /// music.
    /// </summary>
    public void RestartGameClickHandler()
    {
        BackgroundSound.Stop();
        var stage = GameObject.Find("BackgroundSlot").transform.Find(StageName);
        stage.GetComponent<AudioSource>().Play();
        sm.StartGame();
        sm.a.SetTrigger("s");
	}

    public void ShowLogInMenuFromStartMenuClickHandler()
    {
        StartMenu.SetActive(false);
        LogInMenu.SetActive(true);
        RenderPanel(LogInMenu);
    }

    /// <summary>
    /// Calls SetInsetAndSizeFromParentEdge with a zero inset and the panel's current width and
    /// height. This anchors the panel to its parent's left and top edges at offset 0 while keeping
    /// its size, so each shown panel lands in the same top-left spot.
    /// </summary>
    public void RenderPanel(GameObject panel)
	{
        var rt = panel.GetComponent<RectTransform>();
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, rt.rect.width);
        rt.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, rt.rect.height);
	}

    /// <summary>
    /// Takes the text of the InputField's third child. If any step of that lookup throws, the name
    /// falls back to "Player". An empty entry is kept as empty.
    /// </summary>
    public void SubmitButtonClicked() 
	{
        var userName = string.Empty;
        try
        {
            userName = GameObject.Find("InputField").transform.GetChild(2).GetComponent<Text>().text;
        }
        catch
        {
			userName = "Player";
        }
        Debug.Log("Submit Clicked!  " + userName); 
        UserNameText.GetComponent<Text>().text = userName;
        LogInMenu.gameObject.SetActive(false);
        MainMenu.gameObject.SetActive(true);
        RenderPanel(MainMenu);
    }

    /// <summary>
    /// Copies the name entered at login into the label shown next to the character choice.
    /// </summary>
    public void PlayButtonClicked() {
        Debug.Log("Play Clicked!");
        MainMenu.gameObject.SetActive(false);
        RoomMenu.gameObject.SetActive(true);
        RenderPanel(RoomMenu);
        UserNameTextInCharecterChoose.gameObject.GetComponent<Text>().text = UserNameText.GetComponent<Text>().text;
    }

    /// <summary>
    /// Draws three different opponents at random from the characters other than sm.PlayerName. Each
    /// of the four player panels is then set to show only its own character's image.
    /// </summary>
    public void CharecterSelectButtonClickHandler()
    {
        InItCharecters();
        Debug.Log("Charecter Select Button Click Handler");

        CharacterSelectMenu.gameObject.SetActive(false);
        RoomMenu.gameObject.SetActive(true);
        RenderPanel(RoomMenu);
        System.Random rnd = new System.Random();
        

        //PLAYER 2,3 and 4

        var cNumbers = CharecterList.Where(x => x.Name != sm.PlayerName).Select(x => x.Nr).ToArray();
        var selectedCharecterNumbers = new List<int>();

        // Draws without replacement by removing each picked number. From [1, 3, 4, 5], a pick of 4
        // leaves [1, 3, 5], so the three picks are always different.
        for (int i = 0; i < 3; i++)
        {
            var rndNumber = cNumbers[rnd.Next(cNumbers.Length)];
            selectedCharecterNumbers.Add(rndNumber);
            cNumbers = cNumbers.ToList().Where(x => x != rndNumber).ToArray();
        }

        // P1Panel keeps its character images under its first child, while P2 to P4 keep them
        // directly, hence the extra GetChild(0).
        foreach (var item in CharecterList.Select(x => x.Name))
        {
            var panel1 = GameObject.Find("P1Panel").transform.GetChild(0).gameObject.transform.Find(item);
            panel1.gameObject.SetActive(false);
            var panel2 = GameObject.Find("P2Panel").transform.Find(item);
            panel2.gameObject.SetActive(false);
            var panel3 = GameObject.Find("P3Panel").transform.Find(item);
            panel3.gameObject.SetActive(false);
            var panel4 = GameObject.Find("P4Panel").transform.Find(item);
            panel4.gameObject.SetActive(false);
        }

        var p1 = GameObject.Find("P1Panel").transform.GetChild(0).gameObject.transform.Find(sm.PlayerName);
        p1.gameObject.SetActive(true);
        // selectedCharecterNumbers.Skip(i).Take(1).FirstOrDefault() is the i-th drawn number.
        // Those numbers already exclude the player and each other, so each match finds a different
        // character.
        sm.CPU1 = CharecterList.FirstOrDefault(x => x.Name != sm.PlayerName && x.Nr == selectedCharecterNumbers.Skip(0).Take(1).FirstOrDefault()).Name;
        var p2 = GameObject.Find("P2Panel").transform.Find(sm.CPU1);
        p2.gameObject.SetActive(true);
        sm.CPU2 = CharecterList.FirstOrDefault(x => x.Name != sm.PlayerName && x.Name!=sm.CPU1 && x.Nr == selectedCharecterNumbers.Skip(1).Take(1).FirstOrDefault()).Name;

        var p3 = GameObject.Find("P3Panel").transform.Find(sm.CPU2);
        p3.gameObject.SetActive(true);
        sm.CPU3 = CharecterList.FirstOrDefault(x => x.Name != sm.PlayerName && x.Name!=sm.CPU1 && x.Name !=sm.CPU2 && x.Nr == selectedCharecterNumbers.Skip(2).Take(1).FirstOrDefault()).Name;

        var p4 = GameObject.Find("P4Panel").transform.Find(sm.CPU3);
        p4.gameObject.SetActive(true);
    }

    /// <summary>
    /// For "Random", name becomes a character drawn from all five, while givenName stays "Random"
    /// so the Random button is the one marked. sm.PlayerName gets the drawn name, which
    /// CharecterSelectButtonClickHandler then leaves out of the opponents.
    /// </summary>
    public void CharecterChoosen(string name)
    {

        Debug.Log("CharecterChoosen name : " + name);
        var givenName = name;
        System.Random rnd = new System.Random();
        if (name == "Random")
        {


            RandomText.gameObject.SetActive(true);
            var rndNumber = CharecterList.Select(x => x.Nr).ToArray()[rnd.Next(CharecterList.Count())];
            name = CharecterList.FirstOrDefault(x => x.Nr == rndNumber).Name;
        }
        else
        {
            RandomText.gameObject.SetActive(false);
        }

        // Clears every button's check child, the random one's too, and sets its animator State to 0
        // before the chosen button is marked.
        foreach (var item in CharecterList.Select(x => x.Name))
        {
            // The button object's name must be the character name plus "Button" and must already
            // be active, since GameObject.Find skips inactive objects.
            var panel = GameObject.Find(item + "Button");
            panel.gameObject.SetActive(true);
            panel.transform.GetChild(0).gameObject.SetActive(false);
            var PanelAnimator = panel.gameObject.GetComponent<Animator>();
            PanelAnimator.SetInteger("State", 0);



            var DefaultPanel = GameObject.Find("RandomButton");
            var DefaultPanelAnimator = DefaultPanel.gameObject.GetComponent<Animator>();
            DefaultPanelAnimator.SetInteger("State", 0);
            DefaultPanel.transform.GetChild(0).gameObject.SetActive(false);
        }

        // For "Random" this finds "RandomButton", the same object reset in the loop, which is now
        // marked instead.
        var button = GameObject.Find(givenName + "Button");
        button.transform.GetChild(0).gameObject.SetActive(true);
        var buttonAnimator = button.gameObject.GetComponent<Animator>();
        buttonAnimator.SetInteger("State", 1);

        float r = 0.0f;
        float g = 100.0f;
        float b = 0.0f;
        // ColorBlock is a struct, so it is read as a copy, changed and assigned back. Changing the
        // copy alone would not affect the button.
        ColorBlock colors=button.transform.GetChild(1).gameObject.GetComponent<Button>().colors;
        colors.highlightedColor=new Color(r,g,b);
        button.transform.GetChild(1).gameObject.GetComponent<Button>().colors = colors;
        sm.PlayerName = name;
    }

    /// <summary>
    /// The log prints the StageName from before this call, since it runs before StageName is
    /// overwritten. For "Random", StageName is replaced by a stage drawn from all five. The random
    /// button's animator State is then 1, and 0 otherwise.
    /// </summary>
    public void StageChoosen(string givenName)
    {
        InItStages();
        Debug.Log("StageChoosen name : " + StageName);

        System.Random rnd = new System.Random();
        StageName = givenName;
        if (StageName == "Random")
        {
            var rndNumber = StageList.Select(x => x.Nr).ToArray()[rnd.Next(StageList.Count())];
            StageName = StageList.FirstOrDefault(x => x.Nr == rndNumber).Name;
            var defaultButton = GameObject.Find("StageRandomButton");
            var defaultButtonAnimator = defaultButton.gameObject.GetComponent<Animator>();
            defaultButtonAnimator.SetInteger("State", 1);


        }
        else
        {
            var defaultButton = GameObject.Find("StageRandomButton");
            var defaultButtonAnimator = defaultButton.gameObject.GetComponent<Animator>();
            defaultButtonAnimator.SetInteger("State", 0);
        }
        //going to hide the check boxes

        foreach (var item in StageList.Select(x => x.Name))
        {
            // Clears the check child of every stage button and of the random button, so only the
            // button marked below stays checked.
            var panel = GameObject.Find("Stage" + item + "Button");
            panel.gameObject.SetActive(true);
            panel.transform.GetChild(0).gameObject.SetActive(false);



            var defaultButton = GameObject.Find("StageRandomButton");
            defaultButton.gameObject.SetActive(true);
            defaultButton.transform.GetChild(0).gameObject.SetActive(false);
        }

        // "Stage" + "Random" + "Button" gives "StageRandomButton", so a random pick checks the
        // random button while StageName holds the drawn stage.
        var button = GameObject.Find("Stage" + givenName + "Button");
        button.transform.GetChild(0).gameObject.SetActive(true);
        if(StageName=="Random")
            button.transform.GetChild(0).gameObject.SetActive(true);
    }



    /// <summary>
    /// this.name is the name of the GameObject this component sits on, not the clicked button.
    /// </summary>
    public void CharecterSelectClickHandler()
    {
        Debug.Log("Charecter Select button clicked : " + this.name);
        CharacterSelectMenu.gameObject.SetActive(true);
        RoomMenu.gameObject.SetActive(false);
        RenderPanel(CharacterSelectMenu);
    }

    /// <summary>
    /// Returns from a game to the main menu. It restarts the menu music, hides the pause, game,
    /// stage and start panels, and clears sm.Game so a new game starts from scratch.
    /// </summary>
    public void ShowLoginPanelClickHandler() {
        BackgroundSound.Play();
        Debug.Log("Show Login Panel Clicked!");
        PauseMenu.gameObject.SetActive(false);
        GameUI.gameObject.SetActive(false);
        StageMenu.gameObject.SetActive(false);
        StartMenu.gameObject.SetActive(false);
        MainMenu.gameObject.SetActive(true);
        sm.Game = null;
        RenderPanel(MainMenu);
    }

    /// <summary>
    /// Flips the first child of "SmileyButton" and keeps isAllSmileyVisible in step with it. The
    /// object must be active to be found.
    /// </summary>
    public void ToggleSmileyButtonClickHandler()
    {
        if (isAllSmileyVisible)
        {
            var panel = GameObject.Find("SmileyButton").gameObject.transform.GetChild(0).gameObject;
            panel.SetActive(false);
            isAllSmileyVisible = false;
        }
        else
        {
            var panel = GameObject.Find("SmileyButton").gameObject.transform.GetChild(0).gameObject;
            panel.SetActive(true);
            isAllSmileyVisible = true;
        }
    }

    /// <summary>
    /// This and the next four handlers set the animator's integer "State" on the player's character
    /// image to 0, 2, 3, 4 or 5. The image is found by sm.PlayerName under the first child of
    /// p1CharacterSlot.
    /// </summary>
    public void DefaultStateTriggerButtonClickHandler()
    {
        var panel = p1CharacterSlot.gameObject.transform.GetChild(0).Find(sm.PlayerName);
        panel.gameObject.GetComponent<Animator>().SetInteger("State", 0);
    }

    public void LaughStateTriggerButtonClickHandler()
    {
        var panel = p1CharacterSlot.gameObject.transform.GetChild(0).Find(sm.PlayerName);
        panel.gameObject.GetComponent<Animator>().SetInteger("State", 2);
    }

    public void MadStateTriggerButtonClickHandler()
    {
        var panel = p1CharacterSlot.gameObject.transform.GetChild(0).Find(sm.PlayerName);
        panel.gameObject.GetComponent<Animator>().SetInteger("State", 3);
    }

    public void SadStateTriggerButtonClickHandler()
    {
        var panel = p1CharacterSlot.gameObject.transform.GetChild(0).Find(sm.PlayerName);
        panel.gameObject.GetComponent<Animator>().SetInteger("State", 4);
    }

    public void TauntStateTriggerButtonClickHandler()
    {
        var panel = p1CharacterSlot.gameObject.transform.GetChild(0).Find(sm.PlayerName);
        panel.gameObject.GetComponent<Animator>().SetInteger("State", 5);
    }



	/// <summary>
	/// Name must equal the scene object names built from it, such as name + "Button".
	/// </summary>
	public class Charecter
	{
		public string Name { get; set; }
		public int Nr { get; set; }
		public string Image { get; set; }

	}

	/// <summary>
	/// Name must match a child of "BackgroundSlot" and the "Stage" + Name + "Button" object.
	/// </summary>
	public class Stage
	{
		public string Name { get; set; }
		public int Nr { get; set; }
		public string Image { get; set; }

	}

	/// <summary>
	/// JsonUtility only handles [Serializable] classes and public fields, not properties, which is
	/// why the high-score types use fields.
	/// </summary>
	[Serializable]
	public class HighScores
	{
		public List<HighScore> HighscoresList;
	}

	[Serializable]
	public class HighScore
	{
		public string UserName;
		public long Score;
	}

}
