/*
 * Follows one two-player match: InitTracker stores both players, the wins target and the board,
 * and the round queries go through IsValid, which asserts until that has run. A turn starts with
 * StartPlayerTurn, a card is held through SetSelectedCard, and ReleaseCard, CheckReleaseCard or
 * EndPlayerTurn close the turn by storing a tile name or NO_TILE_PLAYED, which IsCardPlayed,
 * IsTimerOver and IsTurnComplete then read. Once a round ends, UpdateGameResult uses the players'
 * alive flags to award a win and report round stats to GAMESTATS, and GetWinner compares wins to
 * the target.
 */
using UnityEngine;

//////////////////////////////////////////////////////////////////
/// 
/// Class: GameTracker
/// 
/// Description: 
/// Tracks the progress of the game
/// 
//////////////////////////////////////////////////////////////////
public class GameTracker
{
    // These must be set in order of progress 
    public enum GameState
    {
        /// <summary>
        /// Values count up from 0 in declaration order, so a later state compares greater than an
        /// earlier one.
        /// </summary>
        State_Idle = 0,     // No state has been claimed yet
        State_Intro,        // Playing intro screen
        State_Game,         // Playing a normal round
        State_PostRound,    // Chomping afterwards
        State_GameComplete  // Gameplay is finished
    }

    public enum TurnState
    {
        State_Idle,         // No turn going on
        State_TakingTurn,   // Player is taking their turn
        State_TurnComplete  // Player has completed their turn
    }

    /// <summary>
    /// Sentinel held in mTileID when a turn ends without a tile; C# string equality compares
    /// contents, so the checks below test value, not reference.
    /// </summary>
    public static string NO_TILE_PLAYED = string.Empty;

    private Player mPlayerTop;
    private Player mPlayerBottom;
    /// <summary>
    /// Null until InitActivePlayer runs, and GetTargetPlayer returns null while it is.
    /// </summary>
    private Player mActivePlayer;
    /// <summary>
    /// Cleared at the start of each UpdateGameResult, so it stays null after a draw.
    /// </summary>
    private Player mLastRoundWinner;

    private int mNumWins;

    // Get access to the tiles that have been placed
    private GameBoard mGameBoard;

    /// <summary>
    /// Defaults to State_Idle until StartPlayerTurn runs.
    /// </summary>
    private TurnState mActivePlayerTurnState;
    private GameState mGameState;
    private GameCard mGameCard;
    private string mTileID = string.Empty;

    public GameTracker ()
    { }  

    // Set up players and round tracking
	public void InitTracker                 (Player bottomPlayer, Player topPlayer, int wins, GameBoard gameBoard)
    {        
        // Basic sanity check
        DEBUG.ASSERT(null != bottomPlayer, "Bottom player is null!");
		DEBUG.ASSERT(null != topPlayer, "Top player is null!");
		DEBUG.ASSERT(0 < wins, "Number of wins is not valid: {0}", wins);
        DEBUG.ASSERT(null != gameBoard, "Game board is null!");

        // Each player gets a back-reference to this tracker; the active player is not chosen here,
        // so InitActivePlayer must follow.
        mPlayerBottom = bottomPlayer;
        mPlayerBottom.SetGameTracker (this);
        mPlayerTop = topPlayer;
        mPlayerTop.SetGameTracker (this);
        mNumWins = wins;
        mGameBoard = gameBoard;
        mGameState = GameState.State_Idle;
    }

    // Access how many wins are required to win the game
    public int GetNumWins()
    {
        return (mNumWins);
    }

    public Player GetOpponent(Player player)
    {
        DEBUG.ASSERT (null != player, "Player cannot be null!");
        // Anything that is not the bottom player, including a player never passed to InitTracker,
        // maps to the bottom player.
        Player opponent = (player == mPlayerBottom) ? mPlayerTop : mPlayerBottom;
        return (opponent);
    }

    // Access if this player is the one on the bottom
    public bool IsBottomPlayer(Player player)
    {
        DEBUG.ASSERT(null != player, "Player cannot be null!");
        return (mPlayerBottom == player);        
    }

    // Start the first active player
    public void InitActivePlayer()
    {       
        // The integer Random.Range excludes its upper bound, so this yields 0 or 1, a fair pick
        // between the two players.
        mActivePlayer = UnityEngine.Random.Range (0, 2) == 0 ? mPlayerBottom : mPlayerTop;
    }

    // Switch who who will be the active player
    public void ChangeActivePlayer()
    {
        // If no active player has been set yet, the comparison fails and the top player is chosen.
        mActivePlayer = (GetActivePlayer () == mPlayerBottom) ? mPlayerTop : mPlayerBottom;
    }

    // Access active player
    public Player GetActivePlayer()
    {
        return (mActivePlayer);
    }

