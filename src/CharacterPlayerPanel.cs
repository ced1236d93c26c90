/*
 * Runs one player's side of character selection: it shows the current character's portrait, name
 * and story, cycles through characters with a shrink-and-grow swap, and confirms with a sheen
 * sweep that tells the owning screen this player is ready. Awake finds the child widgets.
 * SetScreen must come before SetCharacterDataID, which loads the saved character and reads the
 * screen's CHARACTERS_VALID data. Each panel refresh writes the shown character's ID back under
 * the same key. mCharacterChanging and mCharacterLocked gate ToggleCharacter, while
 * mCharacterSelected records that the ready event was sent.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class CharacterPlayerPanel : MonoBehaviour
{
    // CONSTANTS

    public class DataID
    {
        public static string CHARACTERS_VALID = "CHARACTERS_VALID";
    }

    public class EventID
    {
        public static string TOGGLE_PREV = "Prev";
        public static string TOGGLE_NEXT = "Next";

        public static string PLAYER_READY = "PLAYER_READY";
        public static string BACK = "BACK";
    }

    // VARIABLES

    private class GameObjectID
    {
        public static string IMAGE_CHARACTER = "Image_Character";
        public static string IMAGE_CHARACTER_OUTLINE = "Image_CharacterOutline";
        public static string TEXT_BIO = "Text_Bio";
        public static string TEXT_NAME = "Text_CharacterName";
        public static string TOGGLE_BEGIN = "Toggle_Begin";
        public static string TEXT_TOGGLE_BEGIN = "Toggle_Begin/Text_Button";
        public static string BUTTON_LEFT = "Button_ChangeLeft";
        public static string BUTTON_RIGHT = "Button_ChangeRight";
        public static string BUTTON_BACK = "Button_Back";
        public static string MASK_SHEEN = "Mask_Sheen";
        public static string IMAGE_SHEEN = "Mask_Sheen/Image_Sheen";
    }

    [SerializeField]
    public AnimationCurve ChangeCurve = new AnimationCurve();
    public float ChangeSpeed;

    [SerializeField]
    public AnimationCurve SelectCurve = new AnimationCurve();
    public float SelectSpeed;

    private Image mImageCharacter;
    private Image mImageCharacterOutline;

    private Text mTextBio;
    private Text mTextName;

    private Vector2 mSheenPosStart = Vector2.zero;
    private Vector2 mSheenPosEnd = Vector2.zero;

    private Toggle mToggleBegin;
    private Text mTextToggleBegin;

    private Button mButtonLeft;
    private Button mButtonRight;
    private Button mButtonBack;

    private Screen mScreen;

    private CharacterDataManager mCharacterDataManager;

    private string mCharacterDataID;

    private Character mCharacter;

    /// <summary>
    /// True while DoChangeCharacter runs; ToggleCharacter ignores input meanwhile.
    /// </summary>
    private bool mCharacterChanging;

    private GameObject mMaskObject;
    private RectTransform mImageSheenTransform;
    private bool mCharacterSelected;

    private bool mCharacterLocked;


    // FUNCTIONS

    void Awake ()
    {
        mImageCharacter = (transform.FindChild(GameObjectID.IMAGE_CHARACTER)).GetComponent<Image>();
        mImageCharacterOutline = (transform.FindChild(GameObjectID.IMAGE_CHARACTER_OUTLINE)).GetComponent<Image>();

        mTextBio = (transform.FindChild(GameObjectID.TEXT_BIO)).GetComponent<Text>();
        mTextName = (transform.FindChild(GameObjectID.TEXT_NAME)).GetComponent<Text>();

        mToggleBegin = (transform.FindChild(GameObjectID.TOGGLE_BEGIN)).GetComponent<Toggle>();
        mToggleBegin.interactable = true;
        mToggleBegin.isOn = false;

        mTextToggleBegin = (transform.FindChild(GameObjectID.TEXT_TOGGLE_BEGIN)).GetComponent<Text>();

        mButtonLeft = (transform.FindChild(GameObjectID.BUTTON_LEFT)).GetComponent<Button>();
        mButtonRight = (transform.FindChild(GameObjectID.BUTTON_RIGHT)).GetComponent<Button>();
        mButtonBack = (transform.FindChild(GameObjectID.BUTTON_BACK)).GetComponent<Button>();

        mMaskObject = (transform.FindChild(GameObjectID.MASK_SHEEN)).gameObject;
        mImageSheenTransform = (transform.FindChild(GameObjectID.IMAGE_SHEEN)).GetComponent<RectTransform>();

        mSheenPosStart = mImageSheenTransform.anchoredPosition;
        mSheenPosEnd = mSheenPosStart;
        // The sheen ends at the mirror of its start across x = 0: a start anchored at (-300, 20)
        // ends at (300, 20).
        mSheenPosEnd.x = -mSheenPosEnd.x;

        mCharacterDataManager = CharacterDataManager.GetInstance();

        mCharacterSelected = false;
        mCharacterLocked = false;
    }

    public void SetScreen(Screen screen)
    {
        mScreen = screen;
    }

    public void SetCharacterDataID(string characterDataID)
    {
        // mScreen is read below, so SetScreen must already have run. A known saved ID is used,
        // otherwise a random character.
        mCharacterDataID = characterDataID;

        string characterID = GAMEDATA.GETSTRING(mCharacterDataID);

        // Check to make sure this is a valid character
        if (mCharacterDataManager.Exists(characterID))
        {
            mCharacter = mCharacterDataManager.GetCharacter(characterID);
        }
        else
        {
            mCharacter = mCharacterDataManager.GetCharacter(mCharacterDataManager.GetRandomCharacterID());
        }

        // Check to make sure this character is valid despite being a valid character
        bool validCharacters = Convert.ToBoolean(mScreen.GetScreenData(DataID.CHARACTERS_VALID));
        if (false == validCharacters)
        {
            // If the screen data converts to false, the pick moves on one more character before
            // display.
            mCharacter = mCharacterDataManager.GetNextCharacter(mCharacter);
        }

        UpdateCharacterPanel();
    }

    public Character GetCharacter()
    {
        return mCharacter;
    }

    public void ToggleCharacter(string eventID)
    {
        // Does nothing during a swap, after LockCharacter, or for event IDs other than Prev and
        // Next.
        if (false == mCharacterChanging && false == mCharacterLocked)
        {
            if(EventID.TOGGLE_PREV == eventID)
            {
                // mCharacter changes at once while the portrait swaps only midway through the
                // animation, so GetCharacter returns the new pick during the swap.
                mCharacter = mCharacterDataManager.GetPrevCharacter(mCharacter);
                bool validCharacters = Convert.ToBoolean(mScreen.GetScreenData(DataID.CHARACTERS_VALID));
                if (false == validCharacters)
                {
                    // When the screen data converts to false the step is taken twice, skipping one
                    // character.
                    mCharacter = mCharacterDataManager.GetPrevCharacter(mCharacter);
                }
                StartCoroutine(DoChangeCharacter());
            }
            else if (EventID.TOGGLE_NEXT == eventID)
            {
                mCharacter = mCharacterDataManager.GetNextCharacter(mCharacter);
                bool validCharacters = Convert.ToBoolean(mScreen.GetScreenData(DataID.CHARACTERS_VALID));
                if (false == validCharacters)
                {
                    mCharacter = mCharacterDataManager.GetNextCharacter(mCharacter);
                }
                StartCoroutine(DoChangeCharacter());
            }
        }
    }

    public bool IsCharacterSelected()
    {
        return mCharacterSelected;
    }

    /// <summary>
    /// Locks the character onto this panel and effectively disables the back button.
    /// </summary>
    public void LockCharacter()
    {
        // With the Button component disabled it stops reacting to clicks; the arrows stay live but
        // ToggleCharacter ignores them once locked.
        mButtonBack.enabled = false;
        mCharacterLocked = true;
    }

    public void SelectCharacter()
    {
        // Acts only when the begin toggle is on and no ready event has been sent; the toggle and
        // arrows are blocked until the sheen finishes.
        if (mToggleBegin.isOn && false == mCharacterSelected)
        {
            mToggleBegin.interactable = false;

            mButtonLeft.interactable = false;
            mButtonRight.interactable = false;

            if (null != mCharacter)
            {
                StartCoroutine(DoSelectCharacter());
            }
            else
            {
                DEBUG.ASSERT(false, "Character object is null!");
            }
        }
    }

    public void Back()
    {
        mScreen.HandleScreenEvent(EventID.BACK);
    }

    private IEnumerator DoSelectCharacter()
    {
        mMaskObject.SetActive(true);

		MELODY.PLAYSFXONESHOT(AUDIO.SFX_SELECT_CHAR);
		
        mTextToggleBegin.text = LOCO.TEXT(LOC.ID_BUTTON_READY);

        float timerPct = 0.0f;

        while (timerPct < 1.0f)
        {
            // With SelectSpeed 2 the sweep takes about half a second, and the clamp puts the sheen
            // exactly at SelectCurve(1) on the last frame.
            timerPct = Mathf.Min(timerPct + (Time.deltaTime * SelectSpeed), 1.0f);

            float moveAmt = SelectCurve.Evaluate(timerPct);

            mImageSheenTransform.anchoredPosition = Vector2.Lerp(mSheenPosStart, mSheenPosEnd, moveAmt);

            yield return null;
        }

        mMaskObject.SetActive(false);

        // Only the arrows come back. The toggle stays on and blocked, so a later character change
        // runs UpdateCharacterPanel, which turns it off and clears mCharacterSelected.
        mButtonLeft.interactable = true;
        mButtonRight.interactable = true;

        if (null != mCharacter)
        {
            mCharacterSelected = true;
            // The screen learns which panel is ready from this object's name.
            mScreen.HandleScreenEvent(EventID.PLAYER_READY, (transform.name));
        }
        else
        {
            DEBUG.ASSERT(false, "Character object is null!");
        }
    }

    private void UpdateCharacterPanel()
    {
        Color backgroundColour = mCharacter.CharSelectBackgroundColour;
        backgroundColour.a = 0.0f;

        mImageCharacter.sprite = mCharacter.ImageNormal;

        mImageCharacterOutline.color = mCharacter.CharSelectBackgroundColour;

        mTextBio.text = mCharacter.BackStory;
        mTextName.text = mCharacter.Name;

        // Save this setting
        GAMEDATA.SETSTRINGSAVE(mCharacterDataID, mCharacter.ID);

        // Reset 'ready to go' toggle
        if (mToggleBegin.isOn)
        {
            // Runs only while the toggle is on: it reopens the toggle, restores the select label
            // and withdraws the ready state locally, without sending any event to the screen.
            mToggleBegin.interactable = true;
            mToggleBegin.isOn = false;

            mTextToggleBegin.text = LOCO.TEXT(LOC.ID_BUTTON_SELECT);

            mCharacterSelected = false;
        }
    }

    private IEnumerator DoChangeCharacter()
    {
        if (false == mCharacterChanging)
        {
            // Set before the first yield, so a second toggle in the same frame is already refused.
            mCharacterChanging = true;

            MELODY.PLAYSFXONESHOT(AUDIO.SFX_CHANGE_CHAR);

            // The current scales are the baseline that ChangeCurve values multiply.
            Vector3 charScale = mImageCharacter.rectTransform.localScale;
            Vector3 outlineScale = mImageCharacterOutline.rectTransform.localScale;

            // Shrink
            float timerPct = 0.0f;

            while (timerPct < 0.5f)
            {
                // The shrink stops at exactly 0.5; with ChangeSpeed 4 each half lasts about 0.125
                // seconds.
                timerPct = Mathf.Min(timerPct + (Time.deltaTime * ChangeSpeed), 0.5f);

                float scaleAmt = ChangeCurve.Evaluate(timerPct);

                mImageCharacter.rectTransform.localScale = charScale * scaleAmt;
                mImageCharacterOutline.rectTransform.localScale = outlineScale * scaleAmt;

                yield return null;
            }

            // Portrait, texts and saved ID switch at the midpoint, while the images sit at
            // ChangeCurve(0.5) of their starting size.
            UpdateCharacterPanel();

            // Grow
            while (timerPct < 1.0f)
            {
                timerPct = Mathf.Min(timerPct + (Time.deltaTime * ChangeSpeed), 1.0f);

                float scaleAmt = ChangeCurve.Evaluate(timerPct);

                mImageCharacter.rectTransform.localScale = charScale * scaleAmt;
                mImageCharacterOutline.rectTransform.localScale = outlineScale * scaleAmt;

                yield return null;
            }

            mCharacterChanging = false;
        }
        else
        {
            DEBUG.ASSERT(false, "Character is already changing!");
        }
    }
}
