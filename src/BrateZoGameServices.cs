/*
 * Wraps the Prime31 Play Game Services plugin in one persistent singleton that signs the player in
 * and out, opens the achievement and leaderboard screens, submits scores and loads leaderboard
 * scores. Start builds tables that map the game's own keys to service IDs, plus their inverses. It
 * then calls Init and Authenticate in that order, because Authenticate does nothing until Init has
 * set initialized. Plugin callbacks, hooked up in OnEnable, update the shared
 * isAuthenticated_local flag and raise ShowGooglePlusIconsEvent. Score loading runs as a chain:
 * retrieveScores starts at index 0, and both the load-success and load-failure callbacks call
 * requestScores for the next leaderboard until the list runs out.
 */
using UnityEngine;
using Prime31;
using System.Collections.Generic;

public class BrateZoGameServices : MonoBehaviourGUI
{
    /// <summary>
    /// Set by the first instance to run Start; any later instance destroys its own object instead
    /// of replacing it.
    /// </summary>
    public static BrateZoGameServices singleton;
    /// <summary>
    /// Raised with the game-side leaderboard key, taken from the inverse table, and the loaded
    /// scores, but only when the list is non-empty.
    /// </summary>
    public static event System.Action<string, List<GPGScore>> ScoresLoadedEvent;
    /// <summary>
    /// Raised with the negation of the signed-in state after a sign-in callback, with true after
    /// sign-out or a failed sign-in, and with false when a resume finds the session gone.
    /// </summary>
    public static event System.Action<bool> ShowGooglePlusIconsEvent;
    /// <summary>
    /// Locally tracked sign-in flag; the isAuthenticated getter also requires the plugin to report
    /// a signed-in player.
    /// </summary>
    public static bool isAuthenticated_local = false;
    /// <summary>
    /// Each of these maps a game key to a service ID, and each matching Inv dictionary maps that
    /// service ID back to its game key.
    /// </summary>
    private Dictionary<string, string> achievementDict;
    private Dictionary<string, string> incrementAchievementDict;
    private Dictionary<string, string> leaderboardDict;
    private Dictionary<string, string> achievementInvDict;
    private Dictionary<string, string> incrementAchievementInvDict;
    private Dictionary<string, string> leaderboardInvDict;
    private Dictionary<string, GPGAchievementMetadata> gpgAchievementsDict;
    private List<GPGAchievementMetadata> gpgAchievements;
    /// <summary>
    /// Leaderboard service IDs in the order requestScores walks them, filled from leaderboardDict
    /// in Start.
    /// </summary>
    private List<string> leaderboards;
    /// <summary>
    /// Index of the next leaderboard to load; retrieveScores starts a chain only while it is 0.
    /// </summary>
    private int requestedLeaderboardIdx;
    /// <summary>
    /// Game key of the leaderboard whose scores are being loaded, handed to ScoresLoadedEvent when
    /// they arrive.
    /// </summary>
    private string requestedLeaderboardName;
    private bool initialized;

    #region Properties
    public static bool isAuthenticated
    {
        // Both checks must pass, so a stale local flag alone doesn't count if the plugin has lost
        // the session; the setter writes only the local flag.
        get { return isAuthenticated_local && PlayGameServices.isSignedIn (); }
        set { isAuthenticated_local = value; }
    }
    #endregion

