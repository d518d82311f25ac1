/*
 * Shows a hit effect that dissolves away over one second. Play moves and scales the object, turns
 * on the HitEffect child and sets m_amount to 1. Update then counts m_amount down to 0, feeds it
 * into the material's slice amount each frame, and hides the child when it reaches zero.
 */
using UnityEngine;

public class AFootballHitEffect : MonoBehaviourObject
{
    GameObject m_hitEffect;
    float m_amount;


	void Start () {
        m_hitEffect = _transform.Find("HitEffect").gameObject;

        m_amount = 0;
        SetMaterial();

        m_hitEffect.SetActive(false);
    }
	
	void Update () {
	    // At m_amount 0 nothing runs, so the material is left alone.
	    if(m_amount > 0)
        {
            m_amount -= Time.deltaTime;
            if(m_amount <= 0)
            {
                m_amount = 0;
                m_hitEffect.SetActive(false);
            }
            SetMaterial();
        }
	}

    public void Play(Vector3 pos, Vector3 scale)
    {
        m_hitEffect.SetActive(true);
        m_amount = 1;

        _position = pos;
        _transform.localScale = scale;
    }

    void SetMaterial()
    {
        m_hitEffect.GetComponent<Renderer>().material.SetFloat("_SliceType", 0);
        // m_amount 1 maps to -1 and 0 maps to 1, so 0.5 gives 0. The slice value rises as the
        // effect fades.
        m_hitEffect.GetComponent<Renderer>().material.SetFloat("_SliceAmount", Mathf.Lerp(1f, -1f, m_amount));
    }
}
