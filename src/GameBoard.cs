/*
 * Runs a grid board of tiles that hold cards. At start it indexes its tile and connector child
 * objects, then handles card captures, line-clearing bombs, row, column and diagonal matches, and
 * the colour animation of the connector sprites that link tiles. Tiles are keyed by object name,
 * and coordinate lookups build names of the form Tile_row_col, so every coordinate query goes
 * through GetTile. Capture, clearing and colour changes run as coroutines on this component, and
 * several are started without being awaited; the shared mConvertingCards list stops a card from
 * being captured twice while its conversion is still running. The clearing paths pass their cards
 * to DoClearTiles, which reads the round state from the tracker given to SetGameTracker.
 * GameBoardConnector wraps one connector sprite's colour, and GameBoardConnectors fades a whole
 * group of connectors in when it is activated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GameBoard : MonoBehaviour
{
	//--------------------------------
	// Members
	//--------------------------------
	Dictionary<string, GameBoardTile> mGameTiles;
	/// <summary>
	/// Assigned through SetGameTracker. DoClearTiles reads it to pick the explosion speed, so it
	/// must be set before any card is cleared.
	/// </summary>
	GameTracker mGameTracker;
	/// <summary>
	/// Keys have the form "r1:c1_r2:c2" and are built from the connector object names. A two-way
	/// connector is stored under both orders, so one component can appear twice among the values.
	/// </summary>
	Dictionary<string, GameBoardConnector> mGameBoardConnectors;
	/// <summary>
	/// Target cards whose conversion coroutine is running. CheckAndConvertCards skips these cards,
	/// and DoConvertCards removes each one once ConvertCard has run.
	/// </summary>
	List<GameCard> mConvertingCards = new List<GameCard>();

	/// <summary>
	/// These stay -1 until Awake copies the grid size in. The neighbour, wrap, connector and match
	/// loops all rely on them.
	/// </summary>
	private int mMaxRowCount = -1;
	private int mMaxColCount = -1;

	//--------------------------------
	// Initialisation
	//--------------------------------
	void Awake()
	{
		// Tiles and connectors are indexed first because the clear-board coroutine started below
		// walks both dictionaries.
		InitGameTiles();
		InitGameBoardConnectors();

		mMaxRowCount = CommonDefines.ROW_COUNT;
		mMaxColCount = CommonDefines.COL_COUNT;

		// Started last so that the grid size is already set when this coroutine triggers a full
		// connector pass.
		StartCoroutine(DoClearBoard());
	}

	public void SetGameTracker(GameTracker gameTracker)
	{
		mGameTracker = gameTracker;
	}

	//--------------------------------
	// Public Methods
	//--------------------------------
	public IEnumerator SetupBoardConnectors()
	{
		// Each group is revealed in turn and awaited, so the standard group finishes fading in
		// before the endless or diagonal groups start. A group that is already active is skipped,
		// so a second call replays nothing. The endless and diagonal groups also need their game
		// modifier to be on.
		if (transform.FindChild(GameObjectID.BOARD_STANDARD).gameObject.activeSelf == false)
		{
			yield return StartCoroutine(transform.FindChild(GameObjectID.BOARD_STANDARD).GetComponent<GameBoardConnectors>().Activate());
		}

		if(transform.FindChild(GameObjectID.BOARD_ENDLESS).gameObject.activeSelf == false &&
		   GAMEMODS.ISACTIVE(GAMEMODIFIER.ENDLESS_BATTLEFIELD) == true)
		{
			yield return StartCoroutine(transform.FindChild(GameObjectID.BOARD_ENDLESS).GetComponent<GameBoardConnectors>().Activate());
		}

		if (transform.FindChild(GameObjectID.BOARD_DIAGONALS).gameObject.activeSelf == false &&
			GAMEMODS.ISACTIVE(GAMEMODIFIER.MATCH_DIAGONALS) == true)
		{
			yield return StartCoroutine(transform.FindChild(GameObjectID.BOARD_DIAGONALS).GetComponent<GameBoardConnectors>().Activate());
		}
	}

	public void UpdateConnectors()
	{
		// Not awaited, so callers carry on while the connector colours animate.
		StartCoroutine(DoUpdateConnectors());
	}

	public void ResetConnectors()
	{
		// Two-way connectors are reached once per key, so each is set to the same colour twice.
		foreach (GameBoardConnector gameBoardConnector in mGameBoardConnectors.Values)
		{
			gameBoardConnector.SetColour(gameBoardConnector.DefaultColour);
		}
	}

	public IEnumerator DoConvertCardsAtTile(string tileID, Player activePlayer)
	{
		// Only a card owned by activePlayer attacks, comparing each of its faces against the
		// facing side of its orthogonal neighbour. At the board edge the neighbour is skipped,
		// unless the endless modifier is on, in which case it comes from the opposite edge: on a
		// board of 3 rows, a card in row 0 checks north against row 2. Captures run concurrently.
		// This coroutine waits one CardActionDelay only if at least one capture started, and it
		// never waits for the captures themselves to finish.
		if (mGameTiles.ContainsKey(tileID))
		{
			GameBoardTile gameTile = mGameTiles[tileID];
			if (null != gameTile)
			{
				GameCard gameCard = gameTile.GetGameCard();
				if (null != gameCard)
				{
					bool isEndlessBattlefield = GAMEMODS.ISACTIVE(GAMEMODIFIER.ENDLESS_BATTLEFIELD);

					if (gameCard.GetPlayer() == activePlayer)
					{
						int tileRow = gameTile.GetRow();
						int tileCol = gameTile.GetColumn();
						bool convertCards = false;

						// Check North
						if (0 < tileRow)
						{
							convertCards |= CheckAndConvertCards(gameCard, CommonDefines.FACE_NORTH, tileRow - 1, tileCol, CommonDefines.FACE_SOUTH, activePlayer);
						}
						else if (isEndlessBattlefield) // handle wrapping
						{
							convertCards |= CheckAndConvertCards(gameCard, CommonDefines.FACE_NORTH, mMaxRowCount - 1, tileCol, CommonDefines.FACE_SOUTH, activePlayer);
						}

						// Check East
						if (mMaxColCount > (tileCol + 1))
						{
							convertCards |= CheckAndConvertCards(gameCard, CommonDefines.FACE_EAST, tileRow, tileCol + 1, CommonDefines.FACE_WEST, activePlayer);
						}
						else if (isEndlessBattlefield) // handle wrapping
						{
							convertCards |= CheckAndConvertCards(gameCard, CommonDefines.FACE_EAST, tileRow, 0, CommonDefines.FACE_WEST, activePlayer);
						}

						// Check South
						if (mMaxRowCount > (tileRow + 1))
						{
							convertCards |= CheckAndConvertCards(gameCard, CommonDefines.FACE_SOUTH, tileRow + 1, tileCol, CommonDefines.FACE_NORTH, activePlayer);
						}
						else if (isEndlessBattlefield) // handle wrapping
						{
							convertCards |= CheckAndConvertCards(gameCard, CommonDefines.FACE_SOUTH, 0, tileCol, CommonDefines.FACE_NORTH, activePlayer);
						}

						// Check West
						if (0 < tileCol)
						{
							convertCards |= CheckAndConvertCards(gameCard, CommonDefines.FACE_WEST, tileRow, tileCol - 1, CommonDefines.FACE_EAST, activePlayer);
						}
						else if (isEndlessBattlefield) // handle wrapping
						{
							convertCards |= CheckAndConvertCards(gameCard, CommonDefines.FACE_WEST, tileRow, mMaxColCount - 1, CommonDefines.FACE_EAST, activePlayer);
						}

						if (convertCards == true)
						{
							yield return new WaitForSeconds(GAMETWEAK.BATTLE.CardActionDelay);
						}
					}
				}
			}
		}
	}

	public IEnumerator DoDestroyCardsInLines(string tileID)
	{
		if (mGameTiles.ContainsKey(tileID))
		{
			GameBoardTile gameTile = mGameTiles[tileID];
			if (null != gameTile)
			{
				int row = gameTile.GetRow();
				int col = gameTile.GetColumn();

				List<List<GameBoardTile>> gameBoardTileList = new List<List<GameBoardTile>>();

				// Builds one ring per distance along the plus shape through the tile, from
				// distance 0 up to the larger grid dimension minus one. Coordinates off the board
				// yield null because no tile has that name, and there is no wrapping here. At
				// distance 0 all four directions return the origin, and the Contains check keeps
				// it only once. On a 3 by 3 board from (1,1), ring 0 is (1,1), ring 1 holds its
				// four neighbours, and ring 2 is empty.
				int dist = 0;
				int maxDist = Mathf.Max(mMaxRowCount, mMaxColCount);
				while (dist < maxDist)
				{
					List<GameBoardTile> temp = new List<GameBoardTile>();
					GameBoardTile northTile	= GetTile(row - dist, col);
					if (null != northTile && !temp.Contains(northTile)) temp.Add(northTile);

					GameBoardTile eastTile	= GetTile(row, col + dist);
					if (null != eastTile && !temp.Contains(eastTile)) temp.Add(eastTile);

					GameBoardTile southTile	= GetTile(row + dist, col);
					if (null != southTile && !temp.Contains(southTile)) temp.Add(southTile);

					GameBoardTile westTile	= GetTile(row, col - dist);
					if (null != westTile && !temp.Contains(westTile)) temp.Add(westTile);

					gameBoardTileList.Add(temp);
					dist++;
				}

				// should at least have the original tile in the list
				if (0 < gameBoardTileList.Count)
				{
					List<GameCard> uniqueCardList = new List<GameCard>();
					// For each ring, the destroy animations start and then BombAttackDelay passes,
					// empty rings included, so the blast spreads outward. The collected cards are
					// exploded and their tiles reset together at the end. Tiles in different rings
					// are distinct, so the list holds no duplicate cards.
					foreach (List<GameBoardTile> tileList in gameBoardTileList)
					{
						foreach (GameBoardTile tile in tileList)
						{
							GameCard gameCard = tile.GetGameCard();
							if (null != gameCard)
							{
								uniqueCardList.Add(gameCard);
								gameCard.StartDestroyAnimation();
							}
						}
						yield return new WaitForSeconds(GAMETWEAK.BATTLE.BombAttackDelay);
					}
					yield return StartCoroutine(DoClearTiles(uniqueCardList));
				}
			}
		}
	}

	public GameCard GetCardAtTile(int row, int col)
	{
		GameCard gameCard = null;
		GameBoardTile gameTile = GetTile(row, col);
		if (null != gameTile)
		{
			gameCard = gameTile.GetGameCard();
		}
		return gameCard;
	}

	public GameCard GetCardAtTile(string tileID)
	{
		GameCard gameCard = null;
		GameBoardTile gameTile = GetTile(tileID);
		if (null != gameTile)
		{
			gameCard = gameTile.GetGameCard();
		}
		return gameCard;
	}

	public GameBoardTile GetTile(int row, int col)
	{
		// Only tiles whose object name matches this pattern can be found by coordinates;
		// coordinates outside the board give null.
		string tileID = string.Format("Tile_{0}_{1}", row, col);
		return GetTile(tileID);
	}

	public GameBoardTile GetTile(string tileID)
	{
		GameBoardTile gameTile = null;
		if (mGameTiles.ContainsKey(tileID))
		{
			gameTile = mGameTiles[tileID];
		}
		return gameTile;
	}

	/// <summary>
	/// Returns the empty tile whose sprite rectangle overlaps the card's sprite rectangle and whose
	/// centre is nearest the card's centre, or null if none overlap. Both rectangles are
	/// axis-aligned and sized from sprite bounds times local scale around the transform position.
	/// </summary>
	public GameBoardTile GetClosestTile(GameCard gameCard)
	{
		GameBoardTile closestTile = null;

		Transform cardTransform = gameCard.transform;
		Vector3 cardSize = cardTransform.GetComponent<SpriteRenderer>().sprite.bounds.size;
		float halfCardWidth = (cardTransform.localScale.x * cardSize.x) / 2f;
		float halfCardHeight = (cardTransform.localScale.y * cardSize.y) / 2f;
		Vector2 cardTopLeft = new Vector2(cardTransform.position.x - halfCardWidth, cardTransform.position.y + halfCardHeight);
		Vector2 cardBottomRight = new Vector2(cardTransform.position.x + halfCardWidth, cardTransform.position.y - halfCardHeight);

		// This is the starting threshold: an overlapping tile whose centre is 1000 units or more
		// away is never chosen. Distance is measured in 3D, so any z offset between card and tile
		// adds to it.
		float closestDistance = 1000f;

		foreach(GameBoardTile gameBoardTile in mGameTiles.Values)
		{
			if (null == gameBoardTile.GetGameCard()) // only unoccupied tiles
			{
				Transform tileTransform = gameBoardTile.transform;
				Vector3 tileSize = tileTransform.GetComponent<SpriteRenderer>().sprite.bounds.size;
				float halfTileWidth = (tileTransform.localScale.x * tileSize.x) / 2f;
				float halfTileHeight = (tileTransform.localScale.y * tileSize.y) / 2f;
				Vector2 tileTopLeft = new Vector2(tileTransform.position.x - halfTileWidth, tileTransform.position.y + halfTileHeight);
				Vector2 tileBottomRight = new Vector2(tileTransform.position.x + halfTileWidth, tileTransform.position.y - halfTileHeight);

				// The comparisons are strict, so rectangles that only touch along an edge do not
				// count as overlapping.
				if ((cardBottomRight.x > tileTopLeft.x) &&
				   (cardTopLeft.x < tileBottomRight.x) &&
				   (cardBottomRight.y < tileTopLeft.y) &&
				   (cardTopLeft.y > tileBottomRight.y))
				{
					float currDistance = Vector3.Distance(cardTransform.position, tileTransform.position);
					if (currDistance < closestDistance)
					{
						closestDistance = currDistance;
						closestTile = gameBoardTile;
					}
				}
			}
		}

		return closestTile;
	}

	public IEnumerator DoClearBoard()
	{
		// A card found on two tiles trips the assert and is still cleared only once.
		List<GameCard> uniqueCardList = new List<GameCard>();
		foreach (GameBoardTile gameBoardTile in mGameTiles.Values)
		{
			GameCard gameCard = gameBoardTile.GetGameCard();
			if (null != gameCard)
			{
				if (false == uniqueCardList.Contains(gameCard))
				{
					uniqueCardList.Add(gameCard);
				}
				else
				{
					DEBUG.ASSERT(false, "Game Card already exists in unique card list!");
				}
			}
		}

		// clear old tiles
		if (0 < uniqueCardList.Count)
		{
			// With no cards on the board, the explosions and the CardExplodeDelay are skipped and
			// only the connector pass runs.
			yield return StartCoroutine(DoClearTiles(uniqueCardList));
		}

		// force connector update
		StartCoroutine(DoUpdateConnectors());
	}

	/// <summary>
	/// A board with no tiles at all counts as full.
	/// </summary>
	public bool IsFull()
	{
		bool isFull = true;
		foreach (GameBoardTile gameBoardTile in mGameTiles.Values)
		{
			if (null == gameBoardTile.GetGameCard())
			{
				isFull = false;
				break;
			}
		}
		return isFull;
	}

	/// <summary>
	/// Counts the cards owned by currentPlayer. An ownerless card trips the assert and is not
	/// counted.
	/// </summary>
	public int GetTileCount(Player currentPlayer)
	{
		int count = 0;
		foreach (GameBoardTile gameBoardTile in mGameTiles.Values)
		{
			GameCard gameCard = gameBoardTile.GetGameCard();
			if (null != gameCard)
			{
				Player ownerPlayer = gameCard.GetPlayer();
				if (null != ownerPlayer)
				{
					if (ownerPlayer == currentPlayer)
					{
						count++;
					}
				}
				else
				{
					DEBUG.ASSERT(false, "Game card has no player attached to it!");
				}
			}
		}
		return count;
	}

	/// <summary>
	/// Appends to the caller's list without clearing it. A card that sits in both a full row and a
	/// full column appears in two lists; DoClearMatchedTiles later merges them.
	/// </summary>
	public void CheckMatches(Player activePlayer, List<List<GameCard>> matchList)
	{
		CheckMatchesByRow(activePlayer, matchList);
		CheckMatchesByColumn(activePlayer, matchList);
		CheckMatchesByDiagonal(activePlayer, matchList);
	}

	public IEnumerator DoClearMatchedTiles(List<List<GameCard>> matchList)
	{
		// Merging the lists means each card explodes and each tile resets only once, even when
		// matches overlap.
		List<GameCard> uniqueCardList = new List<GameCard>();
		foreach(List<GameCard> cardList in matchList)
		{
			foreach(GameCard gameCard in cardList)
			{
				if (false == uniqueCardList.Contains(gameCard))
				{
					uniqueCardList.Add(gameCard);
				}
			}
		}

		yield return StartCoroutine(DoClearTiles(uniqueCardList));
	}

	//--------------------------------
	// Private Functions
	//--------------------------------
	private void InitGameTiles()
	{
		// init gameTiles
		mGameTiles = new Dictionary<string, GameBoardTile>();

		// init checklist because sometimes tiles have the same name and will override
		List<string> tileCheckList = new List<string>();

		// Only direct children that carry a GameBoardTile are indexed. A tile with a name already
		// used, or with a Row/Col pair already taken, is skipped with an assert, so the first
		// child in hierarchy order wins.
		int childCount = transform.childCount;
		for (int i = 0; i < childCount; ++i)
		{
			Transform tileTransform = transform.GetChild(i);
			GameBoardTile gameTile = tileTransform.GetComponent<GameBoardTile>();
			if (null != gameTile)
			{
				if (false == mGameTiles.ContainsKey(gameTile.name))
				{
					// This key is built from the Row and Col fields, not the object name, so two
					// differently named tiles can still clash on one cell.
					string tileCheck = string.Format("{0}_{1}", gameTile.Row, gameTile.Col);
					if (false == tileCheckList.Contains(tileCheck))
					{
						tileCheckList.Add(tileCheck);
						mGameTiles.Add(gameTile.name, gameTile);
					}
					else
					{
						DEBUG.ASSERT(false, "Tile {0} was added to checklist; tileCheck = {1}", gameTile.name, tileCheck);
					}
				}
				else
				{
					DEBUG.ASSERT(false, "GameBoardTile name {0} already added!", gameTile.name);
				}
			}
		}
	}

	private void InitGameBoardConnectors()
	{
		mGameBoardConnectors = new Dictionary<string, GameBoardConnector>();

		string[] gameBoardConnections = new string[]
		{
			GameObjectID.BOARD_STANDARD,
			GameObjectID.BOARD_ENDLESS,
			GameObjectID.BOARD_DIAGONALS,
		};

		// Each group path must exist under the board, because its child count is read without a
		// null check.
		foreach (string gbc in gameBoardConnections)
		{
			Transform connectorTransform = this.transform.FindChild(gbc);

			int childCount = connectorTransform.childCount;
			for (int i = 0; i < childCount; ++i)
			{
				Transform boardConnectorTransform = connectorTransform.GetChild(i);
				// A name must split into exactly five parts on '_'. The first part is ignored and
				// the other four form the two endpoints: a child named X_0_1_0_2 gives the key
				// "0:1_0:2" and, if two-way, also "0:2_0:1". Any other name is skipped with an
				// assert.
				string[] segments = boardConnectorTransform.name.Split('_');
				if (5 == segments.Length)
				{
					GameBoardConnector gameBoardConnector = boardConnectorTransform.GetComponent<GameBoardConnector>();
					if (null != gameBoardConnector)
					{
						string firstHalf = string.Format("{0}:{1}", segments[1], segments[2]);
						string secondHalf = string.Format("{0}:{1}", segments[3], segments[4]);
						string fullStr = string.Format("{0}_{1}", firstHalf, secondHalf);
						if (false == mGameBoardConnectors.ContainsKey(fullStr))
						{
							mGameBoardConnectors.Add(fullStr, gameBoardConnector);
						}
						else
						{
							DEBUG.ASSERT(false, "Connector {0} already added", fullStr);
						}

						// check two way connector - add reversed indexing in seperately as needed
						if (gameBoardConnector.TwoWayConnector)
						{
							fullStr = string.Format("{0}_{1}", secondHalf, firstHalf);
							if (false == mGameBoardConnectors.ContainsKey(fullStr))
							{
								mGameBoardConnectors.Add(fullStr, gameBoardConnector);
							}
							else
							{
								DEBUG.ASSERT(false, "Connector {0} already added", fullStr);
							}
						}
					}
					else
					{
						DEBUG.ASSERT(false, "SpriteRenderer is null at {0}", boardConnectorTransform.name);
					}
				}
				else
				{
					DEBUG.ASSERT(false, "Malformed connector name: {0}", boardConnectorTransform.name);
				}
			}
		}
	}

	private IEnumerator DoCheckConnector(	List<string> testedConnectors, Player player, string connectorID,
												int testTileRow, int testTileCol)
	{
		// Builds the key "r:c_tr:tc" in the same format as the connector dictionary. Tile pairs
		// that no connector child was named for are skipped without effect.
		string testConnector = string.Format("{0}_{1}:{2}", connectorID, testTileRow, testTileCol);
		// The list is shared by every check for one source tile, so a neighbour reached through
		// two directions is animated only once. With 2 columns, (c+1)%2 and (c-1+2)%2 are the same
		// column.
		if (false == testedConnectors.Contains(testConnector))
		{
			testedConnectors.Add(testConnector);
			if (mGameBoardConnectors.ContainsKey(testConnector))
			{
				GameBoardConnector gameBoardConnector = mGameBoardConnectors[testConnector];
				GameBoardTile gameBoardTile = GetTile(testTileRow, testTileCol);
				if (null != gameBoardTile)
				{
					// If the source tile has an owner, the connector takes that player's colour
					// when the neighbour is empty or also theirs, and otherwise returns to its
					// default. If the source tile is empty, the connector takes the colour of the
					// neighbour card's owner. If both tiles are empty, it goes to default. The
					// midway colour is white when a player colour is used and black otherwise.
					Color targetColour = gameBoardConnector.DefaultColour;
					Color immediateColour = Color.black;
					GameCard gameCard = gameBoardTile.GetGameCard();
					if (null != player)
					{
						// set to player's colours
						if ((null == gameCard) || (player == gameCard.GetPlayer()))
						{
							targetColour = player.GetCharacter().GameTileConnectorColour;
							immediateColour = Color.white;
						}
					}
					else if (null != gameCard)
					{
						// set to card's colours
						targetColour = gameCard.GetPlayer().GetCharacter().GameTileConnectorColour;
						immediateColour = Color.white;
					}

					Color startColour = gameBoardConnector.GetColour();
					// Nothing animates when the connector already shows the target colour.
					// Otherwise it fades to the midway colour and then to the target, each phase
					// lasting about 1/ConnectorConversionSpeed seconds; a speed of 4 gives roughly
					// a quarter second per phase.
					if (startColour != targetColour)
					{
						float conversionSpeed = GAMETWEAK.BATTLE.ConnectorConversionSpeed;
						float timerPct = 0f;
						while (timerPct < 1f)
						{
							timerPct = Mathf.Min(timerPct + (conversionSpeed * Time.deltaTime), 1f);

							Color newColour = Color.Lerp(startColour, immediateColour, timerPct);
							gameBoardConnector.SetColour(newColour);

							yield return null;
						}

						timerPct = 0f;
						while (timerPct < 1f)
						{
							timerPct = Mathf.Min(timerPct + (conversionSpeed * Time.deltaTime), 1f);

							Color newColour = Color.Lerp(immediateColour, targetColour, timerPct);
							gameBoardConnector.SetColour(newColour);

							yield return null;
						}
					}
				}
				else
				{
					DEBUG.ASSERT(false, "Could not find game board tile at [{0}, {1}]", testTileRow, testTileCol);
				}
			}
		}
	}

	private IEnumerator DoUpdateConnectors()
	{
		// sync animation timing so it flows a bit better
		yield return new WaitForEndOfFrame();

		List<string> testedConnectors = new List<string>();
		
		for (int r = 0; r < mMaxRowCount; r++)
		{
			for (int c = 0; c < mMaxColCount; c++)
			{
				GameBoardTile gameTile = GetTile(r, c);
				if (null != gameTile)
				{
					string connectorID = string.Format("{0}:{1}", r, c);
					// Clearing here is sound because StartCoroutine runs each check synchronously
					// up to its first yield. The Contains and Add in DoCheckConnector have
					// therefore already happened before the list is cleared for the next tile.
					testedConnectors.Clear();

					GameCard tileGameCard = gameTile.GetGameCard();
					Player tilePlayer = null != tileGameCard ? tileGameCard.GetPlayer() : null;
					// Neighbours wrap on every edge: with 3 rows, r=0 gives (0-1+3)%3 = 2, and
					// with 3 columns, c=2 gives (2+1)%3 = 0. A wrapped pair is coloured only if a
					// connector exists under that key.
					StartCoroutine(DoCheckConnector(testedConnectors, tilePlayer, connectorID, (r - 1 + mMaxRowCount) % mMaxRowCount, c));
					StartCoroutine(DoCheckConnector(testedConnectors, tilePlayer, connectorID, r, (c + 1) % mMaxColCount));
					StartCoroutine(DoCheckConnector(testedConnectors, tilePlayer, connectorID, (r + 1) % mMaxRowCount, c));
					StartCoroutine(DoCheckConnector(testedConnectors, tilePlayer, connectorID, r, (c - 1 + mMaxColCount) % mMaxColCount));
					// Also tests the connector from this tile to tile (1,1). It acts only if a key
					// for that pair exists, and the shared list prevents a repeat when (1,1) is
					// already a neighbour.
					StartCoroutine(DoCheckConnector(testedConnectors, tilePlayer, connectorID, 1, 1));
				}
			}
		}
	}

	private IEnumerator DoClearTiles(List<GameCard> uniqueCardList)
	{
		float crackExplodeSpeed = GAMETWEAK.BATTLE.CardCrackToExplodeSpeed;
		// A separate crack-to-explode speed applies when the tracker reports the round complete.
		if (mGameTracker.IsRoundComplete())
		{
			crackExplodeSpeed = GAMETWEAK.BATTLE.LastCardsCrackExplodeSpeed;
		}

		// start all card explosions
		foreach (GameCard gameCard in uniqueCardList)
		{
			gameCard.StartExplosion(crackExplodeSpeed);
		}

		// wait until all cards done animating
		bool isAnimating = true;
		// Polls every frame until each card reports IsDone. The loop always yields at least one
		// frame, even for an empty list.
		while (isAnimating)
		{
			isAnimating = false;
			foreach (GameCard gameCard in uniqueCardList)
			{
				if (false == gameCard.IsDone())
				{
					isAnimating = true;
					break;
				}
			}
			yield return null;
		}

		// reset the card and the tile it belongs to
		foreach (GameCard gameCard in uniqueCardList)
		{
			// Tiles are reset only after every animation has ended, so no tile is emptied while
			// its card is still exploding. Each card must still be linked to its tile at this
			// point.
			GameBoardTile farmTile = gameCard.GetTile();
			farmTile.Reset();
		}

		yield return new WaitForSeconds(GAMETWEAK.BATTLE.CardExplodeDelay);
	}

	private void CheckMatchesByRow(Player activePlayer, List<List<GameCard>> matchList)
	{
		// A row counts only when every column holds a card owned by activePlayer. The first empty
		// or foreign cell stops that row, and its partial list is dropped.
		for (int r = 0; r < mMaxRowCount; r++)
		{
			bool rowMatch = true;
			List<GameCard> rowCardList = new List<GameCard>();
			for (int c = 0; c < mMaxColCount; c++)
			{
				if (false == CheckAndAddCard(GetCardAtTile(r, c), activePlayer, rowCardList))
				{
					rowMatch = false;
					break;
				}
			}

			if (rowMatch)
			{
				matchList.Add(rowCardList);
			}
		}
	}

	private void CheckMatchesByColumn(Player activePlayer, List<List<GameCard>> matchList)
	{
		for (int c = 0; c < mMaxColCount; c++)
		{
			bool colMatch = true;
			List<GameCard> colCardList = new List<GameCard>();
			for (int r = 0; r < mMaxRowCount; r++)
			{
				if (false == CheckAndAddCard(GetCardAtTile(r, c), activePlayer, colCardList))
				{
					colMatch = false;
					break;
				}
			}

			if (colMatch)
			{
				matchList.Add(colCardList);
			}
		}
	}

	private void CheckMatchesByDiagonal(Player activePlayer, List<List<GameCard>> matchList)
	{
		// Uses the fixed cells (0,0),(1,1),(2,2) and (0,2),(1,1),(2,0). On any failure the list is
		// cleared, so only complete lines are added. When both diagonals match, the centre card
		// appears in both lists.
		if (GAMEMODS.ISACTIVE(GAMEMODIFIER.MATCH_DIAGONALS))
		{
			GameCard gameCard00 = GetCardAtTile(0, 0);
			GameCard gameCard22 = GetCardAtTile(2, 2);
			GameCard gameCard11 = GetCardAtTile(1, 1);
			GameCard gameCard02 = GetCardAtTile(0, 2);
			GameCard gameCard20 = GetCardAtTile(2, 0);

			List<List<GameCard>> diagTileList = new List<List<GameCard>>();
			diagTileList.Add(new List<GameCard>(new GameCard[] { gameCard00, gameCard11, gameCard22 }));
			diagTileList.Add(new List<GameCard>(new GameCard[] { gameCard02, gameCard11, gameCard20 }));

			for (int i = 0; i < diagTileList.Count; ++i)
			{
				List<GameCard> cardList = new List<GameCard>();

				foreach (GameCard gameCard in diagTileList[i])
				{
					if (false == CheckAndAddCard(gameCard, activePlayer, cardList))
					{
						cardList.Clear();
						break;
					}
				}

				if (0 < cardList.Count)
				{
					matchList.Add(cardList);
				}
			}
		}
	}

	/// <summary>
	/// Null cards never match. A match both adds the card and returns true, so callers build their
	/// line lists from the same test.
	/// </summary>
	private bool CheckAndAddCard(GameCard gameCard, Player activePlayer, List<GameCard> cards)
	{
		bool isMatch = false;
		if ((null != gameCard) && (activePlayer == gameCard.GetPlayer()))
		{
			cards.Add(gameCard);
			isMatch = true;
		}
		return isMatch;
	}

	private bool CheckAndConvertCards(GameCard activeGameCard, int activeCardFace, int targetCardRow, int targetCardCol, int targetCardFace, Player activePlayer)
	{
		bool convertCard = false;
		GameBoardTile otherBoardTile = GetTile(targetCardRow, targetCardCol);
		if (null != otherBoardTile)
		{
			GameCard targetGameCard = otherBoardTile.GetGameCard();
			if (null != activeGameCard && null != targetGameCard && // are both game cards set?
				targetGameCard.GetPlayer() != activePlayer && // and if the target game card isn't owned by the same player
				!mConvertingCards.Contains(targetGameCard)) // and isn't already being converted
			{
				// Capture needs a strictly greater value. If the east face shows 5 and the
				// target's west face shows 5, nothing happens; a 6 converts the target.
				int activeCardValue = activeGameCard.GetValue(activeCardFace);
				int targetCardValue = targetGameCard.GetValue(targetCardFace);

				DEBUG.LOG("Active / F{0}: {1} vs Target / F{2} Value: {3}", activeCardFace, activeCardValue, targetCardFace, targetCardValue);

				if (activeCardValue > targetCardValue)
				{
					convertCard = true;
					// The card is marked before its coroutine starts, so a second attacker in the
					// same pass, or a chained capture, skips it.
					mConvertingCards.Add(targetGameCard);
					StartCoroutine(DoConvertCards(activePlayer, activeGameCard, activeCardFace, targetGameCard, targetCardFace));
				}
			}
		}
		return convertCard;
	}

	private IEnumerator DoConvertCards(Player activePlayer, GameCard activeGameCard, int activeCardFace, GameCard targetGameCard, int targetCardFace)
	{
		if (null != activeGameCard && null != targetGameCard)
		{
			// The timer rises from 0 to 0.5 at CardConvertSpeed per second and drives the four
			// curves. Ownership changes at the midpoint, and the timer then continues from 0.5 to
			// 1, so each curve is read across its whole range over both halves. At a speed of 2,
			// each half takes about a quarter second.
			float timerPct = 0f;
			while (timerPct < 0.5f)
			{
				timerPct = Mathf.Min(timerPct + (Time.deltaTime * GAMETWEAK.BATTLE.CardConvertSpeed), 0.5f);

				float attackSize = GAMETWEAK.BATTLE.CardConvertAttackSizeCurve.Evaluate(timerPct);
				float attackAlpha = GAMETWEAK.BATTLE.CardConvertAttackAlphaCurve.Evaluate(timerPct);
				float targetSize = GAMETWEAK.BATTLE.CardConvertTargetSizeCurve.Evaluate(timerPct);
				float targetAlpha = GAMETWEAK.BATTLE.CardConvertTargetAlphaCurve.Evaluate(timerPct);

				activeGameCard.SetFaceAlphaSize(activeCardFace, attackSize, attackAlpha);
				targetGameCard.SetFaceAlphaSize(targetCardFace, targetSize, targetAlpha);

				yield return null;
			}

			GameObject particlesCardConvert = POOLBOY.CREATE(PoolObjects.TILE_CHANGE);
			particlesCardConvert.SetActive(true);
			particlesCardConvert.transform.position = targetGameCard.transform.position;
			ObjectPoolParticle poolParticle = particlesCardConvert.GetComponent<ObjectPoolParticle>();
			poolParticle.SetColour(activePlayer.GetCharacter().GameTileColour);
			poolParticle.StartEffect();

			yield return new WaitForSeconds(GAMETWEAK.BATTLE.CardConversionDelay);

			MELODY.PLAYSFXONESHOT(AUDIO.SFX_TILE_CHANGED);

			targetGameCard.ConvertCard(activeGameCard);
			// Removed right after ConvertCard and before the second half, so later checks can
			// capture this card again while it is still animating.
			mConvertingCards.Remove(targetGameCard);

			while (timerPct < 1f)
			{
				timerPct = Mathf.Min(timerPct + (Time.deltaTime * GAMETWEAK.BATTLE.CardConvertSpeed), 1f);

				float attackSize = GAMETWEAK.BATTLE.CardConvertAttackSizeCurve.Evaluate(timerPct);
				float attackAlpha = GAMETWEAK.BATTLE.CardConvertAttackAlphaCurve.Evaluate(timerPct);
				float targetSize = GAMETWEAK.BATTLE.CardConvertTargetSizeCurve.Evaluate(timerPct);
				float targetAlpha = GAMETWEAK.BATTLE.CardConvertTargetAlphaCurve.Evaluate(timerPct);

				activeGameCard.SetFaceAlphaSize(activeCardFace, attackSize, attackAlpha);
				targetGameCard.SetFaceAlphaSize(targetCardFace, targetSize, targetAlpha);

				yield return null;
			}

			GAMESTATS.INCREASE(activePlayer, GameStatTracker.StatDataType.TILES_CHANGED, 1);

			// Connectors are recoloured after each capture so they follow the new owner.
			UpdateConnectors();

			if (GAMEMODS.ISACTIVE(GAMEMODIFIER.CARD_CHAINING))
			{
				// With chaining on, the captured card, now owned by activePlayer, attacks its own
				// neighbours. This coroutine waits for that pass, which may chain further.
				yield return StartCoroutine(DoConvertCardsAtTile(targetGameCard.GetTile().name, activePlayer));
			}
		}
	}

	//--------------------------------
	// Subclasses
	//--------------------------------
	private class GameObjectID
	{
		/// <summary>
		/// Paths are relative to the board transform and are used by both SetupBoardConnectors and
		/// InitGameBoardConnectors.
		/// </summary>
		public static string BOARD_STANDARD = "BGMarkers/Standard";
		public static string BOARD_ENDLESS = "BGMarkers/Endless";
		public static string BOARD_DIAGONALS = "BGMarkers/Diagonals";
	}
}

/// <summary>
/// Reads and writes the colour of the SpriteRenderer on the same object, which must exist.
/// DefaultColour is the colour that resets, the reveal fade and the colour checks fall back to.
/// </summary>
public class GameBoardConnector : MonoBehaviour
{
	/// <summary>
	/// When set, InitGameBoardConnectors indexes this connector under both endpoint orders, so a
	/// lookup from either tile finds it.
	/// </summary>
	public bool TwoWayConnector;
	public Color DefaultColour = Color.white;

	public Color GetColour()
	{
		SpriteRenderer spriteRenderer = transform.GetComponent<SpriteRenderer>();
		return spriteRenderer.color;
	}

	public void SetColour(Color colour)
	{
		SpriteRenderer spriteRenderer = transform.GetComponent<SpriteRenderer>();
		spriteRenderer.color = colour;
	}
}

public class GameBoardConnectors : MonoBehaviour
{
	/// <summary>
	/// Enables the group, plays a sound, then fades each child in two passes: from transparent to
	/// the activation colour, then to the child's own DefaultColour, both along activationCurve.
	/// Each pass lasts about 1/ConnectorActivationSpeed seconds. Color.Lerp clamps the curve value,
	/// so an overshooting curve holds at the end colours. Every child needs a GameBoardConnector
	/// and a SpriteRenderer.
	/// </summary>
	public IEnumerator Activate()
	{
		transform.gameObject.SetActive(true);

		float activationSpeed = GAMETWEAK.BATTLE.ConnectorActivationSpeed;
		Color activationColour = GAMETWEAK.BATTLE.ConnectorActivationColour;
		AnimationCurve activationCurve = GAMETWEAK.BATTLE.ConnectorActivationCurve;

		MELODY.PLAYSFXONESHOT(AUDIO.SFX_SHOW_CONNECTORS);

		float timerPct = 0f;
		while (timerPct < 1f)
		{
			timerPct = Mathf.Min(timerPct + (Time.deltaTime * activationSpeed), 1f);

			float activationAmount = activationCurve.Evaluate(timerPct);
			for (int i = 0; i < transform.transform.childCount; ++i)
			{
				GameBoardConnector gameBoardConnector = transform.GetChild(i).GetComponent<GameBoardConnector>();
				gameBoardConnector.GetComponent<SpriteRenderer>().color = Color.Lerp(Color.clear, activationColour, activationAmount);
			}

			yield return null;
		}

		timerPct = 0f;
		while (timerPct < 1f)
		{
			timerPct = Mathf.Min(timerPct + (Time.deltaTime * activationSpeed), 1f);

			float activationAmount = activationCurve.Evaluate(timerPct);
			for (int i = 0; i < transform.transform.childCount; ++i)
			{
				GameBoardConnector gameBoardConnector = transform.GetChild(i).GetComponent<GameBoardConnector>();
				gameBoardConnector.GetComponent<SpriteRenderer>().color = Color.Lerp(activationColour, gameBoardConnector.DefaultColour, activationAmount);
			}

			yield return null;
		}
	}
}