    // Access the opponent 
    public Player GetTargetPlayer()
    {
        Player target = null;

        if (null != mActivePlayer)
        {
            // Unlike GetOpponent, this returns null rather than a player before any active player
            // exists.
            target = (mActivePlayer == mPlayerBottom) ? mPlayerTop : mPlayerBottom;
        }

        return (target);
    }

    public Player GetLastRoundWinner()
    {
        return (mLastRoundWinner);
    }

    public GameState GetGameState()
    {
        return (mGameState);
    }

    public void SetGameState(GameState gameState)
    {
        DEBUG.LOG ("Game state change from {0} to {1}", mGameState, gameState);
        mGameState = gameState;
    }

    /// <summary>
    /// Clearing both the card and the tile makes IsCardPlayed and IsTimerOver false until the turn
    /// ends.
    /// </summary>
    public void StartPlayerTurn()
    {
        mGameCard = null;
        mTileID = NO_TILE_PLAYED;
        mActivePlayerTurnState = TurnState.State_TakingTurn;
    }

    // Access the current card being interacted with
    public bool IsCardSelected()
    {
        return (null != mGameCard);
    }

    public void SetSelectedCard(GameCard gameCard)
    {
        mGameCard = gameCard;
    }

    public void ReleaseCard(GameCard gameCard)
    {
        // The turn ends only when the released card is the selected one and sits over a tile; that
        // tile's object name becomes the tile ID. The selection is cleared either way, even for a
        // different card.
        if (mGameCard == gameCard)
        {            
            GameBoardTile tile = gameCard.GetTile ();

            if (null != tile)
            {
                DEBUG.LOG ("GameCard is over Tile: {0}", tile.name);
                EndPlayerTurn (tile.name);               
            }
        }

        mGameCard = null;        
    }

    // Called when the player lifts their finger off the screen 
    public void CheckReleaseCard()
    {
        GameCard gameCard = GetSelectedCard ();

        // With no card held the turn ends with no tile; a card over a tile is handed to
        // HandleRelease; a card off the board starts its explosion and ends the turn with no tile.
        if (null != gameCard)
        {
            if (null != gameCard.GetTile ())
            {
                gameCard.HandleRelease ();
            }
            else
            {
                gameCard.StartExplosion (GAMETWEAK.BATTLE.CardCrackToExplodeSpeed);
                EndPlayerTurn (NO_TILE_PLAYED);
            }
        }
        else
        {
            EndPlayerTurn (NO_TILE_PLAYED);
        }
    }

    public GameCard GetSelectedCard()
    {
        return (mGameCard);
    }

    public GameBoardTile GetClosestTile()
    {
        // Passes the current selection, which is null when no card is held.
        return (mGameBoard.GetClosestTile (mGameCard));
    }

    public void EndPlayerTurn(string tileID)
    {
        // Storing the tile ID before the state lets IsCardPlayed and IsTimerOver tell a placed
        // card from a turn that ran out.
        mTileID = tileID;
        mActivePlayerTurnState = TurnState.State_TurnComplete;

        // Record tiles played on successful moves
        if (NO_TILE_PLAYED != mTileID && null != mActivePlayer)
        {
            // TILES_PLACED counts only turns that named a tile and had an active player.
            GAMESTATS.INCREASE (mActivePlayer, GameStatTracker.StatDataType.TILES_PLACED, 1);
        }
    }

    // This hint will always be a tile or NO_TILE_PLAYED if the timer has ran out
    public bool IsCardPlayed()
    {
        return (NO_TILE_PLAYED != mTileID);
    }

    public bool IsTimerOver()
    {
        // After EndPlayerTurn(NO_TILE_PLAYED) this is true and IsCardPlayed is false; after
        // EndPlayerTurn with a tile name the reverse holds.
        return (mActivePlayerTurnState == TurnState.State_TurnComplete && NO_TILE_PLAYED == mTileID);
    }

    public bool IsTurnComplete()
    {
        return (IsCardPlayed () || IsTimerOver ());
    }

    public string GetTileID()
    {
        return (mTileID);
    }

    public int GetCurrentRound()
    {
        int round = 0;

        if (null != mPlayerBottom && null != mPlayerTop)
        {
            // Round number is total wins plus one, e.g. 2 and 1 wins give round 4; a draw adds no
            // win, so the next round keeps the same number.
            round = mPlayerBottom.GetWins () + mPlayerTop.GetWins () + 1;
        }
        else 
        {
            DEBUG.ASSERT (false, "Players are not initialized!");
        }

        return (round);
    }

    public bool IsRoundComplete()
    {
        bool bRoundOver = false;

        if (IsValid ())
        {
            // Also true when both players are down, the case IsRoundDraw reports.
            if (!mPlayerBottom.IsAlive () || !mPlayerTop.IsAlive ())
            {
                bRoundOver = true;
            }
        }

        return (bRoundOver);
    }

