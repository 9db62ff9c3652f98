/*
 * Boots the game by capping the frame rate, initialising events, save data and UI, and showing the
 * login window, then runs two coroutines side by side, one starting music after half a second and
 * one reading a remote ads switch.
 */
using System.Collections;
using UnityEngine;

public class GameStart : MonoBehaviour {
	public SceneManager manager;
	public string channeId;
	private bool AdsSwitch;
	void Awake(){
		// Vsync is turned off so that the 30 fps target takes effect.
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 30;
	}

	void Start(){
		Fn_Init ();
	}

	void Fn_Init(){	
		GameListenerManager.instance.Init (); // 事件初始化
		// Local data is loaded at this point because the analytics account id and the music switch
		// are read from it later.
		Singleton<LocalDataManager>.instance.FN_GetData ();
		UIManager.instance.Init ();
		UIManager.instance.CreateWindow (WindowInfo.WindowType.Type_GameLoginWindow);
		UIManager.instance.ShowWindow (WindowInfo.WindowType.Type_GameLoginWindow);
		manager.FN_Init ();
		StartCoroutine (FN_WaitCreateScene ()); 
		StartCoroutine (DownloadConfigDone ());

		TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID",channeId);
		TDGAAccount.SetAccount(Singleton<LocalDataManager>.instance.LocalDataGet.Suuid);
	}

	IEnumerator FN_WaitCreateScene(){
		yield return new WaitForSeconds (0.5f);
		GameMusicManager.Instance._registerEvent ();
		if (Singleton<LocalDataManager>.instance.LocalDataGet.CurMusicSwitch) {
			GameMusicManager.Instance.FN_InitSoundVolume ();
		} else {
			GameMusicManager.Instance.FN_CloseMusic ();
		}
		FN_PlayMusic ();
	}

	IEnumerator DownloadConfigDone(){
		WWW www=new WWW("http://config.example/wc2.json");
		yield return www;
		if (www.isDone && string.IsNullOrEmpty(www.error)) {
			LitJson.JsonData data = LitJson.JsonMapper.ToObject(www.text);
			// The switch is looked up by the upper-cased channel id, and a failed request leaves
			// AdsState at its earlier value.
			AdsSwitch = data[channeId.ToUpper()].ValueAsBoolean();
			CommonDefine.AdsState = AdsSwitch;
		} else {
			Debug.Log (www.error);
		}

	}

	void FN_PlayMusic(){
		GameMusicEventMessage data = new GameMusicEventMessage ();
		data.musicType = MusicCommonDefine.MusicType.Bgm.ToString ();
		data.musicName = MusicCommonDefine.Bgm.ui_bgm_new.ToString();
		data.isLoop = true;
		data.isExit = false;
		data.musicPos = Vector3.zero;
		// This runs after _registerEvent in the same coroutine.
		GameListenerManager.instance.DispatchEventListener (GameListenerManager.ListenerType.TYPE_GAMELOGIC,
			(int)GameListenerManager.EventType.EVENT_GAMELOGIC_MUSIC_CONTROL, data);
	}

	void OnDestroy(){

	}

	void OnApplicationQuit(){
		
	}
}
