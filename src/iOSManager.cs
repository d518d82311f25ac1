/*
 * Listens for an iOS switch result through a registered callback. On success it shows a system
 * message whose action clears friend, rank and pool data and loads the title scene asynchronously.
 */
using UnityEngine;
using GalleTec;

public class iOSManager : MonoBehaviour {
	private const string GAME_OBJECT_NAME = "_iOSManager";

	public static iOSManager _instance;

	public static void Init() {
		_instance = Instance();
	}

	public static iOSManager Instance() {
		if (_instance == null) {
			GameObject go = new GameObject(GAME_OBJECT_NAME);
			_instance = go.AddComponent<iOSManager>();
			DontDestroyOnLoad(go);
		}
		return _instance;
	}
	public void RegisterListener() {
		API.RegisteriOSSwitchCallback(OniOSSwitch, null);
	}

	void OniOSSwitch(bool isSuccess, object userData) {
		// A failed switch shows nothing.
		if (isSuccess) {
			GamePanelManager.Instance.PlayMessage(Localization.GetString("Common", "system"), Localization.GetString("Menu", "switch_success"), new UnityEngine.Events.UnityAction[] { RestartScene } );
		}
	}
	void RestartScene() {
		// The caches are cleared before the scene change starts.
		FriendManager.Instance.ClearAll();
		RankManager.Instance.ClearAll();
		PoolManager.Instance.ClearAll();
		SceneManager.Instance.ChangeSceneAsync(SceneManager.Scene.Title);
	}
}
