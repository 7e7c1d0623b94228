/*
 * Drives the game-service login and hands its credentials to ParseController. InitGameService
 * registers OnLogin and starts an 8 second countdown. A successful login stores the account id and
 * requests auth data, and OnGetAuthData passes id and token on to ParseController.
 * LoginInWithAction logs in on demand: it caches an action, shows a loading popup that polls the
 * static IsRequestEnd, and runs the action in OnLoginWithAction. If the countdown ends before
 * login, the credentials go to ParseController as they stand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CalviNor;
using System.Linq;

public class GSController : SceneInstance<GSController>
{
    public const string GameSaveName = "Thor:WarOfTapnarok";

    /// <summary>
    /// This class fills only "id" (the account id after login) and "token" (the auth data);
    /// GetCredentials returns this same dictionary, so holders see later updates.
    /// </summary>
    Dictionary<string, string> Credentials = new Dictionary<string, string>
                                               {
                                                  {"id", string.Empty},
                                                  {"token", string.Empty},
                                                  {"pKeyUrl", string.Empty},
                                                  {"sig",     string.Empty},
                                                  {"salt", string.Empty},
                                                  {"timeStamp", string.Empty},
                                                  {"bid", string.Empty},
    };
    /// <summary>
    /// The loading popup's predicate returns this flag; LoginInWithAction clears it and OnActionEnd
    /// sets it once a login-with-action result arrives.
    /// </summary>
    public static bool IsRequestEnd = false;
    // GameCenter Cred
    public string AUTHDATA;
    string authData = string.Empty;
    /// <summary>
    /// Seconds the countdown waits before starting ParseController's login without a game-service
    /// sign-in.
    /// </summary>
    const float COUNTDOWN_TIME = 8f;
    /// <summary>
    /// GSAction kept as an int for OnLoginWithAction to run once the login result arrives; reset to
    /// 0 after each result.
    /// </summary>
    int cachedActionIndex = 0;
    /// <summary>
    /// True only on the start-up path from InitGameService; LoginInWithAction clears it, which
    /// makes OnGetAuthData call LoginGPGS instead of InitiateLogin.
    /// </summary>
    private bool isInitialization = false;
    Texture2D savedImage;
    int timer = (int)COUNTDOWN_TIME;

    /// <summary>
    /// Keeps the first instance across scene loads and destroys any later copy's object, so a
    /// single controller holds the login state.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
    }

    public void InitGameService()
    {
        isInitialization = true;
        GameAgent.createInstanceIfNeed();
        GameAgent.Instance.addExtraLoginCallback(OnLogin);
        GameAgent.Instance.setupClient();
        // With debug mode off, OnGetAuthData takes the ParseController login path rather than
        // StartGameDirectly.
        SceneInstance<ParseController>.Instance.debugMode = false;
        StartCoroutine(CountdownStartGameWithoutSignin());
    }

    public bool Authenticated
    {
        get { return GameAgent.Instance.isLogined(); }
    }

    /// <summary>
    /// Connects only when not yet logged in; the result goes to OnLogin.
    /// </summary>
    public void LoginSilently()
    {
        if (!GameAgent.Instance.isLogined())
        {
            GameAgent.Instance.connect(OnLogin);
        }
    }

    void OnLogin(GSCode _code)
    {
        if (_code == GSCode.SUCCESS)
        {
            StopCoroutine(CountdownStartGameWithoutSignin());
            Log("Logged in Game Services");
            GameSave.GameServiceActive = true;
            Credentials["id"] = GameAgent.Instance.getAccountId();

            // The loading bar is advanced only when an InitGame instance exists, e.g. during
            // start-up.
            if (SceneInstance<InitGame>.Instance != null)
                SceneInstance<InitGame>.Instance.SetLoadingBar(50);

            // Continues the chain in OnGetAuthData, which forwards the token; failed codes do
            // nothing in OnLogin.
            GameAgent.Instance.getAuthData(OnGetAuthData);
        }
    }

    /// <summary>
    /// Runs the action cached by LoginInWithAction and ends the request, then resets the cache to 0
    /// on success and on failure alike.
    /// </summary>
    void OnLoginWithAction(GSCode _code)
    {
        if (_code == GSCode.SUCCESS)
        {
            Credentials["id"] = GameAgent.Instance.getAccountId();
            ExecuteAction((GSAction)cachedActionIndex);
            // Sets IsRequestEnd so the popup's predicate turns true after the action has been
            // started.
            OnActionEnd(true);
            Log("OnLoginWithAction : " + cachedActionIndex);
            GameAgent.Instance.getAuthData(OnGetAuthData);
        }
        else
        {
            {
                // On failure, a pending cloud load or save is reported to the saved-game manager
                // as unauthenticated; any other action only ends the request.
                GSAction action = (GSAction)cachedActionIndex;
                if (action == GSAction.LoadSave || action == GSAction.SaveGame)
                {
                    Singleton<PGCloudSavedGameManager>.Instance.PlayerNotAuthenticated("Failed to Login Social");
                    Log("CloudSave: Failed to login Social");
                }

                OnActionEnd(false);
                Log("Failed to Login Social");
            }
        }
        cachedActionIndex = 0;
    }

    void OnLogout(GSCode _code)
    {
        if (_code == GSCode.SUCCESS)
            Log("Successfully Logged Out.");
    }

    public void LoginInWithAction(GSAction action)
    {
        LoginInWithAction((int) action);
    }
    
    public void LoginInWithAction(int index)
    {
        // Every call here leaves the start-up path, so auth data received later goes to LoginGPGS.
        isInitialization = false;
        if (!Authenticated)
        {
            // Not logged in: keep the action for OnLoginWithAction, show a popup that waits on
            // IsRequestEnd (passing 10f), then set up the client and connect.
            cachedActionIndex = index;
            IsRequestEnd = false;
            PopupManager.Instance.ShowAdvanceLoadingPopup(() => { return IsRequestEnd; }, 10f);
            GameAgent.Instance.setupClient();
            GameAgent.Instance.connect(OnLoginWithAction);
        }
        else
        {
            // Already logged in: the action runs at once, with no popup and no change to
            // IsRequestEnd.
            ExecuteAction((GSAction)index);
        }
    }

    /// <summary>
    /// Login reconnects through OnLogin, Leaderboard and Achievement open the service UI, SaveGame
    /// only logs, and LoadSave or any other value does nothing here.
    /// </summary>
    void ExecuteAction(GSAction action)
    {
        switch (action)
        {
            case GSAction.Login:
                GameAgent.Instance.connect(OnLogin);
                Debug.Log("Re-login");
                break;
            case GSAction.Leaderboard:
                GameAgent.Instance.showDefaultLeaderBoardUI();
                Debug.Log("Showing Leaderboard");
                break;
            case GSAction.Achievement:
                GameAgent.Instance.showAchievementUI();
                Debug.Log("Showing Achievement");
                break;
            case GSAction.SaveGame:
                Debug.Log("Saving to cloud");
                break;
            case GSAction.LoadSave:
                break;
            default:
                break;
        }
    }

    public void LogoutGameService()
    {
        Log("Signing out from Game Service");
        GameAgent.Instance.logout(OnLogout);
    }

    /// <summary>
    /// On success the auth data becomes the token. With debug mode off, the start-up path queues
    /// InitiateLogin on the Dispatcher with the whole dictionary, while later logins call LoginGPGS
    /// with id and token; debug mode starts the game directly. AUTH_DISABLED clears authData only,
    /// and other codes are ignored.
    /// </summary>
    void OnGetAuthData(GSCode _code, string _data)
    {
        if (_code == GSCode.SUCCESS)
        {
            authData = _data;
            Credentials["token"] = _data;
            Log("ID : " + Credentials["id"]);

            if (!SceneInstance<ParseController>.Instance.debugMode)
            {
                if (isInitialization)
                {
                    Dispatcher.Instance.Enqueue(() =>
                    {
                        SceneInstance<ParseController>.Instance.InitiateLogin(Credentials);
                    });
                }
                else
                {
                    SceneInstance<ParseController>.Instance.LoginGPGS(Credentials["id"], Credentials["token"], null);
                }
            }
            else
            {
                SceneInstance<ParseController>.Instance.StartGameDirectly();
            }
        }
        else if (_code == GSCode.AUTH_DISABLED)
        {
            authData = string.Empty;
        }
    }

    void GetGCAuthData(string data)
    {

    }

    /// <summary>
    /// Runs once per InitGameService; if still not logged in after the wait, ParseController gets
    /// the dictionary with whatever id and token earlier logins left.
    /// </summary>
    IEnumerator CountdownStartGameWithoutSignin()
    {
        yield return new WaitForSeconds(COUNTDOWN_TIME);

        if (!Authenticated)
        {
            Debug.Log("Pass to ParseController");
            SceneInstance<ParseController>.Instance.InitiateLogin(Credentials);
        }
    }

    void Log(string msg)
    {
        Debug.Log(msg);
    }

    /// <summary>
    /// Returns the field itself, not a copy, so edits by the caller change this controller's
    /// credentials.
    /// </summary>
    public Dictionary<string, string> GetCredentials()
    {
        return Credentials;
    }

    public void CaptureScreenshot()
    {
        // The previous capture is released before a new one takes its place.
        if (savedImage != null) Destroy(savedImage);
        // ReadPixels copies from the active render target into a screen-sized texture, and Apply
        // uploads those pixels so the texture can be used.
        savedImage = new Texture2D(Screen.width, Screen.height);
        savedImage.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        savedImage.Apply();

        Debug.Log("#Cloud: Captured screen: " + savedImage);
    }

    /// <summary>
    /// The success flag is not read; every outcome just ends the request.
    /// </summary>
    void OnActionEnd(bool _success)
    {
        IsRequestEnd = true;
    }
}