    public bool IsRoundDraw()
    {
        bool bDraw = false;

        if (IsValid ())
        {
            bDraw = (!mPlayerBottom.IsAlive () && !mPlayerTop.IsAlive ());
        }

        return (bDraw);
    }

    public bool IsGameWinner()
    {
        bool bGameWon = false;

        if (IsValid ())
        {
            bGameWon = (null != GetWinner ());
        }

        return (bGameWon);
    }

    public Player GetWinner()
    {
        Player winner = null;

        if (IsValid ())
        {
            // A winner needs exactly mNumWins while the other has fewer; both at the target
            // asserts and returns null, and wins above the target never match.
            if (mNumWins == mPlayerBottom.GetWins () || mNumWins == mPlayerTop.GetWins ())
            {     
                if (mNumWins == mPlayerBottom.GetWins () && mNumWins > mPlayerTop.GetWins ())
                {
                    winner = mPlayerBottom;
                }
                else if (mNumWins == mPlayerTop.GetWins () && mNumWins > mPlayerBottom.GetWins ())
                {
                    winner = mPlayerTop;
                }
                else
                {
                    DEBUG.ASSERT (false, "Both players have the max wins!");
                }
            }
        }

        return (winner);      
    }

    public Player GetRoundWinner()
    {
        Player winner = null;

        if (IsValid ())
        {
            // Exactly one player must be alive; both alive or both down asserts and returns null.
            if (mPlayerBottom.IsAlive () || mPlayerTop.IsAlive ())
            {
                if (mPlayerBottom.IsAlive () && !mPlayerTop.IsAlive ())
                {
                    winner = mPlayerBottom;
                }
                else if (mPlayerTop.IsAlive () && !mPlayerBottom.IsAlive ())
                {
                    winner = mPlayerTop;
                }
                else
                {
                    DEBUG.ASSERT (false, "Both players are alive!");
                }
            }
            else
            {
                DEBUG.ASSERT (false, "Round winner was not found!");
            }
        }

        return (winner);
    }

    public void UpdateGameResult()
    {
        if (IsValid ())
        {
            mLastRoundWinner = null;

            DEBUG.LOG ("Bottom player is alive: {0}", mPlayerBottom.IsAlive ());
            DEBUG.LOG ("Top player is alive: {0}", mPlayerTop.IsAlive ());

            if (!IsRoundDraw ())
            {
                Player winner = GetRoundWinner ();
                // When the winner is null the comparison fails and the loser becomes the top
                // player, so the null check below still catches it.
                Player loser = (winner == mPlayerBottom) ? mPlayerTop : mPlayerBottom;

                if (null != winner && null != loser)
                {
                    winner.AddWin ();

                    GAMESTATS.INCREASE (winner, GameStatTracker.StatDataType.ROUNDS_WON, 1);
                    GAMESTATS.INCREASE (loser, GameStatTracker.StatDataType.ROUNDS_LOST, 1);

                    // Health of 1 counts as a close call and full health as a blow-out; any other
                    // health adds neither stat.
                    if (1 == winner.GetHealth ())
                    {
                        GAMESTATS.INCREASE (winner, GameStatTracker.StatDataType.CLOSE_CALL_ROUND_WINS, 1);
                    }
                    else if (winner.IsFullHealth ())
                    {
                        GAMESTATS.INCREASE (winner, GameStatTracker.StatDataType.BLOW_OUT_ROUND_WINS, 1);
                    }

                    int tilesWins = mGameBoard.GetTileCount (winner);
                    int tilesLost = mGameBoard.GetTileCount (loser);

                    // The winner is credited with eliminating the opponent when the loser holds no
                    // tiles on the board.
                    if (0 == tilesLost)
                    {
                        GAMESTATS.INCREASE (winner, GameStatTracker.StatDataType.ROUND_OVER_NO_OPPONENT, 1);
                    }

                    // Both tile counts are added, so a player with no tiles adds 0.
                    GAMESTATS.INCREASE (winner, GameStatTracker.StatDataType.ROUND_OVER_CARDS_LEFT, tilesWins);
                    GAMESTATS.INCREASE (loser, GameStatTracker.StatDataType.ROUND_OVER_CARDS_LEFT, tilesLost);

                    mLastRoundWinner = winner;
                }
                else
                {
                    DEBUG.ASSERT (false, "One or both players are null!");
                }
            }
            else
            {
                DEBUG.LOG ("There was no winner!");
            }
        }
    }

    private bool IsValid()
    {
        // True once both players are set; it does not check the board or the active player.
        bool bIsValid = (null != mPlayerTop && null != mPlayerBottom);
        DEBUG.ASSERT (bIsValid, "Player are not set up! Call Init!");
        return (bIsValid);
    }
}
