using System.Collections;
using UIBinding;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading screen of an online battle (Level3): shows both teams with each player's loading
/// state while it loads the battle's terrain and then the battle scene. The room manager takes it
/// from there: the terrain's load tells the server this client is ready, and the local player's
/// joining the field removes the loading scene.
/// </summary>
public class BattleLoadingPage : AbstractPage
{
    private readonly BattleLoadingModel _model = new BattleLoadingModel();

    protected override void Awake()
    {
        base.Awake();
        if (View != null)
        {
            View.SetContext(_model);
        }
    }

    public override void OnCreate()
    {
        _model.GameMode = LocalizeUtils.GetDisplayGameMode();
        _model.GameModeActive = true;
        foreach (TankGameData data in MonoSingleton<GameRoomMgr>.Inst.AllTankGameDatas())
        {
            var item = new BattleItemModel(data);
            if (GameRoomMgr.IsPlayerTeamate((Camp)data.Camp))
            {
                _model.MyTeam.Add(item);
            }
            else
            {
                _model.OtherTeam.Add(item);
            }
        }
    }

    public override void OnBringIn()
    {
        StartCoroutine(LoadBattlefield());
    }

    private IEnumerator LoadBattlefield()
    {
        TerrainName terrainName = MonoSingleton<GameRoomMgr>.Inst.TerrainName;
        LevelManager.LoadTerrainScene(terrainName);
        while (!SceneManager.GetSceneByName(terrainName.ToString()).isLoaded)
        {
            yield return null;
        }
        LevelManager.LoadNextScene();
    }

    private void Update()
    {
        RefreshProgress(_model.MyTeam);
        RefreshProgress(_model.OtherTeam);
    }

    private static void RefreshProgress(Collection<BattleItemModel> team)
    {
        for (int i = 0; i < team.Count; i++)
        {
            BattleItemModel item = team.GetItem(i);
            TankGameData data = MonoSingleton<GameRoomMgr>.Inst.GetTankGameData(item.ActorNr);
            if (data != null)
            {
                item.Progress = data.IsAllLoaded * 100;
            }
        }
    }
}
