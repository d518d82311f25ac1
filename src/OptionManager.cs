/*
 * Keeps the player's BGM, sound-effect and push toggles and the tutorial play counts in a single
 * lazily created instance that mirrors them to a JSON file named "option" under Unity's persistent
 * data path. The first access to Instance runs the private constructor, which loads that file or,
 * when it is missing or empty, sets every toggle on and 17 tutorial counters to zero. Each setter
 * and counter increment updates its field and then rewrites the whole file through MakeJson and
 * Save. SetBgm and SetEffect also pass the new value to AudioManager before storing it.
 */
using System.Collections.Generic;
using System.IO;

using MiniJSON;

public class OptionManager
{
	//json 数据 KEY 
	private const string json_bgm = "bgm";
	/// <summary>
	/// MakeJson writes and LoadJson reads these same key strings, so renaming one keeps both in
	/// step but stops values in existing saved files from being found.
	/// </summary>
	private const string json_effect = "effect";
	private const string json_push = "push";
	private const string json_tutorial = "tutorial";
	private const string json_activeskill_tutorial = "activeskill_tutorial";
	
	// 游戏任务种类数
	private const int tutorial_game_count = 17;
	
	//BGM 是否开启
	private bool m_isBgm;
	
	//效果音 是否开启
	private bool m_isEffect;
	
	//推送 是否开启
	private bool m_isPush;
	
	//各游戏任务的播放次数
	private List<int> m_vTutorialPlayCount = new List<int>();
	
	// 主动技任务的播放次数
	private int m_activeSkillTutorialPlayCount;
	
	//------------------------------------------------- 
	// Functions
	//-------------------------------------------------
	
	//构造函数
	private OptionManager()
	{
		//读取玩家设置
		Load();
	}
	
	//------------------------------------------------- 
	// Static Functions
	//-------------------------------------------------
	
	//获取设置管理器实例
	public static OptionManager Instance
	{
		get {
			// The first caller creates the instance, and with it the file read done in the
			// constructor.
			if(m_instance == null){
				m_instance = new OptionManager();
			}
			return m_instance;
		}
	}
	
	// 打开/关闭 BGM
	public void SetBgm( bool isOn )
	{
		// The audio change takes effect first; the field is then stored and the file rewritten.
		AudioManager.Instance.BGAOnOff( isOn );
		m_isBgm = isOn;
		Save();
	}
	
	// 打开/关闭 效果音
	public void SetEffect( bool isOn )
	{
		AudioManager.Instance.EffectOnOff( isOn );
		m_isEffect = isOn;
		Save();
	}
	
	// 打开/关闭 推送
	public void SetPush( bool isOn )
	{
		m_isPush = isOn;
		Save();
	}
	
	// 游戏任务播放次数加一
	public void PlayTutorial( CommonDefine.Game game )
	{
		// The game enum value is used directly as a list index, so it must be below
		// tutorial_game_count, the number of counters Load creates.
		m_vTutorialPlayCount[(int)game]++;
		Save();
	}
	
	// 游戏任务播放了多少次
	public int GetPlayTutorialCount( CommonDefine.Game game )
	{
		return m_vTutorialPlayCount[(int)game];
	}
	
	// 游戏任务是否需要播放（播放次数少于2次）
	public bool IsPlayTutorial( CommonDefine.Game game )
	{
		// Counts 0 and 1 return true, so a tutorial counts as needed on its first two plays as
		// long as PlayTutorial is called each time it is shown.
		return ( m_vTutorialPlayCount[(int)game] < 2 );
	}

	// 主动技任务播放次数加一
	public void PlayActiveSkillTutorial()
	{
		// One counter covers every active-skill tutorial, separate from the per-game list.
		m_activeSkillTutorialPlayCount++;
		Save();
	}
	
	// 主动技任务是否需要播放（播放次数少于2次）
	public bool IsPlayActiveSkillTutorial()
	{
		return ( m_activeSkillTutorialPlayCount < 2 );
	}
	
	//------------------------------------------------- 
	// Private Functions
	//-------------------------------------------------
	
