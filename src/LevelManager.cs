/*
 * Switches scenes through SceneManager, either directly or through the loading scene "Level3".
 * LoadLevelWithLoading clears all tweens, stores the target and opens Level3 alone. LoadNextScene
 * later adds the stored scene, and UnloadLoadingScene removes Level3. Progress reports on
 * whichever async operation was stored last.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
/// <summary>
/// 关卡管理器
/// </summary>
public static class LevelManager {
    public static bool IsStartFromBegin { get; private set; }

    // 下一个要跳转的关卡
    private static string NextLevel { get; set; }

    // 关卡加载进度条
    private static AsyncOperation _asyncOperation;

    // 使用带加载画面的方式跳转关卡
    // 会强行清除所有Tween
    public static void LoadLevelWithLoading(string levelName) {
        // 关闭所有的Tween
        DOTween.Clear(false);

        NextLevel = levelName;

        // Loaded in single mode, so the current scenes are replaced by the loading scene before
        // NextLevel is added on top.
        SceneManager.LoadScene("Level3");
    }

    // 加载地图
    public static void LoadTerrainScene(TerrainName terrainName) {
        _asyncOperation = SceneManager.LoadSceneAsync(terrainName.ToString(), LoadSceneMode.Additive);
    }

    // 加载游戏内容
    public static void LoadNextScene() {
        _asyncOperation = SceneManager.LoadSceneAsync(NextLevel, LoadSceneMode.Additive);
    }

    public static void UnloadLoadingScene() {
        Debug.Log("UnloadLoadingScene");
        Scene loadingScene = SceneManager.GetSceneByName("Level3");
        if (loadingScene.isLoaded)
            _asyncOperation = SceneManager.UnloadSceneAsync(loadingScene);
    }

    // 跳转到第1关
    public static void LoadToLevel1() {
        IsStartFromBegin = true;
        SceneManager.LoadSceneAsync("Level1");
    }

    // 跳转到第2关
    public static void LoadToLevel2() {
        SceneManager.LoadSceneAsync("Level2", LoadSceneMode.Additive);
    }

    // 跳转到第5关 - 兵器谱关卡
    public static void LoadToLevel5() {
        // 关闭所有的Tween
        DOTween.Clear(false);
        SceneManager.LoadSceneAsync("Level5", LoadSceneMode.Single);
    }

    // 是否是新手关
    public static bool IsCKScene() {
        var scene = SceneManager.GetActiveScene();
        if (scene.name == "CK")
            return true;

        return false;
    }

    // 返回加载百分比
    public static float Progress {
        get {
            if (_asyncOperation != null) {
                // LoadToLevel1, 2 and 5 do not store their operation, so Progress keeps reporting
                // the previous one. A finished operation reads as exactly 1.
                return _asyncOperation.isDone ? 1 : _asyncOperation.progress;
            }
            else {
                return 0;
            }
        }
    }
}
