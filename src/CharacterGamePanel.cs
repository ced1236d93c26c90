/*
 * Runs one player's in-game panel: portrait, life meter, fuse timer, hand cards, tap hint,
 * countdown and settings button, with child components found by fixed paths in InitComponent.
 * SetScreen should come before SetCharacterDataID, which reads the screen's CHARACTERS_VALID data,
 * and before SetGameSettingsPanel, which hands the screen on. HandleEvent also needs
 * SetGameTracker and SetGameSettingsPanel. The character pick is read from saved data under the
 * given key and written back by UpdateCharacterPanel, which also pushes its sprite and colours
 * into the children. Entry and turn animations, card growth, hit flash and tap-hint fade are
 * coroutines paced by per-frame progress clamped to 1.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CharacterGamePanel : ComponentBase, ControlHandler
{
    // VARIABLES

    public class DataID
    {
        public static string CHARACTERS_VALID = "CHARACTERS_VALID";
    }

    private class GameObjectID
    {
        public static string IMAGE_CHARACTER = "Panel_PlayerDeck/Image_Character/Character_Profile";
        public static string IMAGE_CHARACTER_OUTLINE = "Panel_PlayerDeck/Image_Character/Image_PortraitOutline";
        public static string CARD_POSITION_LEFT = "Panel_PlayerDeck/Image_Character/Chomper_BorderLeft";
        public static string CARD_POSITION_RIGHT = "Panel_PlayerDeck/Image_Character/Chomper_BorderRight";
        public static string LIFE_METER = "Panel_PlayerDeck/Image_Character/LifeMeter";
        public static string FUSE_TIMER = "Panel_PlayerDeck/Image_Character/Fuse_Holder";
        public static string PANEL_PLAYING_FIELD = "Panel_PlayingField";
        public static string TAP_HINT = "TapHint";
        public static string COUNTDOWN_TIMER = "CountdownTimer";
        public static string IMAGE_GRADIENT = "Image_Gradient";
    }

    public class ControlID
    {
        public static string BASE_BUTTON_PANEL = "BUTTON_CHAR_SELECT";
    }

    private class AnimationID
    {
        public static string ENTER_GAME = "EnterGame";
        public static string START_TURN = "StartTurn";
        public static string END_TURN = "EndTurn";
    }

    private Screen mScreen;

    private CharacterDataManager mCharacterDataManager;

    /// <summary>
    /// Key passed to SetCharacterDataID; the character ID is read through GAMEDATA.GETSTRING and
    /// saved back through GAMEDATA.SETSTRINGSAVE under it, so each panel keeps its own pick.
    /// </summary>
    private string mCharacterDataID = string.Empty;

    private Character mCharacter;

    private SpriteRenderer mImageCharacter;
    private SpriteRenderer mImagePortraitOutline;

    private Transform mTransformCardLeft;
    private Transform mTransformCardRight;

    private LifeMeter mLifeMeter;
    private FuseTimer mTimer;
    private Transform mTransformPlayingField;

    private GameSettingsPanel mGameSettingsPanel;

    private GameTracker mGameTracker;

    private GameObject mTapHintObject;
    /// <summary>
    /// Holds the SimpleAnim components on direct children of the tap hint object; ShowTapHint and
    /// DoHideTapHint act on these together.
    /// </summary>
    private List<SimpleAnim> mTapHintAnims;

    private CountdownTimer mCountdownTimer;

    private SpriteRenderer mImageGradient;

    
    // FUNCITONS

    protected override void InitComponent()
    {
        mCharacterDataManager = CharacterDataManager.GetInstance();

        // Every GameObjectID path must exist under this transform, because FindChild gives null
        // for a missing path and reading .gameObject from null throws.
        GameObject characterImage = transform.FindChild(GameObjectID.IMAGE_CHARACTER).gameObject;
        GameObject characterImageOutline = transform.FindChild(GameObjectID.IMAGE_CHARACTER_OUTLINE).gameObject;

        mImageCharacter = characterImage.GetComponent<SpriteRenderer>();
        mImagePortraitOutline = characterImageOutline.GetComponent<SpriteRenderer>();

        mTransformCardLeft = transform.FindChild(GameObjectID.CARD_POSITION_LEFT);
        mTransformCardRight = transform.FindChild(GameObjectID.CARD_POSITION_RIGHT);

        GameObject lifeMeter = transform.FindChild(GameObjectID.LIFE_METER).gameObject;
        mLifeMeter = lifeMeter.GetComponent<LifeMeter>();
        mLifeMeter.Init();

        GameObject timer = transform.FindChild(GameObjectID.FUSE_TIMER).gameObject;
        mTimer = timer.GetComponent<FuseTimer>();

        mTransformPlayingField = transform.FindChild(GameObjectID.PANEL_PLAYING_FIELD);

        mTapHintObject = transform.FindChild(GameObjectID.TAP_HINT).gameObject;
        mTapHintAnims = new List<SimpleAnim>();

        // Children without a SimpleAnim are skipped, so they neither animate nor fade with the
        // hint.
        for (int i = 0; i < mTapHintObject.transform.childCount; i++)
        {
            SimpleAnim simpleAnim = (mTapHintObject.transform.GetChild(i)).GetComponent<SimpleAnim>();
            if (null != simpleAnim)
            {
                mTapHintAnims.Add(simpleAnim);
            }
        }

        GameObject objectCountdownTimer = transform.FindChild(GameObjectID.COUNTDOWN_TIMER).gameObject;
        mCountdownTimer = objectCountdownTimer.GetComponent<CountdownTimer>();

        GameObject imageGradient = transform.FindChild(GameObjectID.IMAGE_GRADIENT).gameObject;
        mImageGradient = imageGradient.GetComponent<SpriteRenderer>();
    }

    public void SetActive(bool active)
    {
        // Only the portrait tint changes between the two GAMETWEAK colours; the object's active
        // state is untouched.
        mImageCharacter.color = active ? GAMETWEAK.BATTLE.PlayerActiveColour : GAMETWEAK.BATTLE.PlayerIdleColour;
    }

    public void SetScreen(Screen screen)
    {
        // A null screen trips the assert and leaves any earlier screen in place.
        if (null != screen)
        {
            mScreen = screen;
        }
        else
        {
            DEBUG.ASSERT(false, "Character Select screen is null!");
        }
    }

    public void SetCharacterDataID(string characterDataID)
    {
        // Needs InitComponent and SetScreen first, since the data manager and mScreen are both
        // used below.
        mCharacterDataID = characterDataID;
        
        string characterID = GAMEDATA.GETSTRING(mCharacterDataID);

        // Check to make sure this is a valid character
        if (mCharacterDataManager.Exists(characterID))
        {
            mCharacter = mCharacterDataManager.GetCharacter(characterID);
        }
        else
        {
            // An ID the data manager does not know falls back to a random character.
            mCharacter = mCharacterDataManager.GetCharacter(mCharacterDataManager.GetRandomCharacterID());
        }

        // Check to make sure this character is valid despite being a valid character
        bool validCharacters = Convert.ToBoolean(mScreen.GetScreenData(DataID.CHARACTERS_VALID));
        // When the screen data converts to false, the pick advances one character through
        // GetNextCharacter before display.
        if (false == validCharacters)
        {
            mCharacter = mCharacterDataManager.GetNextCharacter(mCharacter);
        }

        // Shows and saves the final pick, so the saved ID can differ from the one read above.
        UpdateCharacterPanel();
    }

    public void PrepareGameSettingsPanel()
    {
        mGameSettingsPanel.EnableSounds();
    }

    public void SetGameSettingsPanel(GameSettingsPanel gameSettingsPanel)
    {
        mGameSettingsPanel = gameSettingsPanel;
        mGameSettingsPanel.SetScreen(mScreen);
    }

    public void UpdateSettingToggles()
    {
        mGameSettingsPanel.UpdateToggles();
    }

    public bool IsGameSettingsActive()
    {
        return mGameSettingsPanel.IsActive();
    }

    public void PrepareControls()
    {
        // The first three letters of the object name, upper-cased, tag each child control: in a
        // panel named Player1, BUTTON_CHAR_SELECT becomes BUTTON_CHAR_SELECT_PLA. Substring throws
        // for names under three characters, and a second call appends the tag again.
        string panelTag = transform.name.Substring(0, 3).ToUpper();
        Control[] controls = gameObject.GetComponentsInChildren<Control>();
        foreach (Control control in controls)
        {
            control.ID = string.Format("{0}_{1}", control.ID, panelTag);
            control.RegisterHandler(this);
        }
    }

    public void SetGameTracker(GameTracker gameTracker)
    {
        mGameTracker = gameTracker;
    }

    public void HandleEvent(string controlID, string eventID, string eventValue)
    {
        // Contains rather than equality lets the tagged IDs from PrepareControls still match.
        // Settings open only in State_Game and when the settings panel reports ready. eventID and
        // eventValue are ignored.
        if (GameTracker.GameState.State_Game == mGameTracker.GetGameState() && controlID.Contains(ControlID.BASE_BUTTON_PANEL) && mGameSettingsPanel.IsReadyToDisplay())
        {
            mGameSettingsPanel.ResetPanelState();
            mGameSettingsPanel.ShowSettings();
        }
    }

    public LifeMeter GetLifeMeter()
    {
        return mLifeMeter;
    }

    public FuseTimer GetTimer()
    {
        return mTimer;
    }

    public Character GetCharacter()
    {
        return mCharacter;
    }

    public Transform GetPlayingFieldTransform()
    {
        return mTransformPlayingField;
    }

    public IEnumerator DoGameEnter()
    {
        // If IsAnimating reports true the coroutine ends at once, with no panel refresh and no
        // EnterGame animation.
        if(false == IsAnimating())
        {
            UpdateCharacterPanel();
            yield return StartCoroutine(DoPlayAnimation(AnimationID.ENTER_GAME));
        }
    }

    public IEnumerator DoStartTurn()
    {
        // A turn animation asked for mid-animation is dropped, not queued.
        if (false == IsAnimating())
        {
            yield return StartCoroutine(DoPlayAnimation(AnimationID.START_TURN));
        }
    }

    public IEnumerator DoEndTurn()
    {
        if (false == IsAnimating())
        {
            yield return StartCoroutine(DoPlayAnimation(AnimationID.END_TURN));
        }
    }

    public IEnumerator DoShowCountdownTimer()
    {
        yield return StartCoroutine( mCountdownTimer.DoStartTimer() );
    }

    public IEnumerator DoShowCards(List<GameCard> cards)
    {
        // Any other hand size is ignored; only cards[0] and cards[1] are placed, at the left and
        // right border markers, and grown.
        if (CommonDefines.MAX_CARDS_IN_HAND == cards.Count)
        {
            Vector3 posCardLeft = mTransformCardLeft.transform.position;
            Vector3 posCardRight = mTransformCardRight.transform.position;

            posCardLeft.z -= 2;
            posCardRight.z -= 2;

            cards[0].SetRotationType(GameCard.RotationType.Rotation_CW);
            cards[1].SetRotationType(GameCard.RotationType.Rotation_CW);

            cards[0].transform.position = posCardLeft;
            cards[1].transform.position = posCardRight;

            // Scale is zeroed and position set before activation, so the cards never flash at
            // their old place or size.
            cards[0].transform.localScale = Vector3.zero;
            cards[1].transform.localScale = Vector3.zero;

            cards[0].transform.gameObject.SetActive(true);
            cards[1].transform.gameObject.SetActive(true);

            float timerPct = 0.0f;

            while (timerPct < 1.0f)
            {
                // Progress grows by deltaTime times CardHandSpeed and is clamped at 1, so the last
                // frame samples the curve at exactly 1. With a speed of 2 the growth takes about
                // half a second, roughly 30 frames at 60 fps.
                timerPct = Mathf.Min(timerPct + (Time.deltaTime * GAMETWEAK.CARD.CardHandSpeed), 1.0f);

                float growthAmount = GAMETWEAK.CARD.CardHandCurve.Evaluate(timerPct);

                cards[0].transform.localScale = Vector3.Lerp(Vector3.zero, GAMETWEAK.CARD.CardHandScale, growthAmount);
                cards[1].transform.localScale = Vector3.Lerp(Vector3.zero, GAMETWEAK.CARD.CardHandScale, growthAmount);
                yield return null;
            }
        }
    }

    public IEnumerator DoClearCards(List<GameCard> cards)
    {
        // Each card's GameObject goes to POOLBOY.RETURN; the list itself is not emptied, and the
        // single yield makes the coroutine last one frame.
        foreach (GameCard card in cards)
        {
            POOLBOY.RETURN(card.gameObject);
        }
        yield return null;
    }

    public void ShowCharacterHit()
    {
        // The flash is not awaited, and each call starts its own coroutine.
        StartCoroutine(DoCharacterHit());
    }

    public void ShowTapHint()
    {
        mTapHintObject.SetActive(true);

        foreach (SimpleAnim simpleAnim in mTapHintAnims)
        {
            simpleAnim.enabled = true;
        }
    }

    public void HideTapHint()
    {
        StartCoroutine(DoHideTapHint());
    }

    private IEnumerator DoHideTapHint()
    {
        if(mTapHintObject.activeSelf)
        {
            // The animations are switched off first, then the loop drives their alpha directly
            // from 1 down to 0.
            foreach(SimpleAnim simpleAnim in mTapHintAnims)
            {
                simpleAnim.enabled = false;
            }

            float tapHintHideSpeed = GAMETWEAK.BATTLE.TapHintFadeSpeed;

            float timerPct = 0.0f;
        
            while(timerPct < 1.0f)
            {
                // With TapHintFadeSpeed 4 the fade lasts about a quarter second; the clamp makes
                // the last frame set alpha exactly 0 before the object is deactivated.
                timerPct = Mathf.Min(timerPct + (Time.deltaTime * tapHintHideSpeed), 1.0f);

                float alphaVal = 1.0f - timerPct;

                foreach(SimpleAnim simpleAnim in mTapHintAnims)
                {
                    simpleAnim.SetAlpha( alphaVal );
                }
                yield return null;
            }

            mTapHintObject.SetActive(false);
        }
    }

    private IEnumerator DoCharacterHit()
    {
        Color imageColour = mImageCharacter.color;

        float timerPct = 0.0f;
        
        while(timerPct < 1.0f)
        {
            // The colour captured at the start is the flash target. The portrait is lerped from
            // black toward it by PlayerAttackedCurve, where 0 gives black and 1 the captured
            // colour, and it ends on the curve's value at 1.
            timerPct = Mathf.Min(timerPct + (GAMETWEAK.BATTLE.PlayerAttackedSpeed * Time.deltaTime), 1.0f);

            float imageTintAmount = GAMETWEAK.BATTLE.PlayerAttackedCurve.Evaluate(timerPct);
            mImageCharacter.color = Color.Lerp(Color.black, imageColour, imageTintAmount);
            yield return null;
        }
    }

    private void UpdateCharacterPanel()
    {
        Color backgroundColour = mCharacter.CharSelectBackgroundColour;
        backgroundColour.a = 0.0f;

        // Sprite, outline colour, life meter, timer colour and gradient all come from mCharacter,
        // so it must be set before this runs.
        mImageCharacter.sprite = mCharacter.ImageNormal;

        mImagePortraitOutline.color = mCharacter.CharSelectBackgroundColour;

        mLifeMeter.SetCharacter(mCharacter);
        mTimer.SetColour(mCharacter.GameTimerColour);

        mImageGradient.color = mCharacter.CharSelectBackgroundColour;

        // Save this setting
        GAMEDATA.SETSTRINGSAVE(mCharacterDataID, mCharacter.ID);
    }
}
