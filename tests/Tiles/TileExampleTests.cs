/*
 * Plays the tile-map platformer example through Host. Open registers and starts its scene and
 * keeps the Player, while Play also presses Submit to leave the title. The tests then move the
 * player with input axes or teleport it with Put. Stage 1 places used here are the sign at x 4.5,
 * door at 8.5, belt at 11.5, through floor at 16.5, breakable block at 19.5, trap at 23.5 and dead
 * area at 28.5. Time.timeScale is 0 on the title and while a door or message holds play.
 */
using Nostalgia;
using Nostalgia.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What the tile map example does, played in its scene (TileScenes) from the title.</summary>
public class TileExampleTests : HostTest
{
	/// <summary>
	/// Set by Open; after a scene reload it still refers to the old player, as the dead-area test
	/// shows.
	/// </summary>
	Player player;

	void Open()
	{
		TileScenes.Register();
		Host.Start(TileScenes.SceneName, typeof(Map).Assembly);
		Host.Step(2);
		player = GameObject.Find("Player").GetComponent<Player>();
	}

	/// <summary>Opens the scene and presses Submit on the title.</summary>
	void Play()
	{
		Open();
		Host.Press("Submit");
		Host.Step();
	}

	/// <summary>
	/// Teleports the player, then waits so physics, triggers and landing react before checks.
	/// </summary>
	void Put(float x, float y, float seconds = 0.2f)
	{
		player.transform.position = new Vector3(x, y);
		Host.Wait(seconds);
	}

