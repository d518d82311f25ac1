/*
 * Maps the Scene enum to Unity scene names and switches scenes through
 * UnityEngine.SceneManagement, acting as a persistent singleton component. Instance reuses an
 * existing component or creates one on a DontDestroyOnLoad object, and Awake fills the name table;
 * ChangeScene acts only on scenes found in that table. Before loading, a switch records the
 * previous and current scene, stops pending requests, closes popups and clears pools. After any
 * load, OnSceneLoaded resets panels and unloads unused assets. Two switch tables convert
 * CommonDefine.Game values to scenes and back.
 */
using UnityEngine;
using System.Collections.Generic;
using static CommonDefine;

public class SceneManager : MonoBehaviour
{
	public enum Scene
	{//			Unity Scene Name
		Initialize = 0,		//	Initialize ( 초기화 작업을 위한 씬 ) 
		Logo,				//	Logo
		Title,				//	Title
		Mainmenu,			//	Mainmenu
		Basketball,			//	Basketball
		Bowling,			//	Bowling
		ClayShooting,		//	ClayShooting
		Dart,				//	Dart
		TableTennis,		//	TableTennis
		Baseball,			//	Baseball
		Soccer,				//	Soccer
		Hurdle,				//	Hurdle
		Figure,				//	Figure
		Boxing,				//	Boxing
		Golf,				//	Golf
		AFootball,			//	AFootball
		Tennis,				//	Tennis
		Archery,			//	Archery
		Bobsleigh,			//	Bobsleigh
		SkiJump,			//	SkiJump
		Curling,			//	Curling
		EndGame,			//	EndGame
		Loading,			//	Loading
		GalleTecLogo,		//	GalleTecLogo
		/// <summary>
		/// None has no registered name, so ChangeScene ignores it.
		/// </summary>
		None = -1,
	}

	//SceneManager 인스턴스
	private static SceneManager m_instance = null;

	//SceneManager 씬
	private Dictionary<Scene, string> m_dictScenes = new Dictionary<Scene, string>();

	//SceneManager 변수
	private Scene m_prevScene;
	/// <summary>
	/// Set by ChangeScene before the load starts, so it names the requested scene even while the
	/// Loading scene is shown.
	/// </summary>
	private Scene m_currentScene;
	private Texture2D m_texCapture;

	/// <summary>
	/// Guards registration, because RegisterScene uses Dictionary.Add, which throws on a repeated
	/// key; the table is filled once per component.
	/// </summary>
	private bool m_isAwake = false;

