/*
 * Checks match rules on a live board, plus the modifier and deck data behind them. BoardRuleTests
 * builds an EASY_1 match in its constructor and waits for the first turn. Its tests then place
 * cards with chosen side values through PlayTurn, which returns the player who moved, and read
 * tile owners, hearts and stats. ModifierRuleTests resets modifier state and feeds GAMEMODS
 * hand-made game modes; it also scans every shipped game mode for fuse and offer rules.
 * DeckRuleTests checks one character's deck size and draw order, with and without
 * OVERKILL_DESTROYS_CARD.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardRuleTests : MatchTest
{
    public BoardRuleTests()
    {
        BuildMatch(GAMEMODE.EASY_1);
        WaitForNextTurn();
    }

    [Fact]
    public void HigherSideCapturesNeighbourEqualNever()
    {
        // Coordinates are row then column. First plays (1,1) with 2 on every side, and second
        // captures it with (0,1) south 3 against north 2. First then plays (1,0) with east 2
        // against the captured card's west 2; equal values capture nothing.
        Player first = PlayTurn(1, 1, 2, 2, 2, 2);
        Player second = PlayTurn(0, 1, south: 3);
        WaitForNextTurn();
        Assert.Same(second, OwnerAt(1, 1));
        PlayTurn(1, 0, east: 2);
        WaitForNextTurn();
        Assert.Same(second, OwnerAt(1, 1));
        Assert.Same(first, OwnerAt(1, 0));
    }

    [Fact]
    public void TapRotatesAHandCardClockwise()
    {
        GameCard card = HandCards().First();
        card.Reset();
        // Sides are 1, 2, 3 and 4 from north to west. After one tap, north reads 4 (the old west)
        // and east reads 1 (the old north), and the card is still on no tile.
        card.SetCardData(new CardData { ImageCard = new Sprite(), ID = 1, ValueNorth = 1, ValueEast = 2, ValueSouth = 3, ValueWest = 4 });
        card.HandlePress(card.transform.position);
        ClipFrame();
        card.HandleRelease();
        RunUntil(() => false, 1.0f);
        Assert.Equal(4, card.GetValue(CommonDefines.FACE_NORTH));
        Assert.Equal(1, card.GetValue(CommonDefines.FACE_EAST));
        Assert.Null(card.GetTile());
    }

    [Fact]
    public void BlownFuseEndsTheTurn()
    {
        Player first = HandCards().First().GetPlayer();
        // Waits one more than the fuse length for input to go off. The next turn then belongs to
        // the other player, and first's BLOWN_FUSES stat is 1.
        Assert.True(RunUntil(() => !INPUT.IS_ENABLED(), GameModeDataManager.GetInstance().GetGameMode(GAMEMODE.EASY_1).FuseLength + 1.0f));
        WaitForNextTurn();
        Assert.NotSame(first, HandCards().First().GetPlayer());
        Assert.Equal(1, GAMESTATS.GETDATA(first).GetStatData(GameStatTracker.StatDataType.BLOWN_FUSES));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void EndlessBattlefieldWrapsCapturesAcrossTheEdge(bool endless)
    {
        if (endless)
        {
            GAMEMODS.ACTIVATE(GAMEMODIFIER.ENDLESS_BATTLEFIELD);
        }
        // First plays (2,1), then second plays (0,1) with north 3. North of row 0 reaches row 2
        // only under ENDLESS_BATTLEFIELD, so only then does (2,1) change hands.
        Player first = PlayTurn(2, 1);
        Player second = PlayTurn(0, 1, north: 3);
        WaitForNextTurn();
        Assert.Same(endless ? second : first, OwnerAt(2, 1));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CardChainingCapturesOnFromTheCapturedCard(bool chaining)
    {
        if (chaining)
        {
            GAMEMODS.ACTIVATE(GAMEMODIFIER.CARD_CHAINING);
        }
        // First plays (1,1) north 3, second plays (2,2), and first plays (0,1) south 2. Second's
        // (1,0) east 3 captures (1,1). With chaining, that card's north 3 then beats (0,1)'s south
        // 2 and captures it too.
        Player first = PlayTurn(1, 1, north: 3);
        PlayTurn(2, 2);
        PlayTurn(0, 1, south: 2);
        Player second = PlayTurn(1, 0, east: 3);
        WaitForNextTurn();
        Assert.Same(second, OwnerAt(1, 1));
        Assert.Same(chaining ? second : first, OwnerAt(0, 1));
    }

    [Fact]
    public void TwoChainsReachingOneCardCaptureItOnce()
    {
        // First owns (0,0), (0,1) and (1,0). Second's (1,1) card, with north 5 and west 5,
        // captures (0,1) and (1,0), and both chain toward (0,0). Three changed tiles means (0,0)
        // is counted once.
        GAMEMODS.ACTIVATE(GAMEMODIFIER.CARD_CHAINING);
        PlayTurn(0, 0);
        PlayTurn(2, 2);
        PlayTurn(0, 1, west: 3);
        PlayTurn(0, 2);
        PlayTurn(1, 0, north: 3);
        Player second = PlayTurn(1, 1, north: 5, west: 5);
        Engine.Run(1.0f);
        Assert.Equal(3, GAMESTATS.GETDATA(second).GetStatData(GameStatTracker.StatDataType.TILES_CHANGED));
    }

    [Fact]
    public void FullRowDamagesTheOpponentAndClears()
    {
        // First fills row 0 over three turns, while second holds (2,0) and (2,1). The completed
        // row costs second one heart and empties, but second's cards stay.
        PlayTurn(0, 0);
        Player second = PlayTurn(2, 0);
        PlayTurn(0, 1);
        PlayTurn(2, 1);
        int hearts = second.GetHealth();
        PlayTurn(0, 2);
        WaitForNextTurn();
        Assert.Equal(hearts - 1, second.GetHealth());
        Assert.Null(OwnerAt(0, 0));
        Assert.Same(second, OwnerAt(2, 0));
    }

    [Fact]
    public void MatchThatEmptiesTheTargetsFuseCostsTheTargetAHeart()
    {
        // The same row play as above, with the attack timer cut set to 100 so the match empties
        // second's fuse. Second must end exactly one heart down and first unchanged. The tweak is
        // set to 0 after the turn.
        GAMEMODS.ACTIVATE(GAMEMODIFIER.MATCH_AFFECTS_TIME);
        GAMEMODS.ACTIVATE(GAMEMODIFIER.EXPLODING_FUSES);
        GAMETWEAK.BATTLE.AttackReduceTimerLength = 100.0f;
        Player first = PlayTurn(0, 0);
        Player second = PlayTurn(2, 0);
        PlayTurn(0, 1);
        PlayTurn(2, 1);
        int firstHearts = first.GetHealth();
        int secondHearts = second.GetHealth();
        PlayTurn(0, 2);
        WaitForNextTurn();
        GAMETWEAK.BATTLE.AttackReduceTimerLength = 0.0f;
        Assert.Equal(secondHearts - 1, second.GetHealth());
        Assert.Equal(firstHearts, first.GetHealth());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DiagonalCountsOnlyUnderMatchDiagonals(bool diagonals)
    {
        if (diagonals)
        {
            GAMEMODS.ACTIVATE(GAMEMODIFIER.MATCH_DIAGONALS);
        }
        // First ends holding (0,0), (1,1) and (2,2), the main diagonal, while second holds (0,2)
        // and (2,0), so no row or column is full. The diagonal costs second a heart only under
        // MATCH_DIAGONALS.
        PlayTurn(0, 0);
        Player second = PlayTurn(0, 2);
        PlayTurn(1, 1);
        PlayTurn(2, 0);
        int hearts = second.GetHealth();
        PlayTurn(2, 2);
        WaitForNextTurn();
        Assert.Equal(diagonals ? hearts - 1 : hearts, second.GetHealth());
    }

    [Fact]
    public void FullBoardAttacksThePlayerWithFewerTilesAndClears()
    {
        // X Y X / X Y Y / Y X X: no line for either player, X holds five tiles
        int[][] xTiles = { new[] { 0, 0 }, new[] { 0, 2 }, new[] { 1, 0 }, new[] { 2, 1 }, new[] { 2, 2 } };
        int[][] yTiles = { new[] { 0, 1 }, new[] { 1, 1 }, new[] { 1, 2 }, new[] { 2, 0 } };
        Player second = null;
        // Four alternating rounds place X's first four tiles and all four of Y's. X's fifth tile
        // then fills the ninth square.
        for (int i = 0; i < 4; i++)
        {
            PlayTurn(xTiles[i][0], xTiles[i][1]);
            second = PlayTurn(yTiles[i][0], yTiles[i][1]);
        }
        // Y holds four tiles against X's five, so Y is attacked; afterwards Y holds no tile.
        int hearts = second.GetHealth();
        PlayTurn(xTiles[4][0], xTiles[4][1]);
        WaitForNextTurn();
        Assert.Equal(hearts - 1, second.GetHealth());
        Assert.Equal(0, Board().GetTileCount(second));
    }

    [Fact]
    public void BombClearsItsRowAndColumn()
    {
        PlayTurn(0, 0);
        PlayTurn(2, 2);
        PlayTurn(1, 0);
        // Second's fourth-turn card at (0,1) has all sides 0 and the bomb ID. It clears row 0 and
        // column 1, so (0,0) and (0,1) are empty while (1,0) and (2,2) stay.
        PlayTurn(0, 1, 0, 0, 0, 0, CommonDefines.CARD_ID_BOMB);
        WaitForNextTurn();
        Assert.Null(OwnerAt(0, 0));
        Assert.Null(OwnerAt(0, 1));
        Assert.NotNull(OwnerAt(1, 0));
        Assert.NotNull(OwnerAt(2, 2));
    }

    [Fact]
    public void RoundGoesToTheSurvivorAndGameToTheFirstAtGameWins()
    {
        Player first = PlayTurn(0, 0);
        GameTracker tracker = first.GetGameTracker();
        Player second = tracker.GetOpponent(first);
        WaitForNextTurn();
        // The loop is stopped, so only the test changes hearts and wins from here
        GameObject engine = GameObject.Find("GameEngine");
        engine.SetActive(false);
        engine.SetActive(true);
        Engine.Frame();

        // Damage equal to second's whole health ends the round with first as winner.
        // UpdateGameResult then gives first one win, which in this mode already makes first the
        // game winner.
        first.GetCharacterPanel().StartCoroutine(second.DoTakeDamage(second.GetHealth()));
        Assert.True(RunUntil(() => tracker.IsRoundComplete()));
        Assert.False(tracker.IsRoundDraw());
        Assert.Same(first, tracker.GetRoundWinner());
        tracker.UpdateGameResult();
        Assert.Equal(1, first.GetWins());
        Assert.Same(first, tracker.GetLastRoundWinner());
        Assert.Same(first, tracker.GetWinner());
        Assert.True(tracker.IsGameWinner());

        // First dies as well, so the round counts as a draw. UpdateGameResult adds no win and
        // leaves no last round winner.
        first.GetCharacterPanel().StartCoroutine(first.DoTakeDamage(first.GetHealth()));
        Assert.True(RunUntil(() => !first.IsAlive()));
        Assert.True(tracker.IsRoundDraw());
        tracker.UpdateGameResult();
        Assert.Equal(1, first.GetWins());
        Assert.Null(tracker.GetLastRoundWinner());
    }
}

public class ModifierRuleTests : GameTest
{
    /// <summary>
    /// Builds one round per array, each round offering those post-round choices and starting with
    /// CUT_FUSE.
    /// </summary>
    private static GameMode Mode(params string[][] postRoundChoices)
    {
        GameMode gameMode = new GameMode();
        foreach (string[] choices in postRoundChoices)
        {
            gameMode.RoundModifiers.Add(new GameModeRoundModifiers { PostRoundChoiceModifiers = choices.ToList(), StartRoundModifiers = new List<string> { GAMEMODIFIER.CUT_FUSE } });
        }
        return gameMode;
    }

    public ModifierRuleTests()
    {
        GAMEMODS.RESET();
    }

    [Fact]
    public void ModifierStacksUpToItsQuantity()
    {
        GAMEMODS.SETGAMEMODE(Mode(new string[0]));
        // After the round start and two activations, the quantity and the activated list both read
        // 2.
        GAMEMODS.TRIGGERSTARTROUND(1);
        GAMEMODS.ACTIVATE(GAMEMODIFIER.CUT_FUSE);
        GAMEMODS.ACTIVATE(GAMEMODIFIER.CUT_FUSE);
        Assert.Equal(2, GAMEMODS.GETQUANTITY(GAMEMODIFIER.CUT_FUSE));
        Assert.Equal(2, GAMEMODS.GETACTIVATEDMODIFIERS().Count);
    }

    [Fact]
    public void EveryModeKeepsAFuseAtFullCutAndCutsTimeByMatchesOnlyWhereFusesExplode()
    {
        // For each shipped mode, the fuse must stay above zero after the full number of CUT_FUSE
        // cuts; for example, a fuse of 10 cut by 2 four times leaves 2. MATCH_AFFECTS_TIME may be
        // offered after a round only if EXPLODING_FUSES started in that round or an earlier one.
        int cuts = GameModifierDataManager.GetInstance().GetGameModifier(GAMEMODIFIER.CUT_FUSE).Quantity;
        foreach (GameMode gameMode in Resources.Load<GameModeData>("PowerTrip/GameModeData").GameModes)
        {
            Assert.True(0 < gameMode.FuseLength - (gameMode.CutFuseLength * cuts), gameMode.ID);
            List<string> started = new List<string>();
            foreach (GameModeRoundModifiers round in gameMode.RoundModifiers)
            {
                started.AddRange(round.StartRoundModifiers);
                Assert.True(!round.PostRoundChoiceModifiers.Contains(GAMEMODIFIER.MATCH_AFFECTS_TIME) || started.Contains(GAMEMODIFIER.EXPLODING_FUSES), gameMode.ID);
            }
        }
    }

    [Fact]
    public void NoRotationAndOtherRotationModifiersExcludeEachOther()
    {
        // NO_CARD_ROTATION switches off slow and random rotation. LIMITED_CARD_ROTATION then
        // switches off NO_CARD_ROTATION and is left as the only active modifier.
        GAMEMODS.ACTIVATE(GAMEMODIFIER.SLOW_CARD_ROTATION);
        GAMEMODS.ACTIVATE(GAMEMODIFIER.RANDOM_CARD_ROTATION);
        GAMEMODS.ACTIVATE(GAMEMODIFIER.NO_CARD_ROTATION);
        Assert.False(GAMEMODS.ISACTIVE(GAMEMODIFIER.SLOW_CARD_ROTATION));
        Assert.False(GAMEMODS.ISACTIVE(GAMEMODIFIER.RANDOM_CARD_ROTATION));
        GAMEMODS.ACTIVATE(GAMEMODIFIER.LIMITED_CARD_ROTATION);
        Assert.False(GAMEMODS.ISACTIVE(GAMEMODIFIER.NO_CARD_ROTATION));
        Assert.Equal(new[] { GAMEMODIFIER.LIMITED_CARD_ROTATION }, GAMEMODS.GETACTIVATEDMODIFIERS().Select(modifier => modifier.ID));
    }

    [Fact]
    public void OfferTakesTwoAvailableChoicesFillingFromEarlierRounds()
    {
        // Round 1 offers LUCKY_DIP; round 2 offers BLIND_NUMBERS and MATCH_DIAGONALS. With
        // MATCH_DIAGONALS active, the offer of two takes BLIND_NUMBERS and fills the gap with
        // round 1's LUCKY_DIP, the same instance the data manager holds. Once LUCKY_DIP is active
        // too, the next offer is empty.
        GAMEMODS.SETGAMEMODE(Mode(new[] { GAMEMODIFIER.LUCKY_DIP }, new[] { GAMEMODIFIER.BLIND_NUMBERS, GAMEMODIFIER.MATCH_DIAGONALS }));
        GAMEMODS.ACTIVATE(GAMEMODIFIER.MATCH_DIAGONALS);
        List<GameModifier> offer = new List<GameModifier>();
        GAMEMODS.GETMODIFIERS(2, offer);
        Assert.Equal(new[] { GAMEMODIFIER.BLIND_NUMBERS, GAMEMODIFIER.LUCKY_DIP }, offer.Select(modifier => modifier.ID).OrderBy(id => id));
        Assert.Same(GameModifierDataManager.GetInstance().GetGameModifier(GAMEMODIFIER.LUCKY_DIP), offer.Single(modifier => GAMEMODIFIER.LUCKY_DIP == modifier.ID));

        GAMEMODS.ACTIVATE(GAMEMODIFIER.LUCKY_DIP);
        offer.Clear();
        GAMEMODS.GETMODIFIERS(2, offer);
        Assert.Empty(offer);
    }
}

public class DeckRuleTests : GameTest
{
    [Fact]
    public void DeckHoldsEveryCopyWithNoPairOfTheSameCard()
    {
        GAMEMODS.RESET();
        // Draws the whole Ember deck. Its size must equal the character's deck card count, each
        // drawn pair (cards 0 and 1, 2 and 3, and so on) must hold two different objects, and a
        // draw past the end gives null.
        Character character = CharacterDataManager.GetInstance().GetCharacter("Ember");
        Deck deck = new Deck();
        deck.SetCharacter(character);
        deck.PrepareDeck();
        Assert.Equal(character.GetDeckCardCount(), deck.GetCardCount());
        List<CardData> cards = Enumerable.Range(0, deck.GetCardCount()).Select(i => deck.GetNextCard()).ToList();
        for (int i = 0; i < cards.Count; i += 2)
        {
            Assert.NotSame(cards[i], cards[i + 1]);
        }
        Assert.Null(deck.GetNextCard());

        // Two activations of OVERKILL_DESTROYS_CARD make the next PrepareDeck hold two more cards,
        // without logging any assertion.
        GAMEMODS.ACTIVATE(GAMEMODIFIER.OVERKILL_DESTROYS_CARD);
        GAMEMODS.ACTIVATE(GAMEMODIFIER.OVERKILL_DESTROYS_CARD);
        deck.PrepareDeck();
        Assert.Equal(character.GetDeckCardCount() + 2, deck.GetCardCount());
        Assert.DoesNotContain(Log, line => line.StartsWith("[Assert]"));
    }
}
