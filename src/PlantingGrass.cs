/*
 * Shows or hides grass groups around the camera, picking one of three pooled prefabs by distance.
 * On each frame where the camera has moved or turned, every GrassGroupObj gets the current
 * thresholds and is either shown at its squared distance or hidden. Each GrassGroupObj returns its
 * instance to GrassObjectPools under the name it was taken with before taking another.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[DefaultExecutionOrder(int.MinValue)]
public class PlantingGrass : MonoBehaviour {
    public Camera MainCamera;
    private Vector3 _lastPosition;
    private Quaternion _lastRotation;

    public List<GrassGroupObj> GrassGroupObjs = new List<GrassGroupObj>();

    public float Distance1 = 10000f;
    public float Distance2 = 40000f;

    private void Awake() {
        // Setting the pool's Parent here puts every instance the pool later instantiates under
        // this object.
        MonoSingleton<GrassObjectPools>.Inst.Parent = transform;
    }

    private void Update() {
        if (MainCamera == null) {
            MainCamera = MonoSingleton<TankConsole>.Inst.TankCamera;
        }

        if (MainCamera != null) {
            if (_lastPosition != MainCamera.transform.position || _lastRotation != MainCamera.transform.rotation) {
                _lastPosition = MainCamera.transform.position;
                _lastRotation = MainCamera.transform.rotation;
                foreach (var group in GrassGroupObjs) {
                    group.Distance1 = Distance1;
                    group.Distance2 = Distance2;

                    if (BoundsEx.IsBoundsInCamera(group.Bounds, MainCamera)) {
                        // The squared distance is compared with Distance1 and Distance2 directly,
                        // so those are squared lengths. The defaults of 10000 and 40000 stand for
                        // 100 and 200 units.
                        group.Show(Vector3.SqrMagnitude(group.Position - MainCamera.transform.position));
                    }
                    else {
                        group.Hide();
                    }
                }
            }
        }
    }

    [Serializable]
    public class GrassGroupObj {
        public Bounds Bounds;
        public Vector3 Position;
        public Vector3 Rotation;

        private GrassGroup _grassGroup;

        public int LastShowIndex;

        public float Distance1;
        public float Distance2;

        public GrassGroupObj(Bounds bounds, Vector3 position, Vector3 rotation) {
            Bounds = bounds;
            Position = position;
            Rotation = rotation;
        }

        public void Show(float distance) {
            int group;
            // Beyond Distance2 gives level 3, beyond Distance1 gives 2, otherwise 1. With the
            // defaults, a squared distance of 25000 gives 2.
            if (distance > Distance2)
                group = 3;
            else if (distance > Distance1)
                group = 2;
            else
                group = 1;

            // Only a change of level touches the pool, so repeated calls at one level cost
            // nothing. The LastShowIndex of 0 set by Hide forces a fresh Swap.
            if (LastShowIndex != group) {
                if (_grassGroup != null) {
                    _grassGroup.transform.position = new Vector3(0, 100000, 0);
                    // The instance goes back under the name of the level it was taken for, which
                    // is why LastShowIndex changes only afterwards.
                    MonoSingleton<GrassObjectPools>.Inst.UnSwap("GrassGroup_" + LastShowIndex, _grassGroup);
                    _grassGroup = null;
                }

                LastShowIndex = group;
                _grassGroup = MonoSingleton<GrassObjectPools>.Inst.Swap("GrassGroup_" + group);
                _grassGroup.transform.position = Position;
                _grassGroup.transform.eulerAngles = Rotation;
                _grassGroup.transform.localScale = Vector3.one;
                _grassGroup.Planting();
            }
        }

        public void Hide() {
            if (_grassGroup != null) {
                _grassGroup.transform.position = new Vector3(0, 100000, 0);
                MonoSingleton<GrassObjectPools>.Inst.UnSwap("GrassGroup_" + LastShowIndex, _grassGroup);
                _grassGroup = null;
            }

            LastShowIndex = 0;
        }
    }
}
