/*
 * Tracks one match's nations, tier and ball counts, then settles it: FinishMatch picks the winner
 * and adds the reward to Global.player's saved money.
 */
using UnityEngine;

public class MatchInfo {

	public enum MatchType { FreeKick, Penalty}

	public MatchType matchType;
	
	public Nationality player;
	public Nationality opponent;
	public int tier;
	public int ballsMissed;
	public int ballsGoal;
	public int ballsDefended;
	public int opponentGoals;
	public int rewardedMoneys;
	
	public float difficulty;
	public bool matchEnded;
	public bool matchWonByPlayer;
	
	public MatchInfo(){
		
		matchType = MatchType.Penalty;
		player = Global.nations[0];
		opponent = Global.nations[1];
		tier = 1;
	}	
	
	public MatchInfo(Nationality p, Nationality o, MatchType type, int t){
		player = p;
		opponent = o;
		matchType = type;
		tier = t;
	}
	
	public int TotalBalls(){
		return ballsMissed + ballsGoal + ballsDefended;
	}
	
	public void ResetMatch(){
		ballsMissed = ballsGoal = ballsDefended = opponentGoals = rewardedMoneys = 0;
	}	
	
	public void FinishMatch(){
		matchEnded = true;
		// Draws count as losses.
		matchWonByPlayer = ballsGoal > opponentGoals;
		// The integer range gives 100 to 199 per tier, so a roll of 150 at tier 2 gives 300, or
		// 700 if the player wins.
		rewardedMoneys = Random.Range(100,200) * tier;
		if (matchWonByPlayer)
			rewardedMoneys = rewardedMoneys*2 + 100;
		
		Player myPlayer = Global.player;
		myPlayer.moneys += rewardedMoneys;
		myPlayer.Save();
	}
}
