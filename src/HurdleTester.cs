/*
 * Toggles a flag with an on-screen TESTER button in the top-left corner.
 */
using UnityEngine;

public class HurdleTester : MonoBehaviour 
{
    private bool m_isShow;

    private void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 100), "TESTER"))
        {
            this.m_isShow = !m_isShow;
        }

        if (this.m_isShow)
        {
          
        }
    }
}
