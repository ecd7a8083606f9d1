/*
 * Handles avatar purchase and avatar change on the client. PurchaseAvatar checks the wallet
 * against the configured price, reports the spend to analytics, records the purchase and then
 * switches to the avatar. ChangeAvatar broadcasts UserProfileUpdate only when the avatar actually
 * changes.
 */
using UnityEngine;

public class RPCModelClient : MonoSingleton<RPCModelClient>
{
	protected override void Construct()
	{

	}

	protected override void Release()
	{

	}

	public bool ChangeAlias(string newName, int flag)
	{
		return true;
	}	

	public bool PurchaseAvatar(string avatarId)
	{
		Cost cost = CfgDataCollection.GetAvatarCfgData().GetPrice(avatarId);
		if(ProfileMgr.PlayerWallet.IsMoneyEnough(cost))
		{
			AvatarInfo info = CfgDataCollection.GetAvatarCfgData().GetAvatarInfo(avatarId);
			GameAnalysis.Consume(info.type + avatarId, GameAnalysis.ConsumeType.购买头像, cost);

			ProfileMgr.AvatarProfile.PurchaseAvatar(avatarId, cost);
			return ChangeAvatar(avatarId);
		}
		return false;
	}

	public bool ChangeAvatar(string newAvatar)
	{
		if (UserProfile.Inst.UserAvatar != newAvatar)
        {
			UserProfile.Inst.UserAvatar = newAvatar;
			Messenger.Broadcast("UserProfileUpdate");
			return true;
		}

		return false;
	}

    public bool PurchaseProduct(int count)
	{
		return true;
	}
}
