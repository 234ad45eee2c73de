/*
 * Plays battles in the map scene through the test host. Encounter sets enemy 1's HP on its loaded
 * prefab, puts leftover values into two battle fields, and holds the stick right so the hero walks
 * into the enemy area. Each test then drives the fight with Tap and TapScreen and checks C, B and
 * the battle message. The tests follow the battle's turn order: a command, a tap to pass the
 * hero's message, the enemy's turn, then a tap that brings the command buttons back.
 */
using UnityEngine;
using Xunit;

/// <summary>Battles in the map scene, met by walking into the enemy area and fought with taps.</summary>
public class BattleTests : RpgMapTest
{
	static BattleManager B { get { return BattleManager.Instance; } }

	/// <summary>Walks right from the quiet half into the area of enemy 1 until it appears.</summary>
	static void Encounter(int enemyHp = 10)
	{
		Map();
		((GameObject)Resources.Load("enemy/ene1")).GetComponent<EnemyStatus>().HP = enemyHp;
		// States left from an earlier battle, which the encounter clears.
		B.tekiSleepNow = true;
		B.atkup = 1;
		// Holding right for 300 frames carries the hero from the map's start into the enemy area.
		// The single zero frame releases the stick so no input leaks into the battle.
		Stick(1f, 0f, 300);
		Stick(0f, 0f, 1);
	}

	/// <summary>
	/// Each tap during a battle replaces this text, so every assertion on it reads only the latest
	/// turn's message.
	/// </summary>
	static string Mes { get { return Text("TextBattleMes"); } }

	[Fact]
	public void WalkingIntoTheEnemyAreaStartsABattleWithItsEnemy()
	{
		Encounter();
		Assert.Equal(BattleManager.BattleMode.Battle, B.battleMode);
		Assert.False(F.idouDekiru);
		// The stick is held for 10 frames and x must not change, because walking is locked while
		// the battle runs.
		float x = Find("player").transform.position.x;
		Stick(1f, 0f, 10);
		Assert.Equal(x, Find("player").transform.position.x);
		// gameVars[4] is expected to hold 1, the number of the enemy just met.
		Assert.Equal(1, C.gameVars[4]);
		Assert.Equal("てき1", Find("TekiObjPanel").GetComponentInChildren<EnemyStatus>().Name);
		Assert.False(B.tekiSleepNow);
		Assert.Equal(0, B.atkup);
		Assert.Equal("てき1が あらわれた !", Mes);
		Assert.True(Shown("ButtonTatakau") && B.battleCommandWait);
	}

	[Fact]
	public void AttacksWithTheWeaponUntilTheEnemyFallsThenTheRewardsAndTheFieldComeBack()
	{
		C.gameFlag[1] = true;
		C.kougeki[0] = 20;
		C.kougeki[1] = 0;
		C.soubi[0] = 0;
		C.soubi[1] = 10;
		Encounter(40);
		Tap("ButtonTatakau");
		Assert.False(Shown("ButtonTatakau"));
		Assert.Equal("みんなの こうげき !\nてき1に 22の ダメージ !", Mes);
		// Ten frames pass with no tap and the message stays the same, so time alone does not move
		// the turn on.
		Host.Step(10);
		Assert.Equal("みんなの こうげき !\nてき1に 22の ダメージ !", Mes);
		TapScreen();
		Assert.Equal("てき1の こうげき !\nみんなは 30の ダメージを うけた !", Mes);
		// 100 HP minus the enemy's 30 leaves 70.
		Assert.Equal(70, C.nowHp);
		TapScreen();
		Assert.True(Shown("ButtonTatakau"));
		Tap("ButtonTatakau");
		// The enemy has 40 HP and the first hit did 22. A second hit brings the total to 44, so
		// this attack ends the battle and the reward text follows.
		TapScreen();
		Assert.Equal("てき1を いいこにした !\nがんばったスタンプを 10こ、おこづかいを 50円 もらった !\nみんなの せいちょうが 2 に なった !", Mes);
		Assert.Equal(1, C.tekiBeat[1]);
		Assert.Equal("みんなのせいちょう ：2\nがんばったスタンプ：10 / 20", Text("TextLevel"));
		Assert.Equal(50, C.stGold);
		TapScreen();
		// After the reward message is tapped away, the mode is back to Noraml, the window is
		// hidden, the enemy panel is empty and walking works again.
		Assert.Equal(BattleManager.BattleMode.Noraml, B.battleMode);
		Assert.False(Shown("BattleWindow"));
		Assert.Null(Find("TekiObjPanel").GetComponentInChildren<EnemyStatus>());
		float x = Find("player").transform.position.x;
		Stick(-1f, 0f, 10);
		Assert.True(Find("player").transform.position.x < x);
	}

