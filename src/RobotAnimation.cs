/*
 * Plays a named clip on a legacy Animation component and switches on the effect objects listed for
 * that name. Awake fills a lookup from animation name to effect object names. Play and CrossFade
 * first deactivate every effect through Reset and then start the clip. They then activate each
 * effect object whose GameObject name appears in that list and start its particle systems through
 * SetChild. Stop halts the clip and clears the effects in the same way.
 */
using System.Collections.Generic;
using UnityEngine;
using GalleTec;
public class RobotAnimation : MonoBehaviour
{
    public GameObject   [] effect_Objs;
    /// <summary>
    /// Keys are the clip names passed to Play and CrossFade; values are GameObject names matched
    /// against effect_Objs.
    /// </summary>
    private Dictionary<string, string[]>    m_dictAnim = new Dictionary<string, string[]>();
    private string      [] idle1 = { "FX_Robot@idle_01", "FX_Robot@idle_02", "FX_Robot@idle_03" };
    private string      [] idle2 = { "FX_Robot@idle_01", "FX_Robot@idle_02", "FX_Robot@idle01_01" };
    private string      [] idle3 = { "FX_Robot@idle_01", "FX_Robot@idle_02", "FX_Robot@idle_03" };
    private string      [] goldmax1 = { "FX_Robot@idle_01", "FX_Robot@idle_02", "FX_Robot@coin" };
    private string      [] goldmax2 = { "FX_Robot@idle_01", "FX_Robot@idle_02", "FX_Robot@coin01", "FX_Robot@coin01_01" };
    private string      [] pointmax = { "FX_Robot@idle_01", "FX_Robot@idle_02", "FX_Robot@gift_01", "FX_Robot@gift_02" };
    private string      [] levelup = { "FX_Robot@idle_01", "FX_Robot@idle_02", "FX_Robot@lvUp_01", "FX_Robot@lvUp_02" };
    private string      [] entrance = { "FX_Robot@idle_01", "FX_Robot@idle_02", "FX_Robot@idle_03" };
    public Animation    self_Anim;
    
    void Awake()
    {
        // Add throws on a duplicate key, so each name is registered once; Awake must run before
        // any Play or CrossFade call.
        m_dictAnim.Add("idle1", idle1);
        m_dictAnim.Add("idle2", idle2);
        m_dictAnim.Add("idle3", idle3);
        m_dictAnim.Add("goldmax1", goldmax1);
        m_dictAnim.Add("goldmax2", goldmax2);
        m_dictAnim.Add("pointmax", pointmax);
        m_dictAnim.Add("levelup", levelup);
        m_dictAnim.Add("entrance", entrance);
    }

    public void Reset()
    {
        for(int i = 0; i < effect_Objs.Length; i++)
        {
            effect_Objs[i].SetActive(false);
        }
    }

    public bool IsPlaying()
    {
        return self_Anim.isPlaying;
    }

    public void Play(string name, bool isCrossFade)
    {
        // Deactivating everything first keeps effects from an earlier clip from lingering, and it
        // lets the activeSelf check below start each matching effect.
        Reset();

        if(!isCrossFade)
        {
            self_Anim.Play(name);
        }
        else
        {
            self_Anim.CrossFade(name);
        }

        // A name with no entry throws KeyNotFoundException here, after the clip has already
        // started.
        string[]    names = m_dictAnim[name];
        for(int i = 0; i < names.Length; i++)
        {
            for(int j = 0; j < effect_Objs.Length; j++)
            {
                if(effect_Objs[j].name == names[i])
                {
                    // Skips objects already switched on, so an object is activated and its
                    // particles started at most once per call, even if its name repeats in the
                    // list.
                    if(!effect_Objs[j].activeSelf)
                    {
                        effect_Objs[j].SetActive(true);
                        SetChild(effect_Objs[j].transform);
                    }
                }
            }
        }
    }

    public void CrossFade(string name, float time, PlayMode playMode)
    {
        Reset();
        self_Anim.CrossFade(name, time, playMode);

        string[]    names = m_dictAnim[name];
        for(int i = 0; i < names.Length; i++)
        {
            for(int j = 0; j < effect_Objs.Length; j++)
            {
                if(effect_Objs[j].name == names[i])
                {
                    if(!effect_Objs[j].activeSelf)
                    {
                        effect_Objs[j].SetActive(true);
                        SetChild(effect_Objs[j].transform);
                    }
                }
            }
        }
    }

    public void Stop()
    {
        self_Anim.Stop();
        Reset();
    }

    /// <summary>
    /// Walks down the hierarchy, starting each child's ParticleSystem. Recursion continues only
    /// through children that have one, so a system below a child without one is not reached, and
    /// the parent's own ParticleSystem is not played here.
    /// </summary>
    private void SetChild(Transform parent)
    {
        foreach(Transform child in parent)
        {
            if(child.GetComponent<ParticleSystem>() != null)
            {
                child.GetComponent<ParticleSystem>().Play();
                SetChild(child);
            }
        }
    }
}
