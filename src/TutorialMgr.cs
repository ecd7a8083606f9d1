using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Tutorial state. IsWork is set while the battle tutorial or the garage guide runs. The training
/// camp, whose first stage is the battle tutorial, lasts until TrainingCampStageCount stages are
/// done.
/// </summary>
public class TutorialMgr : MonoSingleton<TutorialMgr>
{
    private const int TrainingCampStageCount = 4;

    private const TerrainName TutorialTerrain = TerrainName.GK;

    public bool IsWork { get; private set; }

    protected override void Construct()
    {
        DontDestroyOnLoad(gameObject);
    }

    public bool IsInTrainingCamp()
    {
        return GetTrainingCampStage() < TrainingCampStageCount;
    }

    public int GetTrainingCampStage()
    {
        return ProfileMgr.BattleRecordProfile.TrainingCampStage;
    }

    public void StopWork()
    {
        IsWork = false;
    }

    /// <summary>
    /// Goes to the offline tutorial battle: the loading scene, the terrain and the battle scene,
    /// then the guide, which creates the player and the scripted enemies.
    /// </summary>
    public void StartBattleTutorial()
    {
        IsWork = true;
        StartCoroutine(LoadTutorialBattlefield());
    }

    private IEnumerator LoadTutorialBattlefield()
    {
        MonoSingleton<GameRoomMgr>.Inst.TerrainName = TutorialTerrain;
        LevelManager.LoadLevelWithLoading("Level4");
        yield return null;
        LevelManager.LoadTerrainScene(TutorialTerrain);
        while (!SceneManager.GetSceneByName(TutorialTerrain.ToString()).isLoaded)
        {
            yield return null;
        }
        LevelManager.LoadNextScene();
        Scene battleScene = SceneManager.GetSceneByName("Level4");
        while (!battleScene.isLoaded)
        {
            yield return null;
            battleScene = SceneManager.GetSceneByName("Level4");
        }
        SceneManager.SetActiveScene(battleScene);
        LevelManager.UnloadLoadingScene();
        yield return new WaitUntil(() => LevelManager.Progress >= 1f);

        MonoSingleton<GameRoomMgr>.Inst.StartGame(false);
        BattleGuide guide = new GameObject("BattleGuide").AddComponent<BattleGuide>();
        guide.InitUICtrl();
        guide.CreatePlayer();
        guide.StartGuide();
    }

    /// <summary>
    /// Called on every arrival in the garage: starts the garage guide for a player who has done the
    /// battle tutorial but not the guide.
    /// </summary>
    public void EnterGarage()
    {
        if (ProfileMgr.BattleRecordProfile.IsFinishBattleTutorial && !ProfileMgr.BattleRecordProfile.IsFinishGarageTutorial)
        {
            IsWork = true;
            new GameObject("GarageGuide").AddComponent<GarageGuide>().StartGuide();
        }
    }
}
