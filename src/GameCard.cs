/*
 * Drives one playing card through hand, drag, placement and destruction. Press, move and release
 * input select the card, drag it while tinting the tracker's closest tile, then run
 * DoCardAnimation, which either places the card on that tile or sends it back to the hand,
 * rotating it on a quick tap. Face values are read from the card's own CardData through
 * mRotationTimes, so a turned card reports the value now facing each direction. SetCardData,
 * SetPlayer and SetGameTracker must run before input or value lookups, and StartDestroyAnimation
 * and StartExplosion later crack, glow and blow up the card, ending in State_Done.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class GameCard : Control
{
	/// <summary>
	/// Child object names looked up in Awake; the prefab needs children with exactly these names.
	/// </summary>
	private class GameObjectID
	{
		public static string TEXT_0 = "Text0";
		public static string TEXT_1 = "Text1";
		public static string TEXT_2 = "Text2";
		public static string TEXT_3 = "Text3";
		public static string IMAGE_CRACKED = "ImageCracked";
		public static string IMAGE_GLOW = "ImageGlow";
	}

	public enum CardState
	{
		State_Idle,
		State_Hand,
		State_Selected,
		State_Animating,
		State_Board,
		State_Exploding,
		State_Done,
	}

	public enum RotationType
	{
		Rotation_CW,
		Rotation_CCW,
	}

	static int CARD_ORDER_SELECTED = 1;
	static int CARD_ORDER_NORMAL = 0;

	/// <summary>
	/// Number labels indexed by stored face, not by screen direction; they turn with the card's
	/// transform.
	/// </summary>
	private TextMesh[] mTextValues = new TextMesh[4];
	private Vector3[] mDefaultScaleTextValues = new Vector3[] {
		Vector3.zero,
		Vector3.zero,
		Vector3.zero,
		Vector3.zero
	};
	
	private MeshRenderer[] mTextRenderers = new MeshRenderer[4];
	private SpriteRenderer mImageCracked, mImageGlow;
	/// <summary>
	/// mRotationTimes is the net clockwise quarter turns modulo FACE_MAX and drives the face
	/// lookup; mRotationCount counts animated rotations for the limited-rotation rule.
	/// </summary>
	private int mRotationTimes, mRotationCount;

	/// <summary>
	/// mStartPos is where a drag began and where an unplaced card returns; mOffsetPos keeps the
	/// grab point under the finger.
	/// </summary>
	private Vector3 mStartPos = Vector3.zero;
	private Vector3 mOffsetPos = Vector3.zero;

	private GameBoardTile mGameBoardTile;

	private CardData mCardData;
	private Player mPlayer;

	private RotationType mRotationType;
	private GameTracker mGameTracker;

	private SpriteRenderer mImageRenderer;
	private bool mLuckyDip;
	private CardState mCardState = CardState.State_Idle;
	/// <summary>
	/// Seconds held while selected; a short hold with little movement counts as a tap that rotates
	/// the card.
	/// </summary>
	private float mSelectedTimer;


	private void Awake()
	{
		mImageRenderer = transform.GetComponent<SpriteRenderer>();
		string[] sTextValueIds = new string[] {
			GameObjectID.TEXT_0,
			GameObjectID.TEXT_1,
			GameObjectID.TEXT_2,
			GameObjectID.TEXT_3
		};

		for(int ctr = 0; ctr < sTextValueIds.Length; ctr++)
		{
			Transform trFace = transform.FindChild(sTextValueIds[ctr]);
			mTextValues[ctr] = trFace.GetComponent<TextMesh>();
			mDefaultScaleTextValues[ctr] = mTextValues[ctr].transform.localScale;
			mTextRenderers[ctr] = trFace.GetComponent<MeshRenderer>();
		}

		mImageCracked = transform.FindChild(GameObjectID.IMAGE_CRACKED).GetComponent<SpriteRenderer>();
		mImageGlow = transform.FindChild(GameObjectID.IMAGE_GLOW).GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
		if (CardState.State_Selected == mCardState)
		{
			mSelectedTimer += Time.deltaTime;
		}
	}

	public void SetGameTracker(GameTracker gameTracker) { mGameTracker = gameTracker; }
	public GameBoardTile GetTile() { return mGameBoardTile; }
	
	/// <summary>
	/// Prepares a pooled card for reuse: drops any tile highlight, hides the crack and glow, and
	/// clears both the visual and the counted rotation.
	/// </summary>
	public void Reset()
	{
		ResetGameBoardTile();

		mImageGlow.color = Color.clear;
		mImageGlow.gameObject.SetActive(false);

		mImageCracked.gameObject.SetActive(false);

		transform.eulerAngles = Vector3.zero;

		mRotationTimes = 0;
		mRotationCount = 0;
	}

	public int GetID()
	{
		int value = -1;

		if (null != mCardData)
		{
			value = mCardData.ID;
		}
		else
		{
			DEBUG.ASSERT(false, "Card data is null!");
		}

		return value;
	}

	public int GetValue(int face)
	{
		int value = -1;

		if (null != mCardData)
		{
			if (0 <= face &&
				CommonDefines.FACE_MAX > face)
			{
				// Maps a screen direction back to the stored face by undoing the clockwise turns;
				// if FACE_MAX is 4, one turn and face 0 give (0 + 1*3) % 4 = 3, so stored face 3
				// now sits in direction 0.
				int calcFace = (face + (mRotationTimes * (CommonDefines.FACE_MAX - 1))) % CommonDefines.FACE_MAX;
				value = mCardData.GetFaceValue(calcFace);
			}
			else
			{
				DEBUG.ASSERT(false, "Invalid face value: {0}", face);
			}
		}
		else
		{
			DEBUG.ASSERT(false, "Card data is null!");
		}

		return value;
	}

	public void SetCardData(CardData cardData)
	{
		// The card keeps its own CardData instance filled by CopyCardData, so a later lucky dip's
		// AddToFaceValues acts on that instance; labels are written in stored face order.
		mCardData = new CardData();
		mCardData.CopyCardData(cardData);

		mImageRenderer.sprite = mCardData.ImageCard;

		for (int ctr = 0; ctr < CommonDefines.FACE_MAX; ++ctr)
		{
			mTextValues[ctr].text = mCardData.GetFaceValue(ctr).ToString();
		}
	}

	public void SetCardState(CardState cardState)
	{
		DEBUG.LOG("Card state from {0} to {1}", mCardState, cardState);
		mCardState = cardState;
	}

	public void SetRotationType(RotationType rotationType) { this.mRotationType = rotationType; }

	public void CrackCard()
	{
		mImageCracked.gameObject.SetActive(true);
	}

	/// <summary>
	/// Does nothing without an owner. The sound depends on opponent health: above 1 plays the
	/// normal start sound, exactly 1 the final one, and 0 or less none.
	/// </summary>
	public void StartDestroyAnimation()
	{
		if(null != mPlayer)
		{
			Character character = mPlayer.GetCharacter();

			int iOpponentHealth = mGameTracker.GetOpponent(mPlayer).GetHealth();
			if(1 < iOpponentHealth)
			{
				MELODY.PLAYSFXONESHOT(AUDIO.SFX_EXPLODE_START);
			}
			else if(1 == iOpponentHealth)
			{
				MELODY.PLAYSFXONESHOT(AUDIO.SFX_FINAL_EXPLODE_START);
			}

			// Each configured attack particle prefab is spawned at the card and tinted with the
			// owner's tile colour; unset prefabs are skipped.
			if (null != GAMETWEAK.BATTLE.ParticleCardAttack1)
			{
				GameObject goPart1 = GameObject.Instantiate(GAMETWEAK.BATTLE.ParticleCardAttack1);
				goPart1.transform.position = transform.position;

				GenericParticle genericParticle = goPart1.GetComponent<GenericParticle>();
				genericParticle.SetColour(character.GameTileColour);
				genericParticle.Start();
			}

			if (null != GAMETWEAK.BATTLE.ParticleCardAttack2)
			{
				GameObject goPart2 = GameObject.Instantiate(GAMETWEAK.BATTLE.ParticleCardAttack2);
				goPart2.transform.position = transform.position;

				GenericParticle genericParticle = goPart2.GetComponent<GenericParticle>();
				genericParticle.SetColour(character.GameTileColour);
				genericParticle.Start();
			}

			if (null != GAMETWEAK.BATTLE.ParticleCardAttack3)
			{
				GameObject goPart3 = GameObject.Instantiate(GAMETWEAK.BATTLE.ParticleCardAttack3);
				goPart3.transform.position = transform.position;

				GenericParticle genericParticle = goPart3.GetComponent<GenericParticle>();
				genericParticle.SetColour(character.GameTileColour);
				genericParticle.Start();
			}

			CrackCard();
		}
	}

	public void StartExplosion(float crackExplodeSpeed)
	{
		StartCoroutine(DoStartExplosion(crackExplodeSpeed));
	}

	public bool IsDone() { return CardState.State_Done == mCardState; }

	public bool IsExploding() { return CardState.State_Exploding == mCardState; }

	public Player GetPlayer() { return mPlayer; }
	public void SetPlayer(Player player) { this.mPlayer = player; }

	/// <summary>
	/// Turns the card instantly with no animation or sound; mRotationCount is left alone, so these
	/// turns do not count toward the limited-rotation rule.
	/// </summary>
	public void RotateClockwise(int times)
	{
		Vector3 rotationAngles = transform.eulerAngles;
		while (0 < times)
		{
			rotationAngles.z -= 90.0f;
			mRotationTimes = (mRotationTimes + 1) % CommonDefines.FACE_MAX;
			--times;
		}

		transform.eulerAngles = rotationAngles;
	}

	/// <summary>
	/// Hands this card to the owner of activeGameCard: copies that card's tile colour onto this
	/// card's tile and swaps the sprite to the new owner's image for the same ID, so both cards
	/// must be on tiles.
	/// </summary>
	public void ConvertCard(GameCard activeGameCard)
	{
		Player player = activeGameCard.GetPlayer();

		GetTile().SetColour(activeGameCard.GetTile().GetColour());
		SetPlayer(player);

		mImageRenderer.sprite = player.GetCardImage(GetID());
	}

	/// <summary>
	/// Starts a drag only for a card in hand, while the settings panel is closed and the tracker
	/// reports no selected card.
	/// </summary>
	public override void HandlePress(Vector3 screenPos)
	{
		if(false == mPlayer.GetCharacterPanel().IsGameSettingsActive() &&
			false == mPlayer.GetGameTracker().IsCardSelected())
		{
			if(CardState.State_Hand == mCardState)
			{
				mStartPos = transform.position;
				SetSortingLayerOrder(GameCard.CARD_ORDER_SELECTED);

				// Offset between card and touch point, so the card follows the finger instead of
				// snapping its centre to it.
				mOffsetPos = transform.position - Camera.main.ScreenToWorldPoint(screenPos);

				transform.localScale = GAMETWEAK.CARD.CardSelectedScale;

				mSelectedTimer = 0.0f;

				SetCardState(CardState.State_Selected);
				mGameTracker.SetSelectedCard(this);

				mPlayer.HideTapHint();
			}
		}
	}

	/// <summary>
	/// Release always starts the coroutine, which does nothing unless the card is still selected.
	/// </summary>
	public override void HandleRelease()
	{
		StartCoroutine(DoCardAnimation());
	}

	public override void HandleMove(Vector3 screenPos)
	{
		if (CardState.State_Selected == mCardState)
		{
			transform.position = Camera.main.ScreenToWorldPoint(screenPos) + mOffsetPos;

			// The previous tile's tint is cleared before the closest tile is looked up, so only
			// the current target stays tinted; the result may be null.
			ResetGameBoardTile();
			mGameBoardTile = mGameTracker.GetClosestTile();
			if(null != mGameBoardTile)
			{
				mGameBoardTile.SetColour(mPlayer.GetCharacter().GameTileColour);
			}
		}
	}

	public void SetNumbersVisible(bool isVisible)
	{
		for (int num = 0; num < CommonDefines.FACE_MAX; ++num)
		{
			mTextValues[num].color = isVisible ? Color.white : Color.clear;
		}
	}

	/// <summary>
	/// When enabled, applies one weighted change to all faces and shows ? until placement. With
	/// weights increase 2, decrease 1, no change 1, Range(0, 4) gives 0 or 1 for +1, 2 for -1 and 3
	/// for no change; a zero total changes nothing.
	/// </summary>
	public void SetLuckyDip(bool isLuckyDip)
	{
		mLuckyDip = isLuckyDip;
		if(mLuckyDip)
		{
			int totalWeight = GAMETWEAK.CARD.LuckyDipIncreaseWeight + GAMETWEAK.CARD.LuckyDipDecreaseWeight + GAMETWEAK.CARD.LuckyDipNoChangeWeight;
			if(0 < totalWeight)
			{
				int valueChange = 0;
				int randomValue = UnityEngine.Random.Range(0, totalWeight);
				if (GAMETWEAK.CARD.LuckyDipIncreaseWeight > randomValue)
				{
					valueChange = 1;
				}
				else if(randomValue < (GAMETWEAK.CARD.LuckyDipIncreaseWeight + GAMETWEAK.CARD.LuckyDipDecreaseWeight))
				{
					valueChange = -1;
				}

				DEBUG.LOG("Lucky Dip weight value {0} total weight {1} value {2}", randomValue, totalWeight, valueChange);
				mCardData.AddToFaceValues(valueChange);

				for (int face = CommonDefines.FACE_NORTH; face < CommonDefines.FACE_MAX; ++face)
				{
					mTextValues[face].text = "?";
				}
			}
		}
	}

	public void ResetGameBoardTile()
	{
		if(null != mGameBoardTile)
		{
			mGameBoardTile.ResetColour();
		    mGameBoardTile = null;
		}
	}

	public void SetFaceAlphaSize(int face, float size, float alpha)
	{
		// Uses the same direction-to-face mapping as GetValue, so the label shown in that
		// direction is the one altered; size multiplies the label's scale captured in Awake.
		int calcFace = (face + (mRotationTimes * (CommonDefines.FACE_MAX - 1))) % CommonDefines.FACE_MAX;
		
		TextMesh fs = mTextValues[calcFace];
		Color mColor = fs.color;
		mColor.a = alpha;
		fs.color = mColor;

		mTextValues[calcFace].transform.localScale = size * mDefaultScaleTextValues[calcFace];
	}

	/// <summary>
	/// Runs on release. Over a tile the card claims it, glides there, reveals its values and grows
	/// to board scale; otherwise it may wobble or rotate, glides back and returns to hand. Both
	/// paths lower the sorting order and call ReleaseCard.
	/// </summary>
	private System.Collections.IEnumerator DoCardAnimation()
	{
		if (CardState.State_Selected == mCardState)
		{
			SetCardState(CardState.State_Animating);

			if(null != mGameBoardTile)
			{
				mGameBoardTile.SetGameCard(this);

				Vector3 posTile = mGameBoardTile.transform.position;
				--posTile.z;

				yield return StartCoroutine(DoCardMovement(posTile));

				if (true == mLuckyDip)
				{
					// Remove the ? from the lucky dip
					for (int face = CommonDefines.FACE_NORTH; face < CommonDefines.FACE_MAX; ++face)
					{
						mTextValues[face].text = mCardData.GetFaceValue(face).ToString();
					}
				}

				if(CommonDefines.CARD_ID_BOMB != mCardData.ID)
				{
					SetNumbersVisible(true);
				}

				MELODY.PLAYSFXONESHOT(AUDIO.SFX_PLACE_TILE);
		
				float timerPct = 0.0f;
				while(timerPct < 1.0f)
				{
					timerPct = Mathf.Min(timerPct + (GAMETWEAK.CARD.CardBoardSpeed * Time.deltaTime), 1.0f);

					// Lerps from the current scale with a rising factor, so growth eases out and
					// lands on CardBoardScale once the factor reaches 1.
					transform.localScale = Vector3.Lerp(transform.localScale, GAMETWEAK.CARD.CardBoardScale, timerPct);
					yield return null;
				}

				SetCardState(CardState.State_Board);
			}
			else
			{
				// Under no-rotation, or limited rotation after three animated rotations, every
				// release off the board wobbles the card instead of rotating it.
				if	(
						GAMEMODS.ISACTIVE(GAMEMODIFIER.NO_CARD_ROTATION) ||
						(GAMEMODS.ISACTIVE(GAMEMODIFIER.LIMITED_CARD_ROTATION) && 3 <= mRotationCount)
					)
				{
					yield return StartCoroutine(DoCardNoRotation());
				}
				else if(
					mSelectedTimer <= GAMETWEAK.CARD.CardTapRotateDelay &&
					GAMETWEAK.CARD.CardMinDistRotate >= Vector3.Distance(transform.position, mStartPos))
				{
					yield return StartCoroutine(DoCardRotation());
				}
		  
				if(transform.position != mStartPos)
				{
					yield return StartCoroutine(DoCardMovement(mStartPos));
				}

				transform.localScale = GAMETWEAK.CARD.CardHandScale;
				SetCardState(CardState.State_Hand);
			}

			SetSortingLayerOrder(CARD_ORDER_NORMAL);

			mGameTracker.ReleaseCard(this);
		}
	}

	/// <summary>
	/// Progress advances CardMoveSpeed per second, so a speed of 2 takes about half a second;
	/// CardMovementCurve shapes that progress into the lerp between start and target.
	/// </summary>
	private System.Collections.IEnumerator DoCardMovement(Vector3 targetPos)
	{
		float cardMoveSpeed = GAMETWEAK.CARD.CardMoveSpeed;
		Vector3 startPos = transform.position;

		float timerPct = 0.0f;
		while (timerPct < 1.0f)
		{
			timerPct = Mathf.Min(timerPct + (cardMoveSpeed * Time.deltaTime), 1.0f);

			float movementAmount = GAMETWEAK.CARD.CardMovementCurve.Evaluate(timerPct);
			transform.position = Vector3.Lerp(startPos, targetPos, movementAmount);   
			
			yield return null;
		}
	}

	/// <summary>
	/// Swings the card by CardNoRotationAmplitude times the curve around its start angle, then
	/// snaps back to that angle, leaving mRotationTimes and mRotationCount unchanged.
	/// </summary>
	private System.Collections.IEnumerator DoCardNoRotation()
	{
		MELODY.PLAYSFXONESHOT(AUDIO.SFX_TILE_NO_ROTATE);
		
		Vector3 startRotationAngles = transform.eulerAngles;
		Vector3 rotationAngles = transform.eulerAngles;

		float cardNoRotAmp = GAMETWEAK.BATTLE.CardNoRotationAmplitude;
		float cardNoRotSpeed = GAMETWEAK.BATTLE.CardNoRotationSpeedFactor * ((true == GAMEMODS.ISACTIVE(GAMEMODIFIER.SLOW_CARD_ROTATION)) ? GAMETWEAK.CARD.CardSlowRotationSpeed : GAMETWEAK.CARD.CardRotationSpeed);

		float timerPct = 0.0f;
		while (1.0f > timerPct)
		{
			timerPct = Mathf.Min(timerPct + (cardNoRotSpeed * Time.deltaTime), 1.0f);

			float rotationAmount = cardNoRotAmp * GAMETWEAK.BATTLE.CardNoRotationCurve.Evaluate(timerPct);
			rotationAngles.z = startRotationAngles.z + rotationAmount;
			transform.eulerAngles = rotationAngles;

			yield return null;
		}
		
		transform.eulerAngles = startRotationAngles;
	}

	/// <summary>
	/// Turns a quarter step in mRotationType's direction, flipped half the time when random
	/// rotation is active since Range(0, 2) yields 0 or 1, and records the turn only after the
	/// animation ends.
	/// </summary>
	private System.Collections.IEnumerator DoCardRotation()
	{
		bool isRandomCardRotation = GAMEMODS.ISACTIVE(GAMEMODIFIER.RANDOM_CARD_ROTATION);

		Vector3 startRotationAngles = transform.eulerAngles;

		Vector3 targetRotationAngles = transform.eulerAngles;
		bool rotateCW = (RotationType.Rotation_CW == mRotationType);

		if(true == isRandomCardRotation)
		{
			int rndValue = UnityEngine.Random.Range(0, 2);
			if(1 == rndValue)
			{
				rotateCW = !rotateCW;
			}
		}

		if(true == rotateCW)
		{
			targetRotationAngles.z -= 90.0f;
		}
		else
		{
			targetRotationAngles.z += 90.0f;
		}

		MELODY.PLAYSFXONESHOT(AUDIO.SFX_TILE_ROTATE);

		float cardRotationSpeed = (true == GAMEMODS.ISACTIVE(GAMEMODIFIER.SLOW_CARD_ROTATION)) ? GAMETWEAK.CARD.CardSlowRotationSpeed : GAMETWEAK.CARD.CardRotationSpeed;
		float timerPct = 0.0f;
		while (timerPct < 1.0f)
		{
			timerPct = Mathf.Min(timerPct + (cardRotationSpeed * Time.deltaTime), 1.0f);

			float rotationAmount = GAMETWEAK.CARD.CardRotationCurve.Evaluate(timerPct);
			transform.eulerAngles = Vector3.Lerp(startRotationAngles, targetRotationAngles, rotationAmount);
			
			yield return null;
		}

		if (true == rotateCW)
		{
			mRotationTimes = (mRotationTimes + 1) % CommonDefines.FACE_MAX;
		}
		else
		{
			// A counter-clockwise turn adds 3, which is one step back when FACE_MAX is 4 and keeps
			// the value non-negative.
			mRotationTimes = (mRotationTimes + 3) % CommonDefines.FACE_MAX;
		}

		++mRotationCount;
	}

	/// <summary>
	/// Glow progress rises crackExplodeSpeed per second from clear to white along the curve; then a
	/// pooled explosion tinted with the owner's colour is placed one unit lower on z and the card
	/// becomes done, so an owner is required.
	/// </summary>
	private System.Collections.IEnumerator DoStartExplosion(float crackExplodeSpeed)
	{
		SetCardState(CardState.State_Exploding);
		
		mImageGlow.gameObject.SetActive(true);

		float timerPct = 0.0f;
		while (timerPct < 1.0f)
		{
			timerPct = Mathf.Min(timerPct + (crackExplodeSpeed * Time.deltaTime), 1.0f);

			float glowAmount = GAMETWEAK.BATTLE.CardCrackToExplodeCurve.Evaluate(timerPct);
			mImageGlow.color = Color.Lerp(Color.clear, Color.white, glowAmount);
			
			yield return null;
		}

		Vector3 posCard = transform.position;
		--posCard.z;

		GameObject goCardExplode = POOLBOY.CREATE(PoolObjects.CARD_EXPLODE);
		goCardExplode.SetActive(true);
		goCardExplode.transform.position = posCard;
		ObjectPoolParticle pcExplosion = goCardExplode.GetComponent<ObjectPoolParticle>();
		pcExplosion.SetColour(GetPlayer().GetCharacter().GameTileColour);
		pcExplosion.StartEffect();

		SetCardState(CardState.State_Done);
	}
	
	/// <summary>
	/// The card sprite and all four labels take the same order, so the numbers stay drawn with the
	/// card when it is raised for dragging.
	/// </summary>
	private void SetSortingLayerOrder(int layerOrder)
	{
		mImageRenderer.sortingOrder = layerOrder;
		foreach(MeshRenderer textRenderer in mTextRenderers)
		{
			textRenderer.sortingOrder = layerOrder;
		}
	}
}
