/*
 * Turns a press, a drag and a release into a throw. A press starts a pick unless the current dart
 * is busy or the ray from uiCamera hits the GUI layer. Releasing converts the last normalized drag
 * vector into a force for the current dart. NextRound swaps in the next dart from DartPinManager
 * and resets both the dart and the camera.
 */
using UnityEngine;

public class DartPlayer : MonoBehaviour
{
    public DartCamera dartCamera;
    public DartPinManager dartPinManager;
    public Camera uiCamera; // 스크린 좌표를 월드좌표로 바꿔줌.

    private bool m_isPick = false;

    public Vector3 minForce = new Vector3(-200.0f, 350.0f, 500.0f);
    public Vector3 maxForce = new Vector3(200.0f, 650.0f, 600.0f);

    public Vector3 arrowStartPosition = new Vector3(0.0f, 0.0f, 0.0f);

    private DartPin m_dartPin;

    #region MonoBehaviour
    private void LateUpdate()
    {
        if( DartGameSystem.Instance.IsPlaying)
        {
            // IsThrew stays true only from the release until the next LateUpdate.
            m_isThrew = false;

            if (InputHelper.IsPressed)
            {
                StartPick(InputHelper.TouchPos);
            }

            UpdatePickObject();
        }
        else
        {
            // Leaving play drops a pick in progress without throwing.
            UnPick();
        }

    }
    #endregion

    public void NextRound()
    {
        // During max fever the previous dart is not hidden here and is left to its own timeout in
        // DartPin.
        if( false == DartGameSystem.Instance.IsMaxFever && m_dartPin != null)
        {            
            m_dartPin.Stop();
        }

        m_dartPin = dartPinManager.GetNextArrow();
        m_dartPin.Reset(arrowStartPosition);
        dartCamera.Reset();

        DartGameSystem.Instance.UpdateLuckyCount();
    }

    private void StartPick(Vector3 pos)
    {
        // A press while picking, or while the dart is flying or landed, is ignored.
        if (IsPicking || m_dartPin.IsProcess)
        {
            return;
        }

        // GUI레이어에서 안나게.
        if (Physics.Raycast(uiCamera.ScreenPointToRay(pos), 10000.0f, 1 << LayerMask.NameToLayer("GUI")))
        {
            return;
        }

        m_isPick = true;
    }

    private void StopPick()
    {
        Vector3 delta = DragHelper.LastDragVector01;

        Vector3 force;
        force = new Vector3();
        // With the default limits, a delta of (0, 0.5) gives a force of (0, 500, 600): x = 400 *
        // 0.5 - 200, y = 300 * 0.5 + 350, z = 600 + 0. A delta.x of 0.5 gives x 200 and z 900.
        force.z = maxForce.z + delta.x * maxForce.z;
        force.y = (maxForce.y - minForce.y) * delta.y + minForce.y;
        force.x = (maxForce.x - minForce.x) * (delta.x + 0.5f) + minForce.x;
        m_dartPin.Shot(force);

        if (!DartGameSystem.Instance.IsMaxFever)
        {
            // The camera follows the dart only outside max fever.
            dartCamera.Shot(m_dartPin._transform);
        }

        m_isPick = false;
        m_isThrew = true;
    }

    private void UpdatePickObject()
    {
        if (!IsPicking)
        {
            return;
        }

        if (!InputHelper.IsPress)
        {
            // The shot fires on the first frame the press is no longer held.
            StopPick();
            return;
        }
    }

    public void UnPick()
    {
        m_isPick = false;
    }

    public DartPin CurrentArrow
    {
        get
        {
            return m_dartPin;
        }
    }

    public bool IsPicking
    {
        get
        {
            return m_isPick;
        }
    }

    private bool m_isThrew = false;

    public bool IsThrew
    {
        get
        {
            return m_isThrew;
        }
    }
}
