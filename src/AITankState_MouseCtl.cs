/*
 * Debug state that drives the tank to the point under the mouse cursor and then hands control
 * back. Init sets whether movement uses the path-dependent drive direction. Enter raycasts from
 * the camera, starts the move and queues the previous state as pending. Excute keeps the turret
 * aimed at the point and, once movement stops, enters the pending state or falls back to the
 * previous one.
 */
using UnityEngine;
using UnityEngine.AI;

public class AITankState_MouseCtl : IAITankState, IAIBasicState
{
    #region 接口实现
    public AITankStateType StateType
    {
        get { return AITankStateType.MouseCtl; }
    }

    public int Substep { get; private set; }
    public void Init(bool isReverse)
    {
        isMoveReverse = isReverse;
    }

    public void Enter(AITankEntity entity)
    {
        AITankStateMachine machine = entity.MajorStateMachine;
        this.entity = entity;
        targetPos = entity.AITrans.position;
        // Without a main camera, a camera found by hierarchy path is used. With neither, the tank
        // returns to its previous state at once.
        Camera cam = Camera.main;
        if (cam == null)
        {
            GameObject camParent = GameObject.Find("TankConsole/Pivot/Camera");
            if (camParent != null)
            {
                cam = camParent.GetComponent<Camera>();
            }
        }
        if (cam == null)
        {
            entity.MajorStateMachine.EnterPreviousState();
            return;
        }
        else
        {
            Ray rayInfo = cam.ScreenPointToRay(Input.mousePosition);
            // The ray stays visible for ten seconds in the Scene view.
            Debug.DrawRay(rayInfo.origin, rayInfo.direction, Color.red, 10.0f);
            RaycastHit hitInfo;
            // If the ray hits nothing, no move starts and the turret aims at the tank's own
            // position.
            if (Physics.Raycast(rayInfo, out hitInfo, float.MaxValue, entity.GetDebugLayer()))
            {
                targetPos = hitInfo.point;
                if (isMoveReverse)
                {
                    entity.MoveControl.StartMoveDriveDirectionDependOnPath(targetPos);
                }
                else
                {
                    entity.MoveControl.StartMove(targetPos, true);
                }
            }
        }

        IAITankState curState = entity.MajorStateMachine.PreviousState;
        
        // Only one pending state is queued, so an existing one is kept.
        if(!entity.MajorStateMachine.HasPendingState)
        {
            entity.MajorStateMachine.AppedPendingState(curState);
        }
            
    }

    public bool Excute()
    {
        if (isMoveReverse)
        {
            entity.MajorStateMachine.TurretStateMachine.UpdateToAimSpecifyPosState(targetPos);
        }
        else
        {
            entity.MajorStateMachine.TurretStateMachine.UpdateToAimSpecifyPosState(targetPos);
        }
        if (!entity.MoveControl.IsMoving)
        {
            bool changeState = entity.MajorStateMachine.TryEnterPendingState();
            if (!changeState)
            {
                entity.MajorStateMachine.EnterPreviousState();
            }
        }
        return true;
    }

    public void Exit()
    {

    }
#endregion

#region 私有
    AITankEntity entity;
    private Vector3 targetPos = Vector3.zero;


    private bool isMoveReverse;
#endregion
}
