/*
 * Counts how many challenge games this player has finished against each UID and keeps the counts
 * in a JSON file under Application.persistentDataPath, named from the logged-in account's UID. The
 * constructor loads the file, and each PlayChallenge call increments a count and rewrites the
 * whole file.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using MiniJSON;

public class ChallengePlayerData
{
    /// <summary>
    /// Maps a UID to its play count. A missing key reads as zero.
    /// </summary>
    Dictionary<string, int> m_dictPlayChallenge = new Dictionary<string, int>();

    const string json_playhallengelist = "playchallengelist";
    const string json_uid = "uid";
    const string json_count = "count";

    public ChallengePlayerData()
	{
		Load();
	}

	/// <summary>
	/// 챌린지 플레이를 한번을 했을 경우 추가,제거가 필요할 경우 호출
	/// </summary>
	/// <param name="uId"></param>
	public void PlayChallenge(string uId)
    {
        // The first play inserts 0, which the increment then makes 1.
        if (!m_dictPlayChallenge.ContainsKey(uId))
            m_dictPlayChallenge.Add(uId, 0);

        int count = m_dictPlayChallenge[uId];
        m_dictPlayChallenge[uId] = ++count;

        Save();
    }

    public int GetPlayCount(string uId)
    {
        if (!m_dictPlayChallenge.ContainsKey(uId))
            return 0;

        return m_dictPlayChallenge[uId];
    }

	private void Load()
	{
        // Clears first, so a missing or empty file leaves no counts.
        m_dictPlayChallenge.Clear();
        string path = GetPlayChallengeFilePath();

        if (File.Exists(path))
        {
            byte[] bytes = File.ReadAllBytes(path);
            string json = Utility.ToString(bytes);

            if (!string.IsNullOrEmpty(json))
            {
                LoadJson(json);
            }
        }
    }

    private void Save()
    {
        string path = GetPlayChallengeFilePath();
		byte[] bytes = Utility.ToByteArray(MakeJson());

        // FileMode.Create truncates an existing file, so the write replaces all of its previous
        // contents.
        FileStream fs = new FileStream(path, FileMode.Create);
        if (fs != null)
        {
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
        }
    }

	#region json load/make

    private void LoadJson(string json)
    {
        int curTime = Utility.CurrentUtcTime();

        // Expects an object whose playchallengelist array holds objects with uid and count, the
        // shape MakeJson writes.
        Dictionary<string, object> dict = Json.Deserialize(json) as Dictionary<string, object>;

        if (dict.ContainsKey(json_playhallengelist))
        {
            List<object> list = dict[json_playhallengelist] as List<object>;

            foreach (object obj in list)
            {
                Dictionary<string, object> fObject = obj as Dictionary<string, object>;
                string uId = Convert.ToString(fObject[json_uid]);
                int count = Convert.ToInt32(fObject[json_count]);

                m_dictPlayChallenge.Add(uId, count);
            }
        }
    }

    private string MakeJson()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();

        foreach (KeyValuePair<string, int> kv in m_dictPlayChallenge)
        {
            Dictionary<string, object> fDict = new Dictionary<string, object>();

            fDict.Add(json_uid, kv.Key);
            fDict.Add(json_count, kv.Value);

            list.Add(fDict);
        }

        dict.Add(json_playhallengelist, list);

        return Json.Serialize(dict);
    }

	#endregion

    #region etc function

    private string GetPlayChallengeFilePath()
    {
        string fileName = GetPlayChallengeFileName();
        return Path.Combine(Application.persistentDataPath, fileName);
    }

    /// <summary>
    /// One file per account, read when the object is constructed.
    /// </summary>
    private string GetPlayChallengeFileName()
    {
        // login key
        return "challengePlay_" + AccountManager.Instance.UID;
    }

	#endregion

} // public class ChallengePlayerData
