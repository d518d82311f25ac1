/*
 * Lazily created singleton that caches template objects by name and hands out active clones of
 * them. InstantiateMainObject is the shortcut for the entry named by main_resource_name.
 * Destroying the component destroys the cached templates but not clones already handed out.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 장착 장비 prefab을 로드하고 Instantiate 해서 리턴.
/// </summary>
public class IngameEquipResource : MonoBehaviour
{
    public const string main_resource_name = "main";

    private Dictionary<string, GameObject> m_dictObject = new Dictionary<string, GameObject>();

    public static IngameEquipResource Instance
    {
        get
        {
            // Finds an existing component in the scene first and only creates a new holder object
            // when none exists.
            if (m_instance == null)
            {
                m_instance = FindObjectOfType(typeof(IngameEquipResource)) as IngameEquipResource;
                if (m_instance == null)
                {
                    GameObject go = new GameObject("_IngameEquipResource");
                    m_instance = go.AddComponent<IngameEquipResource>();
                }
            }
            return m_instance;
        }
    }
    private static IngameEquipResource m_instance;

    public GameObject InstantiateMainObject()
    {
        return InstantiateObject(main_resource_name);
    }

    public GameObject InstantiateObject(string name)
    {
        // Loads a template on the first request for a name, then reads it from the cache. Clones
        // are activated whatever the template's active state.
        if (m_dictObject.ContainsKey(name) == false)
            LoadEquip(name);

        GameObject go = Instantiate(m_dictObject[name]);
        go.SetActive(true);

        return go;
    }

    void OnDestroy()
    {
        foreach (KeyValuePair<string, GameObject> pair in m_dictObject)
        {
            if (pair.Value != null)
                DestroyImmediate(pair.Value);
        }
        m_dictObject.Clear();
    }

    private void LoadEquip(string name)
    {
    }
}
