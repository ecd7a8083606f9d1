/*
 * Picks weighted random entries with or without repeats and builds random strings of uppercase
 * letters and digits. RandomChoose walks a cumulative weight array. UnitTest_RandomChoose calls it
 * 10000 times for each count from 0 to 4 without repeats, and checks only that total picks equal
 * 10000 times the count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class RandomUtils
{
	/// <summary>
	/// 根据几率,从数组里随机挑取
	/// </summary>
	/// <param name="waitForChoose">等待被挑选的数组.</param>
	/// <param name="prob">对应的几率数组.</param>
	/// <param name="chooseCnt">需要挑选的个数.</param>
	public static List<T> RandomChoose<T> (List<T> waitForChoose, List<float> prob, int chooseCnt, bool repeat = true)
	{
		var result = new List<T>();
		if (waitForChoose == null ||
			prob == null ||
			waitForChoose.Count == 0 ||
			waitForChoose.Count != prob.Count) {
			Debug.LogError("invalid args!");
			return result;
		}
		bool[] done = new bool[prob.Count];
		
		// Builds cumulative weights: [1, 2, 3] becomes [1, 3, 6], and a roll of 2.5 on a total of
		// 6 picks index 1.
		float[] totalProb = new float[prob.Count];
		float total = 0;
		for (int i = 0; i < prob.Count; i++) {
			total += prob [i];
			totalProb [i] = total;
			done [i] = false;
		}

		if (!repeat &&
			chooseCnt > waitForChoose.Count) {
			chooseCnt = waitForChoose.Count;
			Debug.LogWarning("chooseCnt is too big!");
		}

		// A negative chooseCnt picks nothing; if the remaining weight is zero, no rand <
		// totalProb[i] holds and that round adds nothing.
		for (int count = 0; count < chooseCnt; count++) {
			// Without repeat, total shrinks as entries are taken, so the roll only spans the
			// weight still available and is shifted past the slots taken entries keep in totalProb.
			float rand = UnityEngine.Random.Range (0f, total);
			for(int i = 0; i < totalProb.Length; i++){
				// Continuing that example without repeat: once index 1 is taken the total is 4,
				// and a roll of 2.5 passes index 0, grows by 2 to 4.5 at index 1, and picks index
				// 2.
				if (done [i]) { rand += prob [i]; continue; }
				if(!done[i] && rand < totalProb[i]){
					if (!repeat) {
						done [i] = true;
						total -= prob [i];
					}
					result.Add(waitForChoose[i]);
					break;
				}
			}
		}
		return result;
	}

	// 大写字母和数字的组合
	public static String GetRandomString (int count)
	{
		String ret = String.Empty;
		System.Random random = new System.Random ();
		int iseed;
		for (int i = 0; i < count; i++) {
			iseed = random.Next ();
			// Values 0-9 map to '0'-'9' (+48) and 10-35 map to 'A'-'Z' (+55), so 10 becomes 'A'.
			iseed %= 36;
			if (iseed < 10) {
				iseed += 48;
			} else {
				iseed += 55;
			}
			ret += ((char)iseed).ToString();
		}
		return ret;
	}

	public static void UnitTest_RandomChoose ()
	{
		var ret = new Dictionary<string, int> ();
		List<string> waits = new List<string>{ "A", "B", "C", "D" };
		List<float> probs = new List<float>{ 10.23f, 20.666f, 30.5689f, 40 };
		int totalCnt = 10000;

		for (int cnt = 0; cnt <= waits.Count; cnt++) {
			foreach (var str in waits)
				ret [str] = 0;
			for (int i = 0; i < totalCnt; i++) {
				var result = RandomUtils.RandomChoose (waits, probs, cnt, false);
				foreach (var res in result) {
					ret [res] += 1;
				}
			}
			int sumRet = 0;
			foreach (var str in waits)
				sumRet += ret [str];
			if (sumRet == totalCnt * cnt) {
				Debug.LogWarning ("pass Test");
			} else {
				Debug.LogError ("Test Error");
			}
		}
	}
}
