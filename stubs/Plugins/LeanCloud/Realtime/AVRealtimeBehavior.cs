// Stands in for LeanCloud realtime's AVRealtimeBehavior: holds the app settings and pumps Scheduler.UnityThread each frame.
namespace LeanCloud.Realtime
{
    public class AVRealtimeBehavior : UnityEngine.MonoBehaviour
    {
        public string applicationID;

        public string applicationKey;

        public AVClient.Configuration.AVRegion region;

        public string Server;

        public string engineServer;

        public bool secure;

        public bool useProduction;

        private void Update()
        {
            Scheduler.UnityThread.RunPending();
        }
    }
}
