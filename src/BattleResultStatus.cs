/*
 * Holds the outcome and rewards of one battle; EnemyScore and TeammateScore pass the raw red and
 * blue team scores to BattlefieldMgr, which picks the score for each side.
 */
using UnityEngine;

public class BattleResultStatus
{
	public GameMode gameMode;

	public ActMode actMode;

	public bool isFriendlyBattle;

	public int activeTank;

	public int gameResult;

	public int rewardMedal;

	public int rewardGold;

	public int rewardBlueprint;

	public int vipAddGold;

	public int redTeamScore;

	public int blueTeamScore;

	public int reputationValue;

	public BattleChest chest;

	public int teamPvpBonusKills;

	public bool goldExceed;

	public int EnemyScore
	{
		get
		{
			return BattlefieldMgr.JudgeEnemyTeamScore(this.redTeamScore, this.blueTeamScore);
		}
	}

	public int TeammateScore
	{
		get
		{
			return BattlefieldMgr.JudgeMyTeamScore(this.redTeamScore, this.blueTeamScore);
		}
	}
}