	public static SceneManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType(typeof(SceneManager)) as SceneManager;
				if (m_instance == null)
				{
					GameObject container = new GameObject("_SceneManager");
					DontDestroyOnLoad(container);
					// Unity runs Awake during AddComponent, so the name table is filled before
					// Instance returns.
					m_instance = container.AddComponent<SceneManager>();
				}
			}
			return m_instance;
		}
	}

	#region MonoBehaviour Methods
	// Unity에서 기본적으로 불러오는 Method
	private void Awake()
	{
		if (m_isAwake == false)
		{
			// Whichever SceneManager wakes last becomes the static instance.
			m_instance = this;

			// Boxing and Bobsleigh get no entry, so ChangeScene ignores them and
			// GetCurrentSceneGame cannot match a loaded scene of either name.
			RegisterScene(Scene.Initialize,	"Initialize");
			RegisterScene(Scene.Logo,		"Logo");
			RegisterScene(Scene.Title,		"Title");
			RegisterScene(Scene.Mainmenu,	"Mainmenu");
			RegisterScene(Scene.Basketball,	"Basketball");
			RegisterScene(Scene.Bowling,	"Bowling");
			RegisterScene(Scene.ClayShooting, "ClayShooting");
			RegisterScene(Scene.Dart, "Dart");
			RegisterScene(Scene.Baseball,	"Baseball");
			RegisterScene(Scene.AFootball,	"AFootball");
			RegisterScene(Scene.Archery,	"Archery");
			RegisterScene(Scene.TableTennis,	"TableTennis");
			RegisterScene(Scene.Soccer,		"Soccer");
			RegisterScene(Scene.Hurdle,		"Hurdle");
			RegisterScene(Scene.Figure,		"Figure");
			RegisterScene(Scene.Golf,		"Golf");
			RegisterScene(Scene.Tennis,		"Tennis");
			RegisterScene(Scene.SkiJump,	"SkiJump");
			RegisterScene(Scene.Curling,	"Curling");
			RegisterScene(Scene.EndGame,	"EndGame");
			RegisterScene(Scene.Loading,	"Loading");
			RegisterScene(Scene.GalleTecLogo,		"GalleTecLogo");

			m_isAwake = true;
			m_prevScene = m_currentScene = Scene.Initialize;
		}
	}	
	private void Start()
	{
		// The handler runs for every scene loaded after Start, including loads not made through
		// ChangeScene.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoaded;
	}
	#endregion

	#region UnityEngine SceneManager change Logic
	// 씬 불러왔을때 액션이 필요한 경우 처리
	private void OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode )
	{
		GamePanelManager.Instance.Reset();

		Resources.UnloadUnusedAssets();
	}

	// 씬전환
	public void ChangeScene(Scene scene)
	{
		ChangeScene(scene, false);
	}

	// 씬전환(Async)
	public void ChangeSceneAsync(Scene scene)
	{
		ChangeScene(scene, true);
	}

	public void ChangeGameScene()
	{
		ChangeGameScene( GameData.Instance.CurrentGame );
	}

	public void ChangeGameSceneAsync()
	{
		ChangeGameSceneAsync(GameData.Instance.CurrentGame);
	}

	public void ChangeGameScene(CommonDefine.Game game)
	{
		ChangeScene(GetGameScene(game), false);		
	}

	public void ChangeGameSceneAsync(CommonDefine.Game game)
	{
		ChangeScene(GetGameScene(game), true);		
	}

	/// <summary>
	/// Uses the name of the scene Unity actually has loaded, not m_currentScene. During an async
	/// switch it therefore sees Loading and returns None, and an unknown name falls back to
	/// Initialize, which also gives None.
	/// </summary>
	public CommonDefine.Game GetCurrentSceneGame()
	{
		Scene scene = Scene.Initialize;
		// 씬 네임이 등록된 경우.
		if (m_dictScenes.ContainsValue(Application.loadedLevelName) == true)
		{
			foreach (KeyValuePair<Scene, string> pair in m_dictScenes)
			{
				if (pair.Value == Application.loadedLevelName)
				{
					scene = pair.Key;
					break;
				}
			}
		}
		return GetGameFromScene(scene);
	}
	
	public bool IsMessagePopupScene()
	{
		// Reads m_currentScene, so after ChangeSceneAsync it already reflects the target scene
		// rather than the Loading scene on screen.
		return CurrentScene != Scene.Loading && CurrentScene != Scene.Initialize && CurrentScene != Scene.Logo;
	}

	private void ChangeScene(Scene scene, bool isAsync)
	{
		// An unregistered scene leaves both the previous and current scene unchanged and loads
		// nothing.
		if (m_dictScenes.ContainsKey(scene) == true)
		{
			m_prevScene = m_currentScene;
			m_currentScene = scene;

			// 불러오는 도중의 WWW 코루틴들을 멈춤
			WWWManager.Instance.StopAllLoadWWW();
			CSApi.Instance.StopAll();

			// Requests, popups and pooled objects are cleared before the load call, so nothing
			// started for the old scene is carried into the new one.
			GamePanelManager.Instance.CloseAllPopup();

			PoolManager.Instance.ClearAll();

			if (isAsync)
			{
				// The async path loads the registered Loading scene instead of the target, and the
				// target remains available only as CurrentScene.
				UnityEngine.SceneManagement.SceneManager.LoadScene(m_dictScenes[Scene.Loading]);
			}
			else
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene(m_dictScenes[scene]);
			}
		}        
	}	
	#endregion

	#region SceneManager method
	// Scene을 등록해주는 method
	private void RegisterScene(Scene scene, string name)
	{//	key			value
		m_dictScenes.Add(scene, name);
	}

	private Scene GetGameScene(CommonDefine.Game game)
	{
		// Basketball is the fallback for any game not listed, such as None.
		Scene scene = Scene.Basketball;
		switch (game)
		{
		case CommonDefine.Game.BasketBall:			scene = Scene.Basketball;		break;
		case CommonDefine.Game.Bowling:				scene = Scene.Bowling;			break;
		case CommonDefine.Game.ClayShooting:		scene = Scene.ClayShooting;		break;
		case CommonDefine.Game.Dart:				scene = Scene.Dart;				break;
		case CommonDefine.Game.TableTennis:			scene = Scene.TableTennis;		break;
		case CommonDefine.Game.Baseball:			scene = Scene.Baseball;			break;
		case CommonDefine.Game.Soccer:				scene = Scene.Soccer;			break;
		case CommonDefine.Game.Hurdle:				scene = Scene.Hurdle;			break;
		case CommonDefine.Game.Figure:				scene = Scene.Figure;			break;
		case CommonDefine.Game.Boxing:				scene = Scene.Boxing;			break;
		case CommonDefine.Game.Golf:				scene = Scene.Golf;				break;
		case CommonDefine.Game.AFootball:			scene = Scene.AFootball;		break;
		case CommonDefine.Game.Tennis:				scene = Scene.Tennis;			break;
		case CommonDefine.Game.Archery:				scene = Scene.Archery;			break;
		case CommonDefine.Game.SkiJump:				scene = Scene.SkiJump;			break;
		case CommonDefine.Game.Curling:				scene = Scene.Curling;			break;
		}
		return scene;
	}

	private CommonDefine.Game GetGameFromScene(Scene scene)
	{
		// Non-game scenes such as Initialize, Mainmenu or Loading fall through to None.
		CommonDefine.Game game = CommonDefine.Game.None;
		switch (scene)
		{
		case Scene.Basketball:			game = CommonDefine.Game.BasketBall;		break;
		case Scene.Bowling:				game = CommonDefine.Game.Bowling;			break;
		case Scene.ClayShooting:		game = CommonDefine.Game.ClayShooting;		break;
		case Scene.Dart:				game = CommonDefine.Game.Dart;				break;
		case Scene.TableTennis:			game = CommonDefine.Game.TableTennis;		break;
		case Scene.Baseball:			game = CommonDefine.Game.Baseball;			break;
		case Scene.Soccer:				game = CommonDefine.Game.Soccer;			break;
		case Scene.Hurdle:				game = CommonDefine.Game.Hurdle;			break;
		case Scene.Figure:				game = CommonDefine.Game.Figure;			break;
		case Scene.Boxing:				game = CommonDefine.Game.Boxing;			break;
		case Scene.Golf:				game = CommonDefine.Game.Golf;				break;
		case Scene.AFootball:			game = CommonDefine.Game.AFootball;			break;
		case Scene.Tennis:				game = CommonDefine.Game.Tennis;			break;
		case Scene.Archery:				game = CommonDefine.Game.Archery;			break;
		case Scene.SkiJump:				game = CommonDefine.Game.SkiJump;			break;
		case Scene.Curling:				game = CommonDefine.Game.Curling;			break;
		}
		return game;
	}
	#endregion

	#region Property
	public Scene CurrentScene
	{
		get
		{
			return m_currentScene;
		}
	}

	public string CurrentSceneName
	{
		get
		{
			// The dictionary indexer throws for a scene without a registered name, while
			// ChangeScene stores only registered scenes.
			return m_dictScenes[CurrentScene];
		}
	}

	public Scene PrevScene
	{
		get
		{
			// After ChangeScene, this is the scene that was current before the call; right after
			// Awake it equals Initialize.
			return m_prevScene;
		}
	}

	public Texture2D TexCapture
	{
		get
		{
			return m_texCapture;
		}
	}
	#endregion
}
