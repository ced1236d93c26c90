/*
 * Shows both players' wins on one row, with the opponent's wins filling from the start and the
 * player's from the end.
 */
using UnityEngine;

public class RoundIndicatorsFull : RoundIndicators 
{
	protected override void InitIndicators(int numWins)
	{
		// Example: 7 children give 4 per side; with numWins 3, start is 1 and end is 6, so
		// children 1 to 5 are used, five indicators with the middle one shared. A numWins of 4 or
		// more uses all seven.
		int indicatorChildCount = Mathf.CeilToInt(this.transform.childCount / 2.0f);
		int start = (numWins < indicatorChildCount) ? indicatorChildCount - numWins : 0;
		int end = this.transform.childCount - start;

		for(int i = 0; i < this.transform.childCount; i++)
		{
			Transform child = this.transform.GetChild(i);

			RoundIndicator indicator = child.GetComponent<RoundIndicator>();
			indicator.Init();

			if(i >= start && i < end)
			{
				indicator.Activate();
				mRoundIndicators.Add(indicator);
			}
		}
	}
		
	public override void SetupIndicators(Player lastRoundWinner)
	{
		Character opponentCharacter = mOpponent.GetCharacter();
		for(int i = 0; i < mOpponent.GetWins(); i++)
		{
			mRoundIndicators[i].ToggleOn(opponentCharacter.GamePanelRoundColour);
		}
		
		Character playerCharacter = mPlayer.GetCharacter();
		for(int i = 0; i < mPlayer.GetWins(); i++)
		{
			mRoundIndicators[mRoundIndicators.Count - i - 1].ToggleOn(playerCharacter.GamePanelRoundColour);
		}

		//find who won the last round and enable the glow for it
		if(lastRoundWinner == mOpponent)
		{
			mRoundIndicators[mOpponent.GetWins() - 1].EnableGlow();
		}
		else if(lastRoundWinner == mPlayer)
		{
			mRoundIndicators[mRoundIndicators.Count - mPlayer.GetWins()].EnableGlow();
		}
		else
		{
			DEBUG.ASSERT(false, "Invalid last round winner found!");
		}
	}
}
