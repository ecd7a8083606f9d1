/*
 * Runs the startup asset pipeline as coroutines on a Unity component. SyncAssetManifest copies the
 * files listed in a StreamingAssetsManifest from streaming assets into persistent data on first
 * launch, unpacks any "Compressed*" archives there, then loads asset bundles and scripts.
 * CheckAppState and CheckVersionUpdate post JSON to endpoints from AppUpdateSettings; when the
 * reply says the app is unavailable or needs an upgrade, they show a dialog and wait forever.
 * CheckAssetUpdate sends hashes of the installed files and asks the user to confirm the download.
 * DownloadAssets then downloads into the temporary cache, patches or moves each file through an
 * Output folder into persistent data, and reloads the bundles. PlayerPrefs flags record which
 * one-time steps are done, and CheckAppState must run first because it loads the settings the
 * other checks read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using LM;
using MiniJSON;
using UnityEngine;
using UnityEngine.Networking;
using PlayerPrefs = UnityEngine.PlayerPrefs;
using Debug = UnityEngine.Debug;

public class AppUpdateMgr : MonoBehaviour
{
	/// <summary>
	/// Reply of the app-state endpoint; Available defaults to true, so a reply without that field
	/// leaves startup running.
	/// </summary>
	[Serializable]
	private class AppState
	{
		public string Reason;
		public bool Available = true;
	}
	/// <summary>
	/// Reply of the version endpoint; Upgrade set to true makes CheckVersionUpdate block on a
	/// dialog whose button opens Url.
	/// </summary>
	[Serializable]
	public class VersionInfo
	{
		public bool Upgrade;
		public string Url;
	}

	/// <summary>
	/// Loaded on the first CheckAppState call; CheckVersionUpdate and CheckAssetUpdate read its
	/// endpoints and timeout without loading it.
	/// </summary>
	private AppUpdateSettings _appUpdateSettings;

	public LoadingLevel LoadingLevel;

	private const string CompressedAssets = "CompressedAssets";
	private const string CompressedTextures = "CompressedTextures";
	/// <summary>
	/// Expected md5 for each download url, filled by DownloadAssets and checked by
	/// DownloadCompleted.
	/// </summary>
	private readonly Dictionary<string, string> _urlMd5Maps = new Dictionary<string, string>();
	/// <summary>
	/// Set only when the user taps Update in CheckAssetUpdate; while it is null, DownloadAssets
	/// does nothing.
	/// </summary>
	private Dictionary<string, object> _downloadList;
	/// <summary>
	/// Files still pending. ExecDownload pumps the downloaders until this reaches zero, and it is
	/// decremented only when a file completes, so a corrupt or failed file keeps it up while that
	/// file is fetched again.
	/// </summary>
	private int _totalDownloadCount;

	/// <summary>
	/// Per-url figures reported by DownloadProgress and summed by the TotalSize, ReceiveSize and
	/// DownloadSpeed properties for the progress bar.
	/// </summary>
	private readonly Dictionary<string, long> _totalSize = new Dictionary<string, long>();
	private readonly Dictionary<string, long> _receiveSize = new Dictionary<string, long>();
	private readonly Dictionary<string, float> _downloadSpeed = new Dictionary<string, float>();

	private readonly List<UDownloader> _downloaders = new List<UDownloader>();

	/// <summary>
	/// Deletes the CompressedAssets archive and the whole platform folder so that the fresh copy
	/// from streaming assets replaces them.
	/// </summary>
	private static void ClearPersistentDataPath()
	{
		var compressedAssetsPath = PathUtils.PathCombine(Application.persistentDataPath, CompressedAssets);
		if (File.Exists(compressedAssetsPath))
		{
			File.Delete(compressedAssetsPath);
		}
		var platformPath = PathUtils.PathCombine(Application.persistentDataPath, AppSettings.GetPlatform());
		if (Directory.Exists(platformPath))
		{
			Directory.Delete(platformPath, true);
		}
	}

	/// <summary>
	/// The copy runs only while StreamingAssetsSynced is 0. Unpacking, bundle loading and the wait
	/// for the bar to reach 0.4 follow on every call.
	/// </summary>
	public IEnumerator SyncAssetManifest()
	{
		if (PlayerPrefs.GetInt("StreamingAssetsSynced") == 0)
		{
			Debug.Log("SyncAssetManifest");
			ClearPersistentDataPath();
			var manifest = Resources.Load<StreamingAssetsManifest>("StreamingAssetsManifest");
			if (manifest != null)
			{
				var wwwPool = new WWWPool();
				// Each request callback counts this down, and the coroutine polls once per frame
				// until every request has answered.
				var uncompleteCount = manifest.Paths.Length;
				foreach (string path in manifest.Paths)
				{
					var streamingPath = path;
					if (Application.platform != RuntimePlatform.WindowsPlayer
						&& Application.platform != RuntimePlatform.WindowsEditor)
					{
						// Manifest paths may hold backslashes, which are turned into '/' on
						// platforms other than Windows.
						streamingPath = path.Replace('\\', '/');
					}
					var streamingAssetsPath = PathUtils.PathCombine(Application.streamingAssetsPath, streamingPath);
					if (!streamingAssetsPath.Contains("://")) streamingAssetsPath = "file://" + streamingAssetsPath;
					var destPath = PathUtils.PathCombine(Application.persistentDataPath, streamingPath);
					wwwPool.Spawn().Communicate(streamingAssetsPath, null, (success, error, bytes) =>
					{
						var folder = Path.GetDirectoryName(destPath);
						if (folder != null && !Directory.Exists(folder)) Directory.CreateDirectory(folder);
						File.WriteAllBytes(destPath, bytes);
						uncompleteCount--;
					});
				}
				while (uncompleteCount > 0) yield return null;
				wwwPool.Destroy();
			}

			// Set after the copy, and also when no manifest was found, so later launches skip this
			// block.
			PlayerPrefs.SetInt("StreamingAssetsSynced", 1);
			PlayerPrefs.Save();
		}
		yield return StartCoroutine(UncompressAssets());
		yield return StartCoroutine(LoadAssetbundle());
		yield return StartCoroutine(LoadingLevel.WaitForFilled(0.4f));
	}

	/// <summary>
	/// Unpacks every file under persistent data whose name starts with "Compressed", one worker
	/// thread each. Archives ending in "Textures" unpack into a Textures subfolder; the rest go to
	/// the persistent data root. DownloadAssets deletes the StreamingAssetsUncompressed flag after
	/// an updated CompressedAssets arrives, so this step runs again.
	/// </summary>
	private IEnumerator UncompressAssets()
	{
		if (PlayerPrefs.GetInt("StreamingAssetsUncompressed") == 0)
		{
			Debug.Log("UncompressAssets");
			var compressPaths = Directory.GetFiles(Application.persistentDataPath, "Compressed*", SearchOption.AllDirectories);
			var count = compressPaths.Length;
			if (count > 0)
			{
				foreach (string compressPath in compressPaths)
				{
					// Locals captured by the worker closure give each thread its own paths.
					var localpath = compressPath;
					var outputPath = Application.persistentDataPath;
					if (localpath.EndsWith("Textures")) outputPath = PathUtils.PathCombine(outputPath, "Textures");
					Loom.StartSingleThread(() =>
					{
						if (!SharpZip.DecomparessFile(localpath, outputPath))
						{
							Debug.LogError("uncompress failed : " + localpath);
						}
						// Every unpack decrements count, whether it succeeds or not, so the wait
						// below ends.
						Interlocked.Decrement(ref count);
					});
				}

				while (count > 0) yield return null;
			}
			PlayerPrefs.SetInt("StreamingAssetsUncompressed", 1);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Re-run by DownloadAssets after new files are installed, once the old bundles have been
	/// unloaded.
	/// </summary>
	private IEnumerator LoadAssetbundle()
	{
		Debug.Log("LoadAssetbundle");
		ABManager.Initialize();
		var ab = FindObjectOfType<ABManager>();
		yield return StartCoroutine(ab.LoadAllAssetbundles());
		XLuaEnvManager.Inst.LoadMainSctipt();
		LanguageManager.Inst.LoadLanguage();
		AudioHelper.LoadAudioConfigData();
	}

	/// <summary>
	/// Network errors and unparsable replies are only logged, so startup goes on. An unavailable
	/// app stops the progress bar, shows Reason looked up as a language key, and waits
	/// float.MaxValue seconds, which in effect halts startup.
	/// </summary>
	public IEnumerator CheckAppState()
	{
		if (_appUpdateSettings == null)
		{
			_appUpdateSettings = Loader.ScriptableConfigLoader<AppUpdateSettings>(typeof(AppUpdateSettings).Name);
		}

		// Doubled braces give literal braces in string.Format; {1} fills region and {0} fills app.
		var postData = string.Format("{{\"region\":\"{1}\",\"app\":\"{0}\"}}", GameConfig.GameSymbol, GameConfig.Region);
		var www = UnityExtensions.PostJson(_appUpdateSettings.AppState, postData);
		www.timeout = _appUpdateSettings.Timeout;
		yield return www.Send();
		if (www.isError)
		{
			Debug.Log("CheckAppState\n" + www.error);
		}
		else
		{
			Debug.Log("CheckAppState\n" + www.downloadHandler.text);
			AppState appState = null;
			try
			{
				appState = JsonUtility.FromJson<AppState>(www.downloadHandler.text);
			}
			catch (Exception)
			{
				// ignored
			}
			if (appState != null && !appState.Available)
			{
				LoadingLevel.StopLoadProgress();
				DialogPage.Show("Info", LanguageManager.GetValue(appState.Reason), "Ok", null);
				yield return Yielders.GetWaitForSeconds(float.MaxValue);
			}
		}
	}

	/// <summary>
	/// Follows the same pattern as CheckAppState, posting version, channel, platform, app and
	/// device id.
	/// </summary>
	public IEnumerator CheckVersionUpdate()
	{
		var postData = string.Format("{{\"version\":\"{1}\",\"channel\":\"{2}\",\"platform\":\"{3}\",\"app\":\"{0}\",\"deviceId\":\"{4}\"}}", GameConfig.GameSymbol, GameConfig.Version, GameConfig.ChannelId, GameConfig.Platform, Identifys.DeviceId);
		Debug.Log(postData);
		var www = UnityExtensions.PostJson(_appUpdateSettings.VersionUpdate, postData);
		www.timeout = _appUpdateSettings.Timeout;
		yield return www.Send();
		if (www.isError)
		{
			Debug.Log("CheckVersionUpdate\n" + www.error);
		}
		else
		{
			Debug.Log("CheckVersionUpdate\n" + www.downloadHandler.text);
			VersionInfo versionInfo = null;
			try
			{
				versionInfo = JsonUtility.FromJson<VersionInfo>(www.downloadHandler.text);
			}
			catch (Exception)
			{
				// ignored
			}
			if (versionInfo != null && versionInfo.Upgrade)
			{
				LoadingLevel.StopLoadProgress();
				// The Ok button opens the upgrade Url; the coroutine keeps waiting afterwards.
				DialogPage.Show("VersionUpgradeTitle", "VersionUpgradeMsg", "Ok", () => Application.OpenURL(versionInfo.Url));
				yield return Yielders.GetWaitForSeconds(float.MaxValue);
			}
		}
	}

	/// <summary>
	/// The request body is built once and cached in PlayerPrefs until DownloadAssets starts, so
	/// repeated checks resend the same hashes. The reply gives totalSize and downloadList. The
	/// method always ends by filling the bar to 0.7 and running DownloadAssets.
	/// </summary>
	public IEnumerator CheckAssetUpdate()
	{
		var postData = PlayerPrefs.GetString("AssetsUpdateCheckPostData");
		if (string.IsNullOrEmpty(postData))
		{
			var dict = new Dictionary<string, string>();
			var compressedAssetsPath = PathUtils.PathCombine(Application.persistentDataPath, CompressedAssets);
			if (File.Exists(compressedAssetsPath))
			{
				var sha1 = FileHashUtils.SHA1File(compressedAssetsPath);
				dict[CompressedAssets] = sha1;
			}
			var compressedTexturesPath = PathUtils.PathCombine(Application.persistentDataPath, CompressedTextures);
			if (File.Exists(compressedTexturesPath))
			{
				var sha1 = FileHashUtils.SHA1File(compressedTexturesPath);
				dict[CompressedTextures] = sha1;
			}
			var platformPath = PathUtils.PathCombine(Application.persistentDataPath, AppSettings.GetPlatform());
			foreach (string filePath in Directory.GetFiles(platformPath, "*.*", SearchOption.AllDirectories))
			{
				var filename = Path.GetFileName(filePath);
				// Skips dot files such as .DS_Store. Keys flatten the relative path with '_', e.g.
				// Android/ui/main.ab becomes Android_ui_main.ab. DownloadAssets maps a key back to
				// the installed file it flattens; only a new file's key is unflattened by replacing
				// every '_', so a new file whose name contains '_' would map to the wrong path.
				if (filename != null && !filename.StartsWith("."))
				{
					// Despite its name, fileMd5 holds a SHA1 hash, like the two archive entries
					// above.
					var fileMd5 = FileHashUtils.SHA1File(filePath);
					var localPath = filePath.Replace(Application.persistentDataPath + Path.DirectorySeparatorChar, string.Empty);
					localPath = localPath.Replace(Path.DirectorySeparatorChar, '_');
					dict[localPath] = fileMd5;
				}
			}
			postData = Json.Serialize(new Dictionary<string, object>()
			{
				{"app", GameConfig.GameSymbol},
				{"version", GameConfig.Version},
				{"deviceId", Identifys.DeviceId},
				{"platform", GameConfig.Platform},
				{"OS", AppSettings.GetPlatform()},
				{"channel", GameConfig.ChannelId},
				{"versionCode", ABManager.AssetBundleManifest != null ? ABManager.AssetBundleManifest.VersionCode : int.MaxValue},
				{"fileMaps", dict}
			});
			PlayerPrefs.SetString("AssetsUpdateCheckPostData", postData);
			PlayerPrefs.Save();
		}
		Debug.Log(postData);
		var www = UnityExtensions.PostJson(_appUpdateSettings.AssetUpdate, postData);
		www.timeout = _appUpdateSettings.Timeout;
		yield return www.Send();
		if (www.isError)
		{
			Debug.Log("CheckAssetUpdate\n" + www.error);
		}
		else
		{
			Debug.Log("CheckAssetUpdate\n" + www.downloadHandler.text);
			if (!string.IsNullOrEmpty(www.downloadHandler.text))
			{
				// Only the Update button sets decided, and Cancel quits the app, so this loop
				// waits for the user's choice.
				var decided = false;
				var downloadDict = Json.Deserialize(www.downloadHandler.text) as Dictionary<string, object>;
				if (downloadDict != null)
				{
					LoadingLevel.StopLoadProgress();
					// MiniJSON parses whole numbers as long, which is what this cast and the one
					// in PreProcessDownloadList expect.
					var downloadSize = (long)downloadDict["totalSize"];
					var downloadList = downloadDict["downloadList"] as Dictionary<string, object>;
					// Cached files are subtracted from the total. For example, totalSize 5000 with
					// one valid cached 2000-byte file shows 3000. At zero or below no dialog
					// appears and _downloadList stays null.
					PreProcessDownloadList(downloadList, ref downloadSize);
					if (downloadSize > 0)
					{
						DialogPage.Show("AssetUpdateTitle", LanguageManager.GetValue("AssetUpdateMsg", UDownloader.GetShownSize(downloadSize)), "Cancel", Application.Quit, "Update", () =>
						{
							_downloadList = downloadList;
							decided = true;
						});
						while (!decided) yield return null;
					}
				}
			}
		}
		yield return StartCoroutine(LoadingLevel.WaitForFilled(0.7f));
		yield return StartCoroutine(DownloadAssets());
	}

	/// <summary>
	/// For each key whose file already sits in the temporary cache with a matching md5, removes the
	/// entry's "url" and subtracts its size. DownloadAssets then skips fetching that entry but
	/// still installs it.
	/// </summary>
	private static void PreProcessDownloadList(Dictionary<string, object> downloadList, ref long downloadSize)
	{
		foreach (string key in downloadList.Keys)
		{
			var path = PathUtils.PathCombine(Application.temporaryCachePath, key);
			if (File.Exists(path))
			{
				var fileObjs = downloadList[key] as Dictionary<string, object>;
				if (fileObjs != null && string.Equals(fileObjs["md5"].ToString(), FileHashUtils.MD5File(path), StringComparison.OrdinalIgnoreCase))
				{
					Debug.Log("file already download : " + key);
					fileObjs.Remove("url");
					downloadSize -= (long)fileObjs["size"];
				}
			}
		}
	}

	/// <summary>
	/// An md5 mismatch deletes the file and fetches it again without lowering the pending count; a
	/// match, or a url with no recorded md5, lowers the count.
	/// </summary>
	private void DownloadCompleted(string url, string savePath, float time)
	{
		if (_urlMd5Maps.ContainsKey(url))
		{
			if (!string.Equals(_urlMd5Maps[url], FileHashUtils.MD5File(savePath), StringComparison.OrdinalIgnoreCase))
			{
				Debug.LogError("file corrupted " + url + "\n" + savePath);
				File.Delete(savePath);
				ReDownloadAsset(url, savePath);
			}
			else
				_totalDownloadCount--;
		}
		else
		{
			Debug.LogError("urlMd5Maps dont Contains : " + url + "\n" + savePath);
			_totalDownloadCount--;
		}
	}

	/// <summary>
	/// These three properties sum the per-url dictionaries on each read.
	/// </summary>
	private long TotalSize
	{
		get
		{
			long totalSize = 0;
			foreach (long size in _totalSize.Values)
			{
				totalSize += size;
			}
			return totalSize;
		}
	}
	private long ReceiveSize
	{
		get
		{
			long totalSize = 0;
			foreach (long size in _receiveSize.Values)
			{
				totalSize += size;
			}
			return totalSize;
		}
	}
	private float DownloadSpeed
	{
		get
		{
			float totalSpeed = 0;
			foreach (float speed in _downloadSpeed.Values)
			{
				totalSpeed += speed;
			}
			return totalSpeed;
		}
	}

	/// <summary>
	/// Keeps the first total reported for each url and the latest received bytes and speed. For
	/// example, files of 100 and 300 bytes with 50 and 150 received give a fraction of 200/400 =
	/// 0.5.
	/// </summary>
	private void DownloadProgress(string url, long receiveSize, long totalSize, float speed)
	{
		if (!_totalSize.ContainsKey(url))
		{
			_totalSize.Add(url, totalSize);
		}
		_receiveSize[url] = receiveSize;
		_downloadSpeed[url] = speed;
		LoadingLevel.SetDownloadProgress((float)ReceiveSize / TotalSize, LanguageManager.GetValue("DownloadAssets",
			UDownloader.GetShownSize(ReceiveSize), UDownloader.GetShownSize(TotalSize), UDownloader.GetShownSize(DownloadSpeed) + "/S"));
	}

	private IEnumerator DownloadAssets()
	{
		if (_downloadList != null && _downloadList.Count > 0)
		{
			// The installed files are about to change, so the next CheckAssetUpdate must hash them
			// again.
			PlayerPrefs.DeleteKey("AssetsUpdateCheckPostData");
			PlayerPrefs.Save();
			// Keys that would resolve outside the cache, Output or persistent data folders are
			// dropped here and logged.
			var downloadPaths = _downloadList.Keys.Where(IsDownloadKeyInsideFolders).ToArray();
			_totalDownloadCount = 0;
			_totalSize.Clear();
			_receiveSize.Clear();
			_downloadSpeed.Clear();
			foreach (string path in downloadPaths)
			{
				var fileObjs = _downloadList[path] as Dictionary<string, object>;
				// Entries without "url" were already cached; they are not downloaded but are still
				// installed below.
				if (fileObjs != null && fileObjs.ContainsKey("url"))
				{
					_totalDownloadCount++;
					var url = fileObjs["url"].ToString();
					_urlMd5Maps[url] = fileObjs["md5"].ToString();
					DownloadAsset(url, path);
				}
			}
			yield return StartCoroutine(ExecDownload());
			LoadingLevel.SetLoadingProgress(0, 0.7f, 0.05f, "AnalyzeAssets");
			var processCount = 0;
			var failedCount = 0;
			// Recreated empty so only this round's files are moved into persistent data.
			var outputFolder = PathUtils.PathCombine(Application.temporaryCachePath, "Output");
			if (Directory.Exists(outputFolder))
			{
				Directory.Delete(outputFolder, true);
			}
			Directory.CreateDirectory(outputFolder);
			// Built before anything moves, so keys map to the files installed now.
			var installedFiles = InstalledFilesByKey();
			foreach (string path in downloadPaths)
			{
				if (path.Contains(CompressedAssets))
				{
					PlayerPrefs.DeleteKey("StreamingAssetsUncompressed");
					PlayerPrefs.Save();
				}
				var localPath = LocalPathOfKey(installedFiles, path);
				var sourcePath = PathUtils.PathCombine(Application.temporaryCachePath, path);
				// Keys whose file is missing from the cache are skipped.
				if (File.Exists(sourcePath))
				{
					// Patch threads decrement this in their finally block, and whole-file moves
					// decrement it at once; the loop below waits for zero.
					Interlocked.Increment(ref processCount);
					var needPatch = false;
					string newSha1 = null;
					var fileObjs = _downloadList[path] as Dictionary<string, object>;
					// Patch entries carry a "patch" flag and the "newSha1" the patched result must
					// have.
					if (fileObjs != null && fileObjs.ContainsKey("patch"))
					{
						newSha1 = fileObjs["newSha1"].ToString();
						needPatch = (bool)fileObjs["patch"];
					}
					if (needPatch)
					{
						// The patch applies to the currently installed file that the key flattens,
						// and the result goes into Output under the key's name.
						var oldFile = PathUtils.PathCombine(Application.persistentDataPath, localPath);
						var newFile = PathUtils.PathCombine(outputFolder, path);
						Loom.StartSingleThread(() =>
						{
							try
							{
								using (var oldStream = new FileStream(oldFile, FileMode.Open, FileAccess.Read, FileShare.Read))
								using (var output = new FileStream(newFile, FileMode.Create))
								{
									BinaryPatchUtility.Apply(oldStream, () => new FileStream(sourcePath, FileMode.Open, FileAccess.Read, FileShare.Read), output);
								}
								// A hash mismatch or any exception counts as a failure; the
								// downloaded patch is deleted either way, so a retry must fetch it
								// again.
								var patchedSha1 = FileHashUtils.SHA1File(newFile);
								if (!string.Equals(newSha1, patchedSha1, StringComparison.OrdinalIgnoreCase))
								{
									Debug.LogErrorFormat("pathed result dont match the orginal, patchedSha1 : {0}, newSha1 : {1}, oldSha1 : {2}, sourceSha1: {3}", patchedSha1, newSha1, FileHashUtils.SHA1File(oldFile), FileHashUtils.SHA1File(sourcePath));
									Interlocked.Increment(ref failedCount);
								}
							}
							catch (Exception)
							{
								Interlocked.Increment(ref failedCount);
							}
							finally
							{
								// Runs on a worker thread, so processCount and failedCount are
								// changed atomically.
								Interlocked.Decrement(ref processCount);
								File.Delete(sourcePath);
							}
						});
					}
					else
					{
						File.Move(sourcePath, PathUtils.PathCombine(outputFolder, path));
						Interlocked.Decrement(ref processCount);
					}
				}
			}
			while (processCount > 0) yield return null;
			// On any failure nothing is installed: CheckAssetUpdate runs again and rehashes the
			// unchanged installed files, and yield break skips the moves below.
			if (failedCount > 0)
			{
				Debug.LogError("Diff Patch Has Some Failed CheckAssetUpdate Again");
				yield return StartCoroutine(CheckAssetUpdate());
				yield break;
			}
			// Output holds only flat key names, so its top level has every file. For example,
			// Android_ui_main.ab maps back to the installed Android/ui/main.ab.
			foreach (string path in Directory.GetFiles(outputFolder))
			{
				var fileName = Path.GetFileName(path);
				if (fileName != null && !fileName.StartsWith("."))
				{
					var targetPath = PathUtils.PathCombine(Application.persistentDataPath, LocalPathOfKey(installedFiles, fileName));
					// Targets that resolve outside persistent data are skipped.
					if (!IsInsideFolder(Application.persistentDataPath, targetPath))
					{
						Debug.LogError("asset path outside data folder : " + fileName);
						continue;
					}
					if (File.Exists(targetPath)) File.Delete(targetPath);
					File.Move(path, targetPath);
				}
			}
			// Unpacks any updated archives, unloads page caches, the Lua environment and bundles,
			// then loads everything again.
			yield return StartCoroutine(UncompressAssets());
			PageCaches.InstAC.Unload();
			XLuaEnvManager.Inst.Unload();
			yield return ABManager.Unload();
			yield return StartCoroutine(LoadAssetbundle());
			yield return StartCoroutine(LoadingLevel.WaitForFilled(0.7f));
		}
	}

	/// <summary>
	/// The installed files' paths, relative to persistent data, by their keys (flattened as
	/// CheckAssetUpdate does); where two paths flatten alike, the first listed is kept.
	/// </summary>
	private static Dictionary<string, string> InstalledFilesByKey()
	{
		var installedFiles = new Dictionary<string, string>();
		var platformPath = PathUtils.PathCombine(Application.persistentDataPath, AppSettings.GetPlatform());
		foreach (string filePath in Directory.GetFiles(platformPath, "*.*", SearchOption.AllDirectories))
		{
			var localPath = filePath.Replace(Application.persistentDataPath + Path.DirectorySeparatorChar, string.Empty);
			installedFiles.TryAdd(localPath.Replace(Path.DirectorySeparatorChar, '_'), localPath);
		}
		return installedFiles;
	}

	/// <summary>
	/// The installed file's path for this key; a key with no installed file replaces every '_'.
	/// </summary>
	private static string LocalPathOfKey(Dictionary<string, string> installedFiles, string key)
	{
		string localPath;
		// For example, the key Android_ui_main.ab with no installed file becomes
		// Android/ui/main.ab when the separator is '/'.
		return installedFiles.TryGetValue(key, out localPath) ? localPath : key.Replace('_', Path.DirectorySeparatorChar);
	}

	/// <summary>
	/// Rejects an empty key and checks it under three roots: its download path in the cache, its
	/// Output path, and its unflattened path in persistent data.
	/// </summary>
	private static bool IsDownloadKeyInsideFolders(string key)
	{
		var outputFolder = PathUtils.PathCombine(Application.temporaryCachePath, "Output");
		var inside = !string.IsNullOrEmpty(key)
			&& IsInsideFolder(Application.temporaryCachePath, PathUtils.PathCombine(Application.temporaryCachePath, key))
			&& IsInsideFolder(outputFolder, PathUtils.PathCombine(outputFolder, key))
			&& IsInsideFolder(Application.persistentDataPath, PathUtils.PathCombine(Application.persistentDataPath, key.Replace('_', Path.DirectorySeparatorChar)));
		if (!inside) Debug.LogError("download path outside asset folders : " + key);
		return inside;
	}

	/// <summary>
	/// Compares full paths by ordinal prefix, with a separator appended to the folder. "/data2/x"
	/// therefore does not count as inside "/data", and neither does the folder itself. Paths that
	/// cannot be resolved return false.
	/// </summary>
	private static bool IsInsideFolder(string folder, string path)
	{
		try
		{
			var root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Saves to the temporary cache under the key. On failure the error is logged and the same url
	/// and path are fetched again, without lowering the pending count.
	/// </summary>
	private void DownloadAsset(string url, string path)
	{
		Debug.Log("DownloadAsset : " + url + "\n" + path);
		var downloader = new UDownloader();
		downloader.DownloadAsync(url, PathUtils.PathCombine(Application.temporaryCachePath, path));
		downloader.OnDownloadCompleted += DownloadCompleted;
		downloader.OnDownloadProgress += DownloadProgress;
		downloader.OnDownloadFailed += (s, savePath, e) =>
			{
				Debug.LogException(e);
				ReDownloadAsset(s, savePath);
			};
		_downloaders.Add(downloader);
	}

	/// <summary>
	/// Drops the first downloader with this url so ExecDownload stops updating it, then starts a
	/// new one.
	/// </summary>
	private void ReDownloadAsset(string url, string path)
	{
		for (var i = 0; i < _downloaders.Count; ++i)
		{
			if (_downloaders[i] != null && _downloaders[i].AsyncTask.Url == url)
			{
				_downloaders.RemoveAt(i);
				break;
			}
		}
		DownloadAsset(url, path);
	}

	/// <summary>
	/// Calls each downloader's Update once per frame until no files remain pending.
	/// </summary>
	private IEnumerator ExecDownload()
	{
		while (_totalDownloadCount > 0)
		{
			for (int i = 0; i < _downloaders.Count; ++i)
			{
				if (_downloaders[i] != null)
				{
					_downloaders[i].Update();
				}
			}

			yield return null;
		}
	}

	private void OnDestroy()
	{
		foreach (var uDownload in _downloaders)
		{
			if (uDownload != null)
			{
				uDownload.Release();
			}
		}
	}
}
