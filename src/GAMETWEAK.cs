/*
 * Static shortcuts to the GameTweaker singleton's card, battle, UI and engine tweak data, fetched
 * once when the class initializes.
 */
using UnityEngine;

public class GAMETWEAK 
{
	public static GameTweaker.CardData CARD = GameTweaker.GetInstance().CardTweaks;
	public static GameTweaker.BattleData BATTLE = GameTweaker.GetInstance().BattleTweaks;
	public static GameTweaker.UIData UI = GameTweaker.GetInstance().UITweaks;
	public static GameTweaker.GameEngineData ENGINE = GameTweaker.GetInstance().GameEngineTweaks;
}
