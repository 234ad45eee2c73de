/*
 * Shows one bestiary entry per enemy number from 1 to 127, with the completion rate across all
 * entries. zukanInit and imaSakkiBtn start from the page saved in gameVars[4], and the next and
 * previous buttons step through pages with wrap-around. Each path destroys the enemy copy shown
 * before, then zukanPrint fills the texts and, for beaten enemies, instantiates a new copy of the
 * enemy prefab under the background.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable CS0168 // Variable is declared but never used
#pragma warning disable CS0219 // Variable is assigned but its value is never used
#pragma warning disable CS0414 // Field is assigned but its value is never used
#pragma warning disable 162
public class ParsecZukan : MonoBehaviour {
    public GameObject[] zukanIcon = new GameObject[7];
    public GameObject zukanRate;
    public GameObject tekiName;
    public GameObject tekiDesc;
    public GameObject tekiData;
    public GameObject zukanBg;
    public GameObject enemyObject;
    /// <summary>
    /// Indexed by each enemy's weakPoint, so that value must stay within this array.
    /// </summary>
    public string[] jakuten = new string[4];
    public Sprite[] bgs;
    public int nowPage;
    float kanseido;

	void Start () {
        zukanInit();
	}
    public void zukanInit()
    {
        Destroy(enemyObject);
        nowPage = CacheData.Entity.gameVars[4];
        int al = 0;
        for(int i = 1; i < 128; i++)
        {
            if (CacheData.Entity.tekiBeat[i] > 0) al++;
        }
        // Completion percent of the 127 entries, rounded to two decimals: 50 beaten gives
        // 50/127*100 = 39.370..., times 100 rounds to 3937, so 39.37.
        kanseido = (float)al / 127*100;
        kanseido = Mathf.Round(kanseido * 100f) / 100f;
        Debug.Log("完成度：" + kanseido);
        zukanPrint(nowPage);
    }
    void zukanPrint(int page)
    {
        zukanRate.GetComponent<Text>().text = page + "/127("+kanseido+"%)";

        // Only enemies with a positive beat count are revealed; others show placeholder text and
        // the first background.
        if (CacheData.Entity.tekiBeat[page] > 0)
        {
            GameObject ene = (GameObject)Resources.Load("enemy/ene" + page);
            EnemyStatus eneme = ene.GetComponent<EnemyStatus>();
            tekiName.GetComponent<Text>().text = eneme.Name;
            tekiDesc.GetComponent<Text>().text = eneme.zukanText;
            tekiData.GetComponent<Text>().text = "げんき：" + eneme.HP + "くらい\nじゃくてん：" + jakuten[eneme.weakPoint] + "\nいいこにしたかず：" + CacheData.Entity.tekiBeat[page];
            zukanBg.GetComponent<Image>().sprite = bgs[eneme.zukanBack];
            zukanIcon[0].SetActive(eneme.dokuKiku);
            zukanIcon[1].SetActive(eneme.fuuinKiku);
            zukanIcon[2].SetActive(eneme.sleepKiku);
            zukanIcon[3].SetActive(eneme.onaraKiku);
            zukanIcon[4].SetActive(eneme.mero2Kiku);
            zukanIcon[5].SetActive(eneme.diffHalfKiku);
            zukanIcon[6].SetActive(eneme.attHalfKiku);
            enemyObject = Instantiate(ene);
            if (enemyObject.GetComponent<ObjectFader>().shitoImage) enemyObject.GetComponent<ObjectFader>().shitoImage.SetActive(false);
            if (enemyObject.GetComponent<ObjectFader>().shitoAura) enemyObject.GetComponent<ObjectFader>().shitoAura.SetActive(false);
            enemyObject.transform.SetParent(zukanBg.transform);
            Vector3 pos = enemyObject.transform.localPosition;
            // World y of the new copy, unchanged by SetParent because it keeps world position; a
            // positive value becomes -220 and 20 is added, so world y 1.5 gives local y -200 and
            // world y -3 gives local y 17.
            float enepos = enemyObject.transform.position.y;
            Debug.Log("eneposy:" + enepos);
            if (enepos > 0) enepos = -220;
            pos.x = 0;
            pos.y = enepos + 20;
            pos.z = 0;


            enemyObject.transform.localPosition = pos;
            enemyObject.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            zukanBg.GetComponent<Image>().sprite = bgs[0];
            for (int i = 0; i < 7; i++)
            {
                zukanIcon[i].SetActive(false);
            }
            tekiName.GetComponent<Text>().text = "???";
            tekiDesc.GetComponent<Text>().text = "???";
            tekiData.GetComponent<Text>().text = "げんき：???\nじゃくてん：???\nいいこにしたかず：0";
        }

    }
    public void imaSakkiBtn()
    {
        nowPage = CacheData.Entity.gameVars[4];
        Destroy(enemyObject);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se11");

        zukanPrint(nowPage);
    }

    public void zukanNextBtn()
    {
        nowPage++;
        // Pages wrap between 1 and 127: Next from 127 goes to 1, Prev from 1 goes to 127, and page
        // 0 is never shown by these buttons.
        if (nowPage == 128) nowPage = 1;
        Destroy(enemyObject);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("mekuru");

        zukanPrint(nowPage);
    }

    public void zukanPrevBtn()
    {
        nowPage--;
        if (nowPage == 0) nowPage = 127;
        Destroy(enemyObject);
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("mekuru");
        zukanPrint(nowPage);
    }
}
