/*
 * Keeps reusable GameObjects per string type in a lazily created singleton that survives scene
 * loads. Spawn hands out an inactive pooled object or a new clone of the template. Despawn
 * deactivates a pooled object to mark it free. ClearAll forgets every list without destroying the
 * objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour 
{
    //싱글톤패턴
    private static PoolManager m_instance = null;
    const string GAME_OBJECT_NAME = "_PoolManager";
    public static PoolManager Instance
    {
        get
        {
            if (null == m_instance)
            {
                GameObject go = new GameObject(GAME_OBJECT_NAME);
                m_instance = go.AddComponent<PoolManager>();

                DontDestroyOnLoad(go);
            }
            return m_instance;
        }
    }

    /// <summary>
    /// An object counts as free when it is inactive, so a caller must activate what Spawn returns
    /// or the same object can be handed out again.
    /// </summary>
    Dictionary<string, List<GameObject>> m_PoolDict = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// 오브젝트 생성
    /// </summary>
    /// <returns>The spawn.</returns>
    public GameObject Spawn(string type, GameObject obj)
    {
        GameObject go = null;

        if (!m_PoolDict.ContainsKey(type))
        {
            List<GameObject> gameobjects = new List<GameObject>();
            m_PoolDict.Add(type, gameobjects);
        }

        if(m_PoolDict[type].Count > 0)
        {
            for(int i = 0; i < m_PoolDict[type].Count; i++)
            {
                // Destroyed objects compare equal to null in Unity and are dropped; i-- keeps the
                // index on the element that shifts into the freed position.
                if(m_PoolDict[type][i] == null)
                {
                    m_PoolDict[type].RemoveAt(i);
                    i--;
                }
                else if(m_PoolDict[type][i].activeSelf == false)
                {
                    // The scan does not stop here, so the last inactive object in the list is the
                    // one returned.
                    go = m_PoolDict[type][i];
                }
            }
            if(go == null)
            {
                go = GameObject.Instantiate(obj) as GameObject;
                m_PoolDict[type].Add(go);
            }
        }
        else
        {
            go = GameObject.Instantiate(obj) as GameObject;
            m_PoolDict[type].Add(go);
        }
        return go;
    }

    /// <summary>
    /// 오브젝트 소멸
    /// </summary>
    public void Despawn(string type, GameObject obj)
    {
        // Objects not tracked under the given type are ignored.
        if(m_PoolDict.ContainsKey(type))
        {
            if(m_PoolDict[type].Contains(obj))
            {
                for(int i = 0; i < m_PoolDict[type].Count; i++)
                {
                    if(m_PoolDict[type][i] == obj)
                    {
                        m_PoolDict[type][i].SetActive(false);
                    }
                }
            }
        }
    }

    public void ClearAll()
    {
        m_PoolDict.Clear();
    }
}
