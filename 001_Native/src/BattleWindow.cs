using UnityEngine;

/// <summary>
/// The battle UI root.
/// </summary>
public class BattleWindow : MonoBehaviour
{
    public GameObject panelButtleBtn;       //戦闘コマンドのボタンパネル
}
