using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public static class UnityExtensions
{
    /// <summary>
    /// A POST request whose body is the JSON text; the caller sends it.
    /// </summary>
    public static UnityWebRequest PostJson(string url, string json)
    {
        var www = new UnityWebRequest(url, "POST");
        www.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(json));
        www.downloadHandler = new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");
        return www;
    }

    /// <summary>
    /// Applies the resolution and waits a frame for the screen to take it.
    /// </summary>
    public static IEnumerator SetResolution(int width, int height, bool fullscreen)
    {
        Screen.SetResolution(width, height, fullscreen);
        yield return null;
    }
}
