/*
 * Turns pointer input from InputHelper into drag gestures and exposes them through static
 * properties on one shared component. Update runs once per frame: it clears the one-frame start
 * and end flags, then starts, extends or ends a drag. While the press is held, each new touch
 * position is added to a list of points. A drag is split into a new one when the pointer rests or
 * turns sharply, so one press can produce several drags. Ending a drag stores its first-to-last
 * vector and duration for the Last properties, and the Current properties track the drag in
 * progress.
 */
using UnityEngine;
using System.Collections.Generic;
using static AFootballHelper;

public class AFootballDragHelper : MonoBehaviour
{
    // シングルトンにしておく
    private static AFootballDragHelper m_instance = null;
    /// <summary>
    /// Uses the component already in the scene, or else creates a new GameObject carrying one, so
    /// the static properties work even when none was placed.
    /// </summary>
    private static AFootballDragHelper Instance
    {
        get
        {
            if (m_instance == null) 
            {
                m_instance = GameObject.FindObjectOfType(typeof(AFootballDragHelper)) as AFootballDragHelper;
                if (m_instance == null) 
                {
                    GameObject go = new GameObject("_AFootballDragHelper");
                    m_instance = go.AddComponent<AFootballDragHelper>();
                }
            }
            return m_instance;
        }
    }

    bool        m_isDrag        = false;
    /// <summary>
    /// Points of the current drag, oldest first, with no consecutive duplicates. It is not cleared
    /// when a drag stops, only when a press begins or a drag starts.
    /// </summary>
    LinkedList<Vector3> m_lDragPositions = new LinkedList<Vector3>();
    float       m_dragStartTime    = 0.0f;
    float       m_lastUpdateTime    = 0.0f;
    /// <summary>
    /// These three values decide when UpdateDrag splits a drag: a turn limit in degrees, a minimum
    /// move in touch-position units and a rest time in seconds.
    /// </summary>
    float       dragAngle = 45.0f;
    float       minUpdateDistance = 2.0f;
    float       minUpdateTime = 0.05f;
    bool        m_isDragStarted = false;
    bool        m_isDraged = false;
    Vector3     m_lastDragVector = Vector3.zero;
    float       m_lastDragTime = 0.0f;
    Vector3     m_currentDragVector = Vector3.zero;
    Vector3     m_beforeDragVector = Vector3.zero;
    float       m_currentDragTime = 0.0f;
    /// <summary>
    /// Remembers whether the press was already down last frame, so the point list is cleared only
    /// on the frame a press begins.
    /// </summary>
    bool        m_touchdown = false;

    /// <summary>
    /// ドラッグしているか
    /// </summary>
    public static bool IsDraging
    {
        get
        {
            return Instance.m_isDrag;
        }
    }
    
    /// <summary>
    /// マウスを押されてから、一番最初のドラッグかどうか。
    /// </summary>
    public static bool IsDragStarted
    {
        get
        {
            return Instance.m_isDragStarted;
        }
    }

    /// <summary>
    /// ドラッグが終了したかどうか
    /// </summary>
    public static bool IsDraged
    {
        get
        {
            return Instance.m_isDraged;
        }
    }                

    /// <summary>
    /// 最後に完了したドラッグベクトルを取得
    /// </summary>
    public static Vector3 LastDragVector
    {
        get
        {
            return Instance.m_lastDragVector;    
        }   
    }

    /// <summary>
    /// 画面サイズで正規化された最後のベクトル
    /// </summary>
    public static Vector3 LastDragVector01
    {
        get
        {
            Vector3 v = LastDragVector;
            // Example: a drag of (540, 960) on a 1080 by 1920 screen gives (0.5, 0.5).
            v.x /= Screen.width;
            v.y /= Screen.height;
            return v;
        }
    }


    /// <summary>
    /// Reads the first and last stored points, so the list must hold at least one. Unlike
    /// LastDragVector, it is live during a drag and still valid after the drag ends, until the next
    /// press.
    /// </summary>
    public static Vector3 lLastDragVector
    {
        get
        {
            Vector3 v = Instance.m_lDragPositions.Last.Value - Instance.m_lDragPositions.First.Value;;
            v.x /= Screen.width;
            v.y /= Screen.height;
            return v;
        }
    }

    /// <summary>
    /// ドラッグ中に計算されているベクトル（横方向のみ画面幅で正規化）
    /// </summary>
    public static Vector3 CurrentDragVector01
    {
        get
        {
            var vec = Instance.m_currentDragVector;
            vec.x /= Screen.width;
            return vec;
        }
    }
    
