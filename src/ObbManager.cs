/*
 * A coroutine that starts the Google Play expansion download with the decrypted public key. It
 * then polls once a second until the main OBB path exists and finally sets ObbLoaded.
 */
using System.Collections;
using UnityEngine;

public class ObbManager
{
    public static bool ObbLoaded { get; private set; }

    static ObbManager()
    {
        ObbLoaded = false;
    }

    public static IEnumerator DownloadOBB()
    {
        GooglePlayDownloader.Download(GooglePublicKey.PublicKey);
        string expPath = GooglePlayDownloader.GetExpansionFilePath();
        string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
        if (mainPath == null)
        {
            GooglePlayDownloader.FetchOBB();
            // The loop has no timeout; it keeps waiting until the main OBB path appears.
            while (mainPath == null)
            {
                yield return Yielders.GetWaitForSeconds(1.0f);
                mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
            }
        }
        ObbLoaded = true;
    }

}
