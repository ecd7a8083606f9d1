/*
 * Plays fall-down animations on every client by list index. Play(DownAnimation) sends event 26
 * holding the index under key 1 and the target rotation under key 2, and the index overloads look
 * the animation up again.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using UnityEngine;

public class DownMgr : MonoSingleton<DownMgr>
{
	public List<DownAnimation> Downs = new List<DownAnimation>();

	public void Play(DownAnimation downAnimation)
	{
		if (BattleSetting.IsOnlineMode)
		{
			int num = this.Downs.IndexOf(downAnimation);
			Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
			dictionary[1] = num;
			dictionary[2] = downAnimation.TargetQuaternion;
			PhotonNetwork.RaiseEvent(26, dictionary, true, RaiseEventOptions.Default);
		}
	}

	public void Play(int index, Quaternion targetRotation)
	{
		if (index >= 0 && index < this.Downs.Count && this.Downs[index] != null)
		{
			this.Downs[index].Play(targetRotation);
		}
	}

	public void PlayDownAnimations(Dictionary<int, object> indexs)
	{
		foreach (KeyValuePair<int, object> keyValuePair in indexs)
		{
			// Out-of-range keys and null slots are skipped. A value that is not a boxed Quaternion
			// throws InvalidCastException. This path calls Down, not Play.
			if (keyValuePair.Key >= 0 && keyValuePair.Key < this.Downs.Count && this.Downs[keyValuePair.Key] != null)
			{
				this.Downs[keyValuePair.Key].Down((Quaternion)keyValuePair.Value);
			}
		}
	}

	protected override void Construct()
	{
	}

	protected override void Release()
	{
	}
}
