using UnityEngine;
using UIBinding;

#if UNITY_EDITOR
using UnityEditor;
#endif


//GENERATED START Mod=IGUR Ver=1.2 T=29C81C2E
[UIBindingMgr.UIBinding("/Tank/GameOverSharePage")]public class GameOverSharePage : AbstractPage
{
    
public LayerMask Laymask2D;
public FreeCamera FreeCameraPrefab;
		
		#region
		
		readonly Property<string> _privateScoreProperty = new Property<string>();
		readonly Property<string> _privateResultProperty = new Property<string>();
		readonly ColorProperty _privateResultColorProperty = new ColorProperty();
		readonly BoolProperty _privateIsWinProperty = new BoolProperty();
		readonly Property<string> _privateGameModeProperty = new Property<string>();
		readonly Property<string> _privateTankNameProperty = new Property<string>();
		readonly Property<string> _privateKillNumberProperty = new Property<string>();
		readonly Property<string> _privateLogoProperty = new Property<string>();
		readonly BoolProperty _privateCameraVisibleProperty = new BoolProperty();
		
		#endregion
		
		#region
public void OnTapHide() {
PageMgr.ShowBasePage("GameOverPage", null);
Hide();
}


public void OnTapCamera() {
Camera uiCamera = null;
foreach (Camera cam in Camera.allCameras)
{
    if (cam.cullingMask == Laymask2D.value)
    {
        uiCamera = cam;
    }
}
Camera freeCam = FreeCamera.Inst.Cam;
if (freeCam != null && uiCamera != null)
{
    Texture2D capture = SharePage.CaptureScreenShot(uiCamera, freeCam);
    PageMgr.ShowPopPage("PopPage_SharePage_InGame", PageParam.Hash("CaptureTexture", capture));
}
}

		#endregion


//GENERATED END

#region Properties

	[Binding("Score")] 
	public string Score
	{
		get { return _privateScoreProperty.GetValue(); }
		set { _privateScoreProperty.SetValue(value); }
	}

	[Binding("Result")] 
	public string Result
	{
		get { return _privateResultProperty.GetValue(); }
		set { _privateResultProperty.SetValue(value); }
	}

	[Binding("ResultColor")] 
	public Color ResultColor
	{
		get { return _privateResultColorProperty.GetValue(); }
		set { _privateResultColorProperty.SetValue(value); }
	}

	[Binding("IsWin")] 
	public bool IsWin
	{
		get { return _privateIsWinProperty.GetValue(); }
		set { _privateIsWinProperty.SetValue(value); }
	}

	[Binding("GameMode")] 
	public string GameMode
	{
		get { return _privateGameModeProperty.GetValue(); }
		set { _privateGameModeProperty.SetValue(value); }
	}

	#endregion

	#region

    public override void OnCreate()
    {
        CameraVisible = false;
        CameraVisible = true;
        Logo = UIDataUtils.GetLoadingLogo();
        GameMode = LocalizeUtils.GetDisplayGameMode();

        BattleResultStatus gameResult = null;
	    if (Param.ContainsKey("GameResult"))
	    {
            gameResult = (BattleResultStatus)Param["GameResult"];
	    }
        Vector3 sharePos = (Vector3)Param["SharePosition"];
        RaycastHit hit;
        if (Physics.Raycast(sharePos + Vector3.up * 100f, Vector3.down, out hit, Mathf.Infinity, LayerMgr.LayerMask_Environment))
        {
            sharePos = hit.point - new Vector3(0f, TankConsole.Inst.HierarchyKeeper.BottomOffsetY, 0f);
        }

        if (gameResult != null)
        {
            Init(gameResult);
        }

        BattlefieldUnitsMgr.Inst.HideAll();
        TankConsole.Inst.TankCamera.enabled = false;
        TankConsole.Inst.StopEffect();
        Transform t_tankTrans = TankConsole.Inst.TankTrans;
        if (!FreeCamera.Exist())
        {
            Instantiate<FreeCamera>(FreeCameraPrefab);
        }
        FreeCamera.Inst.PivotInitPosition = new Vector3(1.3f, 0f, 0f);
        FreeCamera.Inst.ZoomNormal = new Threshold { Min = 7f, Max = 10f };
        FreeCamera.Inst.ZoomLimit = new Threshold { Min = 6f, Max = 11f };
        t_tankTrans.position = sharePos;
        t_tankTrans.eulerAngles = new Vector3(0f, 75f, 0f);
        t_tankTrans.gameObject.SetActive(true);
        FreeCamera.Inst.SetTarget(t_tankTrans);
    }

    public override void OnBringIn () {
    }

    private void Init(BattleResultStatus gameResult)
    {
        int teammateScore = gameResult.TeammateScore;
        int enemyScore = gameResult.EnemyScore;
        int _gameResult = gameResult.gameResult;

        Score = string.Format("<color=#{0}>{1}</color><color=#A1A1A1FF> : </color><color=#{2}>{3}</color>", ColorUtility.ToHtmlStringRGBA(UIDataUtils.GetFriendlyColor(1)), teammateScore,
                                                                                    ColorUtility.ToHtmlStringRGBA(UIDataUtils.GetEnemyColor(1)), enemyScore);
        IsWin = _gameResult == 1;
        
        Result = string.Empty;
        if (! IsWin)
        {
            if (_gameResult == 0)
            {
                Result = LanguageManager.GetValue("Draw");
            }
            else
            {
                Result = LanguageManager.GetValue("Defeated");
            }
        }
        
        TankName = LocalizeUtils.GetTankName(gameResult.activeTank);
        KillNumber = LanguageManager.Inst.GetLanguageSpace() + BattlefieldMgr.Inst.PlayerTank.KillCount;
    }

	#endregion

	#region

	[Binding("TankName")] 
	public string TankName
	{
		get { return _privateTankNameProperty.GetValue(); }
		set { _privateTankNameProperty.SetValue(value); }
	}

	[Binding("KillNumber")] 
	public string KillNumber
	{
		get { return _privateKillNumberProperty.GetValue(); }
		set { _privateKillNumberProperty.SetValue(value); }
	}

	[Binding("Logo")] 
	public string Logo
	{
		get { return _privateLogoProperty.GetValue(); }
		set { _privateLogoProperty.SetValue(value); }
	}

	[Binding("CameraVisible")] 
	public bool CameraVisible
	{
		get { return _privateCameraVisibleProperty.GetValue(); }
		set { _privateCameraVisibleProperty.SetValue(value); }
	}

	#endregion
}