    // Use this for initialization
    void Start ()
    {
        // Only the first instance keeps its object alive across scene loads and builds the tables.
        if (singleton == null) {
            singleton = this;
            isAuthenticated = false;
            DontDestroyOnLoad (gameObject);
            requestedLeaderboardIdx = 0;
            initialized = false;
        } else {
            Destroy (gameObject);
            // Destroy doesn't end this method, so the return keeps a duplicate from building
            // tables or calling Init and Authenticate.
            return;
        }

        gpgAchievementsDict = new Dictionary<string, GPGAchievementMetadata> ();

        //Incremental Achievements
        incrementAchievementDict = new Dictionary<string, string> ();
        // Dictionary.Add throws on a repeated key, so every game key in these tables must be
        // unique.
        incrementAchievementDict.Add ("CK3_S1", "CgkIrcL8kLgWEAIQAQ"); // short Game
        incrementAchievementDict.Add ("CK3_S2", "CgkIrcL8kLgWEAIQAg"); // shorter Game
        incrementAchievementDict.Add ("CK3_S3", "CgkIrcL8kLgWEAIQAw"); // shortest Game
        incrementAchievementDict.Add ("CK3_D1", "CgkIrcL8kLgWEAIQBA"); // duration20Min
        incrementAchievementDict.Add ("CK3_D2", "CgkIrcL8kLgWEAIQBQ"); // duration30Min
        incrementAchievementDict.Add ("CK3_D3", "CgkIrcL8kLgWEAIQBg"); // duration40Min
        incrementAchievementDict.Add ("CK3_E1", "CgkIrcL8kLgWEAIQDg"); // effectsUsed
        incrementAchievementDict.Add ("CK3_E2", "CgkIrcL8kLgWEAIQDw"); // contrastEffects
        incrementAchievementDict.Add ("CK3_E3", "CgkIrcL8kLgWEAIQEA"); // manyEffects
        incrementAchievementDict.Add ("CK3_B1", "CgkIrcL8kLgWEAIQEQ"); // twoBalls
        incrementAchievementDict.Add ("CK3_B2", "CgkIrcL8kLgWEAIQEg"); // threeBalls
        incrementAchievementDict.Add ("CK3_B3", "CgkIrcL8kLgWEAIQEw"); // fourBalls
        incrementAchievementDict.Add ("CK3_B4", "CgkIrcL8kLgWEAIQFA"); // fiveBalls
        incrementAchievementDict.Add ("CK3_B6", "CgkIrcL8kLgWEAIQFg"); // sixBalls
        incrementAchievementDict.Add ("CK3_PS1", "CgkIrcL8kLgWEAIQFw"); // promotionNo1
        incrementAchievementDict.Add ("CK3_PS2", "CgkIrcL8kLgWEAIQGA"); // promotionNo2
        incrementAchievementDict.Add ("CK3_PS3", "CgkIrcL8kLgWEAIQGQ"); // promotionNo3
        incrementAchievementDict.Add ("CK3_PS4", "CgkIrcL8kLgWEAIQGg"); // promotionNo4
        incrementAchievementDict.Add ("CK3_PS5", "CgkIrcL8kLgWEAIQGw"); // promotionNo5
        incrementAchievementDict.Add ("CK3_TX1", "CgkIrcL8kLgWEAIQHA"); // textShared
        incrementAchievementDict.Add ("CK3_TX2", "CgkIrcL8kLgWEAIQHQ"); // textSharedSocial
        incrementAchievementDict.Add ("CK3_M1", "CgkIrcL8kLgWEAIQHg"); // music
        incrementAchievementDict.Add ("CK3_SG1", "CgkIrcL8kLgWEAIQNA"); // SimpleGames

        incrementAchievementInvDict = new Dictionary<string, string>();
         
        // Inverting requires the service IDs to be unique as well, or Add throws here.
        foreach (KeyValuePair<string, string> entry  in incrementAchievementDict)
        {
            incrementAchievementInvDict.Add(entry.Value, entry.Key);
        }

        //Achievements
        achievementDict = new Dictionary<string, string> ();
        achievementDict.Add ("CK3_FP1", "CgkIrcL8kLgWEAIQHw"); // m1
        achievementDict.Add ("CK3_FP2", "CgkIrcL8kLgWEAIQIA"); // m2
        achievementDict.Add ("CK3_FP3", "CgkIrcL8kLgWEAIQIQ"); // m3
        achievementDict.Add ("CK3_FP4", "CgkIrcL8kLgWEAIQIg"); // m4
        
        achievementDict.Add ("CK3_G1", "CgkIrcL8kLgWEAIQJg"); // level5
        achievementDict.Add ("CK3_G2", "CgkIrcL8kLgWEAIQJw"); // level9
        achievementDict.Add ("CK3_G3", "CgkIrcL8kLgWEAIQKA"); // level13
        achievementDict.Add ("CK3_G4", "CgkIrcL8kLgWEAIQKQ"); // Level15
        achievementDict.Add ("CK3_G5", "CgkIrcL8kLgWEAIQKg"); // level25
        achievementDict.Add ("CK3_G6", "CgkIrcL8kLgWEAIQKw"); // level35
        achievementDict.Add ("CK3_G7", "CgkIrcL8kLgWEAIQLA"); // level45
        achievementDict.Add ("CK3_G8", "CgkIrcL8kLgWEAIQLQ"); // Level55
        achievementDict.Add ("CK3_G9", "CgkIrcL8kLgWEAIQLg"); // level65
        
        achievementDict.Add ("CK3_TW1", "CgkIrcL8kLgWEAIQLw"); // TWITTER
        
        achievementDict.Add ("CK3_FB1", "CgkIrcL8kLgWEAIQMA"); // FB_LIKE
        
        achievementDict.Add ("CK3_TB1", "CgkIrcL8kLgWEAIQMg");
        
        achievementDict.Add ("CK3_PS6", "CgkIrcL8kLgWEAIQMw"); // PROMO_FULL_VERSION_SHORT
        
        achievementDict.Add ("CK3_ER1", "CgkIrcL8kLgWEAIQNg"); // earnRandomBalls
        achievementDict.Add ("CK3_EL1", "CgkIrcL8kLgWEAIQNw"); // everBall
        achievementDict.Add ("CK3_EM1", "CgkIrcL8kLgWEAIQOA"); // earnMoney
        achievementDict.Add ("CK3_EM2", "CgkIrcL8kLgWEAIQOQ"); // earnSpentMoney

        achievementInvDict = new Dictionary<string, string>();
         
        foreach (KeyValuePair<string, string> entry  in achievementDict)
        {
            achievementInvDict.Add(entry.Value, entry.Key);
        }

        //Leaderboards
        leaderboardDict = new Dictionary<string, string> ();
        leaderboardDict.Add ("CK3_ScoreGlobal","CgkIrcL8kLgWEAIQBw");                                   // Global Scores leaderboard
        leaderboardDict.Add ("CK3_CansKnocked","CgkIrcL8kLgWEAIQCA");                                   // Daily Balls Knocked Down leaderboard
        leaderboardDict.Add ("CK3_ScoreClassic1","CgkIrcL8kLgWEAIQCQ");                                 // Daily Classic Mode Score leaderboard
        leaderboardDict.Add ("CK3_ScoreClassic2","CgkIrcL8kLgWEAIQCg");                                 // Weekly Classic Mode Score leaderboard
        leaderboardDict.Add ("CK3_ScoreClassic3","CgkIrcL8kLgWEAIQCw");                                 // Monthly Classic Mode Score leaderboard
        leaderboardDict.Add ("CK3_ScoreClassic4","CgkIrcL8kLgWEAIQDA");                                 // All-time Classic Mode Score leaderboard
        leaderboardDict.Add ("barlocation","YOUR_LEADERBOARD_ID_BARLOCATION");                         // Bar table score leaderboard
        leaderboardDict.Add ("winterlocation","YOUR_LEADERBOARD_ID_WINTERLOCATION");                   // Winter table score leaderboard
        leaderboardDict.Add ("minicans","YOUR_LEADERBOARD_ID_MINICANS");                               // Mini game score leaderboard
        leaderboardDict.Add ("canknocked","YOUR_LEADERBOARD_ID_CANKNOCKED");                           // Cans knocked down leaderboard

        leaderboardInvDict = new Dictionary<string, string>();
        leaderboards = new List<string> ();
         
        // Inverts the leaderboard table and also records its IDs in the dictionary's enumeration
        // order for the score-loading chain.
        foreach (KeyValuePair<string, string> entry  in leaderboardDict)
        {
            leaderboardInvDict.Add(entry.Value, entry.Key);
            leaderboards.Add(entry.Value);
        }

        // Init has to come first, because Authenticate checks initialized.
        Init ();
        Authenticate ();
    }
  
