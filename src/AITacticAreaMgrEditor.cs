using UnityEngine;

/// <summary>
/// 战术区域管理器编辑器
/// </summary>
public class AITacticAreaMgrEditor : MonoBehaviour {
}
