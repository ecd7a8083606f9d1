// Stands in for the Tapjoy SDK's TJPlacement: a content request always fails, so no content is ever ready.
using System;

namespace TapjoyUnity
{
    /// <summary>
    /// Fires OnRequestFailure within RequestContent itself, not later as the SDK does;
    /// OnContentReady and OnContentDismiss never fire.
    /// </summary>
    public class TJPlacement
    {
        public static event Action<TJPlacement> OnContentReady;

        public static event Action<TJPlacement> OnContentDismiss;

        public static event Action<TJPlacement, string> OnRequestFailure;

        private readonly string _name;

        private TJPlacement(string name)
        {
            _name = name;
        }

        public static TJPlacement CreatePlacement(string placementName)
        {
            return new TJPlacement(placementName);
        }

        public string GetName()
        {
            return _name;
        }

        public void RequestContent()
        {
            if (OnRequestFailure != null)
            {
                OnRequestFailure(this, "No content available");
            }
        }

        public bool IsContentReady()
        {
            return false;
        }

        public void ShowContent()
        {
        }
    }
}
