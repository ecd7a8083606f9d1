// Stands in for the Tapjoy SDK's Tapjoy class: connecting works, nothing is sent and no offer is ever ready.
using System;

namespace TapjoyUnity
{
    public static class Tapjoy
    {
        public static event Action OnConnectSuccess;

        public static event Action OnConnectFailure;

        public static bool IsConnected { get; private set; }

        public static void SetDebugEnabled(bool enable)
        {
        }

        public static void Connect(string sdkKey)
        {
            IsConnected = true;
            if (OnConnectSuccess != null)
            {
                OnConnectSuccess();
            }
        }

        public static void SetUserID(string userId)
        {
        }

        public static void SetCurrencyMultiplier(float multiplier)
        {
        }
    }
}
