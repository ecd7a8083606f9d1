/*
 * Instantiates a prefab under this object when its stream value is true, and hides it when the
 * value is false.
 */
using UnityEngine;

[RequireComponent(typeof(RootEntity))]
public class LoadEntity : Entity
{
    public GameObject Prefab;
    [InspectorReadOnly]
    public GameObject Go;

    public Quaternion Rotation = Quaternion.identity;
    public Vector3 Scale = Vector3.one;
    public Vector2 PosXY = new Vector2(10,13);
    [InspectorButton]
    private void LoadPrefab()
    {
        // The prefab is instantiated only the first time. Later true values just reactivate the
        // existing Go, so Root.AddData also runs once.
        if (Go == null&&Prefab!=null)
        {
            Go = Instantiate(Prefab, transform);
            Go.transform.SetAsLastSibling();
            Go.transform.localRotation = Rotation;
            Go.transform.localScale = Scale;
            Go.name = Identifier + "Mark";
            // With a pivot of (1,1), PosXY places the object's top-right corner.
            Go.GetComponent<RectTransform>().pivot = new Vector2(1,1);
            Go.GetComponent<RectTransform>().anchoredPosition =  PosXY;
            if(Root!=null)
                Root.AddData();
        }
        else if (Go != null)
        {
            Go.SetActive(true);
        }
    }
    [InspectorButton(InspectorDiplayMode.Edit)]
    private void DestroyPrefab()
    {
        // Works only outside play mode.
        if (!Application.isPlaying && Go != null)
        {
            DestroyImmediate(Go);
        }
    }
    private void UnLoadPrefab()
    {
        if (Go != null)
        {
            Go.SetActive(false);
        }
    }
    public override void Execute(CommandStream stream)
    {
        if (stream != null && stream[key] != null)
        {
            // The stream value must be a bool, or the cast throws.
            if ((bool)stream[key])
            {
                this.LoadPrefab();
            }
            else
            {
                UnLoadPrefab();
            }
        }
    }
}
