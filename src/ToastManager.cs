/*
 * Queues mission toasts and plays them one at a time. ToastMessageMission appends a ToastInfo and,
 * if nothing is playing, starts PlaysingleToast. That coroutine hands the head of m_listMessage to
 * the Toast child, waits 4.5 seconds, removes it, and restarts itself while entries remain, while
 * isplaying keeps a second chain from starting. Toast fills its labels from the daily task and
 * achievement lists and plays the animation.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
public class Toast : MonoBehaviour {

	public Animation toast_Anim;
	public UILabel toast_Label;
	public UILabel toast2_Label;
	public GameObject friend_obj;
	public GameObject mission_obj;
	public SimplePlayerControl mPlayer;
	public UISprite mMission_Sprite;
	
	public void PlayMissionToast(ToastManager.ToastInfo msg){
		// Type 1 shows the mission panel, type 2 the friend panel, and any other type hides both.
		mission_obj.SetActive (msg.MsgType == 1 ); 
		friend_obj.SetActive (msg.MsgType == 2 );
		if (msg.MsgType == 2) {
			mPlayer.SetPlayerInfo( msg.FriendURL, null, null);
		}else if (msg.MsgType == 1) {
				foreach(CSApi.Task mTask in CSApi.Instance.GetDailyTaskInfo().mTask){
				if( msg.missionId  == mTask.missionID ){
					mMission_Sprite.spriteName = mTask.mission_SpriteID;
					toast_Label.text = MissionName (mTask.mission_Name , mTask );					
				}
			}
			// Achievements are searched after tasks, so when both share an id, the achievement's
			// name and sprite are the ones shown.
			foreach(CSApi.Task mAchie in CSApi.Instance.GetDailyTaskInfo().mAchievement ){
				if( msg.missionId  == mAchie.missionID ){
					mMission_Sprite.spriteName = mAchie.mission_SpriteID;
					toast_Label.text = MissionName (mAchie.mission_Name, mAchie );
				}
			}
			toast2_Label.text = GalleTec.Localization.GetString ("Mission", "mission_complete_toast");
		}

		ActiveAnimation anim = ActiveAnimation.Play(toast_Anim, AnimationOrTween.Direction.Forward);
	}

	string MissionName(string m_missionname  , CSApi.Task mInfo ){

		// Some names take one format argument: the league name, the localized sport name, or the
		// completion points.
		switch (m_missionname) {
			case "missionname_1" : 				
				return GalleTec.Localization.GetString ("Mission", m_missionname ,checksportleague(mInfo.MissionsportLeague) );

			case "missionname_2":			
				return GalleTec.Localization.GetString ("Mission", m_missionname, GalleTec.Localization.GetString ("Common", ((CommonDefine.Game)mInfo.sportType).ToString() ) );
						
			case "missionname_62" :
			case "missionname_65" :		
				return GalleTec.Localization.GetString ("Mission", m_missionname , mInfo.complete_Point );

			default:
				return GalleTec.Localization.GetString ("Mission", m_missionname );
		}		

	} 

	string checksportleague(int sportmode ){
		switch( sportmode){
			// League modes 1 to 3 map to localized names; any other value gives an empty string.
			case 1 : return GalleTec.Localization.GetString ("Common", "game_integral");
			case 2 : return GalleTec.Localization.GetString ("Common", "game_challenge");
			case 3 : return GalleTec.Localization.GetString ("Common", "game_friend");
			default : return string.Empty ;
		}
	}
	
}

public class ToastManager : MonoBehaviour {
	private static ToastManager _instance;
	
	List<ToastInfo> m_listMessage = new List<ToastInfo>();
	
	bool isplaying = false;
	public static void Init() {
		_instance = Instance();
	}
	
	public static ToastManager Instance() {
		if (_instance == null) {
			// The host is cloned from a Resources prefab, and its UIAnchor is bound to the camera
			// found by name under the UI root.
			GameObject go = Instantiate (Resources.Load ("ToastManager") as GameObject) as GameObject;
			go.name = "_ToastManager";
			_instance = go.AddComponent<ToastManager>();
			go.GetComponent<UIAnchor>().uiCamera = GameObject.Find("UI Root (2D)").transform.FindChild ("Camera").GetComponent<Camera>();
			DontDestroyOnLoad(go);
		}
		return _instance;
	}   
	
	
	public class ToastInfo {
		public int MsgType;
		public string Msg;
		public string FriendURL;
		public int missionId;

		public ToastInfo() {
			MsgType = 0;
			Msg = string.Empty;
			FriendURL = string.Empty;
			missionId = 0;
		}
	}
	
	public void ToastMessageMission( int type , int missionid) {
		ToastInfo tempToastInfo = new ToastInfo();

		// Only type 1 copies the arguments; any other type queues a toast with MsgType 0, which
		// shows neither panel.
		if (type == 1) {
			tempToastInfo.MsgType = type;
			tempToastInfo.missionId = missionid;
		}
		
		if(!m_listMessage.Contains(tempToastInfo))
			m_listMessage.Add(tempToastInfo);
		
		if(!isplaying){
			if(m_listMessage.Count > 0)
				StartCoroutine("PlaysingleToast");
		}
	}
	
	IEnumerator PlaysingleToast() {
		isplaying = true;
		
		if(m_listMessage.Count > 0){
			Toast PopupColtroller = transform.FindChild("Toast").gameObject.GetComponent<Toast>();
			if(null != PopupColtroller){
				PopupColtroller.PlayMissionToast(m_listMessage[0]);
			}
		}
		
		// Each toast stays for 4.5 seconds before the next one starts; removal comes only after
		// the wait, so index 0 is the one on screen.
		yield return new WaitForSeconds(4.5f);
		m_listMessage.RemoveAt(0);
		
		if(m_listMessage.Count > 0){
			StartCoroutine("PlaysingleToast");
		}else{
			isplaying = false;
		}
	}
}
