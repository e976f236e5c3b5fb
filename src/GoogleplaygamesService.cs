using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GoogleplaygamesService : MonoBehaviour
{
    private static GoogleplaygamesService _instance = null;

    /// <summary>
    /// Built once when the class loads, with saved games enabled. Every instance shares it.
    /// </summary>
    static readonly PlayGamesClientConfiguration clientPlay = new PlayGamesClientConfiguration
        .Builder()
        .EnableSavedGames()
        .Build();

    public static GoogleplaygamesService API
    {   //< getter
        get
        {
            // Falls back to a scene search when the getter is read before Awake has run. The
            // result is null if no such object exists, so callers must check.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GoogleplaygamesService>();
            } //< end if
            return _instance;
        }
    }

    void Awake()
    {   //< begin function Awake

        // A copy arriving with a later scene destroys itself before touching the platform, so
        // initialization and sign-in run once.
        if (_instance && _instance != this)
        {   //< begin if
            Destroy(gameObject);
            return;
        }//< end if

        _instance = this;

        PlayGamesPlatform.DebugLogEnabled = false;
        //Initializes the singleton and its components
        PlayGamesPlatform.InitializeInstance(clientPlay);
        //Will activate the Play Games platform API
        PlayGamesPlatform.Activate();
        //All interactions might be done after authenticating
        PlayGamesPlatform.Instance.Authenticate((success) =>
        {
            if (success)
                Debug.Log("You've successfully logged in");
            else
                Debug.Log("Login failed for some reason");
        }, true);
        // Keeps the first instance across scene loads. The check above relies on this.
        DontDestroyOnLoad(this.gameObject);
    }//< end function Awake

    public void callshowleaderboard()
    {   //< begin function callshowleaderboard
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {   //< begin if
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }//< end if
        else
        {   //< begin else
            // A failed sign-in shows nothing and does not retry.
            PlayGamesPlatform.Instance.Authenticate((success) =>
            {
                if (success)
                {
                    PlayGamesPlatform.Instance.ShowLeaderboardUI();
                }
            }, true);
        }//< end else
    }//< end function callshowleaderboard

    public void callposthighscore()
    {   //< begin function callposthighscore
        // The result is ignored, so a failed post is silently lost.
        Social.ReportScore(DataPrefab.BestScore, "LEADERBOARD_ID_HIGHSCORE", (bool success) =>
        {
        });
    } //< end function callposthighscore

    public void callpostcombo3( long amount)
    {   //< begin function callpostcombo3
        Social.ReportScore(amount, "LEADERBOARD_ID_COMBO3", (bool success) =>
        {
        });
    }//< end function callpostcombo3

    public void callpostcombo4(long amount)
    {   //< begin function callpostcombo4
        Social.ReportScore(amount, "LEADERBOARD_ID_COMBO4", (bool success) =>
        {
        });
    }//< end function callpostcombo4

    public void callpostcombo5(long amount)
    {   //< begin function callpostcombo5
        Social.ReportScore(amount, "LEADERBOARD_ID_COMBO5", (bool success) =>
        {
        });
    } //< end function callpostcombo5

    void Start()
    {
    }

    void Update()
    {
    }
}
