/*
 * Limits guest play to five games in any rolling 24-hour window. It keeps a queue of UTC play
 * times, oldest first, and saves it as JSON to a file named guest under
 * Application.persistentDataPath. The file is read once when Instance is first used. After that,
 * every count check and save first drops stamps a day old or more. PlayGame records a play, writes
 * the file and returns a randomly chosen sport.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GuestLoginManager
{
  public const int guestlogin_play_count = 5;
  /// <summary>
  /// 86400 seconds, compared with values from Utility.CurrentUtcTime.
  /// </summary>
  public const int oneday_second = 1 * 60 * 60 * 24;

  private Queue<int> m_qPlayTime = new Queue<int>();

  private static GuestLoginManager m_instance = null;

  public string json_time = "time";

  private GuestLoginManager()
  {
    Load();
  }
  public static GuestLoginManager Instance
  {
    get
    {
      if (m_instance == null)
      {
        m_instance = new GuestLoginManager();
      }
      return m_instance;
    }
  }

  //-----------------------------
  // public
  //-----------------------------
  public int CurrentCount
  {
    get
    {
      UpdateTimeQueue();
      return m_qPlayTime.Count;
    }
  }

  public int RemainCount
  {
    get
    {
      return guestlogin_play_count - CurrentCount;
    }
  }

  /// <summary>
  /// Returns None without recording anything when the quota is used up. Otherwise the new time goes
  /// to the back of the queue, keeping it in time order, and is saved before a game is chosen.
  /// </summary>
  public CommonDefine.Game PlayGame()
  {
    if (RemainCount == 0)
    {
      return CommonDefine.Game.None;
    }

    int now_time = Utility.CurrentUtcTime();
    m_qPlayTime.Enqueue(now_time);
    Save();

    return MakeNextGame();
  }

  //-----------------------------
  // private
  //-----------------------------
  private void Load()
  {
    m_qPlayTime.Clear();

    // check file
    string filePath = GetGuestLoginFilePath();
    if (File.Exists(filePath))
    {
      byte[] buffer = File.ReadAllBytes(filePath);
      string json = Utility.ToString(buffer);
      if (!string.IsNullOrEmpty(json))
      {
        LoadJson(json);
      }
    }
  }

  private void LoadJson(string json)
  {
    // The file holds one object whose time key lists the saved stamps, e.g. {"time":[1000,5000]};
    // a file without that key leaves the queue empty.
    Dictionary<string, object> jsonData = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);

    if (jsonData.ContainsKey(json_time))
    {
      List<object> time_list = (List<object>)jsonData[json_time];
      foreach (object time in time_list)
      {
        // Convert.ToInt32 accepts whatever numeric type the parser produced for each entry.
        int tt = System.Convert.ToInt32(time);
        m_qPlayTime.Enqueue(tt);
      }
    }

    UpdateTimeQueue();
  }

  private void Save()
  {
    UpdateTimeQueue();

    string filePath = GetGuestLoginFilePath();
    byte[] json = Utility.ToByteArray(MakeJson());
    // FileMode.Create truncates any existing file, so the whole queue is rewritten each time.
    FileStream stream = new FileStream(filePath, FileMode.Create);
    if (stream != null)
    {
      stream.Write(json, 0, json.Length);
      stream.Close();
    }
  }

  private string MakeJson()
  {
    Dictionary<string, object> jsonData = new Dictionary<string, object>();
    List<int> tmp = new List<int>(m_qPlayTime);
    jsonData.Add(json_time, tmp);
    return MiniJSON.Json.Serialize(jsonData);
  }

  private string GetGuestLoginFilePath()
  {
    string file = GetGuestLoginFileName();
    return Path.Combine(Application.persistentDataPath, file);
  }

  private string GetGuestLoginFileName()
  {
    return "guest";
  }

  /// <summary>
  /// Drops stamps from the front while the oldest is at least a day old and stops at the first
  /// recent one, which relies on the queue being in time order. A play at 1000 with the clock at
  /// 87400 is removed, since 1000 + 86400 is not greater than 87400.
  /// </summary>
  private void UpdateTimeQueue()
  {
    int curr = Utility.CurrentUtcTime();
    while (true)
    {
      if (m_qPlayTime.Count == 0)
      {
        return;
      }

      int tmp = m_qPlayTime.Peek();
      if (tmp + oneday_second > curr)
      {
        break;
      }

      m_qPlayTime.Dequeue();
    }
  }

  private CommonDefine.Game MakeNextGame()
  {
    CommonDefine.Game[] games = new CommonDefine.Game[] {
      CommonDefine.Game.BasketBall,
      CommonDefine.Game.Bowling,
      CommonDefine.Game.ClayShooting,
      CommonDefine.Game.Dart,
      CommonDefine.Game.TableTennis,
      CommonDefine.Game.Baseball,
      CommonDefine.Game.Soccer,
      CommonDefine.Game.Hurdle,
      CommonDefine.Game.Figure,
      CommonDefine.Game.Boxing,
      CommonDefine.Game.Golf,
      CommonDefine.Game.AFootball,
      CommonDefine.Game.Tennis,
      CommonDefine.Game.Archery
    };

    // The integer Range excludes its upper bound, giving an index from 0 to 13 over these fourteen
    // games.
    int tmp = UnityEngine.Random.Range(0, games.Length);
    return games[tmp];
  }

}
