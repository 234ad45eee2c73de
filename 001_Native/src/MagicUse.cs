/*
 * Handles a press of the spell-use button. pushItemUse reads the chosen spell from
 * FlagManager.nowSelect[3] and checks whether that spell does anything right now. If it does not,
 * it shows a message and plays se14, with no MP spent. Outside battle, the healing, curing, toilet
 * and warp spells change CacheData directly. Inside battle, an accepted spell only pays its MP,
 * sets a phase code from 500 to 517 and raises battlePokoruTukatta, and the shared tail then hands
 * the turn to BattleManager. Every message goes through errorMes, which sets itemErrorMode, so the
 * next press only clears that mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

/// <summary>
/// A component on the use button itself: itemMinusSyori disables the Button found on this same
/// GameObject.
/// </summary>
public class MagicUse : MonoBehaviour {

	/// <summary>
	/// Heal amount built by cases 0 to 2 and passed to kaifukuShori; it is reset on each use, so
	/// nothing carries over between presses.
	/// </summary>
	int kaifukuryo_i;
	float kaifukuryo_f;
	int syouhi_mp;

	/// <summary>
	/// Label object of the button; its Text component is greyed when the item count reaches zero.
	/// </summary>
	public GameObject useBtnMoji;

	// Use this for initialization
	void Start () {

	}


	/// <summary>
	/// Entry point wired to the button. It returns early in effect when a message is still up, then
	/// runs one spell case, then the battle hand-off tail.
	/// </summary>
	public void pushItemUse(){

		//アイテムのエラー状態は、button使用時に解除　こうかはひなん
		if ( SingletonMonoBehaviour<FlagManager>.Instance.itemErrorMode ) {
			// While a refusal or result message is showing, a press only calls itemErrorKaijo, so
			// one tap is needed to close the message before another spell can be cast.
			SingletonMonoBehaviour<FlagManager>.Instance.itemErrorKaijo();

		} else {

			// Index of the selected spell. Values outside 0 to 19 match no case, but control still
			// reaches the battlePokoruTukatta check below.
			switch( SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[3] ){

			case 0:
				// Uses the shared party HP totals. At full HP the spell is refused before any MP
				// is taken, both in and out of battle.
				if (CacheData.Entity.maxHp == CacheData.Entity.nowHp) {
					//エラー表示
					errorMes("みんな[げんき いっぱい]だから\nいまは つかえないよ。");
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} else {

					// MP is paid before the battle-mode branch. In battle the cost is therefore
					// already taken here, while the heal itself is left to BattleManager.
					CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
					SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
					if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode == BattleManager.BattleMode.Noraml) { //戦闘モードが0だったら回復
						// Worked example: the base heal is 80, and with gameFlag[202] set it
						// becomes 100. That amount is passed to kaifukuShori along with spell
						// index 0.
						kaifukuryo_i = 80;
						if (CacheData.Entity.gameFlag[202]) { //しれんよろこびのたねもちをすまし
							kaifukuryo_i += 20;
						}
						SingletonMonoBehaviour<FlagManager>.Instance.kaifukuShori (SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[3], kaifukuryo_i);
						errorMes ("ゆうこは [げんきのまほう]を つかった !\nみんなのげんきが [すこし] かいふくした !");
					} else {
						// In battle no HP changes here; phase 500 tells BattleManager which spell
						// to resolve on its turn.
						SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 500;
						SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;
					}
				} // HPマックスでない場合ここまで
				break;
			case 1:
				if (CacheData.Entity.maxHp == CacheData.Entity.nowHp) {
					//エラー表示
					errorMes("みんな[げんき いっぱい]だから\nいまは つかえないよ。");
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} else {

					CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
					SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
					if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode == BattleManager.BattleMode.Noraml) { //戦闘モードが0だったら回復
						// Same pattern as case 0 with larger numbers: 250, or 300 when
						// gameFlag[202] is set.
						kaifukuryo_i = 250;
						if (CacheData.Entity.gameFlag[202]) { //しれんよろこびのたねもちをすまし
							kaifukuryo_i += 50;
						}
						SingletonMonoBehaviour<FlagManager>.Instance.kaifukuShori (SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[3], kaifukuryo_i);
						errorMes ("ゆうこは [もっとげんきのまほう]を つかった !\nみんなのげんきが [けっこう] かいふくした !");
					} else {
						SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 501;
						SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;
					}
				} // HPマックスでない場合ここまで
				break;
			case 2:
				if (CacheData.Entity.maxHp == CacheData.Entity.nowHp) {
					//エラー表示
					errorMes("みんな[げんき いっぱい]だから\nいまは つかえないよ。");
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} else {

					CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
					SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
					if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode == BattleManager.BattleMode.Noraml) { //戦闘モードが0だったら回復
						// Requests an amount equal to maxHp, so the heal is as large as the whole
						// pool whatever nowHp is. There is no gameFlag bonus here.
						kaifukuryo_i = CacheData.Entity.maxHp;
						SingletonMonoBehaviour<FlagManager>.Instance.kaifukuShori (SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[3], kaifukuryo_i);
						errorMes ("ゆうこは [すごくげんきのまほう]を つかった !\nみんなのげんきが [ぜんぶ] かいふくした !");
					} else {
						SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 502;
						SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;
					}
				} // HPマックスでない場合ここまで
				break;
			case 3:
				// Battle is detected as any battleMode ordered after Noraml, so this test depends
				// on the order of the enum members.
				if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode > BattleManager.BattleMode.Noraml) {
					// If the enemy is already asleep, casting would be wasted, so the spell is
					// refused and MP is kept.
					if(SingletonMonoBehaviour<BattleManager>.Instance.tekiSleepNow == true){ //戦闘中かつてきがすでにねむって
						errorMes("てきは すでに ねむっているので\nいま つかっても いみがないよ !");
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
						} else { //使用OK
					
					Debug.Log("戦闘中：ねむらせるまほうつかった");
					CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
					SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
					// The display refresh runs after MP is deducted, so the shown MP matches the
					// new value.
					SingletonMonoBehaviour<FlagManager>.Instance.magicAllDispUpdate();
					SingletonMonoBehaviour<FlagManager>.Instance.statDispUpdate = true;

					//コマンド後の反映処理

					SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 503;
					SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;
						}//まほうつかってOK
				} else { //戦闘中でない場合
					errorMes("このまほうは たたかいのときに\nつかおうね !");
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} //戦闘中の場合のみここまで
				break;
			case 4:
				if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode > BattleManager.BattleMode.Noraml) {
					// Same guard as sleep, but against an existing poison on the enemy.
					if(SingletonMonoBehaviour<BattleManager>.Instance.tekiDokuNow == true){ //戦闘中かつてきがすでにどくくらって
						errorMes("てきは すでに どくを くらっているので\nいま つかっても いみがないよ !");
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
					} else { //使用OK
						Debug.Log("戦闘中：どくのまほうつかった");
						CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
						SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
						SingletonMonoBehaviour<FlagManager>.Instance.magicAllDispUpdate();
						SingletonMonoBehaviour<FlagManager>.Instance.statDispUpdate = true;

						//コマンド後の反映処理

						SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 504;
						SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;
					}//どくべつつかってOK
				} else { //戦闘中でない場合
					errorMes("このまほうは たたかいのときに\nつかおうね !");
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} //戦闘中の場合のみここまで
				break;
			case 5:
				if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode > BattleManager.BattleMode.Noraml) {
					// Refused while the enemy's attack-down is still active.
					if(SingletonMonoBehaviour<BattleManager>.Instance.tekiAHalfNow == true){ //戦闘中かつてきがすでにつよさダウンしていて
						errorMes("てきの つよさは すでに ダウンして\nいるので いま つかっても いみがないよ !");
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
					} else { //使用OK
						Debug.Log("戦闘中：つよさダウンまほうつかった");
						CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
						SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
						SingletonMonoBehaviour<FlagManager>.Instance.magicAllDispUpdate();
						SingletonMonoBehaviour<FlagManager>.Instance.statDispUpdate = true;

						//コマンド後の反映処理

						SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 505;
						SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;
					}//まほうつかってOK
				} else { //戦闘中でない場合
					errorMes("このまほうは たたかいのときに\nつかおうね !");
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} //戦闘中の場合のみここまで
				break;
			case 6:
				if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode > BattleManager.BattleMode.Noraml) {
					// Refused while the enemy's defence-down is still active.
					if(SingletonMonoBehaviour<BattleManager>.Instance.tekiDHalfNow == true){ //戦闘中かつてきがすでにまもりダウンしていて
						errorMes("てきの まもりは すでに ダウンして\nいるので いま つかっても いみがないよ !");
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
					} else { //使用OK
						Debug.Log("戦闘中：まもりダウンまほうつかった");
						CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
						SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
						SingletonMonoBehaviour<FlagManager>.Instance.magicAllDispUpdate();
						SingletonMonoBehaviour<FlagManager>.Instance.statDispUpdate = true;

						//コマンド後の反映処理

						SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 506;
						SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;
					}//まほうつかってOK
				} else { //戦闘中でない場合
					errorMes("このまほうは たたかいのときに\nつかおうね !");
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} //戦闘中の場合のみここまで
				break;
			case 7:
				// The three slots of doku and kazehiiteru are checked. The spell is accepted if
				// any one of the six flags is set.
				if (CacheData.Entity.doku [0] == false && CacheData.Entity.doku [1] == false && CacheData.Entity.doku [2] == false &&
					CacheData.Entity.kazehiiteru [0] == false && CacheData.Entity.kazehiiteru [1] == false && CacheData.Entity.kazehiiteru [2] == false) {
						errorMes("まだ だれも [かぜ や どく]に なってないよ。");
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} else {
					CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
					SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
					if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode == BattleManager.BattleMode.Noraml) { //戦闘状態が0だったら回復
						// Clears both ailments in all three slots and hides their icons, even for
						// members who had neither.
						for(int i = 0; i < 3; i++){
							CacheData.Entity.doku [i] = false;
							CacheData.Entity.kazehiiteru [i] = false;
							SingletonMonoBehaviour<FlagManager>.Instance.dokuIconControl (i, false);
							SingletonMonoBehaviour<FlagManager>.Instance.kazeIconControl (i, false);
						}
						// The displays are refreshed after the loop so they show the cleared
						// state.
						SingletonMonoBehaviour<FlagManager>.Instance.magicAllDispUpdate();
						SingletonMonoBehaviour<FlagManager>.Instance.statDispUpdate = true;
						errorMes("ゆうこは [ちりょうのまほう]を つかった !\nみんなの [どく や かぜ] が なおったよ !");
					}else{
						// In battle the cure is not applied here; phase 507 passes it to
						// BattleManager.
						SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 507;
						SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;
					}
				} // どく やかぜの場合ここまで
				break;
			case 8:
				// Accepted only if at least one of the three members has toireikitai set.
				if (CacheData.Entity.toireikitai [0] == false && CacheData.Entity.toireikitai [1] == false && CacheData.Entity.toireikitai [2] == false) {
						errorMes("まだ だれも [トイレ]にいきたくないよ。");
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} else {
					CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
					SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
					if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode == BattleManager.BattleMode.Noraml) { //戦闘状態が0だったら回復
											
						// Plays se37 one second later through a coroutine on this component, after
						// se27 has already started. Because the coroutine belongs to this
						// MonoBehaviour, it stops if the button object is disabled before the
						// second passes.
						StartCoroutine(MonoBehaviorExtentsion.DelayMethod(this,1f,(Action<string, float>)SingletonMonoBehaviour<AudioManager>.Instance.PlaySE,"se37",1.0f));//toirese

						for(int i = 0; i < 3; i++){
							// The moyoosi counter is zeroed as well as the flag, so the need does
							// not come straight back from the old count.
							CacheData.Entity.moyoosi [i] = 0;
							CacheData.Entity.toireikitai [i] = false;
							SingletonMonoBehaviour<FlagManager>.Instance.toiletIconControl (i, false);
						}
						SingletonMonoBehaviour<FlagManager>.Instance.magicAllDispUpdate();
						SingletonMonoBehaviour<FlagManager>.Instance.statDispUpdate = true;
						errorMes("ゆうこは [トイレのまほう]を つかった !\nトイレがあらわれて みんな [スッキリ] した !");
					}else{
						SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 508;
						SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;
					}
				} // トイレの場合ここまで
				break;
			case 9:
				if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode > BattleManager.BattleMode.Noraml) {
					// The check reads tekiMero2Now, while the refusal text speaks about Yuko
					// herself.
					if(SingletonMonoBehaviour<BattleManager>.Instance.tekiMero2Now == true){ //戦闘中かつすでにメロメロ
						errorMes("ゆうこは すでに いろっぽく なって\nいるので いま つかっても いみがないよ !");
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
					} else { //使用OK
						Debug.Log("戦闘中：メロメロのまほうつかった");
						CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
						SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
						SingletonMonoBehaviour<FlagManager>.Instance.magicAllDispUpdate();
						SingletonMonoBehaviour<FlagManager>.Instance.statDispUpdate = true;

						//コマンド後の反映処理

						SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 509;
						SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;
					}//まほうつかってOK
				} else { //戦闘中でない場合
					errorMes("このまほうは たたかいのときに\nつかおうね !");
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} //戦闘中の場合のみここまで
				break;
			case 10:
				if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode > BattleManager.BattleMode.Noraml) {
					// A positive atkup means the party's attack buff is still running, so a second
					// cast is refused.
					if(SingletonMonoBehaviour<BattleManager>.Instance.atkup > 0){ //戦闘中かつすでに攻撃力アップ
						errorMes("みんなは すでに [つよさ]が アップして\nいるので いま つかっても いみがないよ !");
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
					} else { //使用OK
						Debug.Log("戦闘中：つよさアップのまほうつかった");
						CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
						SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
						SingletonMonoBehaviour<FlagManager>.Instance.magicAllDispUpdate();
						SingletonMonoBehaviour<FlagManager>.Instance.statDispUpdate = true;

						//コマンド後の反映処理

						SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 510;
						SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;
					}//まほうつかってOK
				} else { //戦闘中でない場合
					errorMes("このまほうは たたかいのときに\nつかおうね !");
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} //戦闘中の場合のみここまで
				break;
			case 11:
				if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode > BattleManager.BattleMode.Noraml) {
					// A positive dfsup means the party's defence buff is still running.
					if(SingletonMonoBehaviour<BattleManager>.Instance.dfsup > 0){ //戦闘中かつすでにまもりアップ
						errorMes("みんなは すでに [まもり]が アップして\nいるので いま つかっても いみがないよ !");
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
					} else { //使用OK
						Debug.Log("戦闘中：まもりアップのまほうつかった");
						CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
						SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
						SingletonMonoBehaviour<FlagManager>.Instance.magicAllDispUpdate();
						SingletonMonoBehaviour<FlagManager>.Instance.statDispUpdate = true;

						//コマンド後の反映処理

						SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 511;
						SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;
					}//まほうつかってOK
				} else { //戦闘中でない場合
					errorMes("このまほうは たたかいのときに\nつかおうね !");
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} //戦闘中の場合のみここまで
				break;

			// Cases 12 to 14 have no already-applied check, so they can be cast on every turn of a
			// battle; each cast costs MP.
			case 12:
				//戦闘中の場合
				if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode > BattleManager.BattleMode.Noraml) {

					Debug.Log("戦闘中：ほのおのまほうつかった");
					CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
					SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
					SingletonMonoBehaviour<FlagManager>.Instance.magicAllDispUpdate();
					SingletonMonoBehaviour<FlagManager>.Instance.statDispUpdate = true;

					//コマンド後の反映処理

					SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 512;
					SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;

				} else { //戦闘中でない場合
					errorMes("このまほうは たたかいのときに\nつかおうね !");
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} //戦闘中の場合のみここまで
				break;

			case 13:
				//戦闘中の場合
				if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode > BattleManager.BattleMode.Noraml) {

					Debug.Log("戦闘中：こおりのまほうつかった");
					CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
					SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
					SingletonMonoBehaviour<FlagManager>.Instance.magicAllDispUpdate();
					SingletonMonoBehaviour<FlagManager>.Instance.statDispUpdate = true;

					//コマンド後の反映処理

					SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 513;
					SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;

				} else { //戦闘中でない場合
					errorMes("このまほうは たたかいのときに\nつかおうね !");
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} //戦闘中の場合のみここまで
				break;

			case 14:
				//戦闘中の場合
				if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode > BattleManager.BattleMode.Noraml) {

					Debug.Log("戦闘中：かみなりのまほうつかった");
					CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
					SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
					SingletonMonoBehaviour<FlagManager>.Instance.magicAllDispUpdate();
					SingletonMonoBehaviour<FlagManager>.Instance.statDispUpdate = true;

					//コマンド後の反映処理

					SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 514;
					SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;

				} else { //戦闘中でない場合
					errorMes("このまほうは たたかいのときに\nつかおうね !");
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} //戦闘中の場合のみここまで
				break;

			// Spell 15 is never cast by hand. It shows a notice and plays se48, spends no MP and
			// leaves battlePokoruTukatta untouched.
			case 15:
				//らいじんのまほうは じどうてきに はつどうするので メッセージのみ表示
				errorMes("このまほうは [ひつようなとき]に\n[じどうてき]に はつどうします。");
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se48", 1.0f);

				break;

			case 16:
				//戦闘中の場合
				if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode > BattleManager.BattleMode.Noraml) {
					// If the enemy's special attack is already sealed, the spell is refused
					// without cost.
					if(SingletonMonoBehaviour<BattleManager>.Instance.tekiFuuinNow == true){ //戦闘中かつてきがすでにふういんされていて
						errorMes("てきの とくしゅこうげき は すでに\n[ふういん]されて いるので\nいま つかっても いみがないよ !");
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
					} else { //使用OK
						Debug.Log("戦闘中：ふういんのまほうつかった");
						CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
						SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
						SingletonMonoBehaviour<FlagManager>.Instance.magicAllDispUpdate();
						SingletonMonoBehaviour<FlagManager>.Instance.statDispUpdate = true;

						//コマンド後の反映処理

						SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 515;
						SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;
					}//まほうつかってOK
				} else { //戦闘中でない場合
					errorMes("このまほうは たたかいのときに\nつかおうね !");
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} //戦闘中の場合のみここまで
				break;

			// Has no guard beyond being in battle, so it can be cast repeatedly.
			case 17:

				//戦闘中の場合
				if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode > BattleManager.BattleMode.Noraml) {
						
					Debug.Log("戦闘中：しらべるまほうつかった");
					CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
					SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
					SingletonMonoBehaviour<FlagManager>.Instance.magicAllDispUpdate();
					SingletonMonoBehaviour<FlagManager>.Instance.statDispUpdate = true;

					//コマンド後の反映処理

					SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 516;
					SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;

					} else { //戦闘中でない場合
						errorMes("このまほうは たたかいのときに\nつかおうね !");
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
					} //戦闘中の場合のみここまで
					break;

			// The reverse of the other spells: it is allowed only outside battle.
			case 18:

				//戦闘中だったらノー
				if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode > BattleManager.BattleMode.Noraml) {
					errorMes("このまほうは いどうちゅうに\nつかおうね !");
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} else { //戦闘中でない場合
					//ダンジョンマップでもノー
					if(CacheData.Entity.nowMapNo == 36 || CacheData.Entity.nowMapNo == 24 || CacheData.Entity.nowMapNo == 47 || CacheData.Entity.enemyZone == 30 || CacheData.Entity.gameFlag[355]){
						errorMes("ここでは このまほうは つかえないよ !");
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
					} else {

						Debug.Log("ほほほーいまほうつかった");
						CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
						SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
						SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
						SingletonMonoBehaviour<FlagManager>.Instance.magicAllDispUpdate();
						SingletonMonoBehaviour<FlagManager>.Instance.statDispUpdate = true;
						// The message is set before the scene change is started below.
						errorMes("みんなは じくうを こえた !");

						//たてものの判定リセット
						CacheData.Entity.gameFlag[397] = false;

						// The destination is written into CacheData before LoadLevel runs, so the
						// new scene can read its position from there. Both the wp and tp pairs are
						// set to (23.5, 29).
						CacheData.Entity.nowMapNo = 36;
						CacheData.Entity.enemyZone = 0;
						CacheData.Entity.wpX = 23.5f;
						CacheData.Entity.wpY = 29;
						CacheData.Entity.tpX = 23.5f;
						CacheData.Entity.tpY = 29;
				
						// Loads map36 through FadeManager with a 1 second fade; the third argument
						// is passed as true.
						FadeManager.Instance.LoadLevel("map36", 1f, true);

					}//ダンジョンでない場合のみここまで
				} //戦闘中でない場合のみここまで
				break;

			case 19:

				//戦闘中の場合
				if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode > BattleManager.BattleMode.Noraml) {

					// The last battle spell uses phase 517, so phase codes do not follow the case
					// number once past case 15.
					Debug.Log("戦闘中：ビッグバンまほうつかった");
					CacheData.Entity.nowMp -= SingletonMonoBehaviour<FlagManager>.Instance.nowMpCost;
					SingletonMonoBehaviour<FlagManager>.Instance.whiteFlash();
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se27", 1.0f);
					SingletonMonoBehaviour<FlagManager>.Instance.magicAllDispUpdate();
					SingletonMonoBehaviour<FlagManager>.Instance.statDispUpdate = true;

					//コマンド後の反映処理

					SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 517;
					SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta = true;

				} else { //戦闘中でない場合
					errorMes("このまほうは たたかいのときに\nつかおうね !");
					SingletonMonoBehaviour<AudioManager>.Instance.PlaySE ("se14", 0.8f);
				} //戦闘中の場合のみここまで
				break;

			}

			//コマンド選択待機中にコマンドを行っているなら、コマンド待機を抜けて敵の仕掛けるターンへ
			if (SingletonMonoBehaviour<BattleManager>.Instance.battlePokoruTukatta == true) { 
				// Runs whenever battlePokoruTukatta is true after the switch. That happens only
				// for a spell accepted in battle, or if the flag was already set.
				Debug.Log("battlePokoruTukatta!");
				// Command wait is cleared before KougekiKeisan runs, so the battle leaves the
				// command-selection state before the turn is computed.
				SingletonMonoBehaviour<BattleManager>.Instance.battleCommandWait = false;

				SingletonMonoBehaviour<BattleManager>.Instance.KougekiKeisan ();
				// Closes the menu after the turn has been handed over.
				SingletonMonoBehaviour<FlagManager>.Instance.PushTojiruButton();
			}//コマンド中の場合は待機から戻る

		}


	}//useIconOnClick




	/// <summary>
	/// Takes one from items[itemNo]. Because the test is for exactly zero, only the use that lands
	/// on zero disables the button.
	/// </summary>
	void itemMinusSyori(int itemNo){

		//アイテムカウント減算、0になったらボタン物理停止　リロードされるまで
		CacheData.Entity.items[itemNo] -= 1;

		if (CacheData.Entity.items [itemNo] == 0) {
			// The button stays disabled until something else sets interactable again.
			gameObject.GetComponent<Button> ().interactable = false;
			// Light grey at about half opacity, so the label looks inactive.
			useBtnMoji.GetComponent<Text> ().color = new Color (0.784313738f, 0.784313738f, 0.784313738f, 0.501960814f); //文字をグレーに
		}
	
	}//itemMinusSyori




	//エラー吹き出し処理
	void errorMes(string naiyo = "エラー!"){

		// Brackets in a message become rich-text colour tags, so "[word]" is shown as
		// "<color=#ff7777ff>word</color>". Replacing "[" and "]" separately means an unmatched
		// bracket leaves an unclosed or stray tag.
		naiyo = naiyo.Replace ("[", "<color=#ff7777ff>");
		naiyo = naiyo.Replace ("]", "</color>");

		// GameObject.Find only sees active objects, so this path must exist and be active, or
		// GetComponent throws.
		GameObject.Find( "PanelEventText/ImageSerifWindow/TextEventSerif" ).GetComponent<Text> ().text = naiyo;

		// The panel is passed to ObjectMover only after its text has been set.
		SingletonMonoBehaviour<FlagManager>.Instance.ObjectMover( "PanelEventText" , 0 , 0 , 0.1f);
		// Setting itemErrorMode is what makes the next pushItemUse call dismiss this message
		// instead of casting a spell.
		SingletonMonoBehaviour<FlagManager>.Instance.itemErrorMode = true;
		SingletonMonoBehaviour<FlagManager>.Instance.startTapWait(true);

	}//errorMes

}
