/*
 * Shows a share screen for the tank selected in the garage and can capture it as an image.
 * OnBringIn records the tank and coat ids and fills the name, user alias and mask flag.
 * OnTapCamera checks that the tank and coat are owned, then finds the 2D camera whose culling mask
 * equals Laymask2D. It renders that camera together with the free-look 3D camera into one texture
 * through CaptureScreenShot and passes the texture to the share popup. OnTapHide returns to the
 * garage tab.
 */
using UnityEngine;

public class SharePage : AbstractPage
{
    /// <summary>
    /// Must equal the 2D camera's culling mask exactly, since OnTapCamera compares the masks with
    /// == rather than testing for overlapping bits.
    /// </summary>
    public LayerMask Laymask2D;
    private int tankId;
    private int coatId;
    private readonly UIBinding.Property<string> _privateTankNameProperty;
    private readonly UIBinding.Property<string> _privateUserAliasProperty;
    private readonly UIBinding.BoolProperty _privateShowMaskProperty;
    private readonly UIBinding.Property<string> _privateLogoProperty;
    private readonly UIBinding.BoolProperty _privateCameraVisibleProperty;

    public SharePage()
    {
      this._privateTankNameProperty = new UIBinding.Property<string>();
      this._privateUserAliasProperty = new UIBinding.Property<string>();
      this._privateShowMaskProperty = new UIBinding.BoolProperty();
      this._privateLogoProperty = new UIBinding.Property<string>();
      this._privateCameraVisibleProperty = new UIBinding.BoolProperty();
    }

    public void OnTapHide()
    {
      if (MonoSingleton<TankInfoManager>.Exist())
        MonoSingleton<TankInfoManager>.Inst.enterSharePage = false;
      PageMgr.ShowBaseTabPage("MainPage", "Main_GaragePage");
    }

    public static Texture2D CaptureScreenShot(Camera camera2D, Camera camera3D)
    {
      // Both cameras are switched off for the capture and rendered by hand, then switched back on
      // at the end.
      camera3D.enabled = false;
      camera2D.enabled = false;
      int width = Screen.width;
      int height = Screen.height;
      // One screen-sized temporary texture with a 16-bit depth buffer receives both renders. The
      // 3D camera draws first, so the 2D layer lands on top.
      RenderTexture temporary = RenderTexture.GetTemporary(width, height, 16);
      camera3D.targetTexture = temporary;
      camera3D.Render();
      int cullingMask = camera2D.cullingMask;
      // The 2D camera draws only the capture layer for this render; its original mask is saved
      // above and restored after reading.
      camera2D.cullingMask = (int) LayerMgr.LayerMask_Capture;
      camera2D.targetTexture = temporary;
      camera2D.Render();
      // ReadPixels reads from the active render texture, so the previous target is saved here and
      // restored before returning.
      RenderTexture active = RenderTexture.active;
      RenderTexture.active = temporary;
      // RGB24 drops alpha and the texture has no mipmaps; Apply uploads the read pixels. The
      // caller receives this new texture.
      Texture2D texture2D = new Texture2D(width, height, TextureFormat.RGB24, false);
      texture2D.ReadPixels(new Rect(0.0f, 0.0f, (float) width, (float) height), 0, 0);
      texture2D.Apply(false, false);
      RenderTexture.ReleaseTemporary(temporary);
      camera2D.cullingMask = cullingMask;
      camera3D.targetTexture = (RenderTexture) null;
      camera2D.targetTexture = (RenderTexture) null;
      camera3D.enabled = true;
      camera2D.enabled = true;
      RenderTexture.active = active;
      return texture2D;
    }

    public void OnTapCamera()
    {
      // The tank is checked before the coat; each failure shows a red tip and stops before any
      // capture.
      if (!ProfileMgr.TankProfile.IsOwned(this.tankId))
      {
        MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("PurchaseTankFirst"), Color.red);
      }
      else
      {
        if (!ProfileMgr.CoatProfile.IsCoatAvailable(this.tankId, this.coatId))
        {
          MonoSingletonAC<TipsMar>.Inst.Create(LanguageManager.GetValue("PurchaseCoatFirst"), Color.red);
        }
        else
        {
          Camera camera1 = (Camera) null;
          // If several cameras match the mask, the last one in the list is used; if none match,
          // camera1 stays null.
          foreach (Camera allCamera in Camera.allCameras)
          {
            if (allCamera.cullingMask == (int) this.Laymask2D)
              camera1 = allCamera;
          }
          Camera camera2 = MonoSingleton<FreeCamera>.Inst.Cam;
          // Returns without any message when either camera is missing.
          if (!((Object) camera2 != (Object) null) || !((Object) camera1 != (Object) null))
            return;
          // Argument order is the 2D camera first, then the 3D camera.
          Texture2D texture2D = SharePage.CaptureScreenShot(camera1, camera2);
          PageMgr.ShowPopPage("PopPage_SharePage", PageParam.Hash((object) "CaptureTexture", (object) texture2D));
        }
      }
    }

    public override void OnCreate()
    {
      this.CameraVisible = false;
      this.CameraVisible = true;
      this.Logo = UIDataUtils.GetLoadingLogo();
    }

    public override void OnBringIn()
    {
      MonoSingleton<FreeCamera>.Inst.SetPivotX(0.0f);
      this.tankId = MonoSingleton<TankGarage>.Inst.CurrentTankId;
      this.coatId = MonoSingleton<TankInfoManager>.Inst.curSelectedCoatId;
      this.TankName = LocalizeUtils.GetTankName(this.tankId);
      this.UserAlias = UserProfile.Inst.UserAlias;
      // The mask shows only when the current tank is not owned, which is the same check
      // OnTapCamera makes first.
      this.ShowMask = !ProfileMgr.TankProfile.IsOwned(this.tankId);
    }

    public string TankName
    {
      get
      {
        return this._privateTankNameProperty.GetValue();
      }
      set
      {
        this._privateTankNameProperty.SetValue(value);
      }
    }

    public string UserAlias
    {
      get
      {
        return this._privateUserAliasProperty.GetValue();
      }
      set
      {
        this._privateUserAliasProperty.SetValue(value);
      }
    }

    public bool ShowMask
    {
      get
      {
        return this._privateShowMaskProperty.GetValue();
      }
      set
      {
        this._privateShowMaskProperty.SetValue(value);
      }
    }

    public string Logo
    {
      get
      {
        return this._privateLogoProperty.GetValue();
      }
      set
      {
        this._privateLogoProperty.SetValue(value);
      }
    }

    public bool CameraVisible
    {
      get
      {
        return this._privateCameraVisibleProperty.GetValue();
      }
      set
      {
        this._privateCameraVisibleProperty.SetValue(value);
      }
    }
}
