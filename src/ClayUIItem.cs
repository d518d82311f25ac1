/*
 * Shows one item object at a time, hiding the one shown before, and restarts the component's
 * Animation with the item's clip.
 */
using UnityEngine;

public class ClayUIItem : MonoBehaviour
{
    public GameObject[] itemObjects;
    public string[] itemObjectAnimation;

    /// <summary>
    /// -1 means nothing is shown yet, so there is nothing to hide.
    /// </summary>
    private int m_lastIdx;

	void Awake () {
        m_lastIdx = -1;
	}

    public void Play( CommonDefine.ItemType itemType )
    {
        // idx indexes both itemObjects and itemObjectAnimation.
        int idx = CommonDefine.ItemTypeToIndex( itemType );

        if( m_lastIdx >= 0 )
        {
            itemObjects[ m_lastIdx ].SetActive( false );
        }

        itemObjects[ idx ].SetActive( true );
        GetComponent<Animation>().Stop();
        GetComponent<Animation>().Play( itemObjectAnimation[ idx ] );

        m_lastIdx = idx;
    }
}
