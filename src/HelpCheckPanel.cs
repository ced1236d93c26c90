/*
 * Runs one side of a two-player help prompt and, when the player accepts, a scripted tutorial that
 * plays out a short card sequence. InitPanel caches child objects and both players, then
 * DoShowHelp grows the Petey image, shows text with yes/no toggles and waits until mState is back
 * to idle. DoAction, called from outside, sets mAction, which DoShowButtons polls; "NO" closes
 * after a tap, while "YES" asks the owning HelpCheckPanels to hide the other panel and then steps
 * through text, background fades and simulated card taps and drags. Every path through
 * DoShowHelpData ends in HidePanel, whose hide animation sets the state to idle and so releases
 * DoShowHelp's wait loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelpCheckPanel : ComponentBase
{
  /// <summary>
  /// Animation names passed to DoPlayAnimation: GROW_PANEL when the tutorial opens, HIDE_PANEL when
  /// the panel closes.
  /// </summary>
  private class AnimationID
  {
    public static string GROW_PANEL = "GrowPanel";
    public static string HIDE_PANEL = "HidePanel";
  }
  /// <summary>
  /// Idle means the panel is finished; IsActive is true in every other state. Rotating and Moving
  /// are set by the simulated-input coroutines while they run.
  /// </summary>
  private enum PanelState
  {
    State_Idle,
    State_Active,
    State_Rotating,
    State_Moving
  }

  /// <summary>
  /// Only SetState changes this.
  /// </summary>
  private PanelState mState = PanelState.State_Idle;
  private HelpCheckPanels mHelpCheckPanels = null;
  private Player mFocusPlayer = null;
  private Player mOpponentPlayer = null;
  /// <summary>
  /// Chooses the closing text: 13A when greater than 1, otherwise 13B.
  /// </summary>
  private int mNumWins = 0;
  /// <summary>
  /// When true, the focus player's drawn cards get 180 degrees added to their z rotation; the
  /// opponent's cards use the opposite value.
  /// </summary>
  private bool mFlip = false;
  /// <summary>
  /// Empty means no choice yet. Compared exactly against "YES" and "NO".
  /// </summary>
  private string mAction = string.Empty;
  private TextScrollDisplay mTextDisplay = null;
  private Toggle mToggleYes = null;
  private Toggle mToggleNo = null;
  private Transform mPosPeteyTextTop = null;
  private Transform mPosPeteyTextMid = null;
  private Transform mPosCenter = null;
  private Transform mPosCenterLeft = null;
  private Transform mPosCenterRight = null;
  private Image mImagePetey = null;
  private Image mImageHand = null;

  /// <summary>
  /// Speed fields are fractions of an animation per second; for example 2 completes a grow in 0.5
  /// seconds.
  /// </summary>
  public float PeteyScaleSpeed;
  public float ToggleScaleSpeed;

  /// <summary>
  /// Curves are sampled at 0 to 1 and multiply the scale the object had when the animation began.
  /// </summary>
  public AnimationCurve PeteyGrowScaleCurve = new AnimationCurve();
  public AnimationCurve PeteyHideScaleCurve = new AnimationCurve();
  public AnimationCurve Toggle1GrowScaleCurve = new AnimationCurve();
  public AnimationCurve Toggle2GrowScaleCurve = new AnimationCurve();
  /// <summary>
  /// Seconds waited after each text before the tap prompt or buttons appear.
  /// </summary>
  public float TextPauseDelay;
  public float TapFadeSpeed;
  /// <summary>
  /// The tap prompt pulses between these two colours.
  /// </summary>
  public Color TapTextColourActive = Color.white;
  public Color TapTextColourInactive = Color.white;
  
  public float PeteyMoveSpeed;
  public float DisplayImageSpeed;
  /// <summary>
  /// Colour of a BG overlay when fully covering; DoDisplayImage blends between it and clear.
  /// </summary>
  public Color HideScreenColour = Color.white;
  public float HandMoveSpeed;
  public float HandClickSpeed;
  /// <summary>
  /// Multiplier on the hand's scale at the bottom of a simulated press.
  /// </summary>
  public float HandClickScale;
  public float HandClickDelay;
  /// <summary>
  /// Alpha the hand fades to while released.
  /// </summary>
  public float HandClickAlpha;
  /// <summary>
  /// Seconds waited after a player's cards are shown before a card is moved.
  /// </summary>
  public float TurnStartDelay;

  /** How long to wait before changing cards */
  public float CardChangeDelay;
  /** How long to wait for the cards to crack before exploding */
  public float CardWaitForCrackDelay;
  /** How long to wait for the cards to explode before destroying */
  public float CardWaitForExplodeDelay;
  /** How long to wait after the cards explode */
  public float CardExplodeDelay;

  /// <summary>
  /// Must run before DoShowHelp. Every child path below has to exist, since each FindChild result
  /// is used directly.
  /// </summary>
  public void InitPanel(HelpCheckPanels helpCheckPanels, Player focusPlayer, Player opponentPlayer, int numWins, bool flip)
  {
    mHelpCheckPanels = helpCheckPanels;
    mFocusPlayer = focusPlayer;
    mOpponentPlayer = opponentPlayer;
    mNumWins = numWins;
    mFlip = flip;

    mTextDisplay = transform.FindChild("PanelData/Petey_Text/Text_Help").GetComponent<TextScrollDisplay>();
    mToggleYes = transform.FindChild("PanelData/Toggle_Yes").GetComponent<Toggle>();
    mToggleNo = transform.FindChild("PanelData/Toggle_No").GetComponent<Toggle>();

    mPosPeteyTextTop = transform.FindChild("PanelData/Pos_Petey_Top");
    mPosPeteyTextMid = transform.FindChild("PanelData/Pos_Petey_Mid");

    mImagePetey = transform.FindChild("PanelData/Petey_Text/Image_Petey").GetComponent<Image>();
    mImageHand = transform.FindChild("PanelData/Image_Hand").GetComponent<Image>();

    mPosCenter = transform.FindChild("PanelData/Pos_Center");
    mPosCenterLeft = transform.FindChild("PanelData/Pos_CenterLeft");
    mPosCenterRight = transform.FindChild("PanelData/Pos_CenterRight");
  }
  /// <summary>
  /// StartCoroutine runs this up to its first yield at once, so the state is Active before
  /// HelpCheckPanels.ShowPanels first tests IsActive.
  /// </summary>
  public IEnumerator DoShowHelp()
  {
    SetState(PanelState.State_Active);

    transform.FindChild("PanelData").gameObject.SetActive(true);

    yield return StartCoroutine(DoShowPetey());
    yield return StartCoroutine(DoShowHelpData());

    // The state only becomes idle when DoHidePanel finishes, which may be started here or by the
    // other panel through StartShowHelp.
    while(IsActive())
    {
      yield return null;
    }

    transform.FindChild("PanelData").gameObject.SetActive(false);
  }
  public bool IsActive()
  {
    return (PanelState.State_Idle != mState);
  }  
  /// <summary>
  /// Stores the choice read by DoShowButtons and DoShowHelpData.
  /// </summary>
  public void DoAction(string action)
  {
    mAction = action;
  }
  /// <summary>
  /// Does not wait; called at the end of DoShowHelpData and by HelpCheckPanels for the panel that
  /// was not chosen.
  /// </summary>
  public void HidePanel()
  {
    StartCoroutine(DoHidePanel());
  }
  private IEnumerator DoHidePanel()
  {
    mTextDisplay.ClearText();
    mToggleYes.gameObject.SetActive(false);
    mToggleNo.gameObject.SetActive(false);

    // Skipped when the NO path has already hidden Petey. Not awaited, so it shrinks alongside the
    // hide animation.
    if (mImagePetey.gameObject.activeInHierarchy)
    {
      StartCoroutine(DoHidePetey());
    }

    yield return StartCoroutine(DoPlayAnimation(AnimationID.HIDE_PANEL));

    // Releases the wait loop in DoShowHelp.
    SetState(PanelState.State_Idle);
  }
  /// <summary>
  /// The editor-set scale is kept as the target and the image starts from zero. Min clamps the
  /// timer so the final frame samples the curve exactly at 1.
  /// </summary>
  private IEnumerator DoShowPetey()
  {
    Vector3 targetScale = mImagePetey.transform.localScale;
    mImagePetey.transform.localScale = Vector3.zero;
    mImagePetey.gameObject.SetActive(true);

    MELODY.PLAYSFXONESHOT(AUDIO.SFX_TOGGLE_HELP);

    float timerPct = 0.0f;

    while (timerPct < 1.0f)
    {
      timerPct = Mathf.Min(timerPct + PeteyScaleSpeed * Time.deltaTime, 1.0f);
      
      mImagePetey.transform.localScale = targetScale * PeteyGrowScaleCurve.Evaluate(timerPct);
      
      yield return null;
    }
  }
  /// <summary>
  /// Starts from whatever scale Petey currently has.
  /// </summary>
  private IEnumerator DoHidePetey()
  {
    Vector3 targetScale = mImagePetey.transform.localScale;

    MELODY.PLAYSFXONESHOT(AUDIO.SFX_TOGGLE_HELP);

    float timerPct = 0.0f;
    
    while (timerPct < 1.0f)
    {
      timerPct = Mathf.Min(timerPct + PeteyScaleSpeed * Time.deltaTime, 1.0f);
      
      mImagePetey.transform.localScale = targetScale * PeteyHideScaleCurve.Evaluate(timerPct);
      
      yield return null;
    }
    
    // Deactivation is what DoHidePanel's activeInHierarchy check reads.
    mImagePetey.gameObject.SetActive(false);
  }  
  /// <summary>
  /// Both toggles grow toward the Yes toggle's original scale, each on its own curve, then wait for
  /// a choice.
  /// </summary>
  private IEnumerator DoShowButtons()
  {
    Vector3 targetScale = mToggleYes.transform.localScale;
    mToggleYes.transform.localScale = Vector3.zero;
    mToggleNo.transform.localScale = Vector3.zero;
    mToggleYes.gameObject.SetActive(true);
    mToggleNo.gameObject.SetActive(true);

    // Cleared so an earlier action cannot skip the wait; a DoAction call made during the grow is
    // kept and ends the wait right after it.
    mAction = string.Empty;

    float timerPct = 0.0f;
    
    while (timerPct < 1.0f)
    {
      timerPct = Mathf.Min(timerPct + ToggleScaleSpeed * Time.deltaTime, 1.0f);

      mToggleYes.transform.localScale = targetScale * Toggle1GrowScaleCurve.Evaluate(timerPct);
      mToggleNo.transform.localScale = targetScale * Toggle2GrowScaleCurve.Evaluate(timerPct);

      yield return null;
    }

    while (string.Empty == mAction)
    {
      yield return null;
    }

    mToggleYes.gameObject.SetActive(false);
    mToggleNo.gameObject.SetActive(false);
  }
  /// <summary>
  /// Script of the whole prompt: an opening text, the yes/no choice, then the NO or YES branch.
  /// </summary>
  private IEnumerator DoShowHelpData()
  {
    yield return new WaitForSeconds(TextPauseDelay);
    yield return StartCoroutine(mTextDisplay.DoShowText(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP1)));
    yield return new WaitForSeconds(TextPauseDelay);
    yield return StartCoroutine(DoShowButtons());

    // Any other non-empty action skips both branches and goes straight to HidePanel.
    if ("NO".Equals(mAction))
    {
      yield return StartCoroutine(mTextDisplay.DoShowText(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_CLOSE)));

      yield return new WaitForSeconds(TextPauseDelay);
      yield return StartCoroutine(DoWaitForTap());

      mTextDisplay.ClearText();
      yield return StartCoroutine(DoHidePetey());
    }
    else if ("YES".Equals(mAction))
    {
      mFocusPlayer.GetCharacterPanel().SetActive(true);
      mOpponentPlayer.GetCharacterPanel().SetActive(true);

      // Hides the other panel so only this one runs the tutorial.
      mHelpCheckPanels.StartShowHelp(this);

      mTextDisplay.ClearText();
      yield return StartCoroutine(DoPlayAnimation(AnimationID.GROW_PANEL));

      mFocusPlayer.PrepareDeck();
      mOpponentPlayer.PrepareDeck();

      // Swaps the panel back for three BG overlays that DoDisplayImage later fades in and out.
      transform.FindChild("PanelData/PanelBack").gameObject.SetActive(false);
      transform.FindChild("PanelData/BG-0").gameObject.SetActive(true);
      transform.FindChild("PanelData/BG-1").gameObject.SetActive(true);
      transform.FindChild("PanelData/BG-2").gameObject.SetActive(true);

      yield return StartCoroutine(mTextDisplay.DoShowText(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP2)));
      yield return new WaitForSeconds(TextPauseDelay);
      yield return StartCoroutine(DoWaitForTap());

      mTextDisplay.ClearText();
      yield return StartCoroutine((DoMovePeteyText(mPosPeteyTextMid.localPosition)));
      // Not awaited: BG-0 fades to clear while the next text plays.
      StartCoroutine(DoDisplayImage("PanelData/BG-0", false));

      yield return StartCoroutine(mTextDisplay.DoShowText(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP3)));
      yield return new WaitForSeconds(TextPauseDelay);
      yield return StartCoroutine(DoWaitForTap());

      mTextDisplay.ClearText();
      // BG-0 covers again before BG-1 is uncovered.
      yield return StartCoroutine(DoDisplayImage("PanelData/BG-0", true));
      yield return StartCoroutine((DoMovePeteyText(mPosPeteyTextTop.localPosition)));
      StartCoroutine(DoDisplayImage("PanelData/BG-1", false));

      yield return StartCoroutine(mTextDisplay.DoShowText(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP4)));
      yield return new WaitForSeconds(TextPauseDelay);
      yield return StartCoroutine(DoWaitForTap());

      mTextDisplay.ClearText();
      yield return StartCoroutine(DoDisplayImage("PanelData/BG-1", true));
      StartCoroutine(DoDisplayImage("PanelData/BG-2", false));

      yield return StartCoroutine(mTextDisplay.DoShowText(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP5)));
      yield return new WaitForSeconds(TextPauseDelay);
      yield return StartCoroutine(DoWaitForTap());

      mTextDisplay.ClearText();
      yield return StartCoroutine(DoDisplayImage("PanelData/BG-1", false));

      // Focus player draws IDs 1 and 2 in that order, so cards[0] is the ID 1 card.
      List<GameCard> cards = new List<GameCard>();
      DrawCardsForPlayer(cards, mFocusPlayer, 1, 2, mFlip);
      mFocusPlayer.SetTimerVisible(true);
      mFocusPlayer.SetTimerLength(100);

      yield return StartCoroutine(mFocusPlayer.GetCharacterPanel().DoShowCards(cards));

      yield return StartCoroutine(mTextDisplay.DoShowText(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP6)));
      yield return new WaitForSeconds(TextPauseDelay);
      yield return StartCoroutine(DoWaitForTap());

      GameCard gameCard1 = cards[0];
      yield return StartCoroutine(mTextDisplay.DoShowText(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP7)));
      // Five simulated taps on gameCard1; this returns only after the state is back to Active.
      yield return StartCoroutine(DoSimulateTapCardToRotate(gameCard1));
      yield return new WaitForSeconds(TextPauseDelay);

      while (PanelState.State_Rotating == mState)
      {
        yield return null;
      }

      yield return StartCoroutine(DoWaitForTap());

      yield return StartCoroutine(mTextDisplay.DoShowText(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP8)));
      // Hand move runs unawaited beside the drag; both use HandMoveSpeed, so they reach the target
      // together. The drag starts from where the tap simulation left the hand.
      StartCoroutine(DoSimulateMoveHand(mPosCenterLeft.position));
      yield return StartCoroutine(DoSimulateMoveCardToBoard(gameCard1, mImageHand.transform.position, mPosCenterLeft.position));
      yield return new WaitForSeconds(TextPauseDelay);

      while (PanelState.State_Moving == mState)
      {
        yield return null;
      }

      yield return StartCoroutine(DoWaitForTap());

      // The ID 2 card is returned and the list is reused for the opponent's IDs 3 and 4, drawn
      // with the opposite flip.
      POOLBOY.RETURN(cards[1].gameObject);
      cards.Clear();
      DrawCardsForPlayer(cards, mOpponentPlayer, 3, 4, !mFlip);
      // The opponent's ID 4 card.
      GameCard gameCard2 = cards[1];

      yield return StartCoroutine(mTextDisplay.DoShowText(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP9)));
      yield return StartCoroutine(mOpponentPlayer.GetCharacterPanel().DoShowCards(cards));
      
      yield return new WaitForSeconds(TurnStartDelay); 
      // Dragged from its own screen position to the centre with no hand shown.
      yield return StartCoroutine(DoSimulateMoveCardToBoard(gameCard2, Camera.main.WorldToScreenPoint(cards[1].transform.position), mPosCenter.position));
      yield return new WaitForSeconds(TextPauseDelay);
      yield return StartCoroutine(DoWaitForTap());

      // Returns the opponent's ID 3 card; gameCard2 stays on the board.
      POOLBOY.RETURN(cards[0].gameObject);
      cards.Clear();
      // IDs 5 then 3, so cards[1] below is the ID 3 card.
      DrawCardsForPlayer(cards, mFocusPlayer, 5, 3, mFlip);

      yield return StartCoroutine(mTextDisplay.DoShowText(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP10)));
      yield return StartCoroutine(mFocusPlayer.GetCharacterPanel().DoShowCards(cards));
      yield return new WaitForSeconds(TurnStartDelay);

      GameCard gameCard3 = cards[1];
      // DoSimulateMoveHand left the hand clear and inactive, so it is placed over gameCard3's
      // screen point and made opaque again.
      mImageHand.transform.position = Camera.main.WorldToScreenPoint(gameCard3.transform.position);
      mImageHand.color = Color.white;
      mImageHand.gameObject.SetActive(true);

      StartCoroutine(DoSimulateMoveHand(mPosCenterRight.position));
      yield return StartCoroutine(DoSimulateMoveCardToBoard(gameCard3, mImageHand.transform.position, mPosCenterRight.position));

      POOLBOY.RETURN(cards[0].gameObject);
      cards.Clear();

      // gameCard2, the opponent's card at the centre, is converted using gameCard3.
      yield return StartCoroutine(DoSimulateConvertCard(gameCard2, gameCard3));
      yield return new WaitForSeconds(TextPauseDelay);
      yield return StartCoroutine(DoWaitForTap());

      yield return StartCoroutine(mTextDisplay.DoShowText(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP11)));
      // Cracks and destroys all three board cards.
      yield return StartCoroutine(DoSimulatePowerTrip(gameCard1, gameCard2, gameCard3));
      yield return new WaitForSeconds(TextPauseDelay);
      yield return StartCoroutine(DoWaitForTap());

      yield return StartCoroutine(mTextDisplay.DoShowText(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP12)));
      // Countdown runs unawaited while the text shows; a tap stops it.
      StartCoroutine(DoSimulateTimerBar());
      yield return new WaitForSeconds(TextPauseDelay);
      yield return StartCoroutine(DoWaitForTap());

      if (1 < mNumWins)
      {
        yield return StartCoroutine(mTextDisplay.DoShowText(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP13A)));
      }
      else
      {
        yield return StartCoroutine(mTextDisplay.DoShowText(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP13B)));
      }

      yield return new WaitForSeconds(TextPauseDelay);
      yield return StartCoroutine(DoWaitForTap());

      yield return StartCoroutine(mTextDisplay.DoShowText(LOCO.TEXT(LOC.ID_HELP_GAME_MODE_POWER_TRIP14)));
      yield return new WaitForSeconds(TextPauseDelay);
      yield return StartCoroutine(DoWaitForTap());
      // BG-0 is faded to clear, then the character panels are hidden.
      yield return StartCoroutine(DoDisplayImage("PanelData/BG-0", false));
      mFocusPlayer.GetCharacterPanel().SetActive(false);
      mOpponentPlayer.GetCharacterPanel().SetActive(false);
    }

    // Reached after either branch or none.
    HidePanel();
  }

  #region Animations
  /// <summary>
  /// Petey_Text and the marker transforms are all children of PanelData, so their local positions
  /// share one space. Moves in a straight line.
  /// </summary>
  private IEnumerator DoMovePeteyText(Vector3 targetPos)
  {
    Transform peteyTextTransform = transform.FindChild("PanelData/Petey_Text");
    Vector3 startPos = peteyTextTransform.localPosition;

    float timerPct = 0.0f;

    while (timerPct < 1.0f)
    {
      timerPct = Mathf.Min(timerPct + PeteyMoveSpeed * Time.deltaTime, 1.0f);

      peteyTextTransform.localPosition = Vector3.Lerp(startPos, targetPos, timerPct);
      yield return null;
    }
  }
  /// <summary>
  /// isShowing true blends from clear to HideScreenColour, covering the area; false blends from
  /// HideScreenColour to clear.
  /// </summary>
  private IEnumerator DoDisplayImage(string image, bool isShowing)
  {
    Image hideImage = transform.FindChild(image).GetComponent<Image>();

    float timerPct = 0.0f;

    while (timerPct < 1.0f)
    {
      timerPct = Mathf.Min(timerPct + DisplayImageSpeed * Time.deltaTime, 1.0f);

      hideImage.color = Color.Lerp(HideScreenColour, Color.clear, isShowing ? 1.0f - timerPct : timerPct);
      yield return null;
    }
  }
  /// <summary>
  /// Pulses the tap prompt until a tap. colourPct = |t - 0.5| / 0.5, so t = 0 gives the inactive
  /// colour, t = 0.5 the active one, and t wraps to 0 on reaching 1; TapFadeSpeed 1 means one pulse
  /// per second.
  /// </summary>
  private IEnumerator DoWaitForTap()
  {
    GameObject tapTextObject = transform.FindChild("PanelData/Text_Tap").gameObject;
    Text tapText = tapTextObject.GetComponent<Text>();

    tapText.color = TapTextColourInactive;
    tapTextObject.SetActive(true);

    float timerPct = 0.0f;
    bool isTap = false;

    while (!isTap)
    {
      timerPct = Mathf.Min(timerPct + TapFadeSpeed * Time.deltaTime, 1.0f);

      if (timerPct == 1.0f)
      {
        timerPct = 0.0f;
      }

      float colourPct = Mathf.Abs(timerPct - 0.5f) / 0.5f;
      tapText.color = Color.Lerp(TapTextColourActive, TapTextColourInactive, colourPct);

      // Tested on the first frame too, so a tap in the frame this starts counts.
      isTap = CheckForTap();

      yield return null;
    }

    tapTextObject.SetActive(false);
  }
  /// <summary>
  /// Reads only the first touch beginning this frame; the left mouse button is read only when there
  /// are no touches.
  /// </summary>
  private bool CheckForTap()
  {
    bool isTap = false;

    if (0 < Input.touchCount)
    {
      isTap = (TouchPhase.Began == Input.touches[0].phase);
    }
    else
    {
      isTap = Input.GetMouseButtonDown(0);
    }

    return isTap;
  }
  /// <summary>
  /// Appends to the caller's list without clearing it, and the deactivate loop covers every card in
  /// the list, including earlier ones. Returns the same list.
  /// </summary>
  private List<GameCard> DrawCardsForPlayer(List<GameCard> cards, Player player, int cardID1, int cardID2, bool flip)
  {
    int[] cardIds = { cardID1, cardID2 };

    foreach (int cardId in cardIds)
    {
      GameCard gameCard = player.DrawCardWithId(cardId);

      if (flip)
      {
        Vector3 zVector = gameCard.transform.localEulerAngles;
        zVector.z += 180.0f;
        gameCard.transform.localEulerAngles = zVector;
      }

      cards.Add(gameCard);
    }

    foreach (GameCard gameCard in cards)
    {
      gameCard.gameObject.SetActive(false);
    }

    return cards;
  }
  /// <summary>
  /// Moves the hand from mPosCenter to the card's screen point, then presses it five times, each
  /// press scaling the hand down and fading it to HandClickAlpha before tapping the card.
  /// </summary>
  private IEnumerator DoSimulateTapCardToRotate(GameCard gameCard)
  {
    SetState(PanelState.State_Rotating);

    Vector3 posStart = Camera.main.WorldToScreenPoint(gameCard.transform.position);

    mImageHand.transform.position = mPosCenter.position;
    mImageHand.gameObject.SetActive(true);

    float timerPct = 0.0f;

    while (timerPct < 1.0f)
    {
      timerPct = Mathf.Min(timerPct + HandMoveSpeed * Time.deltaTime, 1.0f);
      mImageHand.transform.position = Vector3.Lerp(mPosCenter.position, posStart, timerPct);
      yield return null;
    }

    Vector3 sourceScale = mImageHand.transform.localScale;
    Vector3 clickScale = sourceScale * HandClickScale;
    Color handClickColour = mImageHand.color;
    handClickColour.a = HandClickAlpha;

    // Five simulated taps.
    int rotateTimes = 5;

    while(rotateTimes > 0)
    {
      mImageHand.color = Color.white;
      timerPct = 0.0f;

      while (timerPct < 1.0f)
      {
        timerPct = Mathf.Min(timerPct + HandClickSpeed * Time.deltaTime, 1.0f);
        mImageHand.transform.localScale = Vector3.Lerp(sourceScale, clickScale, timerPct);
        yield return null;
      }

      timerPct = 0.0f;

      while (timerPct < 1.0f)
      {
        timerPct = Mathf.Min(timerPct + HandClickSpeed * Time.deltaTime, 1.0f);
        mImageHand.transform.localScale = Vector3.Lerp(clickScale, sourceScale, timerPct);
        mImageHand.color = Color.Lerp(Color.white, handClickColour, timerPct);
        yield return null;
      }

      // The same press and release pair a real tap produces, at the hand's position.
      gameCard.HandlePress(mImageHand.transform.position);
      gameCard.HandleRelease();

      yield return new WaitForSeconds(HandClickDelay);

      timerPct = 0.0f;

      while (timerPct < 1.0f)
      {
        timerPct = Mathf.Min(timerPct + HandClickSpeed * Time.deltaTime, 1.0f);
        mImageHand.color = Color.Lerp(handClickColour, Color.white, timerPct);
        yield return null;
      }

      rotateTimes--;
    }

    SetState(PanelState.State_Active);
  }
  /// <summary>
  /// Both points take the card's own z so only x and y change. The card is pressed at the start,
  /// moved each frame and released at the end, with the state Moving throughout.
  /// </summary>
  private IEnumerator DoSimulateMoveCardToBoard(GameCard gameCard, Vector3 posStart, Vector3 posTarget)
  {
    SetState(PanelState.State_Moving);

    posStart.z = gameCard.transform.position.z;
    posTarget.z = gameCard.transform.position.z;

    gameCard.HandlePress(posStart);
    float timerPct = 0.0f;

    while (timerPct < 1.0f)
    {
      timerPct = Mathf.Min(timerPct + HandMoveSpeed * Time.deltaTime, 1.0f);
      Vector3 newPosition = Vector3.Lerp(posStart, posTarget, timerPct);

      gameCard.HandleMove(newPosition);
      yield return null;
    }

    gameCard.HandleRelease();
    yield return new WaitForSeconds(HandClickDelay);
    SetState(PanelState.State_Active);
  }
  /// <summary>
  /// Moves the hand, fades it to clear at the same speed and deactivates it; callers restore its
  /// colour before reuse.
  /// </summary>
  private IEnumerator DoSimulateMoveHand(Vector3 posTarget)
  {
    Vector3 posStart = mImageHand.transform.position;

    float timerPct = 0.0f;

    while (timerPct < 1.0f)
    {
      timerPct = Mathf.Min(timerPct + HandMoveSpeed * Time.deltaTime, 1.0f);
      mImageHand.transform.position = Vector3.Lerp(posStart, posTarget, timerPct);
      yield return null;
    }

    timerPct = 0.0f;

    while (timerPct < 1.0f)
    {
      timerPct = Mathf.Min(timerPct + HandMoveSpeed * Time.deltaTime, 1.0f);
      mImageHand.color = Color.Lerp(Color.white, Color.clear, timerPct);
      yield return null;
    }

    mImageHand.gameObject.SetActive(false);
  }
  /// <summary>
  /// After CardChangeDelay, plays a tile-change particle on gameCard tinted with the focus
  /// character's tile colour, waits the battle conversion delay, then converts gameCard using
  /// playedCard.
  /// </summary>
  private IEnumerator DoSimulateConvertCard(GameCard gameCard, GameCard playedCard)
  {
    yield return new WaitForSeconds(CardChangeDelay);

    GameObject particlesCardConvert = POOLBOY.CREATE(PoolObjects.TILE_CHANGE);
    particlesCardConvert.SetActive(true);
    particlesCardConvert.transform.position = gameCard.transform.position;

    ObjectPoolParticle poolParticle = particlesCardConvert.GetComponent<ObjectPoolParticle>();
    poolParticle.SetColour(mFocusPlayer.GetCharacter().GameTileColour);
    poolParticle.StartEffect();

    yield return new WaitForSeconds(GAMETWEAK.BATTLE.CardConversionDelay);

    gameCard.ConvertCard(playedCard);
  }
  /// <summary>
  /// Explosion is started and the cards cracked, then after CardWaitForExplodeDelay all three are
  /// destroyed and their tiles reset.
  /// </summary>
  private IEnumerator DoSimulatePowerTrip(GameCard gameCard1, GameCard gameCard2, GameCard gameCard3)
  {
    yield return new WaitForSeconds(CardWaitForCrackDelay);

    gameCard1.StartExplosion(GAMETWEAK.BATTLE.CardCrackToExplodeSpeed);
    gameCard2.StartExplosion(GAMETWEAK.BATTLE.CardCrackToExplodeSpeed);
    gameCard3.StartExplosion(GAMETWEAK.BATTLE.CardCrackToExplodeSpeed);

    gameCard1.CrackCard();
    gameCard2.CrackCard();
    gameCard3.CrackCard();

    yield return new WaitForSeconds(CardWaitForExplodeDelay);

    gameCard1.StartDestroyAnimation();
    gameCard2.StartDestroyAnimation();
    gameCard3.StartDestroyAnimation();

    gameCard1.GetTile().Reset();
    gameCard2.GetTile().Reset();
    gameCard3.GetTile().Reset();

    yield return new WaitForSeconds(CardExplodeDelay);
  }
  /// <summary>
  /// Counts down real seconds from the player's current timer length; a length of 100 takes 100
  /// seconds unless tapped. Always ends with the timer at 0 and the fuse hidden.
  /// </summary>
  private IEnumerator DoSimulateTimerBar()
  {
    float timerBar = mFocusPlayer.GetTimerLength();
    mFocusPlayer.SetFuseVisible(true);

    while (timerBar > 0.0f)
    {
      timerBar = Mathf.Max(timerBar - Time.deltaTime, 0.0f);
      mFocusPlayer.SetTimerLength(timerBar);

      if (CheckForTap())
      {
        break;
      }

      yield return null;
    }

    mFocusPlayer.SetTimerLength(0.0f);
    mFocusPlayer.SetFuseVisible(false);
  }
  #endregion

  #region Debug
  /// <summary>
  /// Logs and assigns only when the state actually changes.
  /// </summary>
  private void SetState(PanelState newState)
  {
    if (mState != newState)
    {
      DEBUG.LOG("Switching panel state from {0} to {1}", mState, newState);
      mState = newState;
    }
  }
  #endregion
}
