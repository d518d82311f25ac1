/*
 * Grows the guide line sprite as the tracked ball moves along z between two marker transforms. The
 * scale is updated only during the Play state while a ball is tracked. Outside the range between
 * the markers, the last scale is kept.
 */
using UnityEngine;

public class TennisNote : MonoBehaviourObject
{
    public UISprite sprite;
    public UISprite lineSprite;
    public ParticleSystem hitParticle;
    public GameObject luckyTime;
    public TennisBall m_currentball;
    public Transform m_notestart;
    public Transform m_noteend;

    private void Start()
    {
    }

    private void Update()
    {
        if(m_currentball == null)
        {
            return;
        }
        else
        {
            if(TennisGameSystem.Instance.CurrentGameState != GameBase.GameState.Play)
            {
                return;
            }
        }
        
        // Requires noteend.z < ball z < notestart.z, so the scale changes only between the
        // markers.
        if (m_currentball._position.z < m_notestart.position.z)
        {
            if(m_currentball._position.z > m_noteend.position.z)
            {
                float ball_z = Mathf.Abs(m_currentball._position.z);
                float start_z = Mathf.Abs(m_notestart.position.z);
                float end_z = Mathf.Abs(m_noteend.position.z);
                // Uses absolute z values and adds up to 0.7 to the scale. With start 10, end 0 and
                // ball 5, the result is |(0-5)/(0-10)|·0.7 = 0.35, giving a scale of 1.35.
                float progress = Mathf.Abs((end_z - ball_z) / (end_z - start_z)) * 0.7f;

                Vector3 scale = lineSprite.transform.localScale;
                scale.x = 1.0f + progress;
                scale.y = 1.0f + progress;
                scale.z = 1.0f + progress;
                lineSprite.transform.localScale = scale;
            }
        }
    }
}
