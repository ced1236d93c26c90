/*
 * Sets up the game at launch: Init creates the screen transition object, loads stats and saved
 * profile data, and applies the saved music and sound switches. It then starts notifications, ads
 * and analytics with the objects assigned in the inspector. OnStart, OnPause and OnResume only
 * forward to AdManager.
 */
using UnityEngine;
using Jigsaw;

public class SystemInit : MonoBehaviour, IGameMainInterface
{
    public GameObject GoogleAnalytics;
    public GameObject GameAnalytics;
    public GameObject SupersonicObject;
    public GameObject ScreenTransitionObject;

    //  FUNCTIONS
    public void Init()
    {
        DEBUG.LOG("Power Trip : Initializing game");
        InitUI();
        InitProfileData();
        InitAudioSystem();

        NotificationManager.Init();
        AdManager.Init(SupersonicObject);
        AnalyticsTrackingManager.Init(GoogleAnalytics, GameAnalytics);
    }

    public void OnStart()
    {
        // Load up some videos to shows in the future
        AdManager.SetupVideos();
    }

    public void OnPause()
    {
        AdManager.Pause();
    }

    public void OnResume()
    {
        AdManager.Resume();
    }

    private void InitUI()
    {
        // Instantiate the screen transition object
        GameObject screenTransition = Instantiate(ScreenTransitionObject);
        // Instantiate names the copy with a (Clone) suffix, so a fixed name is set instead.
        screenTransition.name = "ScreenTransition";
    }

    private void InitAudioSystem()
    {
        MELODY.ENABLEMUSIC(GAMEDATA.GETBOOL(DATA.ID_SETTING_MUSIC));
        MELODY.ENABLESFX(GAMEDATA.GETBOOL(DATA.ID_SETTING_SFX));
    }

    private void InitProfileData()
    {
        // Init data manager
        StatsDataManager statsDataManager = StatsDataManager.GetInstance();
        statsDataManager.LoadData();

        // Check if stamina is empty
        int stamina = GAMEDATA.GETINT(DATA.ID_STAMINA);
        // Stamina is filled to CommonDefines.MAX_STAMINA only when stamina is zero and no game was
        // ever started, so a returning player who spent it all keeps zero.
        if (0 == stamina && 0 == statsDataManager.GetTotalGamesStarted())
        {
            GAMEDATA.SETINTSAVE(DATA.ID_STAMINA, CommonDefines.MAX_STAMINA);
        }

        CharacterDataManager characterDataManager = CharacterDataManager.GetInstance();

        string bottomCharacterID = GAMEDATA.GETSTRING(DATA.ID_BOTTOM_CHARACTER);
        string topCharacterID = GAMEDATA.GETSTRING(DATA.ID_TOP_CHARACTER);

        // The saved pair is rebuilt when either ID is unknown or both match: the first character
        // goes at the bottom, the one after it at the top, and both are saved.
        if (!characterDataManager.Exists(bottomCharacterID) || !characterDataManager.Exists(topCharacterID) || bottomCharacterID == topCharacterID)
        {
            bottomCharacterID = characterDataManager.GetFirstCharacterID();
            Character bottomCharacter = characterDataManager.GetCharacter(bottomCharacterID);
            topCharacterID = characterDataManager.GetNextCharacterID(bottomCharacter);
            GAMEDATA.SETSTRINGSAVE(DATA.ID_BOTTOM_CHARACTER, bottomCharacterID);
            GAMEDATA.SETSTRINGSAVE(DATA.ID_TOP_CHARACTER, topCharacterID);
        }
    }
}