	[Fact]
	public void AnItemFromTheCommandPanelHealsClosesItsWindowWithTheFlashAndTheEnemyAttacks()
	{
		C.nowHp = 50;
		C.items[0] = 2;
		C.itemFlag[0] = true;
		Encounter();
		Tap("ButtonBattleDougu");
		Assert.True(Shown("ItemWindow") && Shown("ButtonTojiru") && !Shown("ButtonTatakau"));
		Assert.Equal(1, B.battleMenuOpened);
		Tap("ItemButton0");
		Tap("ButtonItemUse");
		// 50 HP plus the item's 30 gives 80, and the item count drops from 2 to 1.
		Assert.Equal(80, C.nowHp);
		Assert.Equal(1, C.items[0]);
		Assert.Equal("みんなの げんきが 30 かいふくした !", Mes);
		Assert.False(Shown("ItemWindow") || Shown("ButtonTojiru") || Shown("ButtonTatakau"));
		// The white image at alpha 0.8 is the flash, checked right after the item is used.
		Assert.Equal(0.8f, Alpha("ImageWhite"));
		TapScreen();
		// The enemy's turn still follows the item: 80 minus 30 leaves 40.
		Assert.Equal(40, C.nowHp);
		TapScreen();
		Assert.True(Shown("ButtonTatakau"));
		Assert.False(B.battleItemTukatta);
		Tap("ButtonTatakau");
		TapScreen();
		TapScreen();
		// Opening the item window from the menu after the battle must place it back at the origin,
		// not where the battle left it.
		OpenMenu("Dougu");
		Host.Wait(0.3f);
		Assert.Equal(Vector3.zero, Find("ItemWindow").transform.localPosition);
	}

	[Fact]
	public void SleepSpendsMpSkipsTheEnemysTurnAndIsRefusedWhileItSleeps()
	{
		C.gameFlag[2] = true;
		C.magic[3] = true;
		Encounter();
		Tap("ButtonBattleMahou");
		// No spell picked yet: the use button does nothing.
		Tap("ButtonMagicUse");
		// MP is still 30 because the tap with no spell chosen did nothing.
		Assert.Equal(30, C.nowMp);
		Tap("MagicButton3");
		Tap("ButtonMagicUse");
		// Sleep costs 5, taking MP from 30 to 25.
		Assert.Equal(25, C.nowMp);
		Assert.Equal("てき1は ねむった !", Mes);
		TapScreen();
		Assert.Equal("てき1は うごけない !", Mes);
		TapScreen();
		// The enemy's turn is skipped while it sleeps, so HP stays at 100.
		Assert.Equal(100, C.nowHp);
		Tap("ButtonBattleMahou");
		Tap("MagicButton3");
		Tap("ButtonMagicUse");
		// The refused second cast costs nothing, and the magic window stays open over the message.
		Assert.Equal(25, C.nowMp);
		Assert.StartsWith("てきは すでに ねむっているので", Text("TextEventSerif"));
		Assert.True(Shown("MagicWindow"));
	}

	[Fact]
	public void LosingAllHpEndsTheBattleAndReturnsToTheTitle()
	{
		C.nowHp = 10;
		// kougeki[0] = 1 keeps the hero's hit too weak to finish the enemy, so the enemy gets its
		// turn.
		C.kougeki[0] = 1;
		Encounter();
		Tap("ButtonTatakau");
		TapScreen();
		// Ten HP against a 30-point hit stops at 0, not below it.
		Assert.Equal(0, C.nowHp);
		TapScreen();
		Assert.Equal("みんなは つかれて うごけなくなった…", Mes);
		TapScreen();
		Host.Wait(1.5f);
		// Within 1.5 s of the last tap, the title scene's FirstManager exists and the map's
		// MapManager is gone.
		Assert.NotNull(Find("FirstManager"));
		Assert.Null(Find("MapManager"));
	}
}
