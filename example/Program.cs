// The start: plays Unity's part with the stand-in in stubs/. It builds each scene that the scripts load,
// runs 0.02 s frames and drives them from typed commands, one a line, printing what the scene shows.
using System.Linq;
using Platformer;
using UI;
using Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
	const float FRAME = 0.02f;
	const string USAGE = "commands: click start|sound|exit|everyplay|N, key Escape|P|W|Space, axis X, down|up left|right|A|B, pad Fire1|Jump, move NAME X Y, wait S";

	//------------------------------------------------------------------
	static void Main()
	{
		Load("Start");
		System.Console.WriteLine(Show());
		string strLine;
		while (!Application.s_bQuit && (strLine = System.Console.ReadLine()) != null)
		{
			try
			{
				Command(strLine);
				System.Console.WriteLine(Application.s_bQuit ? "The game quits." : Show());
			}
			catch (System.Exception)
			{
				System.Console.WriteLine(USAGE);
			}
		}
	}

	//------------------------------------------------------------------
	internal static void Command(string strLine)
	{
		string[] arWords = strLine.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		string strArg = arWords[1];
		float fSeconds = FRAME;
		switch (arWords[0])
		{
			case "click":
				StartScreen start = Find<StartScreen>().FirstOrDefault();
				if (strArg == "start") start.OnStartGame();
				else if (strArg == "sound") start.OnSound();
				else if (strArg == "exit") start.OnPressExit();
				else if (strArg == "everyplay") start.OnPressOpenEveryplay();
				else Find<LevelElement>().First(tile => tile.m_levelId == int.Parse(strArg)).EnterToLevel();
				break;
			case "key": Input.s_arKeys.Add(System.Enum.Parse<KeyCode>(strArg)); break;
			case "axis": Input.s_arAxes["Horizontal"] = float.Parse(strArg); break;
			case "down": Find<ButtonEx>().First(b => b.name == strArg).OnPointerDown(new PointerEventData()); break;
			case "up": Find<ButtonEx>().First(b => b.name == strArg).OnPointerUp(new PointerEventData()); break;
			case "pad":
				Input.s_arJoysticks = new[] { "gamepad" };
				Input.s_arButtons.Add(strArg);
				break;
			case "move":
				Engine.Objects.First(go => go.name == strArg).transform.position = new Vector3(float.Parse(arWords[2]), float.Parse(arWords[3]), 0);
				break;
			case "wait": fSeconds = float.Parse(strArg); break;
			default: throw new System.ArgumentException();
		}
		for (float fTime = 0; fTime < fSeconds - 0.001f && !Application.s_bQuit; fTime += FRAME)
		{
			Engine.Frame(FRAME);
			Input.Clear();
			if (Application.s_strLoadedLevel != null)
				Load(Application.s_strLoadedLevel);
		}
	}

	//------------------------------------------------------------------
	internal static System.Collections.Generic.List<T> Find<T>() where T : Component
	{
		return Engine.Objects.Select(go => go.GetComponent<T>()).Where(c => c != null).ToList();
	}

	//------------------------------------------------------------------
	static GameObject Make(string strName, float fX, float fY, Component parent = null)
	{
		GameObject go = new GameObject(strName);
		go.transform.position = new Vector3(fX, fY, 0);
		go.transform.parent = parent?.transform;
		return go;
	}

	//------------------------------------------------------------------
	static GameObject Body(string strName, float fX, float fY, int iLayer, float fRadius, bool bTrigger = false)
	{
		GameObject go = Make(strName, fX, fY);
		go.layer = iLayer;
		Collider2D collider = go.AddComponent<Collider2D>();
		collider.radius = fRadius;
		collider.isTrigger = bTrigger;
		return go;
	}

	//------------------------------------------------------------------
	static void Gate(string strName, float fX, float fY, Portal.EType type)
	{
		GameObject go = Body(strName, fX, fY, 0, 0.5f, true);
		go.AddComponent<SpriteRenderer>();
		Portal portal = go.AddComponent<Portal>();
		portal.m_type = type;
		portal.m_color = Portal.EColor.BLUE;
		portal.m_activator = 1 << 9;
	}

	//------------------------------------------------------------------
	// Builds the scene as the Unity scene holds it, then runs its first frame.
	internal static void Load(string strScene)
	{
		Application.s_strLoadedLevel = null;
		Engine.Clear();
		if (strScene == "Start")
			Make("start", 0, 0).AddComponent<StartScreen>().m_soundText = Make("sound", 0, 0).AddComponent<Text>();
		else if (strScene == "select_level")
			for (int i = 1; i <= 12; i++)
			{
				LevelElement tile = Make("level" + i, i, 0).AddComponent<LevelElement>();
				tile.m_levelId = i;
				tile.m_active = Make("active", i, 0, tile).AddComponent<Image>();
				tile.m_close = Make("close", i, 0, tile).AddComponent<Image>();
				tile.m_complite = Make("complite", i, 0, tile).AddComponent<Image>();
				tile.m_number = Make("number", i, 0, tile).AddComponent<Text>();
				tile.m_arStars = new[] { 1, 2, 3 }.Select(s => Make("star" + s, i, 0, tile.m_complite).AddComponent<Image>()).ToArray();
			}
		else if (strScene.StartsWith("Cave"))
			BuildCave();
		Engine.Frame(FRAME);
	}

	//------------------------------------------------------------------
	static void BuildCave()
	{
		for (int i = 1; i <= 5; i++)
			Resources.s_arAssets["Sound/coin_" + i] = new AudioClip();
		GameObject player = Body("player", 0, 0.5f, 9, 0.5f);
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<Animator>();
		Player p = player.AddComponent<Player>();
		p.m_fMoveSpeed = 3;
		p.m_fJumpPower = 7;
		p.m_groundLayer = 1 << 8;
		p.m_enamyLayer = 1 << 10;
		p.m_view = Make("view", 0, 0.5f, p).transform;
		p.m_groundChecker = Make("groundChecker", 0, 0, p).transform;
		p.m_weaponPivot = Make("weaponPivot", 0.5f, 0.5f, p).transform;
		p.m_soundWalk = player.AddComponent<AudioSource>();
		p.m_soundJumpFinish = player.AddComponent<AudioSource>();
		GameObject bullet = Make("bullet", 0, 0);
		bullet.AddComponent<Rigidbody2D>();
		p.m_arWeapons = new[] { bullet.AddComponent<Bullet>() };
		p.m_arWeapons[0].m_fAttackDelay = 0.5f;
		p.m_arWeapons[0].m_fSpeed = 10;
		Engine.MakePrefab(bullet);
		GameObject death = Make("death", 0, 0);
		death.AddComponent<Animator>();
		Engine.MakePrefab(death);
		p.m_dethEffect = death.transform;
		p.m_left = Make("left", 0, 0).AddComponent<ButtonEx>();
		p.m_right = Make("right", 0, 0).AddComponent<ButtonEx>();
		p.m_A = Make("A", 0, 0).AddComponent<ButtonEx>();
		p.m_B = Make("B", 0, 0).AddComponent<ButtonEx>();

		Body("ground", 0, -1000, 8, 1000);
		Body("enemy", 10, 0.5f, 10, 0.5f);
		Body("reward", 5, 0.5f, 0, 0.5f).AddComponent<Revard>().m_collectors = 1 << 9;
		Gate("portal-in", -5, 0.5f, Portal.EType.ENTER);
		Gate("portal-out", -10, 3, Portal.EType.EXIT);

		GameObject lives = Make("lives", 0, 5);
		lives.AddComponent<Text>().fontSize = 40;
		lives.AddComponent<LiveView>().m_bSound = true;
		GameObject title = Make("title", 0, 6);
		title.AddComponent<Text>();
		title.AddComponent<ColorAnim>().m_arColors = new[] { Color.white, new Color(1, 0.8f, 0) };
		title.GetComponent<ColorAnim>().m_delay = 0.5f;
		GameObject rotor = Make("rotor", 3, 3);
		rotor.AddComponent<SpriteRenderer>().isVisible = true;
		rotor.AddComponent<ConstRotation>().zangle = 90;
		Make("rotor-light", 3, 3, rotor.transform);
	}

	//------------------------------------------------------------------
	static string Show()
	{
		Player p = Find<Player>().FirstOrDefault();
		if (p != null)
		{
			Vector2 vVelocity = p.GetComponent<Rigidbody2D>().velocity;
			Animator animator = p.GetComponent<Animator>();
			string strTriggers = string.Join(",", animator.m_arTriggers);
			animator.m_arTriggers.Clear();
			Text lives = Find<LiveView>()[0].GetComponent<Text>();
			return $"player ({p.transform.position.x:0.##}, {p.transform.position.y:0.##}) velocity ({vVelocity.x:0.##}, {vVelocity.y:0.##})"
				+ $" facing {(p.m_view.localScale.x < 0 ? "left" : "right")} view {(p.m_view.gameObject.activeSelf ? "shown" : "hidden")}"
				+ $" flags [{string.Join(",", animator.m_arBools.Where(b => b.Value).Select(b => b.Key))}] triggers [{strTriggers}]"
				+ $" lives {lives.text} (font {lives.fontSize}) bullets {Find<Bullet>().Count}";
		}
		var arTiles = Find<LevelElement>();
		if (arTiles.Count > 0)
			return string.Join(" ", arTiles.Select(tile => tile.m_levelId + ":"
				+ (tile.m_complite.gameObject.activeSelf ? "completed" + new string('*', tile.m_arStars.Count(s => s.color.Equals(Color.white)))
				: tile.m_active.gameObject.activeSelf ? "open" : "closed")));
		return $"{Find<StartScreen>()[0].m_soundText.text} (listener {(AudioListener.pause ? "paused" : "playing")}, volume {AudioListener.volume})";
	}
}
