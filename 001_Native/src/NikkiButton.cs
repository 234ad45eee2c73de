/*
 * Plays the "mekuru" sound and calls nikkiDispUpdate with FlagManager's nikkiNowPage plus keisan,
 * so keisan acts as the page step, for example -1 or 1.
 */
using UnityEngine;

public class NikkiButton : MonoBehaviour
{
    public int keisan;
    public GameObject mapManager;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void pushPageButton(){
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("mekuru",1f);
        mapManager.GetComponent<MapManager>().nikkiDispUpdate(SingletonMonoBehaviour<FlagManager>.Instance.nikkiNowPage + keisan);
    }


}
