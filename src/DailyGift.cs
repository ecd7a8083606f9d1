/*
 * Holds one daily gift's state and score, plus its reward parsed from a "type:amount" string into
 * a kind, an amount and an optional extra id.
 */
using System;

public class DailyGift
{
	public int state;

	public string rewardType;

	public int rewardAmount;

	public int score;

	private int extraId;

	public int ExtraId
	{
		get
		{
			return extraId;
		}
		private set
		{
			extraId = value;
		}
	}

	public DailyGiftType FreeGiftType
	{
		get;
		private set;
	}

	public DailyGift(string rewardStr)
	{
		try
		{
			if (string.IsNullOrEmpty(rewardStr))
			{
				FreeGiftType = DailyGiftType.GenResource;
				rewardAmount = 0;
			}
			else
			{
				string[] array = rewardStr.Split(':');
				if (array.Length > 1)
				{
					rewardType = array[0];
					int.TryParse(array[1], out rewardAmount);
					// Example: "BX-3:2" becomes a chest with extra id 3 and amount 2. "LT-" marks
					// a blueprint the same way, and any other type is a general resource. Empty
					// input, input without a colon, or input that throws falls back to a general
					// resource of amount 0.
					if (rewardType.StartsWith("LT-", StringComparison.Ordinal))
					{
						FreeGiftType = DailyGiftType.Blueprint;
						string[] array2 = rewardType.Split('-');
						int.TryParse(array2[1], out extraId);
					}
					else if (rewardType.StartsWith("BX-", StringComparison.Ordinal))
					{
						FreeGiftType = DailyGiftType.Chest;
						string[] array3 = rewardType.Split('-');
						int.TryParse(array3[1], out extraId);
					}
					else
					{
						FreeGiftType = DailyGiftType.GenResource;
					}
				}
				else
				{
					rewardAmount = 0;
					FreeGiftType = DailyGiftType.GenResource;
				}
			}
		}
		catch (Exception)
		{
			rewardAmount = 0;
			FreeGiftType = DailyGiftType.GenResource;
		}
	}

	public override string ToString()
	{
		return $"[FreeChest: state={state}, rewardType={rewardType}, rewardAmount={rewardAmount}, score={score}], FreeGiftType = {FreeGiftType}, ExtraId = {ExtraId}";
	}
}