    public void Init ()
    {
        Log ("BrateZoGameServices: Init");
        // initialized is set even when the plugin's init throws, so init is attempted only once
        // per singleton and Authenticate will still go on to call the plugin.
        if (!initialized) {
            try {
                PlayGameServices.init ("YOUR_CLIENT_ID.apps.googleusercontent.com", true, true, false);
            } catch (System.SystemException e) {
                Log ("----> PlayGameServices: Init - " + e.Message);
            }
        }
        initialized = true;
    }
  
    public void Authenticate ()
    {
        Log ("BrateZoGameServices: Authenticate");
        // Skips the plugin call when both the local flag and the plugin already report a signed-in
        // player.
        if (initialized && !isAuthenticated) {
            try {
                PlayGameServices.authenticate ();
            } catch (System.SystemException e) {
                Log ("----> PlayGameServices: authenticate - " + e.Message);
            }
        }
    }
  
    public void signOut ()
    {
        Log("BrateZoGameServices: signOut");

        // With no live session, neither the listeners nor the plugin are told anything.
        if (!isAuthenticated)
            return;

        PlayerPrefs.SetInt ("GPGAuth", 0);
        // Local state and listeners are updated before the plugin call, so they change even if
        // signOut throws.
        isAuthenticated = false;

        if (ShowGooglePlusIconsEvent != null) {
            ShowGooglePlusIconsEvent (true);
        }

        try {
            PlayGameServices.signOut ();
        } catch (System.SystemException e) {
            Log ("----> PlayGameServices: signOut - " + e.Message);
        }
        Log("BrateZoGameServices: signOut end");
    }
  