	static StageManager Manager { get { return GameObject.Find("StageManager").GetComponent<StageManager>(); } }
	/// <summary>
	/// An empty cell gives null through the null-conditional.
	/// </summary>
	static string TileAt(int x, int y) { return Manager.currentStage.mainMap.GetTile(new Point2(x, y))?.name; }
	static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }
	static void At(float x, float y, Vector3 position)
	{
		Assert.Equal(x, position.x, 2);
		Assert.Equal(y, position.y, 2);
	}

	/// <summary>
	/// Returns null when no such object exists, which the tests read as no sound playing.
	/// </summary>
	static string Sound() { return GameObject.Find("One shot audio")?.GetComponent<AudioSource>().clip.name; }

	[Fact]
	public void TitleShowsAndResetsTheRecordAndSubmitStartsTheGame()
	{
		PlayerPrefs.SetFloat("RecordTime", 12.3456f);
		Open();
		// The stored 12.3456 is shown rounded to three decimals.
		Assert.Equal("12.346", Text("Canvas/Title/Record"));
		Assert.True(Host.Tap("Canvas/Title/RecordReset"));
		Assert.Equal("----", Text("Canvas/Title/Record"));
		Assert.False(PlayerPrefs.HasKey("RecordTime"));
		Host.Wait(1f);
		Assert.False(player.enabled);
		Assert.Null(GameObject.Find("Canvas/InGameUI"));
		Assert.Equal(0f, Time.timeScale);

		Host.Press("Submit");
		Host.Step();
		Assert.True(player.enabled);
		Assert.NotNull(GameObject.Find("Canvas/InGameUI"));
		Assert.Equal(1f, Time.timeScale);
		var music = Manager.GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		Assert.Same(Manager.currentStage.bgm, music.clip);
		Host.Step();
		Assert.Null(GameObject.Find("Canvas/Title"));
	}

	[Fact]
	public void PlayerWalksJumpsLandsAndStopsAtWalls()
	{
		Play();
		Host.Axis("Horizontal", -1f);
		Host.Wait(1f);
		// One second of walking left stops at x 1.4 against the wall, and the jump lands back at y
		// 1 there.
		At(1.4f, 1f, player.transform.position);
		Host.Axis("Horizontal", 0f);
		Host.Press("Jump");
		Host.Wait(0.3f);
		Assert.True(player.transform.position.y > 2.5f);
		Host.Wait(1f);
		At(1.4f, 1f, player.transform.position);
		Host.Axis("Horizontal", 1f);
		Host.Wait(0.5f);
		Assert.Equal(3.9f, player.transform.position.x, 1);
	}

	[Fact]
	public void GroundPlaysFootstepsAndRaisesDustWhereThePlayerLands()
	{
		Play();
		Host.Wait(0.1f);
		Assert.Null(GameObject.Find("Dust(Clone)"));
		// Dropped from y 3 at x 2.5, the player raises dust at the landing point (2.5, 1) but
		// plays no footstep until it walks.
		Put(2.5f, 3f, 0.5f);
		At(2.5f, 1f, GameObject.Find("Dust(Clone)").transform.position);
		Assert.Null(Sound());
		Host.Axis("Horizontal", 1f);
		Host.Step();
		Assert.Equal("footstep", Sound());
	}

	[Fact]
	public void BeltCarriesThePlayer()
	{
		Play();
		Put(11.5f, 1f, 0.5f);
		Assert.Equal(12.5f, player.transform.position.x, 1);
	}

	[Fact]
	public void JumpingIntoABreakableBlockBreaksItIntoDebris()
	{
		Play();
		Put(19.5f, 1f);
		Host.Press("Jump");
		Host.Wait(0.3f);
		// Jumping from x 19.5 breaks only cell (19, 3) above; its neighbour (20, 3) stays, and the
		// debris appears at the cell centre.
		Assert.Null(TileAt(19, 3));
		Assert.Equal("breakable", TileAt(20, 3));
		At(19.5f, 3.5f, GameObject.Find("BrokenBlock(Clone)").transform.position);
	}

	[Fact]
	public void ThroughFloorIsPassedFromBelowAndStoodOnFromAbove()
	{
		Play();
		Put(16.5f, 1f);
		Host.Press("Jump");
		Host.Wait(1f);
		At(16.5f, 3f, player.transform.position);
	}

	[Fact]
	public void TouchingATrapKillsThePlayer()
	{
		Play();
		Put(23.5f, 1.5f);
		Assert.False(player.enabled);
		Assert.NotNull(GameObject.Find("DeadParticle(Clone)"));
	}

	/// <summary>Plays from the title through the door of stage 1 to the goal of stage 2.</summary>
	void ReachGoal()
	{
		Play();
		Host.Wait(1.5f);
		Put(8.5f, 1f);
		Host.Press("Submit");
		Host.Wait(2.2f);
		Put(16.5f, 1f);
	}

	[Fact]
	public void TimerCountsAndAGoalSavesAFasterRecord()
	{
		PlayerPrefs.SetFloat("RecordTime", 99f);
		ReachGoal();
		float record = PlayerPrefs.GetFloat("RecordTime");
		// The old record of 99 is beaten by a run of 1.6 to 2 s.
		Assert.InRange(record, 1.6f, 2f);
		Assert.Equal(((int)record).ToString(), Text("Canvas/InGameUI/Sec"));
		// Sec shows the whole seconds and MilliSec three digits: a record of 1.734 would show 1
		// and 734.
		Assert.Equal(((int)(record * 1000f) % 1000).ToString("000"), Text("Canvas/InGameUI/MilliSec"));
		Assert.NotNull(GameObject.Find("Canvas/InGameUI/NewRecord"));
		Assert.False(player.enabled);
	}

	[Fact]
	public void ASlowerRunKeepsTheRecord()
	{
		PlayerPrefs.SetFloat("RecordTime", 0.5f);
		ReachGoal();
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("RecordTime"));
		Assert.Null(GameObject.Find("Canvas/InGameUI/NewRecord"));
	}

	[Fact]
	public void SubmitAtADoorOpensItAndChangesTheStage()
	{
		Play();
		Put(8.5f, 1f);
		var door = Manager.currentStage.doors[0].GetComponent<Door>();
		bool opened = false;
		door.openEvent.AddListener(() => opened = true);
		Host.Press("Submit");
		Host.Step();
		Assert.Equal("door-open", TileAt(8, 1));
		Assert.Equal("door", Sound());
		Assert.True(opened);
		Assert.Equal(0f, Time.timeScale);

		Host.Wait(2.1f);
		Stage stage = Manager.currentStage;
		Assert.Equal("Stage2(Clone)", stage.name);
		// Unity's overloaded bool is false because the old door was destroyed, yet its stage field
		// is still read below for the colour and music.
		Assert.False(door);
		At(2.5f, 1f, player.transform.position);
		var camera = Camera.main;
		Assert.Equal(door.stage.backgroundColor, camera.backgroundColor);
		At(8.89f, 5f, camera.transform.position);
		var music = Manager.GetComponent<AudioSource>();
		Assert.Same(door.stage.bgm, music.clip);
		Assert.True(music.isPlaying);
		Assert.Equal(0.1f, music.volume);
		Assert.Equal(1f, Time.timeScale);

		// A door that is not a map cell leads on as well.
		var back = new GameObject("Back", typeof(BoxCollider2D)).AddComponent<Door>();
		// Its trigger collider lets a door sit off the map cells and still catch the player.
		back.GetComponent<BoxCollider2D>().isTrigger = true;
		back.transform.position = new Vector3(8.5f, 1.5f);
		back.stage = stage.doors[0].GetComponent<Door>().stage;
		Put(8.5f, 1f, 0.1f);
		Host.Press("Submit");
		Host.Wait(2.1f);
		Assert.Equal("Stage1(Clone)", Manager.currentStage.name);
	}

	[Fact]
	public void SignLightsUpAndTypesItsMessageAndInfoOpensTheBoard()
	{
		Play();
		Put(4.5f, 1f);
		Assert.Equal("sign-on", TileAt(4, 1));
		Host.Press("Submit");
		Host.Wait(0.2f);
		Assert.Equal(0f, Time.timeScale);
		// Messages type in, so 0.2 s after opening only 1 to 5 characters show; a second Submit
		// completes the text and a third closes it.
		Assert.InRange(Text("Canvas/MessageBoard/Window/Text").Length, 1, 5);
		Host.Press("Submit");
		Host.Wait(0.1f);
		Assert.Equal("Arrows walk, Jump jumps.", Text("Canvas/MessageBoard/Window/Text"));
		Host.Press("Submit");
		Host.Wait(0.1f);
		Assert.Null(GameObject.Find("Canvas/MessageBoard/Window"));
		Assert.Equal(1f, Time.timeScale);

		Put(6.5f, 1f);
		Assert.Equal("sign", TileAt(4, 1));
		Assert.Equal("Submit at a door opens it.", Text("Canvas/InfoBoard/Window/Text"));
		Put(2.5f, 1f);
		Assert.Null(GameObject.Find("Canvas/InfoBoard/Window"));
	}

	[Fact]
	public void FallingIntoTheDeadAreaKillsThePlayerAndReloadsTheScene()
	{
		Play();
		Put(28.5f, 1f, 1f);
		Assert.False(player.enabled);
		Assert.NotNull(GameObject.Find("DeadParticle(Clone)"));
		Host.Wait(3f);
		var next = GameObject.Find("Player");
		Assert.NotSame(player.gameObject, next);
		At(2.5f, 1f, next.transform.position);
		Assert.Equal("----", Text("Canvas/Title/Record"));
		Assert.Null(GameObject.Find("DeadParticle(Clone)"));
	}

	[Fact]
	public void CameraFollowsWithItsDeadZoneInsideTheMapAndMovesTheBackground()
	{
		Play();
		player.enabled = false;
		var camera = Camera.main.transform;
		At(8.89f, 5f, camera.position);
		Put(20f, 1f, 3f);
		At(20f, 5f, camera.position);
		Put(35f, 6f, 3f);
		// The camera keeps x within 8.89 and 27.11 and stays at y 5 until the player at y 9 leaves
		// the dead zone, moving it to 6.5.
		At(27.11f, 5f, camera.position);
		At(9.11f, 0f, Manager.currentStage.background.position);
		Put(35f, 9f, 3f);
		At(27.11f, 6.5f, camera.position);
	}

	[Fact]
	public void EmitterSpawnsMovingFloorsThatLeaveTheirArea()
	{
		Play();
		const string floor = "StageManager/Stage1(Clone)/MoveFloor(Clone)";
		Host.Wait(0.2f);
		At(12.5f, 8f, GameObject.Find(floor).transform.position);
		// The first floor leaves its area by 0.9 s, and a new one appears by 2.1 s.
		Host.Wait(0.7f);
		Assert.Null(GameObject.Find(floor));
		Host.Wait(1.2f);
		Assert.InRange(GameObject.Find(floor).transform.position.y, 8f, 9f);
	}

	[Fact]
	public void EffectsPlayAndRunOutAndATrapSwitchFires()
	{
		Play();
		var block = (GameObject)Object.Instantiate(Resources.Load("BrokenBlock"), Vector3.zero, Quaternion.identity);
		Object.Instantiate(Resources.Load("Dust"), Vector3.zero, Quaternion.identity);
		var light = GameObject.Find("StageManager/Stage1(Clone)/Lamp").GetComponent<Light>();
		var fan = GameObject.Find("StageManager/Stage1(Clone)/Fan").transform;
		AudioUtility.PlayClipAtPoint(null, Vector3.zero, 1f);
		Assert.Contains("ERROR Clip cannot be null.", Host.Log);
		Host.Wait(0.2f);
		Assert.Equal("break", Sound());
		var pieces = block.GetComponentsInChildren<Rigidbody2D>();
		// The debris pieces fly apart: the first goes left, the second goes right, and the third
		// rises higher than the first.
		Assert.True(pieces[0].velocity.x < 0f && pieces[1].velocity.x > 0f && pieces[2].velocity.y > pieces[0].velocity.y);
		Assert.NotNull(GameObject.Find("Dust(Clone)"));
		float range = light.range;
		Quaternion turn = fan.rotation;
		Host.Wait(1f);
		Assert.Null(GameObject.Find("Dust(Clone)"));
		Assert.Null(GameObject.Find("One shot audio"));
		Assert.InRange(light.range, 2.4f, 3f);
		Assert.NotEqual(range, light.range, 2);
		// Within one second the fan turns a quarter turn, mapping the x axis onto y.
		At(0f, 1f, Quaternion.Inverse(turn) * fan.rotation * new Vector3(1f, 0f, 0f));
		Host.Wait(2f);
		Assert.False(block);

		Put(6.2f, 1f);
		Assert.NotNull(GameObject.Find("Canvas/InfoBoard/Window"));
		// The info board does not take taps, and walking right from 6.2 fires the switch that
		// opens the door at (8, 1).
		Assert.False(Host.Tap("Canvas/InfoBoard/Window"));
		Assert.Equal("door", TileAt(8, 1));
		Host.Axis("Horizontal", 1f);
		Host.Wait(0.2f);
		Assert.Equal("door-open", TileAt(8, 1));
	}
}
