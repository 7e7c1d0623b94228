using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The boot scene's controller and the game's start: it loads the data, shows the loading bar, sets
/// up the store and starts the game service, whose sign-in (or its countdown) leads through
/// ParseController back to StartGame. A new game plays the comic first, which calls
/// StartGameImmediately when it ends.
/// </summary>
public class InitGame : SceneInstance<InitGame>
{
    public const string BattleScene = "BattleScene";

    [SerializeField] private ProgressBar loadingBar;
    [SerializeField] private ComicController comic;

    void Start()
    {
        // Reading the data center loads the data tables and builds the player's state from the save.
        DataCenter data = DataCenter.Instance;
        SetLoadingBar(0);
        SceneInstance<GSController>.Instance.InitGameService();
        IAPController.Instance.Initialize();
    }

    public void SetLoadingBar(int percent)
    {
        loadingBar.UpdateProgress(percent / 100f, percent + "%");
    }

    /// <summary>
    /// Called once the player is logged in, or the game starts without the server.
    /// </summary>
    public void StartGame()
    {
        if (GameSave.IsNewGame && comic != null)
        {
            comic.gameObject.SetActive(true);
            comic.StartComic(true);
        }
        else
        {
            StartGameImmediately();
        }
    }

    public void StartGameImmediately()
    {
        SceneManager.LoadScene(BattleScene);
    }
}
