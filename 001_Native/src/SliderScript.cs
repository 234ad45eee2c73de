/*
 * Drives a shop quantity slider. tankaHyouji fills the item display and caps the slider, and
 * Update turns each slider change into a count and a total price published to matomegaiGoukei. The
 * buy button then takes that total from gold and adds the count to the item stock.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderScript : MonoBehaviour 
{
  private Slider slider;
  private float level = default(float);
  public Text kosuu;
  public Text goukei;
  public Text tanka;
  public int kakaku; // 単価
  public int itemNo;
  private int goukeiKingaku;
  public Image itemSprite;
  public Text itemName;
  public Text itemSetumei;
  public GameObject[] itemObj = new GameObject[20];


  // Use this for initialization
  void Start()
  {
    slider = GetComponent<Slider>();
    slider.value = 1;
    level = slider.value;
  }

  public void tankaHyouji() {
    // Worked cap: with 95 owned, nokori is 4. With 1000 gold at 300 each, kaeru is 3 by integer
    // division, so the slider maximum is 3.
    int nokori = 99 - CacheData.Entity.items[itemNo];
    int kaeru = CacheData.Entity.stGold / kakaku;
    // 買えるアイテム数は所持金／単価でMAX99
    if (kaeru > nokori) kaeru = nokori;
    GetComponent<Slider>().maxValue = kaeru;
    // 合計
    goukeiKingaku = kakaku;
    // アイテムデータ呼び出し
    itemSprite.sprite = itemObj[itemNo].GetComponent<Image>().sprite;
    itemName.text = itemObj[itemNo].GetComponent<ItemButton>().itemName;
    itemSetumei.text = itemObj[itemNo].GetComponent<ItemButton>().itemDesc;
    tanka.text = "ひとつ <color=#FF7474FF><size=50>" + kakaku.ToString("#,0") + "円</size></color> です。\nいくつ かいますか ?";
    // リセット
    slider.value = 1;
    kosuu.text = "1";
    goukei.text = kakaku.ToString("#,0") + "円";
  }

  // Update is called once per frame
  void Update()
  {
    if(slider.value!=level)
    {
      level = slider.value;
      AudioManager.Instance.PlaySE("serif", 1);
      kosuu.text = level.ToString();
      goukeiKingaku = kakaku * (int)level;
      FlagManager.Instance.matomegaiGoukei = goukeiKingaku;
      goukei.text = goukeiKingaku.ToString("#,0") + "円";
    }
  }

  // yamerukaundown
  public void pushYameruButton () {
    AudioManager.Instance.PlaySE("se2", 1);
    FlagManager.Instance.ObjectMover("PanelEventText", 0, 0, 0.2f);
    FlagManager.Instance.EventInit(2, false);
  }
  // kaukaundown
  public void pushKauButton () {
    AudioManager.Instance.PlaySE("se12", 1);
    
    // This deducts the last total computed in Update, or the single-unit price set by tankaHyouji
    // if the slider never moved.
    CacheData.Entity.stGold -= goukeiKingaku;
    CacheData.Entity.itemFlag[itemNo] = true;
    CacheData.Entity.items[itemNo] += (int)level;
    // ゴールド表示の更新
    FlagManager.Instance.statDispUpdate = true;
    FlagManager.Instance.ObjectMover("PanelEventText", 0, 0, 0.2f);
    FlagManager.Instance.EventInit(1, false);
  }
}
