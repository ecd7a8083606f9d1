/*
 * On a left click, casts a ray from Cam through the mouse for up to 100000 units and logs the hit
 * root and collider. It then draws the last hit normal as a gizmo.
 */
using UnityEngine;

public class RayTest : MonoBehaviour {
    public Camera Cam;
    private RaycastHit hitInfo;

    private void Update() {
        if (Cam != null && Input.GetMouseButtonDown(0)) {
            Ray ray = Cam.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hitInfo, 100000)) {
                Debug.Log(hitInfo.transform.root + "(" + hitInfo.collider + ")");
            }
        }
    }

    void OnDrawGizmos() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawRay(hitInfo.point, hitInfo.normal * 100);
    }

    
}
