/*
 * Tracks one board cell: its row and column (-1 until set), the card on it, and the sprite tint
 * that shows ownership or a drag highlight.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameBoardTile : MonoBehaviour
{
	private SpriteRenderer mImageRenderer;

	private GameCard mGameCard;

	public int Row = -1;

	public int Col = -1;

	private void Awake()
	{
		mImageRenderer = transform.GetComponent<SpriteRenderer>();
	}

	public int GetRow() { return Row; }
	public int GetColumn() { return Col; }

	public bool IsEmpty() { return null == mGameCard; }
	
	public GameCard GetGameCard() { return mGameCard; }
	public void SetGameCard(GameCard gameCard)
	{
		// Only an empty tile may take a card, so callers must ClearGameCard or Reset first or this
		// assert fires.
		DEBUG.ASSERT(null == this.mGameCard, "Game Card has already been assigned to something!");
		this.mGameCard = gameCard;
	}
	public void ClearGameCard() { mGameCard = null; }
		
	public Color GetColour() { return mImageRenderer.color; }
	public void SetColour(Color tileColour) { mImageRenderer.color = tileColour; }
	public void ResetColour() { SetColour(GAMETWEAK.BATTLE.TileNormalColour); }

	public void Reset()
	{
		if (null != mGameCard)
		{
			POOLBOY.RETURN(mGameCard.gameObject);
		}

		ClearGameCard();
		ResetColour();
	}
}
