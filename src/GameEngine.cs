/*
 * Runs a two-player match as a MonoBehaviour, from setup through rounds and turns to the post-game
 * screen. Awake finds the board, creates both players and the shared GameTracker, and resolves the
 * game mode; SetScreen and InitEngine must then run before StartGameLoop, because the loop waits
 * on the screen and uses the panels, characters and stats records set up there. DoGameLoop nests
 * coroutines: rounds repeat until the tracker reports a game winner, and each round repeats
 * DoPlayerTurn until the tracker says the round is complete. The tracker's state and active
 * player, the global GAMEMODS modifiers and the per-player GAMESTATS counters are shared by every
 * step. At the end, those counters are folded into persistent per-character stats.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using static Jigsaw.AnalyticsEvents;

public class GameEngine : MonoBehaviour
{
	#region Constructor Methods

	public GameEngine()
	{}

	#endregion
	#region Private Data

	/// <summary>
	/// Owning screen from SetScreen; the loop waits for its animation and sends it the post-game
	/// navigation event.
	/// </summary>
	private Screen m_Screen;

	private GameBoard m_GameBoard;
	private Player m_PlayerBottom;
	private Player m_PlayerTop;

	private GameTracker m_GameTracker;

	private RoundStartPanels m_RoundStartPanels;
	private PostGamePanels m_PostGamePanels;
	private HelpCheckPanels m_HelpCheckPanels;

	/// <summary>
	/// Fuse length in seconds given to the active player at each turn start, before any CUT_FUSE
	/// reduction.
	/// </summary>
	private float m_MaxTimerLength;
	/// <summary>
	/// Seconds removed from the fuse per stack of the CUT_FUSE modifier.
	/// </summary>
	private float m_CutTimerLength;

	private GameMode m_GameMode;

	/// <summary>
	/// Battle track picked in Start, restored after the modifier screen's music.
	/// </summary>
	private string m_AudioMusicID = string.Empty;

	/// <summary>
	/// Persistent stats; the two character records are created in InitEngine and updated when the
	/// game starts and when it ends.
	/// </summary>
	private StatsDataManager m_StatsDataManager = null;
	private StatsDataCharacter m_StatsDataCharBot = null;
	private StatsDataCharacter m_StatsDataCharTop = null;

	/// <summary>
	/// Seconds spent in State_Game only; reset when the loop starts, sent in the completion event
	/// and added to each character's play time.
	/// </summary>
	private float m_GameTime = 0f;

	#endregion
	#region Private Constants

	private class GameObjectID
	{
		public static string BATTLE_FIELD = "BattleBoard";
	}

	private class ControlID
	{
		public static string CARD = "CARD";
	}

	/// <summary>
	/// Public so the receiving screen can recognise the event raised after the post-game panel
	/// closes.
	/// </summary>
	public class EventID
	{
		public static string POSTGAME_ADVANCE_SCREEN = "POSTGAME_ADVANCE_SCREEN";
	}

	#endregion
	#region MonoBehaviour Methods

	void Awake()
	{
		// Requires a child named BattleBoard that carries a GameBoard component.
		m_GameBoard = transform.FindChild(GameEngine.GameObjectID.BATTLE_FIELD).GetComponent<GameBoard>();
		m_PlayerBottom = new Player();
		m_PlayerTop = new Player();

		m_GameTracker = new GameTracker();
		// The board and the engine share one tracker, so turn and round state seen by the board
		// matches the loop's.
		m_GameBoard.SetGameTracker(m_GameTracker);

		GameModeDataManager gameModeDataMgr = GameModeDataManager.GetInstance();
		m_GameMode = gameModeDataMgr.GetActiveGameMode();
		// Falls back to HARD_5 and also stores it in the manager, so later reads of the active
		// mode agree with this engine.
		if (m_GameMode == null)
		{
			DEBUG.LOG("Game Mode was not set previously?");
			m_GameMode = gameModeDataMgr.GetGameMode(GAMEMODE.HARD_5);
			gameModeDataMgr.SetGameMode(GAMEMODE.HARD_5);
		}
		GAMEMODS.SETGAMEMODE(m_GameMode);

		DEBUG.LOG("Game Mode is set to {0}", m_GameMode.ID);

		m_StatsDataManager = StatsDataManager.GetInstance();
	}

	void Start()
	{
		AdManager.SetupBanners();

		// Setup the background music.
		string[] musicIDs =
		{
			AUDIO.GAME_BATTLE1,
			AUDIO.GAME_BATTLE2,
		};

		// The int overload of Random.Range excludes its maximum, so this picks index 0 or 1.
		m_AudioMusicID = musicIDs[UnityEngine.Random.Range(0, musicIDs.Length)];
		MELODY.PLAYMUSIC(m_AudioMusicID);
	}

	void Update()
	{
		if (m_GameTracker == null)
		{
			return;
		}

		// We're only tracking the game time, so we only track the time while the game is being played. Intros/Outros are excluded.
		if (GameTracker.GameState.State_Game == m_GameTracker.GetGameState())
		{
			// Intros, countdowns, post-round steps and outros run in other states and add nothing
			// here.
			m_GameTime += Time.deltaTime;
		}
	}

	#endregion

	public void SetScreen(Screen screen)
	{
		DEBUG.ASSERT(null != screen, "Screen is null!");

		m_Screen = screen;
	}

	#region Initialization Methods

	/// <summary>
	/// Must run after Awake and before StartGameLoop; binds the panels, picks characters and
	/// settings, and records the game start.
	/// </summary>
	public void InitEngine(CharacterGamePanel bottomCharacterPanel, CharacterGamePanel topCharacterPanel, 
		ModifierPanel bottomModifierPanel, ModifierPanel topModifierPanel,
		RoundStartPanels roundStartPanels, PostGamePanels postGamePanels, HelpCheckPanels helpCheckPanels)
	{
		string bottomPlayerID = GAMEDATA.GETSTRING(DATA.ID_BOTTOM_CHARACTER);
		string topPlayerID = GAMEDATA.GETSTRING(DATA.ID_TOP_CHARACTER);
		// Saved win target is clamped so a bad saved value cannot give an unreachable or zero
		// target.
		int totalWins = Mathf.Clamp(GAMEDATA.GETINT(DATA.ID_GAME_WINS), CommonDefines.MIN_WINS, CommonDefines.MAX_WINS);
		int maxHealth = GAMETWEAK.ENGINE.GameOptionNumHearts;
		m_MaxTimerLength = GAMETWEAK.ENGINE.GameOptionTimerLength;
		m_CutTimerLength = GAMETWEAK.ENGINE.GameOptionCutFuseAmount;

		// Game-mode values replace the tweak defaults unless the tweak override is on.
		if (!GAMETWEAK.ENGINE.OverrideGameOptions && m_GameMode != null)
		{
			DEBUG.LOG("Setting parameters to Game Mode ID {0} Name {1}", m_GameMode.ID, m_GameMode.Name);
			m_MaxTimerLength = m_GameMode.FuseLength;
			m_CutTimerLength = m_GameMode.CutFuseLength;
			maxHealth = m_GameMode.NumHearts;
		}

		// Clamped after choosing the source, so tweak and mode values are both bounded.
		maxHealth = Mathf.Clamp(maxHealth, CommonDefines.MIN_HEARTS, CommonDefines.MAX_HEARTS);

		// Tracker is initialised before the panels receive it, so they see both players and the
		// win target.
		m_GameTracker.InitTracker(m_PlayerBottom, m_PlayerTop, totalWins, m_GameBoard);

		GAMESTATS.INIT(m_PlayerBottom, m_PlayerTop);
		GAMESTATS.RESET();

		bottomCharacterPanel.SetGameTracker(m_GameTracker);
		m_PlayerBottom.SetPanels(bottomCharacterPanel, bottomModifierPanel);

		topCharacterPanel.SetGameTracker(m_GameTracker);
		m_PlayerTop.SetPanels(topCharacterPanel,topModifierPanel);

		CharacterDataManager characterDataMgr = CharacterDataManager.GetInstance();
        // Unknown saved IDs fall back: bottom gets a random character first, and top then takes
        // the character after the resolved bottom one, so this order matters.
        if (!characterDataMgr.Exists(bottomPlayerID))
        {
            bottomPlayerID = characterDataMgr.GetRandomCharacterID();
        }
        if (!characterDataMgr.Exists(topPlayerID))
        {
            Character bottomPlayerChar = characterDataMgr.GetCharacter(bottomPlayerID);
            topPlayerID = characterDataMgr.GetNextCharacterID(bottomPlayerChar);
        }

		Character botCharacter = characterDataMgr.GetCharacter(bottomPlayerID);
		m_PlayerBottom.SetCharacter(botCharacter);
		m_PlayerBottom.SetMaxHealth(maxHealth);
		m_PlayerBottom.SetMaxTimerLength(m_MaxTimerLength);
		// Runs after the character, health and timer are set, since the panel is built from them.
		m_PlayerBottom.PreparePanel();

		Character topCharacter = characterDataMgr.GetCharacter(topPlayerID);
		m_PlayerTop.SetCharacter(topCharacter);
		m_PlayerTop.SetMaxHealth(maxHealth);
		m_PlayerTop.SetMaxTimerLength(m_MaxTimerLength);
		m_PlayerTop.PreparePanel();

		m_RoundStartPanels = roundStartPanels;
		m_RoundStartPanels.InitPanels(m_PlayerBottom, m_PlayerTop, m_GameTracker);

		m_PostGamePanels = postGamePanels;
		m_PostGamePanels.InitPanels(m_PlayerBottom, m_PlayerTop, totalWins);

		m_HelpCheckPanels = helpCheckPanels;
		m_HelpCheckPanels.InitPanels(m_PlayerBottom, m_PlayerTop, totalWins);

		// Tracking
		StatsDataGame statsDataGame = m_StatsDataManager.InitGameMode(m_GameMode.ID);
		m_StatsDataCharBot = statsDataGame.InitCharacterData(m_PlayerBottom.GetCharacter().ID);
		m_StatsDataCharTop = statsDataGame.InitCharacterData(m_PlayerTop.GetCharacter().ID);

		// Record that we've started playing again.
		m_StatsDataCharBot.GamesStarted++;
		m_StatsDataCharTop.GamesStarted++;

		m_StatsDataManager.SaveData();

		// Save off that the user had started a game with this mode.
		GAMEDATA.SETSTRINGSAVE(DATA.ID_LAST_GAME_MODE_ID, m_GameMode.ID);

		CANARY.SEND(new GameTypeEvent(m_GameMode.ID));

		CANVAS.RESET();
	}

	/// <summary>
	/// Needs InitEngine and SetScreen first; the loop dereferences the screen, players, panels and
	/// game mode.
	/// </summary>
	public void StartGameLoop()
	{
		StartCoroutine(DoGameLoop());
	}

	#endregion
	#region Game Loop Methods

	private IEnumerator DoGameLoop()
	{
		// Holds until the screen transition finishes so the intro does not play under it.
		while (m_Screen.IsAnimating())
		{
			yield return null;
		}

		m_GameTime = 0f;

		// Intro state keeps Update from counting time until DoPrepareCurrentRound sets State_Game.
		m_GameTracker.SetGameState(GameTracker.GameState.State_Intro);

		m_PlayerBottom.SetActive(false);
		m_PlayerBottom.SetPanelActive(false);
		m_PlayerTop.SetActive(false);
		m_PlayerTop.SetPanelActive(false);

		m_PlayerBottom.ResetData();
		m_PlayerTop.ResetData();

		// Clears game modifiers left from a previous game before the first round.
		GAMEMODS.RESET();

		bool gameComplete = false;
		while(!gameComplete)
		{
			yield return StartCoroutine(DoPrepareCurrentRound());

			bool isRoundComplete = false;
			while(!isRoundComplete)
			{
				yield return StartCoroutine(DoPlayerTurn());

				isRoundComplete = m_GameTracker.IsRoundComplete();
			}

			// Runs after the last turn of every round, whatever its result.
			m_GameBoard.ResetConnectors();

			m_GameTracker.SetGameState(GameTracker.GameState.State_PostRound);

			// Result is computed after entering PostRound and before the winner and draw checks
			// below read it.
			m_GameTracker.UpdateGameResult();

			// A game winner ends the loop; a draw skips both the board clear and the modifier
			// screen; otherwise the board is cleared and, if the mode allows, the round winner
			// picks modifiers.
			if (!m_GameTracker.IsGameWinner())
			{
				if (!m_GameTracker.IsRoundDraw())
				{
					yield return StartCoroutine(m_GameBoard.DoClearBoard());

					DEBUG.LOG("Modifiers are enabled? {0}", m_GameMode.EnableRoundModifiers);
					if (m_GameMode.EnableRoundModifiers)
					{
						yield return StartCoroutine(DoShowGameModifiers());
					}
				}
			}
			else
			{
				gameComplete = true;
			}
		}

		yield return StartCoroutine(DoShowGameOver());
	}

	/// <summary>
	/// Hides both players, runs round-start modifiers and panels, refills hearts, rebalances the
	/// field, deals decks, then counts down for the first player before play starts.
	/// </summary>
	private IEnumerator DoPrepareCurrentRound()
	{
		m_PlayerBottom.SetActive(false);
		m_PlayerBottom.SetPanelActive(false);
		m_PlayerTop.SetActive(false);
		m_PlayerTop.SetPanelActive(false);

		m_PlayerBottom.SetTimerVisible(false);
		m_PlayerBottom.SetFuseVisible(false);
		m_PlayerTop.SetTimerVisible(false);
		m_PlayerTop.SetFuseVisible(false);

		int currentRound = m_GameTracker.GetCurrentRound();

		// Modifiers get the round number before the start panels show it.
		GAMEMODS.TRIGGERSTARTROUND(currentRound);

		yield return StartCoroutine(m_RoundStartPanels.DoShowPanels(currentRound));

		yield return StartCoroutine(m_GameBoard.SetupBoardConnectors());

		yield return StartCoroutine(DoRefillHearts());

		// Runs after the refill so the field split reflects the refilled health.
		yield return StartCoroutine(DoAdjustPlayingField());

		DEBUG.LOG("Current round : {0}", currentRound);
		m_PlayerBottom.PrepareDeck();
		m_PlayerTop.PrepareDeck();

		// Active player is chosen before the countdown, which appears on that player's panel.
		m_GameTracker.InitActivePlayer();
		Player activePlayer = m_GameTracker.GetActivePlayer();
		CharacterGamePanel characterPanel = activePlayer.GetCharacterPanel();
		yield return StartCoroutine(characterPanel.DoShowCountdownTimer());
		
		// Set last, so game time and play only begin after the countdown.
		m_GameTracker.SetGameState(GameTracker.GameState.State_Game);
	}

	/// <summary>
	/// Each tick starts AddHealth for both players without waiting, then pauses HeartRefillDelay;
	/// it repeats until both report full health, which relies on AddHealth raising health.
	/// </summary>
	private IEnumerator DoRefillHearts()
	{
		yield return new WaitForSeconds(GAMETWEAK.BATTLE.HeartRefillStartDelay);

		m_PlayerBottom.ClearHeartBeat();
		m_PlayerTop.ClearHeartBeat();

		float heartRefillDelay = GAMETWEAK.BATTLE.HeartRefillDelay;

		while(!m_PlayerBottom.IsFullHealth() || !m_PlayerTop.IsFullHealth())
		{
			StartCoroutine(m_PlayerBottom.AddHealth());
			StartCoroutine(m_PlayerTop.AddHealth());

			yield return new WaitForSeconds(heartRefillDelay);
		}
	}

	/// <summary>
	/// Splits the playing field by each player's share of the remaining health and sets the match
	/// intensity. Example: bottom 2 and top 1 of 3 hearts each gives total 3, intensity (6 - 3) + 1
	/// = 4, bottom target 2/3 and top 1/3. A total of zero skips everything, which avoids dividing
	/// by zero.
	/// </summary>
	private IEnumerator DoAdjustPlayingField()
	{
		int bottomPlayerHealth = m_PlayerBottom.GetHealth();
		int topPlayerHealth = m_PlayerTop.GetHealth();
		int totalHealth = bottomPlayerHealth + topPlayerHealth;

		if (0 < totalHealth)
		{
			int maxHealth = m_PlayerBottom.GetMaxHealth() + m_PlayerTop.GetMaxHealth();
			// At full health on both sides this gives 1; each lost heart adds one.
			int matchIntensity = (maxHealth - totalHealth) + 1;
			m_PlayerBottom.SetMatchIntensity(matchIntensity);
			m_PlayerTop.SetMatchIntensity(matchIntensity);

			float bottomPlayerStartPct = m_PlayerBottom.GetPlayingFieldPercent();
			float bottomPlayerTargetPct = ((float)bottomPlayerHealth / totalHealth);
			float bottomPlayerRangePct = bottomPlayerTargetPct - bottomPlayerStartPct;
			float topPlayerStartPct = m_PlayerTop.GetPlayingFieldPercent();
			float topPlayerTargetPct = 1f - bottomPlayerTargetPct;
			float topPlayerRangePct = topPlayerTargetPct - topPlayerStartPct;

			float timerPct = 0f;
			while(timerPct < 1f)
			{
				// Speed is progress per second, so a speed of 2 takes about half a second; Min
				// lands the last frame exactly on 1.
				timerPct = Mathf.Min(timerPct + Time.deltaTime * GAMETWEAK.BATTLE.AdjustPlayingFieldSpeed, 1f);
				// The curve shapes the motion; the start values are added to the curve output
				// times the distance to each target.
				float adjustmentAmount = GAMETWEAK.BATTLE.AdjustPlayingFieldCurve.Evaluate(timerPct);

				float bottomPlayerPct = bottomPlayerStartPct + (adjustmentAmount * bottomPlayerRangePct);
				float topPlayerPct = topPlayerStartPct + (adjustmentAmount * topPlayerRangePct);

				m_PlayerBottom.SetPlayingFieldPercent(bottomPlayerPct);
				m_PlayerTop.SetPlayingFieldPercent(topPlayerPct);

				yield return null;
			}
		}
	}

	/// <summary>
	/// Runs one turn: deal cards, burn the fuse until the tracker marks the turn complete, then
	/// resolve a placed card or a burned-out fuse and hand the turn over.
	/// </summary>
	private IEnumerator DoPlayerTurn()
	{
		// Reserve a player that's targeted and one that's active.
		Player activePlayer = m_GameTracker.GetActivePlayer();
		// Captured now because ChangeActivePlayer at the end swaps the tracker's roles.
		Player targetPlayer = m_GameTracker.GetTargetPlayer();

		// Make the player active and it's character panel active.
		activePlayer.SetActive(true);
		activePlayer.SetPanelActive(true);

		// We don't need to ensure this finishes to continue on.
		StartCoroutine(activePlayer.StartTurn());

		// Re-draw the player cards so they can use the current on their turn.
		// Ensure we can see them before continuing.
		yield return StartCoroutine(DoRefreshCards(activePlayer));

		activePlayer.ShowTapHint();

		// Start the player turn.
		m_GameTracker.StartPlayerTurn();

		INPUT.ENABLE();

		// Reset the timer length, few modifiers can change this.
		bool shouldResetFuse = true;
		// NO_FUSE_RESET keeps the leftover time only while some remains; a fully burned fuse is
		// still reset.
		if (GAMEMODS.ISACTIVE(GAMEMODIFIER.NO_FUSE_RESET) && 0f < activePlayer.GetTimerLength())
		{
			shouldResetFuse = false;
		}

		if (shouldResetFuse)
		{
			float fuseLength = m_MaxTimerLength;
			if (GAMEMODS.ISACTIVE(GAMEMODIFIER.CUT_FUSE))
			{
				// Example: a 10-second fuse, a cut of 2 and three CUT_FUSE stacks give 10 - 2 * 3
				// = 4 seconds.
				fuseLength -= m_CutTimerLength * GAMEMODS.GETQUANTITY(GAMEMODIFIER.CUT_FUSE);
			}
			activePlayer.SetTimerLength(fuseLength);
		}

		// Store local, some modifiers can adjust this in play using game modifiers.
		float timeBeforeFuseSound = GAMETWEAK.BATTLE.TimeBeforeFuseSound;
		bool playedFuseSound = false;

		activePlayer.SetTimerVisible(true);

		// Wait for the player to finish their turn.
		while(!m_GameTracker.IsTurnComplete())
		{
			// Count down the active player timer.
			activePlayer.ReduceTimer(Time.deltaTime);

			// Once the fuse is out, release is forced every frame until the tracker reports the
			// turn complete.
			if (activePlayer.IsTimerDone())
			{
				// Force release the card.
				m_GameTracker.CheckReleaseCard();
			}
			else if (!playedFuseSound && activePlayer.GetTimerLength() <= timeBeforeFuseSound)
			{
				// We're almost out of time, play sound, display BOOM text.
				MELODY.PLAYSFX(AUDIO.SFX_FUSE_ALMOST_UP);
				activePlayer.SetFuseVisible(true);
				playedFuseSound = true;
			}

			yield return null;
		}

		// If we were ticking, stop it.
		MELODY.STOPSFX();

		activePlayer.HideTapHint();

		// Turn off all player input.
		INPUT.DISABLE();

		// Modes with AlwaysShowFuse keep the fuse display between turns; otherwise it hides until
		// the next turn.
		if (m_GameMode.AlwaysShowFuse)
		{
			activePlayer.SetTimerVisible(true);
		}
		else
		{
			activePlayer.SetTimerVisible(false);
		}
		activePlayer.SetFuseVisible(false);
		activePlayer.SetActive(false);

		yield return StartCoroutine(DoClearCards(activePlayer));

		// If we've played a tile, check to see if the board is full, 
		// and if the active player won.
		if (m_GameTracker.IsCardPlayed())
		{
			string tileID = m_GameTracker.GetTileID();
			GameCard playedCard = m_GameBoard.GetCardAtTile(tileID);
			if (null != playedCard)
			{
				// Converts the card types of any nearby cards, but don't convert the bomb.
				if (CommonDefines.CARD_ID_BOMB != playedCard.GetID())
				{
					yield return StartCoroutine(m_GameBoard.DoConvertCardsAtTile(tileID, activePlayer));

					// Check the board for any matches for attack or point winning.
					yield return StartCoroutine(DoCheckForMatches(activePlayer, targetPlayer));

					// Checked after matches, since clearing matched tiles can free space.
					if (m_GameBoard.IsFull())
					{
						yield return StartCoroutine(DoClearBoardAttack());
					}
				}
				else // Explode bomb
				{
					yield return StartCoroutine(m_GameBoard.DoDestroyCardsInLines(tileID));
				}

				m_GameBoard.UpdateConnectors();
			}
		}
		else if (m_GameTracker.IsTimerOver())
		{
			// Counted before the EXPLODING_FUSES check, so the stat rises even when that modifier
			// is off.
			GAMESTATS.INCREASE(activePlayer,GameStatTracker.StatDataType.BLOWN_FUSES);
			yield return StartCoroutine(DoCheckTimerAttack(activePlayer, targetPlayer));
		}

		activePlayer.SetPanelActive(false);
		// Not awaited; ending the turn animates while control returns to the round loop.
		StartCoroutine(activePlayer.EndTurn());

		// Force a change of turn to restock the cards and end the round if needed.
		m_GameTracker.ChangeActivePlayer();

		// Slight delay.
		yield return null;
	}

	/// <summary>
	/// Draws a full hand for the active player and waits until the panel has shown it.
	/// </summary>
	private IEnumerator DoRefreshCards(Player activePlayer)
	{
		if (null != activePlayer)
		{
			// Deal out new cards for the amount of cards a player can hold.
			List<GameCard> cards = activePlayer.DrawCards(CommonDefines.MAX_CARDS_IN_HAND);

			// Get the corresponding panel to dispaly them.
			CharacterGamePanel characterPanel = activePlayer.GetCharacterPanel();
			if (null != characterPanel)
			{
				yield return StartCoroutine(characterPanel.DoShowCards(cards));
			}
			else
			{
				DEBUG.ASSERT(false, "Character panel for active player is null!");
			}
		}
		else
		{
			DEBUG.ASSERT(false, "Active player is null!");
		}
	}

	/// <summary>
	/// Fills the list with the active player's matched groups and attacks only when there is at
	/// least one.
	/// </summary>
	private IEnumerator DoCheckForMatches(Player activePlayer, Player targetPlayer)
	{
		List<List<GameCard>> matchList = new List<List<GameCard>>();
		m_GameBoard.CheckMatches(activePlayer, matchList);
		if (0 < matchList.Count)
		{
			yield return StartCoroutine(DoMatchAttackOnTarget(activePlayer, targetPlayer, matchList));
		}
	}

	/// <summary>
	/// Waits so matches can be seen, then gives one attack per group of three or more cards, with a
	/// delay between groups but none after the last.
	/// </summary>
	private IEnumerator DoMatchAttackOnTarget(Player activePlayer, Player targetPlayer, List<List<GameCard>> matchList)
	{
		// Give the player a chance to see the cards before converting.
		yield return new WaitForSeconds(GAMETWEAK.BATTLE.ShowMatchDelay);

		// Music pauses when the group count could reach the target's remaining health, though
		// groups under three cards do not attack.
		if (matchList.Count >= targetPlayer.GetHealth())
		{
			MELODY.PAUSEMUSIC();
		}

		// 1 attack for each match of 3 or more
		for(int i = 0; i < matchList.Count; i++)
		{
			List<GameCard> cards = matchList[i];
			if (3 <= cards.Count)
			{
				foreach(GameCard gameCard in cards)
				{
					gameCard.StartDestroyAnimation();
				}

				GAMESTATS.INCREASE(activePlayer, GameStatTracker.StatDataType.MATCHES_MADE);
				yield return StartCoroutine(DoAttack(activePlayer, targetPlayer, 1));

				if (i + 1 < matchList.Count)
				{
					yield return new WaitForSeconds(GAMETWEAK.BATTLE.CardAttackDelay);
				}
			}
		}

		// Multi-match stats count all groups, not just attacking ones. Example: two groups of
		// three give two attacks, MATCHES_MADE +2 and MATCHES_MADE_DOUBLE +1.
		if (matchList.Count == 2)
		{
			GAMESTATS.INCREASE(activePlayer, GameStatTracker.StatDataType.MATCHES_MADE_DOUBLE);
		}
		else if (3 <= matchList.Count)
		{
			GAMESTATS.INCREASE(activePlayer, GameStatTracker.StatDataType.MATCHES_MADE_TRIPLE);
		}

		// Clear all of the converted cards.
		yield return StartCoroutine(m_GameBoard.DoClearMatchedTiles(matchList));
	}

	/// <summary>
	/// With MATCH_AFFECTS_TIME, an attack shortens the target's fuse instead of dealing damage.
	/// </summary>
	private IEnumerator DoAttack(Player activePlayer, Player targetPlayer, int attackDamage)
	{
		// if modifier : Match Adds Time
		if (!GAMEMODS.ISACTIVE(GAMEMODIFIER.MATCH_AFFECTS_TIME))
		{
			yield return StartCoroutine(DoAttackOnTarget(activePlayer, targetPlayer, attackDamage));
		}
		else
		{
			targetPlayer.ReduceTimer(GAMETWEAK.BATTLE.AttackReduceTimerLength);
			// Only a timer at exactly zero counts; the target is passed as the one whose fuse
			// blew, so with EXPLODING_FUSES the target takes 1 damage credited to the attacker.
			if (0f == targetPlayer.GetTimerLength())
			{
				yield return StartCoroutine(DoCheckTimerAttack(targetPlayer, activePlayer));
			}
		}
	}

	private IEnumerator DoAttackOnTarget(Player activePlayer, Player targetPlayer, int attackDamage)
	{
		// Damage above remaining health is logged as overkill. Example: 100 damage on 1 heart
		// records 99.
		if (targetPlayer.GetHealth() < attackDamage)
		{
			int wastedDamage = attackDamage - targetPlayer.GetHealth();
			GAMESTATS.INCREASE(activePlayer, GameStatTracker.StatDataType.MATCHES_OVERKILL, wastedDamage);
		}

		yield return StartCoroutine(targetPlayer.DoTakeDamage(attackDamage));

		// Field re-split after each hit so the board follows the new health.
		yield return StartCoroutine(DoAdjustPlayingField());
	}

	/// <summary>
	/// The player owning more tiles hits the other, for 100 damage with FULL_BOARD_KILLS or 1
	/// otherwise; on a tie nobody attacks, but the board is still cleared.
	/// </summary>
	private IEnumerator DoClearBoardAttack()
	{
		int bottomTiles = m_GameBoard.GetTileCount(m_PlayerBottom);
		int topTiles = m_GameBoard.GetTileCount(m_PlayerTop);

		Player attackPlayer = null;
		Player targetPlayer = null;

		if (bottomTiles > topTiles)
		{
			attackPlayer = m_PlayerBottom;
			targetPlayer = m_PlayerTop;
		}
		else if (topTiles > bottomTiles)
		{
			attackPlayer = m_PlayerTop;
			targetPlayer = m_PlayerBottom;
		}

		if (null != attackPlayer && null != targetPlayer)
		{
			int attackDamage = GAMEMODS.ISACTIVE(GAMEMODIFIER.FULL_BOARD_KILLS) ? 100 : 1;
			yield return StartCoroutine(DoAttack(attackPlayer, targetPlayer, attackDamage));
		}

		yield return StartCoroutine(m_GameBoard.DoClearBoard());
	}

	/// <summary>
	/// With EXPLODING_FUSES, the player whose fuse burned out takes 1 damage credited to the other
	/// player.
	/// </summary>
	private IEnumerator DoCheckTimerAttack(Player activePlayer, Player targetPlayer)
	{
		if (GAMEMODS.ISACTIVE(GAMEMODIFIER.EXPLODING_FUSES))
		{
			yield return StartCoroutine(DoAttackOnTarget(targetPlayer, activePlayer, 1));
		}
	}

	/// <summary>
	/// Waits for exploding cards, animates the unplaced cards out of the panel, then empties the
	/// player's hand.
	/// </summary>
	private IEnumerator DoClearCards(Player activePlayer)
	{
		if (null != activePlayer)
		{
			// Move the played card to our board and set it's connectors.
			List<GameCard> clearCards = new List<GameCard>();
			List<GameCard> cards = activePlayer.GetCards();

			// Wait until any exploding cards finish exploding.
			bool doneAnimating = false;
			// Yields at least one frame even when nothing is exploding, and rescans until no card
			// reports exploding.
			while(!doneAnimating)
			{
				doneAnimating = true;

				foreach(GameCard gameCard in cards)
				{
					if (gameCard.IsExploding())
					{
						doneAnimating = false;
						break;
					}
				}

				yield return null;
			}

			foreach(GameCard gameCard in cards)
			{
				// Cards with no tile were not placed on the board, so only those are cleared from
				// the panel.
				if (null == gameCard.GetTile())
				{
					clearCards.Add(gameCard);
				}
			}

			// Get the character panel.
			CharacterGamePanel characterPanel = activePlayer.GetCharacterPanel();
			if (null != characterPanel)
			{
				yield return StartCoroutine(characterPanel.DoClearCards(clearCards));
			}
			else
			{
				DEBUG.ASSERT(false, "Character panel for active player is null!");
			}

			activePlayer.ClearCards();
		}
		else
		{
			DEBUG.ASSERT(false, "Active player is null!");
		}
	}

	/// <summary>
	/// Plays the modifier track while the round winner picks, then restores the battle track chosen
	/// in Start.
	/// </summary>
	private IEnumerator DoShowGameModifiers()
	{
		MELODY.PLAYMUSIC(AUDIO.SCR_MODIFIER);

		List<GameModifier> gameModifiers = new List<GameModifier>();
		// Passes one less than the tracker's current round.
		GAMEMODS.GETMODIFIERS(m_GameTracker.GetCurrentRound() - 1, gameModifiers);
		yield return StartCoroutine(m_GameTracker.GetRoundWinner().ShowModifiersPanel(gameModifiers));

		MELODY.PLAYMUSIC(m_AudioMusicID);
	}

	/// <summary>
	/// Saves stats, reports the game time, shows the post-game panel, then asks the screen to go to
	/// mode selection on exit or reload the game scene on rematch.
	/// </summary>
	private IEnumerator DoShowGameOver()
	{
		AdManager.ResetBanners();

		UpdatePlayerStats(m_StatsDataCharBot, m_PlayerBottom);
		UpdatePlayerStats(m_StatsDataCharTop, m_PlayerTop);

		m_StatsDataManager.SaveData();

		// Convert.ToInt64 rounds the float seconds to the nearest whole number, with halves going
		// to the even one.
		CANARY.SEND(new TimingEvent("Game", "Complete", m_GameMode.ID, Convert.ToInt64(m_GameTime)));

		// Leaving State_Game here stops Update from adding further time.
		m_GameTracker.SetGameState(GameTracker.GameState.State_GameComplete);

		yield return new WaitForSeconds(GAMETWEAK.BATTLE.GameCompleteDelay);

		yield return StartCoroutine(m_PostGamePanels.ShowPanel(m_GameTracker));

		if (m_PostGamePanels.IsExit())
		{
			m_Screen.HandleScreenEvent(GameEngine.EventID.POSTGAME_ADVANCE_SCREEN, SCENE._03_GAME_MODE_SELECTION);
		}
		else if (m_PostGamePanels.IsRematch())
		{
			m_Screen.HandleScreenEvent(GameEngine.EventID.POSTGAME_ADVANCE_SCREEN, SCENE._05_MAIN_GAME);
		}
		else
		{
			DEBUG.ASSERT(false, "Invalid option selected!");
		}
	}

	#endregion
	#region Private Methods

	/// <summary>
	/// Adds this game's per-player counters to the persistent record; rounds played are wins plus
	/// losses only, and both characters get the same game time.
	/// </summary>
	private void UpdatePlayerStats(StatsDataCharacter statDataChar, Player gamePlayer)
	{
		statDataChar.GamesPlayed++;
		if (m_GameTracker.GetWinner() == gamePlayer)
		{
			statDataChar.GamesWon++;
		}

		GameStatTracker.StatData statData = GAMESTATS.GETDATA(gamePlayer);

		int roundsWon = statData.GetStatData(GameStatTracker.StatDataType.ROUNDS_WON);
		int roundsLost = statData.GetStatData(GameStatTracker.StatDataType.ROUNDS_LOST);

		statDataChar.RoundsPlayed += roundsWon + roundsLost;
		statDataChar.RoundsWon += roundsWon;

		statDataChar.Matches += statData.GetStatData(GameStatTracker.StatDataType.MATCHES_MADE);
		statDataChar.Doubles += statData.GetStatData(GameStatTracker.StatDataType.MATCHES_MADE_DOUBLE);
		statDataChar.TriplesPlus += statData.GetStatData(GameStatTracker.StatDataType.MATCHES_MADE_TRIPLE);
		statDataChar.TimePlayedSeconds += Mathf.RoundToInt(m_GameTime);

		statDataChar.DamageTaken += statData.GetStatData(GameStatTracker.StatDataType.DAMAGE_TAKEN);
		statDataChar.BlownFuses += statData.GetStatData(GameStatTracker.StatDataType.BLOWN_FUSES);
	}

	#endregion
}