    void OnApplicationPause (bool pause)
    {
        // On resume only: if the local flag says signed in but the plugin no longer does, clear
        // the flag, notify listeners with false and try to sign in again.
        if (!pause && isAuthenticated_local && !PlayGameServices.isSignedIn ()) {
            isAuthenticated = false;
            if (ShowGooglePlusIconsEvent != null) {
                ShowGooglePlusIconsEvent (false);
            }
            Authenticate ();
        }
    }
  
    void OnEnable ()
    {
        // Paired with OnDisable, so a disabled or destroyed instance leaves no handlers on the
        // plugin's static events.
        GPGManager.authenticationSucceededEvent += EvauthenticationSucceeded;
        GPGManager.authenticationFailedEvent += EvAuthenticationFailed;
        GPGManager.loadScoresSucceededEvent += EvLoadScoresSucceeded;
        GPGManager.loadScoresFailedEvent += EvLoadScoresFailed;
    }
  
  
    void OnDisable ()
    {
        GPGManager.authenticationSucceededEvent -= EvauthenticationSucceeded;
        GPGManager.authenticationFailedEvent -= EvAuthenticationFailed;
        GPGManager.loadScoresSucceededEvent -= EvLoadScoresSucceeded;
        GPGManager.loadScoresFailedEvent -= EvLoadScoresFailed;
    }
  
    public void displayAchievements ()
    {
        // Each screen-opening method and postScore returns silently when the player isn't signed
        // in.
        if (!isAuthenticated)
            return;
        Log ("PlayGameServices: displayAchievements");
        /* This would launch the built-in Achievements screen using the Google Play game services APIs.
         * Make sure Achievements are set up in your game - for Android use the Google Play Developer Console.
         */
        try {
            PlayGameServices.showAchievements ();
        } catch (System.SystemException e) {
            Log ("----> PlayGameServices: displayAchievements - " + e.Message);
        }
        Log ("PlayGameServices: displayAchievements done!");
    }
   
    public void displayLeaderboards ()
    {
        if (!isAuthenticated)
            return;
        Log ("PlayGameServices: displayLeaderboards");
        /* This would load the build-in leaderboards and display all the results. Make
         * sure to set up the leaderboard using the Google Play Developer Console.
         */
        try {
            PlayGameServices.showLeaderboards ();
        } catch (System.SystemException e) {
            Log ("----> PlayGameServices: displayLeaderboards - " + e.Message);
        }
        Log ("PlayGameServices: displayLeaderboards done!");
    }
    
    public void displayLeaderboard (string leaderboard_id)
    {
        if (!isAuthenticated)
            return;
        string leaderboard;
        // Looks up by game key; an unknown key falls back to the screen that lists every
        // leaderboard.
        if (leaderboardDict.TryGetValue (leaderboard_id, out leaderboard)) {
            Log ("PlayGameServices: displayLeaderboard - " + leaderboard);
            /* This would display only one leaderboard in detail to the user. Make
             * sure to set up the leaderboard using the Google Play Developer Console.
             */
            try {
                PlayGameServices.showLeaderboard (leaderboard, GPGLeaderboardTimeScope.AllTime);
            } catch (System.SystemException e) {
                Log ("----> PlayGameServices: displayLeaderboard - " + e.Message);
            }
            Log ("PlayGameServices: displayLeaderboard done!");
        } else {
            displayLeaderboards ();
        }
    }
   
    public void postScore (int score, string leaderboard)
    {
        if (!isAuthenticated)
            return;
        Log ("PlayGameServices: postScore: " + score + ", " + leaderboard);
        string lb;
        // An unknown game key is only logged, and no score is sent.
        if (leaderboardDict.TryGetValue (leaderboard, out lb)) {
            Log ("Submit Score: " + lb);
            try {
                PlayGameServices.submitScore (lb, score);
            } catch (System.SystemException e) {
                Log ("----> PlayGameServices: postScore - " + e.Message);
            }
        } else {
            Log ("Leaderboard " + leaderboard + " not found!");
        }
        Log ("PlayGameServices: postScore done!");
    }
    
    public void retrieveScores ()
    {
        // Starts a chain only when none is running, so repeated calls don't interleave loads.
        if (requestedLeaderboardIdx == 0)
            requestScores ();
    }

