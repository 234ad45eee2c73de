// The start's battle UI, added to the map scenes: the message, the command panel's buttons, the enemy's panel and
// the damage numbers.
using UnityEngine;
using UnityEngine.UI;

public static partial class RpgScenes
{
	static void BattleScene(BattleManager battle)
	{
		MapManager m = battle.mapManager.GetComponent<MapManager>();
		BattleWindow bw = battle.battleWindow.GetComponent<BattleWindow>();
		battle.gameObject.AddComponent<ObjectShaker>();
		bw.battleMes = Label("TextBattleMes", Button("ButtonBattleMes", bw.transform, m.battleMesWindowTouch).transform).gameObject;
		bw.tekiObjPanel = GameObject.Find("CanvasUI/TekiObjPanel");
		Transform panel = bw.panelButtleBtn.transform;
		Button("ButtonTatakau", panel, bw.pushKougeki);
		Button("ButtonBattleDougu", panel, () => bw.pushBattleMenu(1));
		Button("ButtonBattleMahou", panel, () => bw.pushBattleMenu(2));
		Button("ButtonBattleSoubi", panel, () => bw.pushBattleMenu(3));
		bw.textDamage = Host.Prefab("TextDamage");
		bw.textDamage.AddComponent<Text>();
		bw.textDamage.AddComponent<TextDamage>();
		bw.gameObject.SetActive(false);
	}
}
