/*
 * Shows CacheData.Entity.gameVars[2] through the NumSprite on the child object "num", which Awake
 * finds so that Start can set kakaku and draw it.
 */
using UnityEngine;
using UnityEngine.UI;

//アイテム使用時に、あと何回で交換か表示するモニターの制御をおこなう

public class kaisuMonitor : MonoBehaviour
{
    public GameObject suuji;//NumSprite制御用のオブジェクト「num」。

    void Awake()
    {//子供からnumを取得する。
        suuji = gameObject.transform.Find("num").gameObject;
    }
    void Start()
    {
        suuji.GetComponent<NumSprite>().kakaku = CacheData.Entity.gameVars[2];
        suuji.GetComponent<NumSprite>().numUpDate();
    }
    void Update()
    {
        // Polls every frame; kakaku is updated at once so a change queues only one redraw, which
        // DelayMethod runs one second later.
        if (suuji.GetComponent<NumSprite>().kakaku != CacheData.Entity.gameVars[2])
        {
            suuji.GetComponent<NumSprite>().kakaku = CacheData.Entity.gameVars[2];
            StartCoroutine(MonoBehaviorExtentsion.DelayMethod(this, 1f, () =>
            {
                refresh();
            }));

        }
    }
    private void refresh()
    {
        suuji.GetComponent<NumSprite>().numUpDate();
    }
}
