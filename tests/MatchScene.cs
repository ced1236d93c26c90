/*
 * Builds the match scene object by object under the names its game components look up, then plays
 * it without a screen by driving the cards as a player would. BuildMatch saves the hints setting,
 * the game mode and that mode's first round count, then calls the private builders, adds MainGame
 * last and starts the scene. Every play helper advances time through RunUntil, which calls
 * ClipFrame each frame so that started clips end at once. PlayTurn and PlayUntil use
 * INPUT.IS_ENABLED to tell when a turn starts and when it ends. Board, OwnerAt and HandCards read
 * state back for the assertions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jigsaw;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The match scene (05_MainGame), built as the scene holds it, and a player who drives the cards as
/// the in-game monkey does. Animation clips end at once: their event sets the component idle.
/// </summary>
public abstract class MatchTest : MenuTest
{
    /// <summary>
    /// Path prefix of the post-game panel data under the canvas; BuildMatch and BuildPostGamePanel
    /// place the full round indicators, the stamina refill overlay and both sides' post-game panels
    /// under it.
    /// </summary>
    protected const string POST_GAME = "Canvas/PostGamePanels/PanelData/";

    /// <summary>
    /// The main canvas, which the game hides and shows as its panels need it.
    /// </summary>
    protected Transform Canvas;

    /// <summary>
    /// Makes a named object under the parent and adds each listed component type in order;
    /// BuildPools uses it to give the card prefab its children.
    /// </summary>
    private static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        foreach (Type type in components)
        {
            child.AddComponent(type);
        }
        return child;
    }

    protected MainGame BuildMatch(string gameModeID, bool hints = false)
    {
        GAMEDATA.SETBOOLSAVE(DATA.ID_SETTING_HINTS, hints);
        GameModeDataManager.GetInstance().SetGameMode(gameModeID);
        // The mode is set first because the rounds list read here belongs to the mode just made
        // active; ID_GAME_WINS gets its first entry.
        GAMEDATA.SETINTSAVE(DATA.ID_GAME_WINS, GameModeDataManager.GetInstance().GetActiveGameMode().GetRoundsList()[0]);
        BuildTweaker();
        BuildPools();
        Make("CanvasManager", typeof(CanvasManager));
        BuildBoard();
        foreach (string side in new[] { "Bottom", "Top" })
        {
            BuildCharacterPanel(side + "CharacterGamePanel", "Bottom" == side ? -600 : 600);
            BuildModifierPanel("Canvas/" + side + "ModifierPanel");
            BuildSettingsPanel("Canvas/" + side + "GameSettingsPanel");
            Make<Text>("Canvas/RoundStartPanels/PanelData/" + side + "RoundStartPanel/Text_Round");
            Make<Text>("Canvas/RoundStartPanels/PanelData/" + side + "RoundStartPanel/Text_ModeDesc");
            BuildPostGamePanel(side);
            BuildHelpCheckPanel("Canvas/HelpCheckPanels/" + side + "HelpCheckPanel");
        }
        // Each component here is added after the objects beneath its path, the order every builder
        // in this class keeps, so anything it looks up below itself already exists when it is
        // added.
        Make<RoundStartPanels>("Canvas/RoundStartPanels");
        BuildRoundIndicators<RoundIndicatorsFull>(POST_GAME + "RoundIndicators", 13);
        Make("Canvas/PostGamePanels/PanelData/StaminaRefillOverlay/Panel_Data/Content");
        Make<CanvasGroup>(POST_GAME + "StaminaRefillOverlay/Panel_Data/Panel_Interstitial");
        Make<Text>(POST_GAME + "StaminaRefillOverlay/Panel_Data/Panel_Interstitial/Text_Timer");
        Make<StaminaRefill>(POST_GAME + "StaminaRefillOverlay");
        Make<PostGamePanels>("Canvas/PostGamePanels");
        Make<HelpCheckPanels>("Canvas/HelpCheckPanels");
        // MainGame is added after every panel, the board and the pools, and StartScene runs only
        // once it exists.
        MainGame screen = Make<MainGame>("MainGame");
        StartScene();
        // GameObject.Find returns only active objects, so the canvas must be active once the scene
        // has started.
        Canvas = GameObject.Find("Canvas").transform;
        return screen;
    }

    private void BuildTweaker()
    {
        GameTweaker tweaker = Make<GameTweaker>("GameTweaker");
        // All three card scales are equal, so a card keeps an 80 by 80 scale in the hand, when
        // selected and on the board.
        Vector3 cardScale = new Vector3(80, 80, 1);
        tweaker.CardTweaks.CardHandScale = cardScale;
        tweaker.CardTweaks.CardSelectedScale = cardScale;
        tweaker.CardTweaks.CardBoardScale = cardScale;
        tweaker.CardTweaks.CardTapRotateDelay = 0.5f;
        tweaker.CardTweaks.CardMinDistRotate = 10.0f;
        tweaker.BattleTweaks.PlayingFieldPosMaxY = 1.0f;
        tweaker.BattleTweaks.TapHintCountMax = 3;
    }

    /// <summary>
    /// Registers pools by ID: 20 copies of a card prefab with four text children plus a cracked and
    /// a glow image, and 10 copies of each of three particle effects, each effect prefab named by
    /// its own pool ID.
    /// </summary>
    private void BuildPools()
    {
        GameObject card = Prefab("Card", typeof(SpriteRenderer), typeof(BoxCollider), typeof(GameCard));
        foreach (string text in new[] { "Text0", "Text1", "Text2", "Text3" })
        {
            Child(card, text, typeof(TextMesh), typeof(MeshRenderer));
        }
        Child(card, "ImageCracked", typeof(SpriteRenderer));
        Child(card, "ImageGlow", typeof(SpriteRenderer));
        ObjectPoolManager pools = Make<ObjectPoolManager>("ObjectPoolManager");
        pools.ObjectPoolItems.Add(new ObjectPool { ID = PoolObjects.CARD, BaseObject = card, PoolSize = 20 });
        foreach (string effect in new[] { PoolObjects.TILE_CHANGE, PoolObjects.CARD_EXPLODE, PoolObjects.ATTACK_HEART })
        {
            pools.ObjectPoolItems.Add(new ObjectPool { ID = effect, BaseObject = Prefab(effect, typeof(ParticleSystem), typeof(ObjectPoolParticle)), PoolSize = 10 });
        }
    }

    /// <summary>
    /// Lays out a 3 by 3 grid of tiles: x steps by 100 from 400 per column and y by -100 from 1000
    /// per row, so Tile_0_0 sits at (400, 1000) and Tile_2_1 at (500, 800). Row and Col repeat the
    /// indices in each tile's name.
    /// </summary>
    private void BuildBoard()
    {
        Make<GameEngine>("GameEngine");
        for (int row = 0; row < 3; row++)
        {
            for (int col = 0; col < 3; col++)
            {
                GameObject tile = Make(string.Format("GameEngine/BattleBoard/Tile_{0}_{1}", row, col), typeof(SpriteRenderer));
                tile.GetComponent<SpriteRenderer>().sprite = new Sprite { name = "Tile" };
                tile.transform.localPosition = new Vector3(400 + 100 * col, 1000 - 100 * row, 0);
                tile.transform.localScale = new Vector3(90, 90, 1);
                GameBoardTile boardTile = tile.AddComponent<GameBoardTile>();
                boardTile.Row = row;
                boardTile.Col = col;
            }
        }
        foreach (string markers in new[] { "Standard", "Endless", "Diagonals" })
        {
            // The three connector marker sets start inactive.
            Make("GameEngine/BattleBoard/BGMarkers/" + markers, typeof(GameBoardConnectors)).SetActive(false);
        }
        // GameBoard goes on only after all nine tiles and the markers exist.
        Make<GameBoard>("GameEngine/BattleBoard");
    }

    /// <summary>
    /// cardsY moves only the portrait and the two border objects, which sit at y cardsY + 1000: 400
    /// for Bottom (-600) and 1600 for Top (600).
    /// </summary>
    private void BuildCharacterPanel(string panel, float cardsY)
    {
        string character = panel + "/Panel_PlayerDeck/Image_Character/";
        GameObject portrait = Make(character + "Character_Profile", typeof(SpriteRenderer), typeof(BoxCollider));
        portrait.transform.position = new Vector3(100, cardsY + 1000, 0);
        portrait.transform.localScale = new Vector3(100, 100, 1);
        portrait.AddComponent<CharacterButton>().ID = CharacterGamePanel.ControlID.BASE_BUTTON_PANEL;
        Make<SpriteRenderer>(character + "Image_PortraitOutline");
        Make(character + "Chomper_BorderLeft").transform.position = new Vector3(300, cardsY + 1000, 0);
        Make(character + "Chomper_BorderRight").transform.position = new Vector3(700, cardsY + 1000, 0);
        // There is one heart per MAX_HEARTS, each with its full and gone children made before
        // LifeHeart is added; heart i sits at local x i, so the hearts run along x in index order.
        for (int i = 0; i < CommonDefines.MAX_HEARTS; i++)
        {
            Make<SpriteRenderer>(character + "LifeMeter/Heart_" + i + "/Heart_Full");
            Make(character + "LifeMeter/Heart_" + i + "/Heart_Gone");
            Make<LifeHeart>(character + "LifeMeter/Heart_" + i).transform.localPosition = new Vector3(i, 0, 0);
        }
        Make<LifeMeter>(character + "LifeMeter");
        Make<SpriteRenderer>(character + "Fuse_Holder/Fuse_Timer_Bar").sprite = new Sprite { name = "Fuse" };
        Make(character + "Fuse_Holder/Fuse_Colour");
        Make<SpriteRenderer>(character + "Fuse_Holder/Fuse_tube");
        Make<FuseTimer>(character + "Fuse_Holder");
        Make(panel + "/Panel_PlayingField");
        Make(panel + "/TapHint/Hand", typeof(SpriteRenderer), typeof(SimpleAnim));
        // The countdown digits are made in the order 3, 2, 1, before CountdownTimer is added to
        // their parent.
        foreach (string count in new[] { "3", "2", "1" })
        {
            Make(panel + "/CountdownTimer/" + count, typeof(SpriteRenderer), typeof(SimpleAnim), typeof(CountdownTimerVal));
        }
        Make<CountdownTimer>(panel + "/CountdownTimer");
        Make<SpriteRenderer>(panel + "/Image_Gradient");
        // Animator goes on before CharacterGamePanel, on the panel root, after everything beneath
        // it.
        Make(panel, typeof(Animator), typeof(CharacterGamePanel));
    }

    /// <summary>
    /// Each side's modifier panel gets two options, each with an icon, a description and a button
    /// label, and a row of MAX_WINS player round indicators.
    /// </summary>
    private void BuildModifierPanel(string panel)
    {
        foreach (string option in new[] { "Modifier1", "Modifier2" })
        {
            Make<Image>(panel + "/PanelData/" + option + "/Image_IconModifier");
            Make<Text>(panel + "/PanelData/" + option + "/Text_ModifierDesc");
            Make<Text>(panel + "/PanelData/" + option + "/Button/Text");
        }
        BuildRoundIndicators<RoundIndicatorsPlayer>(panel + "/PanelData/RoundIndicators", CommonDefines.MAX_WINS);
        Make(panel, typeof(Animator), typeof(ModifierPanel));
    }

    /// <summary>
    /// Each of the count indicators gets its on and glow images, then a Toggle and a RoundIndicator
    /// on itself; T goes on the row last. With count 13 the row holds Indicator_0 to Indicator_12.
    /// </summary>
    private void BuildRoundIndicators<T>(string path, int count) where T : Component
    {
        for (int i = 0; i < count; i++)
        {
            Make<Image>(path + "/Indicator_" + i + "/Image_On");
            Make(path + "/Indicator_" + i + "/Image_Glow", typeof(Image), typeof(SimpleAnim));
            Make(path + "/Indicator_" + i, typeof(Toggle), typeof(RoundIndicator));
        }
        Make<T>(path);
    }

    private void BuildSettingsPanel(string panel)
    {
        // The settings component is added after the Animator. Both toggle listeners ignore the new
        // value, so any change, on or off, sends the same event.
        GameSettingsPanel settings = Make(panel, typeof(Animator)).AddComponent<GameSettingsPanel>();
        Make<Toggle>(panel + "/PanelData/Settings_Base/Toggle_Music").onValueChanged.AddListener(on => settings.ToggleSetting(GameSettingsPanel.EventID.TOGGLE_MUSIC));
        Make<Toggle>(panel + "/PanelData/Settings_Base/Toggle_SFX").onValueChanged.AddListener(on => settings.ToggleSetting(GameSettingsPanel.EventID.TOGGLE_SFX));
        Make(panel + "/PanelData/Settings_QuitMenu");
    }

    /// <summary>
    /// The panel with the rematch and exit toggles and the stamina meter is a sibling of the side's
    /// PostGameScreen, which holds the result text and a scoreboard of MAX_STATS rows.
    /// </summary>
    private void BuildPostGamePanel(string side)
    {
        string panel = POST_GAME + side + "PostGamePanel";
        Make<Text>(panel + "/Toggle_Rematch/Label");
        BuildStaminaMeter(panel + "/StaminaMeter");
        Make<Text>(POST_GAME + side + "PostGameScreen/Text_Result");
        for (int i = 0; i < CommonDefines.MAX_STATS; i++)
        {
            Make<Text>(POST_GAME + side + "PostGameScreen/Scoreboard/Stat_" + i + "/Text_Stat");
            Make<Text>(POST_GAME + side + "PostGameScreen/Scoreboard/Stat_" + i + "/Text_Value");
        }
        Make<Scoreboard>(POST_GAME + side + "PostGameScreen/Scoreboard");
        PostGamePanel postGamePanel = Make<PostGamePanel>(panel);
        // The toggles get their components after PostGamePanel exists because their listeners
        // capture it. The listeners ignore the value, so any change calls the panel.
        Make<Toggle>(panel + "/Toggle_Rematch").onValueChanged.AddListener(on => postGamePanel.ToggleRematch());
        Make<Toggle>(panel + "/Toggle_Exit").onValueChanged.AddListener(on => postGamePanel.ToggleExit());
    }

    private void BuildHelpCheckPanel(string panel)
    {
        Make(panel + "/PanelData/Petey_Text/Text_Help", typeof(Text), typeof(TextScrollDisplay));
        Make<Image>(panel + "/PanelData/Petey_Text/Image_Petey");
        HelpCheckPanel helpCheckPanel = Make(panel, typeof(Animator)).AddComponent<HelpCheckPanel>();
        foreach (string action in new[] { "Yes", "No" })
        {
            Toggle toggle = Make<Toggle>(panel + "/PanelData/Toggle_" + action);
            // Each loop pass captures its own action, so Yes calls DoAction("YES") and No calls
            // DoAction("NO"). Both toggles start inactive.
            toggle.onValueChanged.AddListener(on => helpCheckPanel.DoAction(action.ToUpper()));
            toggle.gameObject.SetActive(false);
        }
        foreach (string image in new[] { "Image_Hand", "BG-0", "BG-1", "BG-2" })
        {
            Make<Image>(panel + "/PanelData/" + image);
        }
        foreach (string place in new[] { "Pos_Petey_Top", "Pos_Petey_Mid", "PanelBack" })
        {
            Make(panel + "/PanelData/" + place);
        }
        // The demo drags cards onto the middle row of the board
        Make(panel + "/PanelData/Pos_CenterLeft").transform.position = new Vector3(400, 900, 0);
        // Pos_Center gets (500, 900), the same numbers BuildBoard gives Tile_1_1; left and right
        // use x 400 and 600, like columns 0 and 2.
        Make(panel + "/PanelData/Pos_Center").transform.position = new Vector3(500, 900, 0);
        Make(panel + "/PanelData/Pos_CenterRight").transform.position = new Vector3(600, 900, 0);
        Make<Text>(panel + "/PanelData/Text_Tap");
    }

    /// <summary>
    /// Runs one frame; every animation clip that was started ends with it, as its end event would.
    /// </summary>
    protected static void ClipFrame()
    {
        Engine.Frame();
        // Clips are ended after the frame, so a clip started during this frame ends in the same
        // call. Each component for which IsAnimating holds is set to State_Idle.
        foreach (ComponentBase component in Object.FindObjectsOfType(typeof(ComponentBase)).Cast<ComponentBase>().Where(component => component.IsAnimating()))
        {
            component.SetAnimState(ComponentBase.AnimState.State_Idle);
        }
    }

    /// <summary>
    /// Runs up to maxSeconds * 60 frames and checks the condition before each one; the default of
    /// 60 s gives 3600 frames. With tapping, the mouse button goes down on frames 0, 30, 60 and so
    /// on. The condition is checked again on return, so false means it still failed after the last
    /// frame.
    /// </summary>
    protected static bool RunUntil(Func<bool> condition, float maxSeconds = 60.0f, bool tapping = false)
    {
        for (int frame = 0; frame < maxSeconds * 60 && !condition(); frame++)
        {
            if (tapping && 0 == frame % 30)
            {
                Input.SetMouseButtonDown(0);
            }
            ClipFrame();
        }
        return condition();
    }

    /// <summary>
    /// The hand cards of the player whose turn it is, once the turn has started.
    /// </summary>
    protected static List<GameCard> HandCards()
    {
        return Object.FindObjectsOfType(typeof(GameCard)).Cast<GameCard>().Where(card => null == card.GetTile() && !card.IsDone()).ToList();
    }

    /// <summary>
    /// Drags the card onto the tile and lets go, as a finger would.
    /// </summary>
    protected static void PlayCard(GameCard card, GameBoardTile tile)
    {
        card.HandlePress(card.transform.position);
        // A ClipFrame follows both the press and the move, so any clip that step starts has ended
        // before the next step.
        ClipFrame();
        card.HandleMove(tile.transform.position);
        ClipFrame();
        card.HandleRelease();
    }

    /// <summary>
    /// Plays one turn: the first hand card onto a free tile, then waits for the next turn or the end.
    /// </summary>
    protected static void PlayTurn(Func<bool> stop)
    {
        // Also waits for stop, so a match that ends during the wait returns here instead of
        // failing the assertion.
        Assert(RunUntil(() => INPUT.IS_ENABLED() || stop()), "no turn started");
        if (stop())
        {
            return;
        }
        // Takes the first empty tile in FindObjectsOfType order. First throws if no tile is empty
        // or the hand is empty.
        GameBoardTile tile = Object.FindObjectsOfType(typeof(GameBoardTile)).Cast<GameBoardTile>().First(free => free.IsEmpty());
        PlayCard(HandCards().First(), tile);
        // A turn counts as over once input is disabled again.
        Assert(RunUntil(() => !INPUT.IS_ENABLED() || stop()), "the turn did not end");
    }

    /// <summary>
    /// Plays turns until the condition holds.
    /// </summary>
    protected static void PlayUntil(Func<bool> condition)
    {
        // Gives up after 500 turns, and the final assertion then fails. The condition is also
        // passed to PlayTurn as stop, so it is checked during each turn's waits.
        for (int turn = 0; turn < 500 && !condition(); turn++)
        {
            PlayTurn(condition);
        }
        Xunit.Assert.True(condition());
    }

    protected static GameBoard Board()
    {
        return GameObject.Find("GameEngine/BattleBoard").GetComponent<GameBoard>();
    }

    /// <summary>
    /// Waits for the next turn, then plays a hand card with the given sides onto the tile; returns the
    /// player who played it.
    /// </summary>
    protected static Player PlayTurn(int row, int col, int north = 1, int east = 1, int south = 1, int west = 1, int cardID = 1)
    {
        Assert(RunUntil(() => INPUT.IS_ENABLED()), "no turn started");
        GameCard card = HandCards().First();
        // The first hand card is reset and given fresh data with a new sprite. With the defaults
        // every side and the ID are 1, so PlayTurn(1, 1, north: 5) plays a 5/1/1/1 card onto the
        // centre tile.
        card.Reset();
        card.SetCardData(new CardData { ImageCard = new Sprite(), ID = cardID, ValueNorth = north, ValueEast = east, ValueSouth = south, ValueWest = west });
        PlayCard(card, Board().GetTile(row, col));
        Assert(RunUntil(() => !INPUT.IS_ENABLED()), "the turn did not end");
        // The owner is read from the played card after its turn has ended.
        return card.GetPlayer();
    }

    /// <summary>
    /// Waits until the last turn is resolved and the next one has started.
    /// </summary>
    protected static void WaitForNextTurn()
    {
        Assert(RunUntil(() => INPUT.IS_ENABLED()), "no turn started");
    }

    protected static Player OwnerAt(int row, int col)
    {
        GameCard card = Board().GetCardAtTile(row, col);
        // An empty tile gives null.
        return (null == card) ? null : card.GetPlayer();
    }

    private static void Assert(bool condition, string message)
    {
        // The message is shown in the Xunit failure.
        Xunit.Assert.True(condition, message);
    }
}
