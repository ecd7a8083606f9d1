/*
 * Opens a quit confirmation dialog on Escape whose OK calls Application.Quit. It does nothing when
 * the active scene is the one at index 0 of the loaded scenes, when OBB or asset bundles are not
 * loaded, during battle, or while a tutorial runs with TankGarage present.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class Back : MonoBehaviour {

    private static Action ExitAction;

    private void Update() {

        if (Input.GetKeyDown(KeyCode.Escape)) {

            if (SceneManager.GetActiveScene() == SceneManager.GetSceneAt(0)) {
                return;
            }
            if (ObbManager.ObbLoaded == false) {
                return;
            }
            if (ABManager.Loaded == false) {
                return;
            }
            if (MonoSingleton<GameRoomMgr>.Exist() && MonoSingleton<GameRoomMgr>.Inst.IsInBattle) {
                return;
            }
            if (MonoSingleton<TankGarage>.Exist() && TutorialMgr.Inst.IsWork) {
                return;
            }


            DialogPage.Show("Quit", "ExitInfo", "Cancel", null, "OK", Application.Quit, true);
        }
    }
}
