/*
 * One row of an invite reward table: Play shows the required friend count and its rewards, and
 * remembers that count for UpdateCount.
 */
using UnityEngine;

public class InviteRewardSlot : MonoBehaviour 
{
    public UILabel      friend_Label;
    public UILabel      gem_Label;
    public UILabel      coin_Label;
    public UILabel      stamina_Label;
    
    public UISprite      background_Sprite;
    
    private int     m_Count;

    public void Play(int friendCount, int gemCount, int coinCount, int staminaCount)
    {
        m_Count = friendCount;
        
        friend_Label.text = friendCount.ToString();
        gem_Label.text = gemCount.ToString();
        coin_Label.text = coinCount.ToString();
        stamina_Label.text = staminaCount.ToString();
        
    }
    
    /// <summary>
    /// Highlights the row once the count reaches the threshold. With a threshold of 5, a count of 5
    /// or 6 turns it yellow and a count of 4 leaves it white.
    /// </summary>
    public void UpdateCount(int count)
    {
        if(count >= m_Count)
        {
            background_Sprite.color = Color.yellow;
        }else{
            background_Sprite.color = Color.white;
        }
    }
}
