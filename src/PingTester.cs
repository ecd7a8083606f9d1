/*
 * Measures round-trip time to each configured Photon address and lets callers pick the fastest.
 * Start waits briefly, then starts one worker thread per address through Loom. Each worker writes
 * its running average into the shared static _pingList. It decrements _pingsRunning when finished,
 * and the coroutine polls that counter until it reaches zero. GetMinPingIndex reports a result
 * only after all workers are done.
 */
using System.Collections;
using System.Diagnostics;
using System.Threading;
using ExitGames.Client.Photon;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;

/// <summary>Defines a Photon Current Best Region Address.</summary>
public class PingTester : MonoBehaviour
{
    /// <summary>
    /// Average milliseconds per address, indexed like AvailableAddress. Each slot is written by its
    /// own worker thread.
    /// </summary>
    private static int[] _pingList;
    private const int MaxMilliseconsPerPing = 800;                  // If ping gets over 800 ms, the attempt is dropped.
    private const int Attempts = 5;                                 // Count of attempts per host.
    private static int _pingsRunning;                                // Internal counter.

    public PingTester()
    {

    }

    private static bool IsDone { get { return _pingsRunning == 0; } }

    public static bool IgnoreInitialAttempt = true;                // The initial attempt might be slower (first connect).

    [ShowInInspector("", false)]
    public static bool AutoPing = true;                            // If true, ping test is done on Start.

    [InspectorButton]
    public void SetBestAddress(string address)
    {
        // Stores a manual choice and clears the list, so GetMinPingIndex returns -1 afterwards.
        AutoPing = false;
        PlayerPrefs.SetString("PhotonAddress", address);
        _pingList = null;
    }

    [InspectorButton("TestPing")]
    private IEnumerator Start()
    {
        if (AutoPing)
        {
            yield return Yielders.GetWaitForSeconds(0.5f);
            var availableAddress = CfgDataCollection.GetPhotonCfgData().AvailableAddress;
            if (availableAddress.Length > 1)
            {
                _pingsRunning = availableAddress.Length;
                _pingList = new int[availableAddress.Length];
                for (int i = 0; i < availableAddress.Length; ++i)
                {
                    string address = availableAddress[i];
                    Hashtable param = new Hashtable { { "addresss", address }, { "index", i } };
                    LM.Loom.StartSingleThread(PingSocket, param);
                }

                while (!IsDone)
                {
                    yield return null;
                }
            }
            else
            {
                // With one address, a single zero entry makes index 0 the answer.
                _pingList = new int[1];
            }
        }
    }

    /// <summary>
    /// Returns -1 while pings run or with no list. Ties keep the lower index, for example [120,
    /// 800, 95] gives 2.
    /// </summary>
    public static int GetMinPingIndex()
    {
        int result = -1;
        if (IsDone && _pingList != null)
        {
            int minPing = int.MaxValue;
            for (int i = 0; i < _pingList.Length; i++)
            {
                if (_pingList[i] < minPing)
                {
                    minPing = _pingList[i];
                    result = i;
                }
            }
        }
        return result;
    }

    private static void PingSocket(object obj)
    {
        // 异步线程
        var param = (Hashtable) obj;
        string address = (string) param["addresss"];
        int index = (int) param["index"];

        PhotonPing ping = new PingMono();
        float rttSum = 0.0f;
        int replyCount = 0;
        // Seeded with the timeout value, so an address that never replies ranks as slow as a
        // timeout.
        _pingList[index] = MaxMilliseconsPerPing;
        for (int i = 0; i < Attempts; i++)
        {
            bool overtime = false;
            Stopwatch sw = new Stopwatch();
            sw.Start();

            try
            {
                ping.StartPing(address);
            }
            catch (System.Exception)
            {
                // 在海外，如果是非墙内环境，在地址中添加“:5055”会抛异常，所以这个地址剔除
                break;
            }
            // Spins on the worker thread until a reply arrives or 800 ms pass.
            while (!ping.Done())
            {
                if (sw.ElapsedMilliseconds >= MaxMilliseconsPerPing)
                {
                    overtime = true;
                    break;
                }
            }

            int replyTime = (int)sw.ElapsedMilliseconds;

            // The first attempt is still timed but not counted.
            if (IgnoreInitialAttempt && i == 0)
            {
                continue;
            }

            if (ping.Successful && !overtime)
            {
                rttSum += replyTime;
                ++replyCount;
                // Running mean of counted replies, for example 100 then 120 gives 110.
                _pingList[index] = (int)(rttSum / replyCount);
            }
        }
        ping.Dispose();
        // Interlocked keeps concurrent decrements from different workers from being lost.
        Interlocked.Decrement(ref _pingsRunning);
    }
}
