using System.IO;
using System.Linq;
using System.Reflection;
using Data;
using Platformer;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine, a new Game, an empty data folder, and reads what the console got.
public abstract class Host
{
	protected readonly StringWriter m_console = new StringWriter();

	protected Host()
	{
		Engine.Reset();
		typeof(Game).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		System.Console.SetOut(m_console);
	}

	protected static void Run(params string[] arCommands)
	{
		foreach (string strCommand in arCommands)
			Program.Command(strCommand);
	}

	protected static T Get<T>() where T : Component => Program.Find<T>()[0];
	protected static GameObject Named(string strName) => Engine.Objects.FirstOrDefault(go => go.name == strName);
	protected static int Lives => Game.Instance.Data.Player.m_liveCount.Value;

	protected static void Save(params int[] arStars)
	{
		string strStars = string.Concat(arStars.Select(i => $"<int>{i}</int>"));
		File.WriteAllText(Application.persistentDataPath + "/save.xml", $"<GameData><m_arLevelStars>{strStars}</m_arLevelStars></GameData>");
	}
}

//----------------------------------------------------------------------
public class StartScreenTests : Host
{
	[Fact]
	public void OpeningInitsStoreAndAdsAndAppliesTheSavedSound()
	{
		PlayerPrefs.SetInt("sound", 0);
		Program.Load("Start");
		Assert.True(UM_InAppPurchaseManager.Instance.IsInited);
		Assert.Contains("Ads: inited", m_console.ToString());
		Assert.Contains("Ads: interstitial loaded", m_console.ToString());
		Assert.Equal("Sound: off", Get<StartScreen>().m_soundText.text);
		Assert.True(AudioListener.pause);
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void SoundButtonFlipsAndSavesTheSetting()
	{
		Program.Load("Start");
		Run("click sound");
		Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
		Assert.Equal("Sound: off", Get<StartScreen>().m_soundText.text);
		Assert.True(AudioListener.pause);
		Run("click sound");
		Assert.Equal("Sound: on", Get<StartScreen>().m_soundText.text);
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void StartButtonLoadsTheLevelSelect()
	{
		Program.Load("Start");
		Run("click start");
		Assert.Equal(12, Program.Find<LevelElement>().Count);
	}

	[Fact]
	public void ExitButtonAndEscapeQuit()
	{
		Program.Load("Start");
		Run("click exit");
		Assert.True(Application.s_bQuit);
		Application.s_bQuit = false;
		Run("key Escape");
		Assert.True(Application.s_bQuit);
	}

	[Fact]
	public void EveryplayButtonOpensEveryplay()
	{
		Program.Load("Start");
		Run("click everyplay");
		Assert.Contains("Everyplay: the Everyplay window opens", m_console.ToString());
	}
}

//----------------------------------------------------------------------
public class LevelSelectTests : Host
{
	[Fact]
	public void TilesShowCompletedOpenAndClosedLevels()
	{
		Save(3, 1);
		Program.Load("select_level");
		LevelElement[] arTiles = Program.Find<LevelElement>().ToArray();
		Assert.Equal("1", arTiles[0].m_number.text);
		Assert.True(arTiles[0].m_complite.gameObject.activeSelf);
		Assert.Equal(3, arTiles[0].m_arStars.Count(s => s.color.Equals(Color.white)));
		Assert.Equal(1, arTiles[1].m_arStars.Count(s => s.color.Equals(Color.white)));
		Assert.True(arTiles[2].m_active.gameObject.activeSelf);
		Assert.False(arTiles[2].m_complite.gameObject.activeSelf);
		Assert.True(arTiles[3].m_close.gameObject.activeSelf);
		Assert.False(arTiles[3].m_active.gameObject.activeSelf);
	}

	[Fact]
	public void OpenTilesLoadTheirCaveClosedOnesNothingAndEscapeGoesBack()
	{
		Save(1, 1, 1, 1, 1, 1, 1, 1, 1);
		Program.Load("select_level");
		Program.Find<LevelElement>()[11].EnterToLevel();
		Assert.Null(Application.s_strLoadedLevel);
		Program.Find<LevelElement>()[9].EnterToLevel();
		Assert.Equal("Cave10", Application.s_strLoadedLevel);
		Program.Find<LevelElement>()[1].EnterToLevel();
		Assert.Equal("Cave02", Application.s_strLoadedLevel);
		Run("key Escape");
		Assert.Equal("Sound: on", Get<StartScreen>().m_soundText.text);
	}
}

//----------------------------------------------------------------------
public class SaveTests : Host
{
	[Fact]
	public void DataComesFromThePreferenceThenTheFileElseNull()
	{
		Assert.Null(GameDataLoader.LoadInstance());
		Save(2);
		Assert.Equal(2, GameDataLoader.LoadInstance().GetLevelStars(1));
		PlayerPrefs.SetString("save", "<GameData><m_playerContext><m_liveCount><Value>5</Value></m_liveCount></m_playerContext></GameData>");
		GameData data = GameDataLoader.LoadInstance();
		Assert.Equal(5, data.Player.m_liveCount.Value);
		Assert.False(data.IsLevelComplite(1));
	}

	[Fact]
	public void ABrokenSaveGivesFreshData()
	{
		File.WriteAllText(Application.persistentDataPath + "/save.xml", "<GameData><m_arLevelStars>");
		Assert.Null(GameDataLoader.LoadInstance());
		Assert.False(Game.Instance.Data.IsLevelComplite(1));
		Assert.False(Game.Instance.Data.IsLevelComplite(0));
		Assert.Equal(0, Lives);
	}
}

//----------------------------------------------------------------------
public class CaveTests : Host
{
	public CaveTests()
	{
		Program.Load("Cave01");
	}

	Player Player => Get<Player>();
	Animator Animator => Player.GetComponent<Animator>();
	Vector2 Velocity => Player.GetComponent<Rigidbody2D>().velocity;

	[Fact]
	public void LevelStartGivesLivesAndListensToTheButtons()
	{
		Assert.Equal(3, Lives);
		Run("down right");
		Assert.Equal(3, Velocity.x);
		Run("up right");
		Assert.Equal(0, Velocity.x);
	}

	[Fact]
	public void WalkingSetsSpeedFacingSoundAndAnimation()
	{
		Run("axis -1");
		Assert.Equal(-3, Velocity.x);
		Assert.Equal(-1, Player.m_view.localScale.x);
		Assert.True(Player.m_soundWalk.isPlaying);
		Assert.True(Animator.m_arBools["move"]);
		Run("axis 0.3");
		Assert.Equal(0, Velocity.x);
		Assert.False(Player.m_soundWalk.isPlaying);
		Assert.False(Animator.m_arBools["move"]);
		Run("axis 0", "down left");
		Assert.Equal(-3, Velocity.x);
	}

	[Fact]
	public void AtMostTwoJumpsUntilTheGroundIsTouchedAgain()
	{
		Run("wait 0.4", "key W", "move player 0 3", "wait 0.4", "down B", "wait 0.4", "pad Jump");
		Assert.Equal(2, Animator.m_arTriggers.Count(t => t == "jump"));
		Assert.Equal(7, Velocity.y);
		Assert.False(Animator.m_arBools["ground"]);
		Player.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -2);
		Run("wait 0.02");
		Assert.True(Animator.m_arBools["fall"]);
		Player.m_soundJumpFinish.Stop();
		Run("move player 0 0.5", "wait 0.4", "key W");
		Assert.True(Animator.m_arBools["ground"]);
		Assert.True(Player.m_soundJumpFinish.isPlaying);
		Assert.Equal(3, Animator.m_arTriggers.Count(t => t == "jump"));
	}

	[Fact]
	public void AttacksShootTheWeaponsBulletTowardsTheFacingSide()
	{
		Run("wait 0.5", "axis -1", "axis 0", "key Space", "wait 0.26");
		Assert.Empty(Program.Find<Bullet>());
		Run("wait 0.04");
		Bullet bullet = Get<Bullet>();
		Assert.Equal(-10, bullet.GetComponent<Rigidbody2D>().velocity.x);
		Assert.Equal(Player.m_weaponPivot.position, bullet.transform.position);
		Run("down A", "wait 0.3");
		Assert.Single(Program.Find<Bullet>());
		Run("wait 0.3", "up A", "wait 0.4", "pad Fire1", "wait 0.3");
		Assert.Equal(3, Program.Find<Bullet>().Count);
	}

	[Fact]
	public void DyingOnAnEnemyRevivesAtTheSpawnWhileLivesLast()
	{
		typeof(Player).GetField("s_AdsCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		UM_AdManager.LoadInterstitialAd();
		Run("move player 10 0.5");
		GameObject effect = Named("death");
		Assert.Equal(new Vector3(10, 0.5f, 0), effect.transform.position);
		Assert.Equal("death", effect.GetComponent<Animator>().m_arTriggers.Single());
		Assert.Equal(2, Lives);
		Assert.False(Player.m_view.gameObject.activeSelf);
		Run("wait 1.9");
		Assert.False(Player.m_view.gameObject.activeSelf);
		Run("wait 0.1");
		Assert.True(Player.m_view.gameObject.activeSelf);
		Assert.Equal(new Vector3(0, 0.5f, 0), Player.transform.position);
		Assert.Contains("Ads: interstitial shown", m_console.ToString());
		Run("wait 58.1");
		Assert.False(effect);
		Run("key P", "move player 10 0.5", "wait 2");
		Assert.Equal(0, Lives);
		Assert.Equal(12, Program.Find<LevelElement>().Count);
	}

	[Fact]
	public void PKeyTakesAllLives()
	{
		Run("key P");
		Assert.Equal(0, Lives);
		Assert.Equal("0", Get<LiveView>().GetComponent<Text>().text);
	}

	[Fact]
	public void LivesCounterPulsesAndPlaysACoinOnChange()
	{
		Run("wait 1");
		Text text = Get<LiveView>().GetComponent<Text>();
		Assert.Equal(40, text.fontSize);
		Game.Instance.Data.Player.m_liveCount.Value = 7;
		Assert.Equal("7", text.text);
		Assert.Equal(79, text.fontSize);
		AudioSource audio = Get<LiveView>().GetComponent<AudioSource>();
		Assert.True(audio.isPlaying);
		Assert.NotNull(audio.clip);
		Run("wait 1");
		Assert.Equal(40, text.fontSize);
	}

	[Fact]
	public void RewardIsCountedAndDisappears()
	{
		Run("move player 5 0.5");
		Assert.Equal(4, Lives);
		Assert.Null(Named("reward"));
	}

	[Fact]
	public void PortalMovesToTheExitOfItsColourElseSwitchesOff()
	{
		Assert.False(Named("portal-in").GetComponent<SpriteRenderer>().enabled);
		Run("move player -5 0.5");
		Assert.Equal(new Vector3(-10, 3, 0), Player.transform.position);
		Object.Destroy(Named("portal-out"));
		Run("move player 0 0.5", "move player -5 0.5");
		Assert.False(Named("portal-in").activeSelf);
	}

	[Fact]
	public void ColorAnimCyclesTheTitleColours()
	{
		Text title = Named("title").GetComponent<Text>();
		Run("wait 0.5");
		Assert.Equal(new Color(1, 0.8f, 0), title.color);
		Run("wait 0.5");
		Assert.Equal(Color.white, title.color);
	}

	[Fact]
	public void ConstRotationTurnsAndShowsChildrenWhileVisible()
	{
		GameObject rotor = Named("rotor");
		Run("wait 1");
		Assert.InRange(rotor.transform.rotation.eulerAngles.z, 85, 95);
		Assert.True(Named("rotor-light").activeSelf);
		rotor.GetComponent<SpriteRenderer>().isVisible = false;
		Run("wait 0.1");
		Assert.False(Named("rotor-light").activeSelf);
	}
}

//----------------------------------------------------------------------
public class UtilsTests : Host
{
	[Fact]
	public void PoolReusesCountsReturnsAndFollows()
	{
		GameObject prefab = new GameObject("shot");
		ObjectInPool shot = prefab.AddComponent<ObjectInPool>();
		shot.m_fAvtoDeleteTime = 1;
		Engine.MakePrefab(prefab);
		Resources.s_arAssets["shot"] = shot;
		ObjectsPool pool = new ObjectsPool(null);
		ObjectInPool a = pool.Instantiate(shot, new Vector3(1, 2, 0), Quaternion.identity);
		ObjectInPool b = pool.Instantiate("shot", a.transform);
		Assert.Equal(2, pool.ObjectsUsed);
		Assert.Equal(a.transform.position, b.transform.position);
		a.SetNoUse();
		Assert.Same(a, pool.Instantiate(shot, new Vector3(), Quaternion.identity));
		a.SetTransformParent(b.transform);
		b.transform.position = new Vector3(5, 5, 0);
		Engine.Frame(0.5f);
		Assert.Equal(b.transform.position, a.transform.position);
		Engine.Frame(0.6f);
		Assert.Equal(0, pool.ObjectsUsed);
		Assert.False(a.gameObject.activeSelf);
	}

	[Fact]
	public void RaycastIgnoresTheGivenObjectsAndPutsTheirLayersBack()
	{
		GameObject wall = new GameObject("wall") { layer = 3 };
		wall.AddComponent<Collider>();
		wall.transform.position = new Vector3(5, 0, 0);
		Assert.True(Raycast.Cast(new Vector3(), new Vector3(10, 0, 0), out RaycastHit hit, new Transform[0]));
		Assert.Same(wall.GetComponent<Collider>(), hit.collider);
		Assert.False(Raycast.Cast(new Vector3(), new Vector3(10, 0, 0), out hit, wall.transform));
		Assert.Equal(3, wall.layer);
	}

	[Fact]
	public void LayersAreSetAndRestoredOnAllChildren()
	{
		GameObject parent = new GameObject { layer = 1 };
		GameObject child = new GameObject { layer = 2 };
		child.transform.parent = parent.transform;
		LayersInfo info = new LayersInfo();
		Layers.CollectLayersInfo(parent.transform, info);
		Layers.SetLayerReqursive(parent.transform, 7);
		Assert.Equal(7, child.layer);
		Layers.SetLayerReqursive(parent.transform, info);
		Assert.Equal(1, parent.layer);
		Assert.Equal(2, child.layer);
	}

	[Fact]
	public void PropValueTellsItsListeners()
	{
		PropValue<int> value = new PropValue<int> { Value = 4 };
		int iHeard = 0;
		value.AddListener(i => iHeard = i, true);
		Assert.Equal(4, iHeard);
		value.Value = 5;
		Assert.Equal(5, iHeard);
	}

	[Fact]
	public void EventInvokesItsListeners()
	{
		Utils.Event<int> ev = new Utils.Event<int>();
		int iHeard = 0;
		System.Action<int> listener = i => iHeard += i;
		ev.AddListener(listener);
		ev.Invoke(2);
		ev.RemoveListener(listener);
		ev.Invoke(3);
		Assert.Equal(2, iHeard);
	}

	[Fact]
	public void WeakPointerHoldsAndCasts()
	{
		GameObject go = new GameObject();
		WPtr<Object> ptr = new WPtr<Object>(go);
		Assert.Same(go, ptr.Obj);
		Assert.Same(go, ptr.Cast<GameObject>().Obj);
	}

	[Fact]
	public void HiPerfTimerTimesAnInterval()
	{
		Win32.HiPerfTimer timer = new Win32.HiPerfTimer();
		timer.Start();
		System.Threading.Thread.Sleep(20);
		double dShort = timer.Duration;
		System.Threading.Thread.Sleep(40);
		timer.Stop();
		Assert.InRange(dShort, 0.015, 1);
		Assert.True(timer.Duration > dShort + 0.03);
	}
}
