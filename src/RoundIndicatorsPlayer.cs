/*
 * Shows only one player's wins: the first numWins children are used, and wins are lit from the
 * last of them backwards.
 */
using UnityEngine;

public class RoundIndicatorsPlayer : RoundIndicators 
{
	protected override void InitIndicators(int numWins)
	{
		for(int i = 0; i < this.transform.childCount; i++)
		{
			Transform child = this.transform.GetChild(i);
			
			RoundIndicator indicator = child.GetComponent<RoundIndicator>();
			indicator.Init();
			
			if(i < numWins)
			{
				indicator.Activate();
				mRoundIndicators.Add(indicator);
			}
		}
	}

	public override void SetupIndicators(Player lastRoundWinner)
	{
		// More wins than indicators would give an index below zero, so that case only raises an
		// assert.
		if(mPlayer.GetWins() <= mRoundIndicators.Count)
		{
			Character playerCharacter = mPlayer.GetCharacter();
			for(int i = 0; i < mPlayer.GetWins(); i++)
			{
				int indicatorIndex = mRoundIndicators.Count - i - 1;
				mRoundIndicators[indicatorIndex].ToggleOn(playerCharacter.GamePanelRoundColour);
			}
			
			//find who won the last round and enable the glow for it
			if(lastRoundWinner == mPlayer)
			{
				// The newest win is the lowest lit index; with 3 indicators and 1 win, index 2 is
				// lit and glows.
				mRoundIndicators[mRoundIndicators.Count - mPlayer.GetWins()].EnableGlow();
			}
		}
		else
		{
			DEBUG.ASSERT(false, "Error: Player has wins [{0}] round indicators [{1}]", mPlayer.GetWins(), mRoundIndicators.Count);
		}
	}
}