	//玩家设置读取
	private void Load()
	{
		string filePath = GetOptionFilePath();
		
		// An empty file (a write cut short) starts from the defaults as a missing one does.
		if(File.Exists (filePath) && new FileInfo(filePath).Length > 0){
			byte[] readData = File.ReadAllBytes(filePath);
			string json = Utility.ToString(readData);
			if( string.IsNullOrEmpty(json) == false ){
				LoadJson( json );
			}
		}else{
			//json没有，设定初期数据
			m_isBgm  = true;
			m_isEffect = true;
			m_isPush = true;
			for( int i = 0; i < tutorial_game_count; i++ ){
				m_vTutorialPlayCount.Add( 0 );
			}
		}
	}
	
	//玩家设置json读取
	private void LoadJson( string json )
	{
		// JSON 解析
		Dictionary<string, object> dict = (Dictionary<string, object>)Json.Deserialize(json);
		
		// 赋值
		m_isBgm = System.Convert.ToBoolean(dict[json_bgm]);
		m_isEffect = System.Convert.ToBoolean(dict[json_effect]);
		m_isPush = System.Convert.ToBoolean(dict[json_push]);
		
		// The bgm, effect and push keys are read without a check, while both tutorial keys are
		// optional, so a file saved without them still loads with zero counts.
		if( dict.ContainsKey( json_tutorial ) == true ){
			//任务数据
			List<object> list = (List<object>)dict[json_tutorial];
			int len = list.Count;
			// The list always ends up with exactly tutorial_game_count entries: a saved array of 3
			// counts fills indexes 0 to 2 and zeroes 3 to 16, and saved entries past index 16 are
			// dropped.
			for( int i = 0; i < tutorial_game_count; i++ ){
				if( i < len ){
					m_vTutorialPlayCount.Add( System.Convert.ToInt32(list[i]) );
				}else{
					m_vTutorialPlayCount.Add( 0 );
				}
			}
		}else{
			for( int i = 0; i < tutorial_game_count; i++ ){
				m_vTutorialPlayCount.Add( 0 );
			}
		}
		
		if( dict.ContainsKey( json_activeskill_tutorial ) == true ){
			// A missing key is treated as the active-skill tutorial never having been played.
			m_activeSkillTutorialPlayCount = System.Convert.ToInt32(dict[json_activeskill_tutorial]);
		}else{
			m_activeSkillTutorialPlayCount = 0;
		}
	}
	
	//玩家设置json保存
	private void Save()
	{
		string filePath = GetOptionFilePath();
		byte[] saveData = Utility.ToByteArray( MakeJson() );
		
		// FileMode.Create truncates any existing file, so every call rewrites the full JSON from
		// scratch.
		FileStream stream = new FileStream( filePath, FileMode.Create );
		if( stream != null ){  
			stream.Write( saveData, 0, saveData.Length );  
			stream.Close();  
		}
	}
	
	//玩家设置json数据制作
	private string MakeJson() 
	{      
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add( json_bgm, m_isBgm );
		dict.Add( json_effect, m_isEffect );
		dict.Add( json_push, m_isPush );
		// The list is serialized as a JSON array, which LoadJson expects back as a List<object>.
		dict.Add( json_tutorial, m_vTutorialPlayCount );
		dict.Add( json_activeskill_tutorial, m_activeSkillTutorialPlayCount );
		
		return Json.Serialize( dict );
	}
	
	//------------------------------------------------- 
	// Member Functions
	//-------------------------------------------------
	
	// 获取设置文件的存储路径
	private string GetOptionFilePath()
	{
		string name = GetOptionFileName();
		// Load and Save both build the path here, so they always agree on the file location.
		return Path.Combine(UnityEngine.Application.persistentDataPath, name );
	}
	
	// 获取设置文件名
	private string GetOptionFileName()
	{
		return "option";
	}
	
	//------------------------------------------------- 
	// Properties
	//-------------------------------------------------

	// Is bgm
    public bool IsBgm
	{
		get
		{
			return m_isBgm;
		}
	}
	
	// Is effect
    public bool IsEffect
	{
		get
		{
			return m_isEffect;
		}
	}
	
	// Is push
    public bool IsPush
	{
		get
		{
			return m_isPush;
		}
	}
	
	//----------------------------------------------------------- 
	//	Member variables
	//-----------------------------------------------------------
	
	// インスタンス
	private static OptionManager m_instance = null;
	
}