    /// <summary>
    /// ドラッグ中に計算されているベクトルの前回からの差分（加速度に）
    /// </summary>
    public static Vector3 CurrentDragVector02 
    {
        get
        {
            // Both vectors are updated only when a point is recorded, so this is the change per
            // recorded point, not per frame.
            var vec = Instance.m_currentDragVector - Instance.m_beforeDragVector;
            vec.x /= Screen.width;
            return vec;
        }
    }

    /// <summary>
    /// 最後に完了したドラッグ所要時間
    /// </summary>
    public static float LastDragTime
    {
        get
        {
            return Instance.m_lastDragTime;    
        }   
    }


    /// <summary>
    /// ドラッグ中に計算されているベクトル生値
    /// </summary>
    public static Vector3 CurrentDragVector 
    {
        get
        {
            var vec = Instance.m_currentDragVector;
            return vec;
        }
    }

    /// <summary>
    /// ドラッグ中に計算されている所要時間
    /// </summary>
    public static float CurrentDragTime 
    {
        get
        {
            return Instance.m_currentDragTime;
        }
    }

    void Awake ()
    {
        m_instance = this;
    }

    void Update ()
    {
        // Both flags are cleared here before anything else runs, so each is true only during the
        // frame it was set in.
        m_isDragStarted = false;
        m_isDraged      = false;
        if (!m_touchdown) {
            if (InputHelper.IsPress) {
                m_touchdown = true;
                m_lDragPositions.Clear();
            }
        } else {
            if (!InputHelper.IsPress) {
                m_touchdown = false;
            }
        }    

        // A drag continues while IsPress holds and ends on the first frame it does not. A new drag
        // begins only when IsPressed is true.
        if (m_isDrag)
        {
            if (InputHelper.IsPress)
                UpdateDrag();
            else
                StopDrag();
        }
        else
        {
            if (InputHelper.IsPressed)
                StartDrag();
        }
    }


    void StartDrag ()
    {
        Vector3 position = InputHelper.TouchPos;
        
        m_lDragPositions.Clear();
        AddDragPosition(position);

        m_dragStartTime    = TimeHelper.time;
        m_lastUpdateTime    = TimeHelper.time;

        m_isDrag        = true;
        m_isDragStarted = true;
    }

    void StopDrag ()
    {
        m_isDrag = false;

        if(m_lDragPositions.Count > 1) {
            m_lastDragVector    = m_lDragPositions.Last.Value - m_lDragPositions.First.Value;
        } else {
            m_lastDragVector    = Vector3.zero;
        }
        // The duration runs from the latest StartDrag, which may be a split point rather than the
        // original press.
        m_lastDragTime      = TimeHelper.time - m_dragStartTime;

        m_isDraged      = true;
        m_currentDragVector = Vector3.zero;
    }

    void UpdateDrag ()
    {
        Vector3 position = InputHelper.TouchPos;
        // Moves shorter than minUpdateDistance are not recorded. If no point has been added for
        // longer than minUpdateTime, this pause ends the drag and starts a new one at the current
        // position.
        if (Vector3.Distance(position, m_lDragPositions.Last.Value) < minUpdateDistance) {
            var duration = TimeHelper.DurationTime(m_lastUpdateTime);
            if (duration > minUpdateTime) {
                StopDrag();
                StartDrag();
            }
            return;
        }

        if(m_lDragPositions.Count > 1) {
            Vector3 beforeVector    = m_lDragPositions.Last.Value - m_lDragPositions.Last.Previous.Value;
            Vector3 moveVector      = position - m_lDragPositions.Last.Value;
            float   diffAngle       = Vector3.Angle(beforeVector, moveVector);
            
            // Example: a previous step of (10, 0) followed by a move of (0, 10) gives 90 degrees,
            // above the 45 limit, so the drag is ended and restarted here.
            if (diffAngle > dragAngle) {
                StopDrag();
                StartDrag();
            }
        }

        // After a restart the list already holds this position, so AddDragPosition skips it and
        // the else branch below reports a zero vector and a zero time.
        AddDragPosition(position);
        m_lastUpdateTime    = TimeHelper.time;
        if(m_lDragPositions.Count > 1) {
            m_beforeDragVector = m_currentDragVector;
            m_currentDragVector = m_lDragPositions.Last.Value - m_lDragPositions.First.Value;
            m_currentDragTime   = TimeHelper.time - m_dragStartTime;
        } else {
            m_beforeDragVector = m_currentDragVector;
            m_currentDragVector = Vector3.zero;
            m_currentDragTime   = 0;
        }

    }

    void AddDragPosition(Vector3 position)
    {
        if(0 < m_lDragPositions.Count) {
            // Unity's approximate Vector3 equality keeps nearly the same point from being stored
            // twice in a row.
            if(m_lDragPositions.Last.Value == position) {
                return;
            }
        }
        m_lDragPositions.AddLast(position);
    }
}
