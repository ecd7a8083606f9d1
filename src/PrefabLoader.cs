/*
 * Instantiates one prefab as a child of this object, on Awake or from an Inspector button. It then
 * applies the configured sibling index, local transform and optional size. Prefab takes precedence
 * over PrefabPath, which is resolved through Loader.UIPrefabLoader.
 */
using UnityEngine;

public class PrefabLoader : MonoBehaviour
{

    public GameObject Prefab;

    public string PrefabPath = "";

    public int SiblingIndex = 0;
    public Vector2 SizeDelta = Vector2.zero;
    [InspectorReadOnly]
    public GameObject Go;
    public bool LoadOnAwake = true;

    public Vector3 Position = Vector3.zero;
    public Quaternion Rotation = Quaternion.identity;
    public Vector3 Scale = Vector3.one;

    private void Awake() {
        if (LoadOnAwake) {
            LoadPrefab();
        }
    }

    [InspectorButton]
    public void LoadPrefab() {
        // Go doubles as a guard: while it is set, further calls do nothing. The instance is named
        // after the prefab or its path.
        if (Go == null) {
            if (Prefab != null) {
                Go = Instantiate(Prefab, transform);
                Go.name = Prefab.name;
            }
            else if (!string.IsNullOrEmpty(PrefabPath)) {
                Go = Instantiate(Loader.UIPrefabLoader(PrefabPath), transform);
                Go.name = PrefabPath;
            }

            if (Go != null) {
                Go.transform.SetSiblingIndex(SiblingIndex);
                Go.transform.localPosition = Position;
                Go.transform.localRotation = Rotation;
                Go.transform.localScale = Scale;
                // A zero SizeDelta keeps the prefab's own size.
                if (SizeDelta != Vector2.zero) {
                    Go.GetComponent<RectTransform>().sizeDelta = SizeDelta;
                }
            }
        }
    }


    [InspectorButton(InspectorDiplayMode.ShowWhenEditor)]
    public void DestroyPrefab() {
        if (!Application.isPlaying && Go != null) {
            DestroyImmediate(Go);
        }
    }
}
