/*
 * Uses the item chosen in the item menu when its use button is pressed. pushItemUse reads the item
 * index from FlagManager.nowSelect[2] and checks whether the item can do anything right now. If it
 * can, it spends one with itemMinusSyori, then applies the effect at once outside battle or, in
 * battle, hands a battlePhase number to BattleManager. Each on-screen message goes through
 * errorMes, which sets FlagManager.itemErrorMode and starts a tap wait, so the next press of the
 * button only dismisses that message through itemErrorKaijo. Party state is read and changed
 * directly in CacheData.Entity.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemUse : MonoBehaviour
{
	/// <summary>
	/// Scratch value for a heal amount, held only between the percentage calculation and the
	/// FlagManager call that applies it; every use rewrites it before reading it.
	/// </summary>
	private float kaifukuryo_f;	//回復量小数点
	/// <summary>
	/// Integer heal amount passed to FlagManager; the cast from the float truncates toward zero,
	/// and some HP items then raise it to a fixed minimum.
	/// </summary>
	private int kaifukuryo_i;	//回復量
    /// <summary>
    /// Label of the use button; itemMinusSyori greys its Text when the selected stack runs out.
    /// </summary>
    public GameObject useBtnMoji;


    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Wired to the use button, it works in two passes per message: a press while itemErrorMode is
    /// set only closes the pending message, and any other press dispatches on the selected item
    /// index.
    /// </summary>
    public void pushItemUse()
    {//このボタンを押すと、カセットシートで今選択しているアイコンによって、処理が分かれて、選ばれたアイテムが使用される
        // errorMes leaves itemErrorMode set after any message, success or refusal, so this branch
        // is the tap that closes it without spending anything.
        if (SingletonMonoBehaviour<FlagManager>.Instance.itemErrorMode)
        {//エラー時は、アイテムを使わずに抜ける
            SingletonMonoBehaviour<FlagManager>.Instance.itemErrorKaijo();
        }
        else
        {
            // nowSelect[2] is used here as an item index from 0 to 19 into CacheData.Entity.items;
            // a value outside those cases matches nothing, spends nothing and goes straight to the
            // battle check after the switch.
            switch (SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2])
            {//nowSelect[2]に「今アイテムがいくつ選ばれているか」の情報が入っているので、
             //それに応じて回復魔法をしたり、メッセージを出したりする

                case 0:
                    //ばんそうこ/HP小回復
                    if (CacheData.Entity.maxHp == CacheData.Entity.nowHp)
                    {
                        // Refusal path: nothing is spent, and the message plus the se14 sound are
                        // the whole result; the other refusals below follow the same pattern.
                        errorMes("みんな[げんき いっぱい]だから\nいまは つかえないよ。");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14", 0.8f);
                    }
                    else
                    {
                        // The item is spent before the mode check, so in battle it is gone at once
                        // even though its effect is left to whatever reads battlePhase.
                        itemMinusSyori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]);  //アイテム減らすメソッドを呼び出し
                        // BattleMode.Noraml is the field case; any other mode takes the battle
                        // branch.
                        if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode==BattleManager.BattleMode.Noraml)
                        {   
                            // 20% of max HP with a floor of 30: maxHp 100 gives 20.0, cast to 20,
                            // raised to 30; maxHp 250 gives 50, which stands.
                            kaifukuryo_f = CacheData.Entity.maxHp * 0.2f;
                            kaifukuryo_i = (int)kaifukuryo_f;
                            if (kaifukuryo_i < 30)
                            {
                                kaifukuryo_i = 30;
                            }
                            // The item index and amount go to kaifukuShori; no cap at maxHp is
                            // applied here.
                            SingletonMonoBehaviour<FlagManager>.Instance.kaifukuShori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2], kaifukuryo_i);
                            errorMes("ぼうやは [ばんそうこ]を つかった !\nみんなのげんきが [すこし] かいふくした !");
                        }
                        else
                        {
                            // Nothing is healed here in battle; 400 is this item's phase number,
                            // and the battle branches of items 0 to 9 use 400 to 409, items 12 to
                            // 14 use 410 to 412.
                            SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 400;
                            // For the HP and MP items, itemDispUpdate is set only in battle; the
                            // field branch leaves it unset.
                            SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]] = true;
                            SingletonMonoBehaviour<BattleManager>.Instance.battleItemTukatta = true;  //アイテムを使用したのでコマンド選択を抜ける*たたかいシーンで実行時にコマンド選択を抜けられるので
                        }
                    }
                    break;
                case 1:
                    //りんご/HP中回復
                    if (CacheData.Entity.maxHp == CacheData.Entity.nowHp)
                    {
                        errorMes("みんな[げんき いっぱい]だから\nいま たべたら もったいないよ。");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14", 0.8f);
                    }
                    else
                    {
                        itemMinusSyori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]);  //アイテム減らすメソッドを呼び出し
                        if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode == BattleManager.BattleMode.Noraml)
                        {   //通常時
                            // 40% of max HP with a floor of 100: maxHp 200 gives 80, raised to
                            // 100; maxHp 300 gives 120.
                            kaifukuryo_f = CacheData.Entity.maxHp * 0.4f;
                            kaifukuryo_i = (int)kaifukuryo_f;
                            if (kaifukuryo_i < 100)
                            {
                                kaifukuryo_i = 100;
                            }
                            SingletonMonoBehaviour<FlagManager>.Instance.kaifukuShori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2], kaifukuryo_i);
                            errorMes("ぼうやは [りんご]を きって\nみんなで わけて たべた !\nみんなのげんきが [おおく] かいふくした !");
                        }
                        else
                        {   //戦闘時
                            SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 401;
                            SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]] = true;
                            SingletonMonoBehaviour<BattleManager>.Instance.battleItemTukatta = true;  //アイテムを使用したのでコマンド選択を抜ける*たたかいシーンで実行時にコマンド選択を抜けられるので
                        }
                    }
                    break;
                case 2:
                    //ケーキ/HP大回復
                    if (CacheData.Entity.maxHp == CacheData.Entity.nowHp)
                    {
                        errorMes("みんな[げんき いっぱい]だから\nいま たべたら もったいないよ。");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14", 0.8f);
                    }
                    else
                    {
                        itemMinusSyori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]);  //アイテム減らすメソッドを呼び出し
                        if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode == BattleManager.BattleMode.Noraml)
                        {   //通常時
                            // 60% of max HP with a floor of 500, which holds up to maxHp 833 (833
                            // × 0.6 = 499.8, cast to 499, raised to 500); maxHp 1000 gives 600.
                            kaifukuryo_f = CacheData.Entity.maxHp * 0.6f;
                            kaifukuryo_i = (int)kaifukuryo_f;
                            if (kaifukuryo_i < 500)
                            {
                                kaifukuryo_i = 500;
                            }
                            SingletonMonoBehaviour<FlagManager>.Instance.kaifukuShori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2], kaifukuryo_i);
                            errorMes("ぼうやは [ケーキ]を きって\nみんなで わけて たべた !\nみんなのげんきが [すごく] かいふくした !");
                        }
                        else
                        {   //戦闘時
                            SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 402;
                            SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]] = true;
                            SingletonMonoBehaviour<BattleManager>.Instance.battleItemTukatta = true;  //アイテムを使用したのでコマンド選択を抜ける*たたかいシーンで実行時にコマンド選択を抜けられるので
                        }
                    }
                    break;
                case 3:
                    //キャンディ/MP中回復
                    if (CacheData.Entity.maxMp == CacheData.Entity.nowMp)
                    {
                        errorMes("ゆうこの まりょくは [まんたん]だから\nいま たべたら もったいないよ。");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14", 0.8f);
                    }
                    else
                    {
                        itemMinusSyori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]);  //アイテム減らすメソッドを呼び出し
                        if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode == BattleManager.BattleMode.Noraml)
                        {   //通常時
                            // 40% of max MP with no floor: maxMp 9 gives 3.6, cast to 3, and any
                            // maxMp of 2 or less gives 0.
                            kaifukuryo_f = CacheData.Entity.maxMp * 0.4f;
                            kaifukuryo_i = (int)kaifukuryo_f;
                            // MP healing goes through kaifukuShoriMp rather than kaifukuShori.
                            SingletonMonoBehaviour<FlagManager>.Instance.kaifukuShoriMp(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2], kaifukuryo_i);
                            errorMes("ぼうやは [キャンディ]を ゆうこに\nたべさせて あげた !\nゆうこの[まりょく]が かいふくした !");
                        }
                        else
                        {   //戦闘時
                            SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 403;
                            SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]] = true;
                            SingletonMonoBehaviour<BattleManager>.Instance.battleItemTukatta = true;  //アイテムを使用したのでコマンド選択を抜ける*たたかいシーンで実行時にコマンド選択を抜けられるので
                        }
                    }
                    break;
                case 4:
                    //ドーナツ/MP大回復
                    if (CacheData.Entity.maxMp == CacheData.Entity.nowMp)
                    {
                        errorMes("ゆうこの まりょくは [まんたん]だから\nいま たべたら もったいないよ。");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14", 0.8f);
                    }
                    else
                    {
                        itemMinusSyori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]);  //アイテム減らすメソッドを呼び出し
                        if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode == BattleManager.BattleMode.Noraml)
                        {   //通常時
                            // 80% of max MP with no floor: maxMp 10 gives 8, maxMp 7 gives 5.6,
                            // cast to 5.
                            kaifukuryo_f = CacheData.Entity.maxMp * 0.8f;
                            kaifukuryo_i = (int)kaifukuryo_f;
                            SingletonMonoBehaviour<FlagManager>.Instance.kaifukuShoriMp(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2], kaifukuryo_i);
                            errorMes("ぼうやは [ドーナツ]を ゆうこに\nたべさせて あげた !\nゆうこの[まりょく]が [すごく] かいふくした !");
                        }
                        else
                        {   //戦闘時
                            SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 404;
                            SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]] = true;
                            SingletonMonoBehaviour<BattleManager>.Instance.battleItemTukatta = true;  //アイテムを使用したのでコマンド選択を抜ける*たたかいシーンで実行時にコマンド選択を抜けられるので
                        }
                    }
                    break;
                case 5:
                    //ウンチぶりぶりん
                    if (!CacheData.Entity.toireikitai[0] && !CacheData.Entity.toireikitai[1] && !CacheData.Entity.toireikitai[2])
                    {
                        errorMes("まだ だれも [トイレ]にいきたくないよ。");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14", 0.8f);
                    }
                    else
                    {
                        // Reached when any of toireikitai[0], [1] or [2] is set; unlike the HP and
                        // MP items, itemDispUpdate is flagged here in both modes.
                        itemMinusSyori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]);  //アイテム減らすメソッドを呼び出し
                        SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]] = true;
                        if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode == BattleManager.BattleMode.Noraml)
                        {   //通常時
                            // Clears moyoosi, toireikitai and the toilet icon on all three slots,
                            // including slots that were not affected.
                            for (int j = 0; j < 3; j++)
                            {
                                CacheData.Entity.moyoosi[j] = 0;        //もよおさなくする
                                CacheData.Entity.toireikitai[j] = false;   //トイレに行きたくない状態にする
                                SingletonMonoBehaviour<FlagManager>.Instance.toiletIconControl(j, false);
                            }
                            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se37", 1.0f);//トイレのじゃ〜びゅるる〜ん
                            errorMes("みんな [スッキリ] した !");
                        }
                        else
                        {   //戦闘時
                            // In battle only phase 405 is set; the per-slot flags are left as they
                            // are.
                            SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 405;
                            SingletonMonoBehaviour<BattleManager>.Instance.battleItemTukatta = true;  //アイテムを使用したのでコマンド選択を抜ける*たたかいシーンで実行時にコマンド選択を抜けられるので
                        }
                    }
                    break;
                case 6:
                    //はやぶさＭ８/かぜなおし
                    if (!CacheData.Entity.kazehiiteru[0] && !CacheData.Entity.kazehiiteru[1] && !CacheData.Entity.kazehiiteru[2])
                    {
                        errorMes("まだ だれも [かぜ]を ひいてないよ。");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14", 0.8f);
                    }
                    else
                    {
                        // Needs at least one of kazehiiteru[0..2] set; spends one and flags
                        // itemDispUpdate in both modes.
                        itemMinusSyori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]);  //アイテム減らすメソッドを呼び出し
                        SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]] = true;
                        if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode == BattleManager.BattleMode.Noraml)
                        {   //通常時
                            // Clears the cold flag and updates the cold icon on all three slots.
                            for (int j = 0; j < 3; j++)
                            {
                                CacheData.Entity.kazehiiteru[j] = false;   //風邪ひいてない状態にする
                                SingletonMonoBehaviour<FlagManager>.Instance.kazeIconControl(j, false);
                            }
                            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se4", 1.0f);
                            errorMes("みんなの [かぜ] が なおったよ !");
                        }
                        else
                        {   //戦闘時
                            SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 406;
                            SingletonMonoBehaviour<BattleManager>.Instance.battleItemTukatta = true;  //アイテムを使用したのでコマンド選択を抜ける*たたかいシーンで実行時にコマンド選択を抜けられるので
                        }
                    }
                    break;
                case 7:
                    //さくとんＲガス/どくなおし
                    if (!CacheData.Entity.doku[0] && !CacheData.Entity.doku[1] && !CacheData.Entity.doku[2])
                    {
                        errorMes("まだ だれも [どく]に なってないよ。");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14", 0.8f);
                    }
                    else
                    {
                        // Needs at least one of doku[0..2] set; spends one and flags
                        // itemDispUpdate in both modes.
                        itemMinusSyori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]);  //アイテム減らすメソッドを呼び出し
                        SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]] = true;
                        if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode == BattleManager.BattleMode.Noraml)
                        {   //通常時
                            for (int j = 0; j < 3; j++)
                            {
                                CacheData.Entity.doku[j] = false;   //どくじょうたいを解除
                                SingletonMonoBehaviour<FlagManager>.Instance.dokuIconControl(j, false);
                            }
                            // gameFlag[15] is cleared together with the poison flags on a field
                            // cure; the battle branch does not touch it.
                            CacheData.Entity.gameFlag[15] = false;
                            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se4", 1.0f);
                            errorMes("みんなの [どく] が きえさったよ !");
                        }
                        else
                        {   //戦闘時
                            SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 407;
                            SingletonMonoBehaviour<BattleManager>.Instance.battleItemTukatta = true;  //アイテムを使用したのでコマンド選択を抜ける*たたかいシーンで実行時にコマンド選択を抜けられるので
                        }
                    }
                    break;
                case 8:
                    //クロノワール/全回復
                    if (CacheData.Entity.maxHp == CacheData.Entity.nowHp)
                    {
                        errorMes("みんな[げんき いっぱい]だから\nいま たべたら もったいないよ。");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14", 0.8f);
                    }
                    else
                    {
                        itemMinusSyori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]);  //アイテム減らすメソッドを呼び出し
                        if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode == BattleManager.BattleMode.Noraml)
                        {   //通常時
                            // The amount passed is maxHp itself, with no percentage or floor.
                            kaifukuryo_i = CacheData.Entity.maxHp;
                            SingletonMonoBehaviour<FlagManager>.Instance.kaifukuShori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2], kaifukuryo_i);
                            errorMes("ぼうやは [クロノワール]を きって\nみんなで わけて たべた !\n[みんなのげんき]が [ぜ〜んぶ] かいふくした !");
                        }
                        else
                        {   //戦闘時
                            SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 408;
                            SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]] = true;
                            SingletonMonoBehaviour<BattleManager>.Instance.battleItemTukatta = true;  //アイテムを使用したのでコマンド選択を抜ける*たたかいシーンで実行時にコマンド選択を抜けられるので
                        }
                    }
                    break;
                case 9:
                    //へそまんじゅう/HP・MP全回復
                    if (CacheData.Entity.maxHp == CacheData.Entity.nowHp && CacheData.Entity.maxMp == CacheData.Entity.nowMp)
                    {
                        errorMes("[げんき も まりょく も いっぱい]だから\nいま たべたら もったいないよ。");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14", 0.8f);
                    }
                    else
                    {
                        // Usable when either HP or MP is below its maximum, since the refusal
                        // needs both full; the field branch then applies both halves regardless of
                        // which one was full.
                        itemMinusSyori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]);  //アイテム減らすメソッドを呼び出し
                        if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode == BattleManager.BattleMode.Noraml)
                        {   //通常時　　　　
                            kaifukuryo_f = CacheData.Entity.maxHp * 0.5f;    //少しマジックナンバーだが、ＨＰ５０％回復を試算
                            // maxHp 101 gives 50.5, cast to 50; the MP half below truncates the
                            // same way.
                            kaifukuryo_i = (int)kaifukuryo_f;
                            SingletonMonoBehaviour<FlagManager>.Instance.kaifukuShori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2], kaifukuryo_i);
                            kaifukuryo_f = CacheData.Entity.maxMp * 0.5f;    //少しマジックナンバーだが、Ｍｐ５０％回復を試算
                            kaifukuryo_i = (int)kaifukuryo_f;
                            SingletonMonoBehaviour<FlagManager>.Instance.kaifukuShoriMp(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2], kaifukuryo_i);
                            errorMes("ぼうやは [へそまんじゅう]を わって\nみんなで わけて たべた !\n[みんなのげんき]と [ゆうこのまりょく]が\n[だいぶ] かいふくした !");
                        }
                        else
                        {   //戦闘時
                            SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 409;
                            SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]] = true;
                            SingletonMonoBehaviour<BattleManager>.Instance.battleItemTukatta = true;  //アイテムを使用したのでコマンド選択を抜ける*たたかいシーンで実行時にコマンド選択を抜けられるので
                        }
                    }
                    break;
                case 10:
                    //めぐみんフィギュア
                    errorMes("たくさん あつめると どんどん\n[うん が よくなる]らしいよ !");
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se48", 1.0f);
                    break;
                case 11:
                    //ゆかのオナラ
                    if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode != BattleManager.BattleMode.Noraml && SingletonMonoBehaviour<BattleManager>.Instance.tekiOnaraNow)
                    {
                        // Refused in battle while BattleManager.tekiOnaraNow is set; nothing is
                        // spent.
                        errorMes("てきは すでに [しびれている]ので\nいま つかっても いみがないよ !");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14", 0.8f);
                    }
                    else if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode != BattleManager.BattleMode.Noraml)
                    {
                        // In battle no message is shown; battleItemTukatta and phase 24 are set
                        // before the item is spent.
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se4", 1.0f);
                        Debug.Log("戦闘中：おならいもつかった");
                        SingletonMonoBehaviour<BattleManager>.Instance.battleItemTukatta = true;  //アイテムを使用したのでコマンド選択を抜ける*たたかいシーンで実行時にコマンド選択を抜けられるので
                        SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 24;//戦闘中の使用の場合はしびれさせの処理へ飛べるようにす(24は照明のみでなにもしないばしょ)
                        itemMinusSyori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]);  //アイテム減らすメソッドを呼び出し
                        SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]] = true;
                    }
                    else
                    {
                        // Outside battle FlagManager.tekidenai grows by 300, or by 450 in total
                        // when gameFlag[206] is set.
                        SingletonMonoBehaviour<FlagManager>.Instance.tekidenai += 300;
                        if(CacheData.Entity.gameFlag[206])
                        {
                            SingletonMonoBehaviour<FlagManager>.Instance.tekidenai += 150;
                        }
                        errorMes("すごく くさい オナラがでた ! \n[てきの けはい]が すこし とおざかった・・・");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se18", 1.0f);
                        // GameObject.Find returns null when nothing active matches the path. The
                        // line below would then throw before itemMinusSyori runs, so nothing
                        // would be spent.
                        GameObject.Find("CanvasUI/ParticleOnara").GetComponent<ParticleSystem>().Play();
                        itemMinusSyori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]);  //アイテム減らすメソッドを呼び出し
                        SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]] = true;
                    }
                    break;
                case 12:
                    //トウガラシボール
                    if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode != BattleManager.BattleMode.Noraml)
                    {
                        // Items 12 to 14 work only in battle, each spending one and setting its
                        // own phase (410, 411, 412); outside battle they are refused without
                        // spending.
                        Debug.Log("戦闘中：とうがらしつかった");
                        itemMinusSyori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]);  //アイテム減らすメソッドを呼び出し
                        SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 410;
                        SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]] = true;
                        SingletonMonoBehaviour<BattleManager>.Instance.battleItemTukatta = true;  //アイテムを使用したのでコマンド選択を抜ける*たたかいシーンで実行時にコマンド選択を抜けられるので
                    }
                    else
                    {
                        errorMes("このどうぐは たたかいのときに\nつかおうね !");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14", 0.8f);
                    }
                    break;
                case 13:
                    //ダジャレメガネ
                    if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode != BattleManager.BattleMode.Noraml)
                    {
                        Debug.Log("戦闘中：ダジャレつかった");
                        itemMinusSyori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]);  //アイテム減らすメソッドを呼び出し
                        SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 411;
                        SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]] = true;
                        SingletonMonoBehaviour<BattleManager>.Instance.battleItemTukatta = true;  //アイテムを使用したのでコマンド選択を抜ける*たたかいシーンで実行時にコマンド選択を抜けられるので
                    }
                    else
                    {
                        errorMes("このどうぐは たたかいのときに\nつかおうね !");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14", 0.8f);
                    }
                    break;
                case 14:
                    //かみなりでんち
                    if (SingletonMonoBehaviour<BattleManager>.Instance.battleMode != BattleManager.BattleMode.Noraml)
                    {
                        Debug.Log("戦闘中：かみなりでんちつかった");
                        itemMinusSyori(SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]);  //アイテム減らすメソッドを呼び出し
                        SingletonMonoBehaviour<BattleManager>.Instance.battlePhase = 412;
                        SingletonMonoBehaviour<FlagManager>.Instance.itemDispUpdate[SingletonMonoBehaviour<FlagManager>.Instance.nowSelect[2]] = true;
                        SingletonMonoBehaviour<BattleManager>.Instance.battleItemTukatta = true;  //アイテムを使用したのでコマンド選択を抜ける*たたかいシーンで実行時にコマンド選択を抜けられるので
                    }
                    else
                    {
                        errorMes("このどうぐは たたかいのときに\nつかおうね !");
                        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se14", 0.8f);
                    }
                    break;
                case 15:
                    //イージス
                    errorMes("これは いったい なにに\nつかえるのだろうか ?");
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se48", 1.0f);
                    break;
                case 16:
                    //コイン
                    errorMes("とってもキレイだけど…\nなにも おこらなかった…");
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se48", 1.0f);
                    break;
                case 17:
                    //過去イベント回想用10
                    errorMes("とってもキレイだけど…\nなにも おこらなかった…");
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se48", 1.0f);
                    break;
                case 18:
                    //足の裏
                    errorMes("とってもキレイだけど…\nなにも おこらなかった…");
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se48", 1.0f);
                    break;

                case 19:
                    //肥料の素　めぐみんのタマゴ
                    errorMes("とってもキレイだけど…\nなにも おこらなかった…");
                    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se48", 1.0f);
                    break;

            }

            //戦闘中バトル・戦闘中ボスクエストでアイテムを使った場合、コマンド選択を閉じて敵の攻撃に移る
            if (SingletonMonoBehaviour<BattleManager>.Instance.battleItemTukatta)
            {
                // Shared tail for every battle use: each battle branch above sets
                // battleItemTukatta, and here command waiting ends, KougekiKeisan runs and
                // PushTojiruButton is called; this method sets that flag but never clears it.
                SingletonMonoBehaviour<BattleManager>.Instance.battleCommandWait = false;
                SingletonMonoBehaviour<BattleManager>.Instance.KougekiKeisan();
                SingletonMonoBehaviour<FlagManager>.Instance.PushTojiruButton();            
            }
        }
    }

    /// <summary>
    /// Spends one of item itemNo from CacheData.Entity.items.
    /// </summary>
    private void itemMinusSyori(int itemNo)
    {//アイテム減らす。
        CacheData.Entity.items[itemNo]--;
        // Only the step from 1 to 0 disables the button; it is the Button on this same GameObject,
        // so the script must sit on the use button, and the label turns grey (RGB 200/255) at
        // alpha 128/255.
        if (CacheData.Entity.items[itemNo] == 0)
        {//アイテムが０になったとき、使うボタンを押せないようにしてグレーアウト
            gameObject.GetComponent<Button>().interactable = false;
            useBtnMoji.GetComponent<Text>().color = new Color(200f / 255f, 200f / 255f, 200f / 255f, 128f / 255f);
        }
    }

    /// <summary>
    /// Shows naiyo in the event text window and waits for a tap; the default text applies when no
    /// argument is given.
    /// </summary>
    private void errorMes(string naiyo = "エラー!")
    {//アイテム場面でのばつカーソル、エラー時などに、メッセージを出す。
        // Square brackets mark highlights for Unity UI rich text: "[ケーキ]" becomes
        // "<color=#ff7777ff>ケーキ</color>", a light red run; every bracket is replaced, matched or
        // not.
        naiyo = naiyo.Replace("[", "<color=#ff7777ff>");
        naiyo = naiyo.Replace("]", "</color>");
        // The text object is looked up by hierarchy path on each call, so the window has to be
        // active in the scene when a message is shown.
        GameObject.Find("PanelEventText/ImageSerifWindow/TextEventSerif").GetComponent<Text>().text = naiyo;
        SingletonMonoBehaviour<FlagManager>.Instance.ObjectMover("PanelEventText", 0, 0, 0.1f);
        // Set for every message, which is what sends the next pushItemUse call into the dismiss
        // branch.
        SingletonMonoBehaviour<FlagManager>.Instance.itemErrorMode = true;//アイテム使用エラーモードを入れて、あとでタップ待ちする。
        SingletonMonoBehaviour<FlagManager>.Instance.startTapWait(true);
    }
}
