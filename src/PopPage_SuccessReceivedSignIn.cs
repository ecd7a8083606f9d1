/// <summary>
/// Each time the page is brought in, copies the Name, Color, Num, Icon and IconEuler parameters
/// into its bound model, casting each to the model's type.
/// </summary>
public class PopPage_SuccessReceivedSignIn : AbstractPage<PopPage_SuccessReceivedSignInModel>
{
  public override void OnCreate()
  {
  }

  public override void OnBringIn()
  {
    StandardModel.Name = (string)Param["Name"];
    StandardModel.Color = (UnityEngine.Color)Param["Color"];
    StandardModel.Num = (string)Param["Num"];
    StandardModel.Icon = (string)Param["Icon"];
    StandardModel.IconEuler = (UnityEngine.Vector3)Param["IconEuler"];
  }
}
