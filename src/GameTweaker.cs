using UnityEngine;
using System;

//////////////////////////////////////////////////////////////////
/// 
/// Class: GameTweaker
/// 
/// Description: 
/// Global data for game tuning
/// 
//////////////////////////////////////////////////////////////////
public class GameTweaker : MonoBehaviour
{
    /// <summary>
    /// Tuning groups are serializable so each is edited as one foldout in the Unity inspector;
    /// every default is zero, identity scale, white or an empty curve until set there.
    /// </summary>
    [Serializable]
    public class CardData
    {
        public Vector3 CardHandScale = new Vector3 (1f, 1f, 1f); // Card Scaling Setting
        public float CardHandSpeed = 0f; // Card Hand Speed
        public float CardMinDistRotate = 0; // Cannot rotate a card until it has travelled at least in X,Y by this distance
        public float CardTapRotateDelay = 0f; // How long after tapping the card does it auto-rotate
        public Vector3 CardSelectedScale = new Vector3 (1f, 1f, 1f); // Card Selection Scale

        public float CardMoveSpeed = 0f; // Card Movement Speed
        public float CardRotationSpeed = 0f; // Card Rotation Speed
        public float CardSlowRotationSpeed = 0f; // Card Slow Rotation Speed

        public AnimationCurve CardHandCurve = new AnimationCurve();

        public Vector3 CardBoardScale = new Vector3 (1f, 1f, 1f); // Card Scaling Setting
        public float CardBoardSpeed = 0f; // Card Board Speed

        public AnimationCurve CardMovementCurve = new AnimationCurve ();
        public AnimationCurve CardRotationCurve = new AnimationCurve ();

        /// <summary>
        /// The three lucky dip weights are relative to each other, not percentages; for example 2,
        /// 1 and 1 would give one outcome half the weight.
        /// </summary>
        public int LuckyDipIncreaseWeight = 0; // Likelyhood increaing new/old card
        public int LuckyDipNoChangeWeight = 0; // Likelyhood card does not change
        public int LuckyDipDecreaseWeight = 0; // Likelyhood of decreasing a card
    }

    [Serializable]
    public class BattleData
    {
        public float TimeBeforeFuseSound = 0f;

        public float CardConversionDelay = 0f; // Time delay for the card to become "normal"
        public float CardConvertSpeed = 0f; // Speed in which the "7" becomes the matching "14"

        public AnimationCurve CardConvertAttackSizeCurve = new AnimationCurve ();
        public AnimationCurve CardConvertAttackAlphaCurve = new AnimationCurve ();

        public AnimationCurve CardConvertTargetSizeCurve = new AnimationCurve ();
        public AnimationCurve CardConvertTargetAlphaCurve = new AnimationCurve ();

        public float CardActionDelay = 0; //    Delay for the action
        public float CardNoRotationSpeedFactor = 0; // Speed in which the No Rotation sparkles 
        public float CardNoRotationAmplitude = 0; // Amplititude of movement (1 means double in AND out)
        public AnimationCurve CardNoRotationCurve = new AnimationCurve ();

        public GameObject ParticleCardAttack1 = null; // Particle effect
        public GameObject ParticleCardAttack2 = null; // Particle effect
        public GameObject ParticleCardAttack3 = null; // Particle effect

        public float CardAttackDelay = 0f; // Delay on attack reported back to rounds
        public float ShowMatchDelay = 0f; // Time to keep combo animation

        public float HeartRefillStartDelay = 0f; // Time between start the refill and the actual refill
        public float HeartRefillDelay = 0f; // Time between hearts flying in
        public float HeartDistance = 0f; // Distance between hearts (releative to total time)
        public float HeartAttackSpeed = 0f; // Time it takes for heart to get to target
        
        public AnimationCurve HeartAttackScale = new AnimationCurve(); // Attack animation to make the heart "pulsate"

        public float LastHeartBeatSpeed = 0; // Speed things should beat (note: No hearts pump like normal one twice)
        public AnimationCurve LastHeartBeatScale = new AnimationCurve ();

        public float CharacterHitDelay = 0; // Attack animation for character hit delay
        public float CharacterDoneHitDelay = 0; // Attack animation for character post hit delay delay

        public float PlayingFieldPosMaxY = 0; // Max pos before pushing the playing field down
        public float AdjustPlayingFieldSpeed = 0; // How quickly to move the playing field to fit
        public AnimationCurve AdjustPlayingFieldCurve = new AnimationCurve ();

        /// <summary>
        /// Per map count starts here and grows by the next value per level, for example 10 plus 2
        /// per level gives 14 on level two.
        /// </summary>
        public int NumCharacterParticles = 0; // Map of map number to number of particles to emit
        public int NumCharacterParticlesIncrease = 0; // Map increase per level
        public float ParticleLifetimeStart = 0;
        public float ParticleLifetimeAdjust = 0; // Adjust the life time of particles (so end points match)