    private void requestScores ()
    {
        // Losing the sign-in mid-chain resets the index, so a later retrieveScores can start over.
        if (!isAuthenticated) {
            requestedLeaderboardIdx = 0;
            return;
        }
        // Once past the last leaderboard the chain ends and the index goes back to 0.
        if (requestedLeaderboardIdx >= leaderboards.Count) {
            requestedLeaderboardIdx = 0;
        } else {
            string lb = leaderboards [requestedLeaderboardIdx];
            // TryGetValue leaves requestedLeaderboardName null when the ID has no entry, and the
            // check below then skips the load.
            leaderboardInvDict.TryGetValue (lb, out requestedLeaderboardName);
            Log("----> PlayGameServices: retrieveScores - " + requestedLeaderboardName);
            if (requestedLeaderboardName != null && requestedLeaderboardName != string.Empty) {
                try {
                    PlayGameServices.loadScoresForLeaderboard (lb, GPGLeaderboardTimeScope.AllTime, true, false);
                } catch (System.SystemException e) {
                    Log ("----> PlayGameServices: requestScores - " + e.Message);
                }
            }
            // Advanced after the request so that the callback's requestScores moves on. With 10
            // leaderboards, calls at indexes 0 through 9 load one each, and the eleventh sees 10
            // >= 10 and resets to 0.
            requestedLeaderboardIdx++;
        }
    }

    /// <summary>
    /// All three player getters return an empty string when signed out, when the plugin throws, or
    /// when it returns no player info.
    /// </summary>
    public string getPlayerId ()
    {
        if (!isAuthenticated)
            return string.Empty;
        GPGPlayerInfo playerGPG = null;

        try {
            playerGPG = PlayGameServices.getLocalPlayerInfo ();
        } catch (System.SystemException e) {
            Log ("----> PlayGameServices: getPlayerId - " + e.Message);
        }

        if (playerGPG != null) {
            return playerGPG.playerId;
        }
        return string.Empty;
    }

    public string getPlayerAvatarUri ()
    {
        if (!isAuthenticated)
            return string.Empty;
        GPGPlayerInfo playerGPG = null;
        try {
            playerGPG = PlayGameServices.getLocalPlayerInfo ();
        } catch (System.SystemException e) {
            Log ("----> PlayGameServices: getPlayerAvatarUri - " + e.Message);
        }
        if (playerGPG != null) {
            return playerGPG.avatarUrl;
        }
        return string.Empty;
    }

    public string getPlayerName ()
    {
        if (!isAuthenticated)
            return string.Empty;
        GPGPlayerInfo playerGPG = null;
        try {
            playerGPG = PlayGameServices.getLocalPlayerInfo ();
        } catch (System.SystemException e) {
            Log ("----> PlayGameServices: getPlayerName - " + e.Message);
        }
        if (playerGPG != null) {
            return playerGPG.name;
        }
        return string.Empty;
    }

    #region Event listener methods
    void EvauthenticationSucceeded (string player_id)
    {
        Log ("************** BrateZoGameServices:EvauthenticationSucceeded() player_id: " + player_id);
        // An empty player ID counts as not signed in, and listeners receive the inverse of the
        // resulting state.
        isAuthenticated = (player_id != string.Empty);
        if (ShowGooglePlusIconsEvent != null) {
            ShowGooglePlusIconsEvent (!isAuthenticated);
        }
    }

    void EvAuthenticationFailed (string error)
    {
        Log ("BrateZoGameServices:EvAuthenticationFailed: " + error);
        isAuthenticated = false;
        if (ShowGooglePlusIconsEvent != null) {
            ShowGooglePlusIconsEvent (true);
        }
    }

    void EvLoadScoresSucceeded (List<GPGScore> scores)
    {
        Log ("BrateZoGameServices:EvLoadScoresSucceeded: " + scores.Count);
        // An empty result raises nothing but still advances the chain below.
        if (scores != null && scores.Count > 0 && ScoresLoadedEvent != null) {
            ScoresLoadedEvent (requestedLeaderboardName, scores);
        }
        // Moves on to the next leaderboard, continuing the chain that retrieveScores started.
        requestScores ();
    }
  
    void EvLoadScoresFailed (string leaderboard_id, string error)
    {
        Log ("BrateZoGameServices:EvLoadScoresFailed: " + leaderboard_id + " - " + error);
        // A failed load also moves on, so one failing leaderboard doesn't halt the rest.
        requestScores ();
    }
    #endregion

    void Log (string log)
    {
    }
}
