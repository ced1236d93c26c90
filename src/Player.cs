/*
 * Represents one participant in a match: its deck, current hand, win count, and the UI pieces
 * taken from its character panel. SetPanels must run before most calls, because it caches the life
 * meter and fuse timer that the health and timer methods forward to. SetCharacter must run before
 * drawing cards or setting match intensity, because it sets up the deck and the particle systems.
 * Drawing checks the active game modifiers for hidden numbers and lucky dip, and takes card
 * objects from a shared pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player
{
	public Player()
	{
		mDeck = new Deck();
		mCharacter = null;
		mCharacterPanel = null;
		mActive = false;
		mWins = 0;
		mCards = new List<GameCard>();
		mLifeMeter = null;
		mFuseTimer = null;
		mParticleSystem1 = null;
		mParticleSystem2 = null;
		mIntensity = 0;
		mGameTracker = null;
		mTapHintCount = 0;
	}

	public CharacterGamePanel	GetCharacterPanel()
	{
		return mCharacterPanel;
	}

	public void	SetPanels(CharacterGamePanel characterPanel, ModifierPanel modifierPanel)
	{
		DEBUG.ASSERT(null != characterPanel, "Character panel is null!");
		mCharacterPanel = characterPanel;
		// The panel is stored before its life meter and timer are read, and the hearts are cleared
		// straight away.
		mLifeMeter = mCharacterPanel.GetLifeMeter();
		mLifeMeter.ClearHearts();
		mFuseTimer = mCharacterPanel.GetTimer();
		DEBUG.ASSERT(null != modifierPanel, "Modifier panel is null!");
		mModifierPanel = modifierPanel;
		// Passes whatever SetGameTracker last set, or null if it has not been called yet.
		mModifierPanel.Init(mGameTracker, this);
	}

	public void	SetGameTracker(GameTracker gameTracker)
	{
		mGameTracker = gameTracker;
	}

	public GameTracker	GetGameTracker()
	{
		return mGameTracker;
	}

	public bool	IsActive()
	{
		return mActive;
	}

	public void SetActive(bool active)
	{
		mActive = active;
	}

	public void SetPanelActive(bool active)
	{
		mCharacterPanel.SetActive(active);
	}

	public float	GetPlayingFieldPercent()
	{
		// Maps the field's local y from the range -|PlayingFieldPosMaxY| to +|PlayingFieldPosMaxY|
		// onto 0 to 1. With a max of 5, y = 0 gives 0.5 and y = -5 gives 0.
		float	minPos = -Mathf.Abs(GAMETWEAK.BATTLE.PlayingFieldPosMaxY);
		float	maxPos = -minPos;
		float	playingFieldYPos = mCharacterPanel.GetPlayingFieldTransform().localPosition.y;
		return (playingFieldYPos - minPos)/(maxPos - minPos);
	}

	public void	SetPlayingFieldPercent(float playingFieldPct)
	{
		float	minPos = -Mathf.Abs(GAMETWEAK.BATTLE.PlayingFieldPosMaxY);
		float	maxPos = -minPos;
		Vector3	pos = mCharacterPanel.GetPlayingFieldTransform().localPosition;
		// Inverse of GetPlayingFieldPercent. Values outside 0 to 1 are not clamped, so they place
		// the field beyond the range.
		pos.y = minPos + playingFieldPct*(maxPos - minPos);
		mCharacterPanel.GetPlayingFieldTransform().localPosition = pos;
	}

	public int	GetMaxHealth()
	{
		return mLifeMeter.GetMaxHearts();
	}

	public void	SetMaxHealth(int maxHealth)
	{
		// Non-positive values only assert and leave the meter unchanged.
		if (0 < maxHealth)
		{
			mLifeMeter.gameObject.SetActive(true);
			mLifeMeter.SetMaxHearts(maxHealth);
		}
		else
		{
			DEBUG.ASSERT(false, "Invalid max health: {0}", maxHealth);
		}
	}

	public IEnumerator	AddHealth()
	{
		return mLifeMeter.AddHeart(1);
	}

	public int	GetHealth()
	{
		return mLifeMeter.GetHearts();
	}

	public IEnumerator	DoTakeDamage(int damage)
	{
		// Damage is capped at the current hearts, so the stat records only hearts actually lost.
		// For example, 3 damage with 2 hearts records 2.
		int	clampDamage = Mathf.Min(damage, GetHealth());
		GAMESTATS.INCREASE(this, GameStatTracker.StatDataType.DAMAGE_TAKEN, clampDamage);
		mCharacterPanel.ShowCharacterHit();
		return mLifeMeter.DoTakeDamage(clampDamage);
	}

	public bool	IsFullHealth()
	{
		return mLifeMeter.IsFullHealth();
	}

	public bool	IsAlive()
	{
		return mLifeMeter.IsAlive();
	}

	public void ClearHeartBeat()
	{
		mLifeMeter.ClearHeartBeat();
	}

	public Character	GetCharacter()
	{
		return mCharacter;
	}

	public void SetTimerVisible(bool isVisible)
	{
		mFuseTimer.SetVisible(isVisible);
	}

	public void SetFuseVisible(bool isVisible)
	{
		mFuseTimer.SetFuseVisible(isVisible);
	}

	public void SetMaxTimerLength(float maxTimerLength)
	{
		mFuseTimer.SetMaxTimerLength(maxTimerLength);
	}

	public float GetTimerLength()
	{
		return mFuseTimer.GetTimerLength();
	}

	public void SetTimerLength(float currTimerLength)
	{
		mFuseTimer.SetTimerLength(currTimerLength);
	}

	public void	ReduceTimer(float timerLength)
	{
		mFuseTimer.ReduceTimer(timerLength);
	}

	public bool IsTimerDone()
	{
		return mFuseTimer.IsDone();
	}

	public void	PreparePanel()
	{
		mCharacterPanel.PrepareGameSettingsPanel();
	}

	public void SetCharacter(Character character)
	{		
		if (null != character)
		{
			mCharacter = character;
			mDeck.SetCharacter(mCharacter);
			Transform	playingField = mCharacterPanel.GetPlayingFieldTransform();
			// Each optional effect is spawned at the playing field and parented to it, then given
			// a fixed local offset and flipped 180 degrees about z.
			if (null != mCharacter.Particle1Effect)
			{
				GameObject gameObject = (GameObject)MonoBehaviour.Instantiate(mCharacter.Particle1Effect, playingField.position, Quaternion.identity);
				gameObject.transform.SetParent(playingField);
				gameObject.transform.localPosition = new Vector3(0.0f, -0.5f, 9.5f);
				gameObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
				mParticleSystem1 = gameObject.GetComponent<ParticleSystem>();
				mParticleSystem1.startColor = mCharacter.GameParticle1Colour;
			}			
			if (null != mCharacter.Particle2Effect)
			{
				GameObject gameObject = (GameObject)MonoBehaviour.Instantiate(mCharacter.Particle2Effect, playingField.position, Quaternion.identity);
				gameObject.transform.SetParent(playingField);
				gameObject.transform.localPosition = new Vector3(0.0f, 0.25f, 9.5f);
				gameObject.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
				mParticleSystem2 = gameObject.GetComponent<ParticleSystem>();
				mParticleSystem2.startColor = mCharacter.GameParticle2Colour;
			}
		}
		else
		{
			DEBUG.ASSERT(false, "Character is null!");
		}
	}

	public void	SetMatchIntensity(int matchIntensity)
	{
		// Intensity has a floor of 1, where the base particle count and lifetime apply. Each level
		// above adds NumCharacterParticlesIncrease particles and ParticleLifetimeAdjust seconds,
		// and lifetime never drops below 1. This needs the first particle system, which
		// SetCharacter creates only when Particle1Effect is set.
		mIntensity = Mathf.Max(matchIntensity, 1);
		mParticleSystem1.maxParticles = GAMETWEAK.BATTLE.NumCharacterParticles + ((mIntensity - 1)*GAMETWEAK.BATTLE.NumCharacterParticlesIncrease);
		mParticleSystem1.startLifetime = Mathf.Max(GAMETWEAK.BATTLE.ParticleLifetimeStart + ((mIntensity - 1)*GAMETWEAK.BATTLE.ParticleLifetimeAdjust), 1.0f);
	}

	public void	IncreaseMatchIntensity()
	{
		// mIntensity starts at 0, so the first call sets intensity 1.
		SetMatchIntensity(mIntensity + 1);
	}

	public void	ResetData()
	{
		// Clears wins, hearts and timer but keeps the deck, the hand, the intensity and the tap
		// hint count.
		mWins = 0;
		mLifeMeter.ClearHearts();
		mFuseTimer.SetTimerLength(0.0f);
	}

	public int	GetWins()
	{
		return mWins;
	}

	public void AddWin()
	{
		++mWins;
	}

	public IEnumerator	StartTurn()
	{
		return mCharacterPanel.DoStartTurn();
	}

	public IEnumerator	EndTurn()
	{
		return mCharacterPanel.DoEndTurn();
	}

	public List<GameCard>	GetCards()
	{
		return mCards;
	}

	public void	ClearCards()
	{
		mCards.Clear();
	}

	public void PrepareDeck()
	{
		mDeck.PrepareDeck();
	}

	/// <summary>
	/// Replaces the current hand with cardCount new cards. The deck is refilled whenever it
	/// empties, so any count can be drawn while the card pool has free cards. On a null character
	/// or non-positive count the hand is left empty.
	/// </summary>
	public List<GameCard>	DrawCards(int cardCount)
	{
		mCards.Clear();
		if (null != mCharacter)
		{
		    if (0 < cardCount)
		    {
				bool	shouldHideNumbers = GAMEMODS.ISACTIVE(GAMEMODIFIER.BLIND_NUMBERS);
				int	luckyDipCardIndex = -1;
				if (GAMEMODS.ISACTIVE(GAMEMODIFIER.LUCKY_DIP))
				{
					// Picks hand position 0 or 1 as the lucky dip card; in a one-card hand,
					// position 1 is never reached.
					luckyDipCardIndex = Random.Range(0, 2);
				}
				while (mCards.Count < cardCount)
				{
					if (0 >= mDeck.GetCardCount())
					{
						mDeck.PrepareDeck();
					}

					bool			isLuckyDip = (luckyDipCardIndex == mCards.Count);
					CardData		cardData = mDeck.GetNextCard();
					// The lucky dip card always shows its numbers, even while blind numbers is
					// active.
					bool			shouldShowNumbersForDrawnCard = (!shouldHideNumbers || isLuckyDip);
					MELODY.PLAYSFXONESHOT(AUDIO.SFX_TILE_APPEARS);
					GameObject		cardObject = POOLBOY.CREATE(PoolObjects.CARD);
					if (null == cardObject)
					{
						// An empty pool ends the loop early, leaving a hand shorter than
						// cardCount.
						break;
					}
					cardObject.SetActive(true);
					GameCard		gameCard = cardObject.GetComponent<GameCard>();
					gameCard.Reset();
					gameCard.SetCardData(cardData);
					gameCard.SetPlayer(this);
					gameCard.SetCardState(GameCard.CardState.State_Hand);
					gameCard.SetLuckyDip(isLuckyDip);
					gameCard.SetNumbersVisible(shouldShowNumbersForDrawnCard);
					// Random starting rotation of 0 to FACE_MAX minus 1 clockwise steps.
					int clockwiseRotation = Random.Range(0, CommonDefines.FACE_MAX);
					gameCard.RotateClockwise(clockwiseRotation);
					gameCard.SetGameTracker(mGameTracker);
					mCards.Add(gameCard);
				}

				// Every drawn card ends up inactive after setup.
				foreach (GameCard card in mCards)
				{
					card.gameObject.SetActive(false);
				}
		    }
		    else
		    {
		        DEBUG.ASSERT(false, "Card count should be > 0!");
		    }
		}
		else
		{
			DEBUG.ASSERT(false, "Character is null so the deck will not be set up correctly!");
		}
		return mCards;
	}

	/// <summary>
	/// Adds one card to the existing hand without clearing it and without lucky dip, blind number
	/// or rotation handling. Returns null when no character is set or the card pool has no free card.
	/// </summary>
	public GameCard	DrawCardWithId(int cardID)
	{
		GameCard currentCard = null;
		if (null != mCharacter)
		{
			GameObject cardObject = POOLBOY.CREATE(PoolObjects.CARD);
			if (null == cardObject)
			{
				return null;
			}
			cardObject.SetActive(true);
			CardData cardData = mDeck.GetCardWithID(cardID);
			currentCard = cardObject.GetComponent<GameCard>();
			currentCard.Reset();
			currentCard.SetCardData(cardData);
			currentCard.SetPlayer(this);
			currentCard.SetCardState(GameCard.CardState.State_Hand);
			currentCard.SetGameTracker(mGameTracker);
			mCards.Add(currentCard);
		}
		return currentCard;
	}

	public Sprite	GetCardImage(int cardID)
	{
		Sprite	cardImage = null;
		if (null != mDeck)
		{
			cardImage = mDeck.GetCardImageByID(cardID);
		}		
		return cardImage;
	}

	public void ShowTapHint()
	{
		// Shown at most TapHintCountMax times over this player's lifetime, since nothing here
		// resets the count.
		if (mTapHintCount < GAMETWEAK.BATTLE.TapHintCountMax)
		{
			mCharacterPanel.ShowTapHint();
			++mTapHintCount;
		}
	}

	public void	HideTapHint()
	{
		mCharacterPanel.HideTapHint();
	}

	public IEnumerator	ShowModifiersPanel(List<GameModifier> gameModifiers)
	{
		return mModifierPanel.DoShowModifiers(gameModifiers);
	}


	private Deck			mDeck;
	private Character		mCharacter;
	private CharacterGamePanel	mCharacterPanel;
	private bool			mActive;
	private int			mWins;
	private List<GameCard>		mCards;
	private LifeMeter		mLifeMeter;
	private FuseTimer		mFuseTimer;
	/// <summary>
	/// Created in SetCharacter only when the character supplies the matching effect.
	/// </summary>
	private ParticleSystem		mParticleSystem1;
	private ParticleSystem		mParticleSystem2;
	/// <summary>
	/// Zero until SetMatchIntensity or IncreaseMatchIntensity runs; set values are at least 1.
	/// </summary>
	private int			mIntensity;
	private GameTracker		mGameTracker;
	private ModifierPanel		mModifierPanel;
	private int			mTapHintCount;
}
