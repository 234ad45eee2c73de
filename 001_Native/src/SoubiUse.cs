/*
 * Equips the selected item on holder no while keeping two arrays in step. soubiShiteru maps each
 * item to its holder (3 means no one), and soubi maps each holder to an item (20 means none).
 * MapManager refreshes its displays afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

// use,ぶてきのいろいろ
public class SoubiUse : MonoBehaviour {
  int selectNo;
  int imaSoubiSiteiruHito;
  int imaOregaSoubiSiteruNo;
  public GameObject mapManager;

  void Start () {
  }

  // 装備する
  public void pushSoubiSuru (int no) {
    // 装備状況の確認
    selectNo = FlagManager.Instance.nowSelect[4];
    if (CacheData.Entity.soubiShiteru[selectNo] == 3) {
      // 誰も装備していないものを装備しようとしているとき
      // まず装備先に装備者が居る場合
      imaOregaSoubiSiteruNo = CacheData.Entity.soubi[no];
      // Only a real item below 20 is freed, since 20 marks an empty holder.
      if (imaOregaSoubiSiteruNo < 20) { // NO_SOUBI は無視
        CacheData.Entity.soubiShiteru[imaOregaSoubiSiteruNo] = 3;
      }
      CacheData.Entity.soubiShiteru[selectNo] = no;
      CacheData.Entity.soubi[no] = selectNo;
      AudioManager.Instance.PlaySE("se8", 1);
    } else if (CacheData.Entity.soubiShiteru[selectNo] == no) {
      // 配置済みで押したのが配置済みのもの
      // 外しておく
      CacheData.Entity.soubiShiteru[selectNo] = 3;
      CacheData.Entity.soubi[no] = 20;
      AudioManager.Instance.PlaySE("se13", 1);
    } else {
      // 全部値を交換
      // 交換元
      imaSoubiSiteiruHito = CacheData.Entity.soubiShiteru[selectNo];
      imaOregaSoubiSiteruNo = CacheData.Entity.soubi[no];
      if (imaOregaSoubiSiteruNo == 20) {
        CacheData.Entity.soubi[imaSoubiSiteiruHito] = 20;
      } else {
        CacheData.Entity.soubi[imaSoubiSiteiruHito] = imaOregaSoubiSiteruNo;
        CacheData.Entity.soubiShiteru[imaOregaSoubiSiteruNo] = imaSoubiSiteiruHito;
      }
      CacheData.Entity.soubiShiteru[selectNo] = no;
      CacheData.Entity.soubi[no] = selectNo;
      AudioManager.Instance.PlaySE("se8", 1);
    }
    mapManager.GetComponent<MapManager>().SoubiSiteruHitoUpdate();
    mapManager.GetComponent<MapManager>().soubiTokaStatusUpdate();
  }
}
