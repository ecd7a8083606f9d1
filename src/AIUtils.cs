/*
 * Static AI helpers: IsTankObj counts an object as a tank by its Player or Npc tag, by sitting on
 * the building layer under a root tagged BrokenTank, or by one of two tank layers; SetAllEnable
 * toggles AITankControl on battlefield members.
 */
using UnityEngine;

public class AIUtils {
	public static bool IsTankObj(GameObject go) {
		bool isTank = false;
		if (go.CompareTag ("Player") || go.CompareTag ("Npc")) {
			isTank = true;
		} else {
			int layer=go.layer;
			if(layer==LayerMgr.Layer_Building){
				if(go.transform.root.CompareTag("BrokenTank")){
					isTank=true;
				}
			}else if(layer==LayerMgr.Layer_OtherTankBody || layer == LayerMgr.Layer_KeepTankCollisionSteady){
				isTank=true;
			}
		}
		return isTank;
	}
	public static void SetAllEnable(bool enable){
		// Nothing happens when the BattlefieldUnitsMgr singleton does not exist; members whose
		// proxy is not alive are skipped.
		if(MonoSingleton<BattlefieldUnitsMgr>.Exist()){
			var blueArr=MonoSingleton<BattlefieldUnitsMgr>.Inst.AllAliveMembers;
			for (int i=0;i<blueArr.Count;i++) {
				if(blueArr[i].Proxy.IsAlive){
					var aiCo=blueArr[i].EntityTrans.GetComponent<AITankControl>();
					if(aiCo!=null){
						aiCo.enabled=enable;
					}
				}
			}
		}
	}
	

}
