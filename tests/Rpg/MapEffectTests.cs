/*
 * Checks scenes and scripts that mostly run on time. The ending scene, started alone through
 * RpgScenes.Register and Host.Start, is waited through, and its final positions, texts, saved
 * clear count and music are read. Map 1 is loaded to watch the effects placed in it, then small
 * script components are added at run time and stepped. The last test builds click-handler objects
 * by reflection from the game's assembly and counts their callbacks on host mouse-up events.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The ending, the screen effects and small scene scripts, and the native-ad click handlers.</summary>
public class MapEffectTests : RpgMapTest
{
	[Fact]
	public void TheEndingScrollsShowsPhotoEndAndClearTimeSavesTheClearAndReturnsToTheTitle()
	{
		// The clear time prints gameVars[8], [7] and [6] in that order, so 1, 2 and 3 appear as
		// "01 : 02 : 03".
		C.gameVars[6] = 3;
		C.gameVars[7] = 2;
		C.gameVars[8] = 1;
		RpgScenes.Register();
		Host.Start("ending", typeof(MapManager).Assembly);
		// By 323.5 s the hero stands at (5.5, 7.5) and the ufo is scaled to zero. Ten seconds more
		// reach the end of the scroll.
		Host.Wait(323.5f);
		Assert.Equal(new Vector3(5.5f, 7.5f, 0f), Find("player").transform.position);
		Assert.Equal(Vector2.zero, (Vector2)Find("ufo").transform.localScale);
		Host.Wait(10f);
		Assert.Equal(14000f, Find("endrole").transform.localPosition.y);
		Assert.Equal(8600f, Find("ending1").transform.localPosition.x);
		Assert.True(Alpha("ImageLastPhoto") >= 1f && Alpha("TextOshimai") >= 1f);
		Assert.Equal("おしまい", Text("TextOshimai"));
		Assert.Equal("CLEAR TIME  01 : 02 : 03", Text("TextPlayTime"));
		// One finished ending saves CLEAR_COUNT as 1.
		Assert.Equal(1, SaveData.GetInt("CLEAR_COUNT", 0));
		Assert.Equal("bgm36", Find("Managers").GetComponents<AudioSource>()[0].clip.name);
		Tap("ButtonTitle");
		Host.Wait(1.5f);
		Assert.Equal("first", SceneManager.GetActiveScene().name);
		// Returning to the title sets restartFlag and clears gameMode.
		Assert.True(F.restartFlag && !F.gameMode);
	}

	[Fact]
	public void TheEndingsTextsFadeInAfterMap2WithFlag377()
	{
		C.nowMapNo = 2;
		C.gameFlag[377] = true;
		RpgScenes.Register();
		Host.Start("ending", typeof(MapManager).Assembly);
		// On this path too, the closing text is fully shown by 333.5 s, the same time the first
		// test reaches.
		Host.Wait(333.5f);
		Assert.True(Alpha("TextOshimai") >= 1f);
	}

	[Fact]
	public void ScreenEffectsAndSmallSceneScriptsRunAsPlaced()
	{
		C.daiji[5] = true;
		MapManager m = Map(1);
		// Map 1's effects: the dancer steps up on the first beat, the boss flies its figure of eight, the puff is
		// there until its particles end, the key item 5 darkens the screen, the sparkles wait for flag 300.
		Host.Wait(0.5f);
		Assert.InRange(Find("Mikuri").transform.position.y, 30.01f, 30.99f);
		float t = Time.time;
		// The expected point is (cos 2t × 4 + 10, sin 4t × 4/3 + 20) at the current time, a figure
		// of eight centred on (10, 20).
		Assert.Equal(new Vector3(Mathf.Cos(t * 2f) * 4f + 10f, Mathf.Sin(t * 4f) * 4f / 3f + 20f, 0f), Find("Lasbos").transform.position);
		Assert.True(Shown("ParticlePuff"));
		// An alpha of 180/255 is the darkening expected while daiji[5] is set.
		Assert.Equal(180f / 255f, Alpha("ImageKuraihosi"));
		ParticleSystem sparkle = Find("ParticleApple").GetComponent<ParticleSystem>();
		// The sparkle stays off until gameFlag[300] is true, and it is alive one step after the
		// flag is set.
		Assert.False(sparkle.IsAlive(true));
		C.gameFlag[300] = true;
		Host.Step();
		Assert.True(sparkle.IsAlive(true));
		// The map's name fades out once and is not shown again.
		Assert.True(Shown("ImageMapName"));
		Host.Wait(4f);
		// The map name is hidden after 4 s, and gameFlag[397] is set so it does not show again.
		Assert.True(!Shown("ImageMapName") && C.gameFlag[397]);
		Assert.False(Shown("ParticlePuff"));

		Transform ui = m.canvasUI.transform;
		// The Damage and Lyrics texts are built under the UI canvas. Their inputs are set before
		// the first step so the scripts read them when they start.
		var damage = RpgScenes.Ui<Text>("Damage", ui).gameObject.AddComponent<TextDamage>();
		damage.damage = 37;
		var song = RpgScenes.Ui<Text>("Lyrics", ui).gameObject.AddComponent<lyrics>();
		song.kashi = new[] { "a", "b" };
		var shaken = new GameObject("Shaken");
		new GameObject("Shaker").AddComponent<ObjectShaker>().Shake(shaken);
		Host.Step(2);
		// After 2 steps the damage reads 37 and the shaken object is off the origin. By 1.7 s the
		// damage text is hidden and the object is back at zero.
		Assert.Equal("37", damage.GetComponent<Text>().text);
		Assert.NotEqual(Vector3.zero, shaken.transform.position);
		song.lyricDisp(1);
		Assert.Equal("b", song.GetComponent<Text>().text);
		Host.Wait(1.7f);
		Assert.False(Shown("Damage"));
		Assert.Equal(Vector3.zero, shaken.transform.position);

		// The enemy panel drops behind the status menu while it is open.
		Transform teki = Find("TekiObjPanel").transform;
		// Sibling index 5 drops to 4 one step after the menu opens, putting the enemy panel behind
		// the menu.
		Assert.Equal(5, teki.GetSiblingIndex());
		OpenMenu();
		Host.Step();
		Assert.Equal(4, teki.GetSiblingIndex());
	}

	[Fact]
	public void NativeAdClickHandlersCallBackOnAClickOnTheirObject()
	{
		C.tpX = 1f;
		C.tpY = 10f;
		Map();
		int clicks = 0;
		// Makes one ad object with the given shape component at (-3, 10) and adds the handler type
		// named by kind from the game's assembly. It then sets the handler's non-public OnClick
		// field to an action that counts clicks.
		Func<string, Type, GameObject> ad = (kind, shape) =>
		{
			var go = new GameObject("Ad" + kind, shape);
			go.transform.position = new Vector3(-3f, 10f, 0f);
			Component h = go.AddComponent(typeof(MapManager).Assembly.GetType("NendUnityPlugin.AD.Native.Handlers.ClickHandler" + kind));
			h.GetType().GetField("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(h, (Action)(() => clicks++));
			return go;
		};
		ad("UI", typeof(RectTransform));
		Tap("AdUI");
		Assert.Equal(1, clicks);
		GameObject ad2 = ad("2D", typeof(BoxCollider2D));
		Vector3 at = Camera.main.WorldToScreenPoint(ad2.transform.position);
		// A mouse-up at the screen corner misses the 2D ad, so the count stays at 1. At the ad's
		// own screen point it rises to 2.
		Host.MouseUp(Vector3.zero);
		Host.Step();
		Assert.Equal(1, clicks);
		Host.MouseUp(at);
		Host.Step();
		Assert.Equal(2, clicks);
		// The 2D ad is turned off before the 3D case, and the count is expected to stay at 2.
		ad2.SetActive(false);
		ad("3D", typeof(Collider));
		Host.MouseUp(at);
		Host.Step();
		Assert.Equal(2, clicks);
	}
}
