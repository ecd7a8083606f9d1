/*
 * Keeps a list of breakable objects, and each object's list index names it across the network. A
 * local break is sent as its index in event 24, and indices that arrive are turned back into
 * objects.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BrokenMgr : MonoSingleton<BrokenMgr>
{
	public List<BrokenObj> Brokens = new List<BrokenObj>();

	public float InitTime
	{
		get;
		private set;
	}

	protected override void Construct()
	{
		this.InitTime = Time.time;
	}

	public void DestroyBroken(BrokenObj obj)
	{
		if (BattleSetting.IsOnlineMode)
		{
			// IndexOf gives -1 for an object that is not in the list, and the index overload
			// ignores that value.
			int num = this.Brokens.IndexOf(obj);
			PhotonNetwork.RaiseEvent(24, num, true, RaiseEventOptions.Default);
		}
	}

	public void DestroyBroken(int index)
	{
		if (index < 0 || index >= this.Brokens.Count)
		{
			return;
		}
		BrokenObj brokenObj = this.Brokens[index];
		if (brokenObj != null)
		{
			brokenObj.PassiveDestroy();
		}
	}

	public void DestroyBrokens(int[] indexs)
	{
		foreach (int index in indexs)
		{
			this.DestroyBroken(index);
		}
	}

	protected override void Release()
	{
	}
}
