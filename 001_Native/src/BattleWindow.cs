using UnityEngine;

/// <summary>
/// The battle UI root: the message, the enemy's panel and the command panel's buttons.
/// </summary>
public class BattleWindow : MonoBehaviour
{
    public GameObject panelButtleBtn;       //戦闘コマンドのボタンパネル
    public GameObject battleMes;            //戦闘メッセージ（Text）
    public GameObject tekiObjPanel;         //敵を表示するパネル
    public GameObject textDamage;           //ダメージの数字（TextDamage付きのプレハブ）

    //たたかう
    public void pushKougeki()
    {
        BattleManager.Instance.battleCommandWait = false;
        BattleManager.Instance.battlePhase = 0;
        BattleManager.Instance.KougekiKeisan();
    }

    /// <summary>
    /// Opens the item (1), magic (2) or equipment (3) window in battle. MapManager's
    /// closeBattleSubWindow undoes each step.
    /// </summary>
    public void pushBattleMenu(int no)
    {
        MapManager map = BattleManager.Instance.mapManager.GetComponent<MapManager>();
        GameObject window = no == 1 ? map.itemWindow : no == 2 ? map.magicWindow : map.soubiWindow;
        BattleManager.Instance.battleMenuOpened = no;
        panelButtleBtn.SetActive(false);
        map.HirakuButtonKesu();
        window.SetActive(true);
        if (no == 1) FlagManager.Instance.itemAllDispUpdate();
        if (no == 2) FlagManager.Instance.magicAllDispUpdate();
        if (no == 3)
        {
            FlagManager.Instance.soubiAllDispUpdate();
            map.SoubiSiteruHitoUpdate();
        }
        //閉じるとき(0, -410)へ下がるウインドウを上げる
        FlagManager.Instance.ObjectMover(window.name, 0f, 0f, 0.1f);
        //閉じるときに上へ850ずらす戻るボタンを下ろす
        map.tojiruButton.SetActive(true);
        Vector3 pos = map.tojiruButton.GetComponent<RectTransform>().localPosition;
        pos.y -= 850f;
        map.tojiruButton.GetComponent<RectTransform>().localPosition = pos;
        FlagManager.Instance.ObjectMover("TekiObjPanel", 750f, 150f, 0f);
        AudioManager.Instance.PlaySE("se1", 0.8f);
    }
}
