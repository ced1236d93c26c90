/*
 * Base for round-win displays: Init stores both players, starts an empty list and lets the
 * subclass decide which child indicators are used for numWins.
 */
using UnityEngine;
using System.Collections.Generic;

abstract public class RoundIndicators : MonoBehaviour 
{
	protected Player mPlayer;
	protected Player mOpponent;
	
	protected List<RoundIndicator> mRoundIndicators;

	public void Init(Player player, Player opponent, int numWins)
	{
		mPlayer = player;
		mOpponent = opponent;

		mRoundIndicators = new List<RoundIndicator>();

		InitIndicators(numWins);
	}
	
	abstract protected void InitIndicators(int numWins);
	abstract public void SetupIndicators(Player lastRoundWinner);
}