        public float CardCrackToExplodeSpeed = 0; // How fast to crack a card then explode when it cannot make a match
        public float LastCardsCrackExplodeSpeed = 0; // How fast to crack a card then explode when it cannot make a match when game is over
        public float CardExplodeDelay = 0; // Delay between animation and end turn for card explosion
        public AnimationCurve CardCrackToExplodeCurve = new AnimationCurve ();
        public Color InactiveFuseTubeColour = Color.white;

        public float AttackReduceTimerLength = 0; // Time it takes to count down
        public float BombAttackDelay = 0; // How long to wait after the bomb hits before the hearts start animating

        public float HeartScaleSpeed = 0; // Speed of scaling up/down      
        public float HeartScaleDelay = 0; // Delay between scaling in and out
        public AnimationCurve HeartScaleCurve = new AnimationCurve ();

        public float TapHintFadeSpeed = 0; // Delay before displaying a hint
        public int TapHintCountMax = 0; // Max number of hints without playing a card before cat gets angry

        public float GameCompleteDelay = 0; // Delay between finishing a game and showing the game complete screen

        public Color TileNormalColour = Color.white; // Standard colour of the tile
        public Color ConnectorActivationColour = Color.white;
        public AnimationCurve ConnectorActivationCurve = new AnimationCurve ();

        public float ConnectorActivationSpeed = 0;
        public float ConnectorConversionSpeed = 0;

        public Color PlayerIdleColour = Color.white;
        public Color PlayerActiveColour = Color.white;

        public AnimationCurve PlayerAttackedCurve = new AnimationCurve ();
        public float PlayerAttackedSpeed = 0;
    }

    [Serializable]
    public class UIData
    {
        public float TickerSpeed = 0; // Speed of ticker
        public float TickerDistFactor = 0; // Ticker distance factor to calculate how long to wait after moving up to move down
        public float TickerPosStart = 0; // Ticket start pos
        public float TickerBottomDistMax = 0; // How far is the bottom ticker allowed to travel
        public float TickerTopDistMax = 0; // How far is the top ticker allowed to travel

        public float RoundModifierPanelDelay = 0; // Delay between changing one modifier and setting up the new modifier
        public float RoundModifierActiveScale = 0; // Scale size to animate active round modifier icon to
        public float RoundModifierChangeDelay = 0; // Delay between UI flourish for modifier change
        public Color RoundModifierActiveColor = Color.white;
        public Color RoundModifierInactiveColor = Color.white;

        public float RoundIndicatorModifierPanelScaleX = 0; // How much to scale round modifier panel in X
        public float RoundIndicatorFinalScaleMax = 0; // Max scale factor beyond the size of the round indicator (fit text correctly)
        public float RoundIndicatorModifierPanelY = 0; // Y Pos of where the planel should fly from

        public Color RoundIndicatorNormal = Color.white; // Round indicator reset color;
        public Color RoundIndicatorModifierPanel = Color.white; // Round indicator colour when in modifier mode
        public Color RoundIndicatorPostGamePanel = Color.white; // Round indicator colour when chomping post game
        public GameObject ParticleRoundIndicatorWin = null;
        public float RoundIndicatorWinDelay = 0;

        public float CountdownTimerSoundDelay = 0; // Delay between playing countdown timer sounds
        /// <summary>
        /// Round time limit, in the same units as the other delays.
        /// </summary>
        public float CountdownTimerRoundDelay = 0; // Round time limit
    }

    [Serializable]
    public class GameEngineData
    {
        /// <summary>
        /// Only when this is set are the GameOption values meant to replace the options chosen for
        /// the game.
        /// </summary>
        public bool OverrideGameOptions = false;
        /// <summary>
        /// Wins and hearts set here are expected to sit within the MIN and MAX ranges in
        /// CommonDefines.
        /// </summary>
        public int GameOptionNumWins = 0;
        public int GameOptionNumHearts = 0;
        public float GameOptionTimerLength = 0;
        public float GameOptionCutFuseAmount = 0;
        public string GameOptionBottomCharacterID = string.Empty;
        public string GameOptionTopCharacterID = string.Empty;
    }

    public CardData CardTweaks = new CardData ();
    public BattleData BattleTweaks = new BattleData ();
    public UIData UITweaks = new UIData ();
    public GameEngineData GameEngineTweaks = new GameEngineData ();

    /// <summary>
    /// Holds the last instance to run Awake, so a second GameTweaker in a scene replaces the first.
    /// </summary>
    static GameTweaker mInstance = null;

    // Use this for initialization
    void Awake ()
    {
        mInstance = this;
    }

    /// <summary>
    /// Returns null until some GameTweaker has run Awake, so callers during earlier startup see
    /// nothing.
    /// </summary>
    public static GameTweaker GetInstance ()
    {
        return mInstance;
    }
}
