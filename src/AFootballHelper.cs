/*
 * Supplies shared tools for the football game. A debug line renderer and a swipe recorder are
 * created once in Awake and exposed as statics. The swipe recorder samples touch positions every
 * FixedUpdate while active, and the line is drawn and emptied every Update. TimeChecker measures
 * intervals against the game system clock. A set of static helpers covers clamped linear mapping,
 * child lookup, quadratic Bezier points, and projectile positions and launch velocities on a
 * fixed-timestep gravity model.
 */
using UnityEngine;
using System.Collections.Generic;

public class AFootballHelper : MonoBehaviour
{
    /// <summary>
    /// Gathers points during a frame and pushes them to a LineRenderer when Render is called.
    /// </summary>
    public class Line3D
    {
        LineRenderer line;
        Material material;

        public Line3D(GameObject gObject)
        {
            line = gObject.AddComponent<LineRenderer>();
            line.SetWidth(0.05f, 0.05f);
            line.SetVertexCount(0);
            line.material = new Material(Shader.Find("Particles/Additive"));
            line.GetComponent<Renderer>().enabled = true;
        }

        public void AddPoint(Vector3 point)
        {
            // Points go into the static list shared by every Line3D instance.
            lines.Add(point);
        }

        public void Clear()
        {
            lines.Clear();
        }

        public void Render()
        {
            if (lines.Count == 0)
            {
                return;
            }

            // The vertex count shrinks or grows to match. An empty list returns early, so the
            // previous shape stays on screen.
            line.SetVertexCount(lines.Count);

            for (int i = 0; i < lines.Count; i++)
            {
                line.SetPosition(i, lines[i]);
            }

            lines.Clear();
        }

        static List<Vector3> lines = new List<Vector3>();
    }

    /// <summary>
    /// Records a swipe as points in the main camera's local space, with a timestamp on each. It
    /// tracks the vertical extent and whether the swipe crossed a world-height line.
    /// </summary>
    public class Drag
    {
        public class PointInfo
        {
            public float time;
            public Vector3 pos = Vector3.zero;
            public Vector3 dir = Vector3.zero;
        }

        public List<PointInfo> points = new List<PointInfo>();

        /// <summary>
        /// A world-space height. A sample at or above it while active marks the swipe as out of
        /// range.
        /// </summary>
        float maxLine;

        float minHeight;
        float maxHeight;

        float startTime;
        float duration;

        bool isPlay;
        bool isOut;

        public Drag()
        {
            Stop();
        }

        public void AddPoint2D(Vector3 v, float currentTime)
        {
            // The ray origin is the touch point on the camera's near plane, in world space.
            Ray ray = Camera.main.ScreenPointToRay(v);

            if (isPlay)
            {
                if (ray.origin.y >= maxLine)
                {
                    isOut = true;
                }
            }

            PointInfo point = new PointInfo();
            point.pos = Camera.main.transform.InverseTransformPoint(ray.origin);
            point.time = currentTime;

            if (points.Count > 0)
            {
                // The previous point's dir is the step to this sample, and the newest point's dir
                // stays zero. A zero-length step means the finger did not move, so the sample is
                // dropped.
                points[points.Count - 1].dir = point.pos - points[points.Count - 1].pos;

                if (points[points.Count - 1].dir.magnitude <= 0f)
                {
                    return;
                }
            }

            // Start resets maxHeight to -9999 and minHeight to 9999, so the first kept point sets
            // both.
            if (point.pos.y >= maxHeight)
            {
                maxHeight = point.pos.y;
            }

            if (point.pos.y <= minHeight)
            {
                minHeight = point.pos.y;
            }
            points.Add(point);
        }

        /// <summary>
        /// Same as AddPoint2D, but takes a world point directly instead of a screen position.
        /// </summary>
        public void AddPoint3D(Vector3 v, float currentTime)
        {
            if (isPlay)
            {
                if (v.y >= maxLine)
                {
                    isOut = true;
                }
            }

            PointInfo point = new PointInfo();
            point.pos = Camera.main.transform.InverseTransformPoint(v);
            point.time = currentTime;

            if (points.Count > 0)
            {
                points[points.Count - 1].dir = point.pos - points[points.Count - 1].pos;

                if (points[points.Count - 1].dir.magnitude <= 0f)
                {
                    return;
                }
            }

            if (point.pos.y >= maxHeight)
            {
                maxHeight = point.pos.y;
            }

            if (point.pos.y <= minHeight)
            {
                minHeight = point.pos.y;
            }

            points.Add(point);
        }


        /// <summary>
        /// Must be called before sampling. It arms the out-of-range check, resets the height
        /// extent, empties the points and starts the duration clock.
        /// </summary>
        public void Start(float _maxLine, float _duration)
        {
            isPlay = true;
            isOut = false;

            startTime = AFootballGameSystem.Instance.CurrentTime;
            
            maxLine = _maxLine;

            duration = _duration;

            maxHeight = -9999f;
            minHeight = 9999f;

            Clear();
        }

        public void Update()
        {
            // Called from FixedUpdate, so swipe samples come at the physics rate.
            if (isPlay && InputHelper.IsPress)
            {
                AddPoint2D(InputHelper.TouchPos, AFootballGameSystem.Instance.CurrentTime);
            }
        }

        public void Stop()
        {
            isPlay = false;

            Clear();
        }

        public void Clear()
        {
            points.Clear();
        }

        public bool IsDraging()
        {
            return isPlay;
        }

        public bool OutRange()
        {
            return isOut;
        }

        public int GetCount()
        {
            return points.Count;
        }

        /// <summary>
        /// The vertical extent of the swipe in camera space; it is 0 when only one point has been
        /// kept.
        /// </summary>
        public float getHeight()
        {
            return maxHeight - minHeight;
        }

        public bool Duration()
        {
            return ((AFootballGameSystem.Instance.CurrentTime - startTime) >= duration);
        }

        /// <summary>
        /// Only logs the turn angle and time gap between consecutive nonzero directions, for
        /// inspection.
        /// </summary>
        public void CalcPettern(bool _isOut)
        {
            if (!_isOut)
            {
                Debug.Log("!isOut Pattern === )( curve draw");

                Debug.Log(">>> calculation_start");

                Vector3 prevDir = Vector3.zero;
                float prevTime = 0f;

                foreach (PointInfo point in points)
                {
                    if (prevDir == Vector3.zero)
                    {
                        prevDir = point.dir;
                        prevTime = point.time;
                        continue;
                    }

                    if (point.dir == Vector3.zero)
                    {
                        continue;
                    }

                    Debug.Log(Vector3.Angle(prevDir.normalized, point.dir.normalized) + " [" + prevTime + " | " + point.time + " @ " + (point.time - prevTime) + "] " );

                    prevDir = point.dir;
                    prevTime = point.time;
                }

                Debug.Log(">>> calculation_finish");
            }
        }

        /// <summary>
        /// Average velocity from startIndex to the last point. For example, points at t=0 with y=0
        /// and t=0.2 with y=1 give (0, 5, 0). Fewer than two points, or an index past the end,
        /// returns zero.
        /// </summary>
        public Vector3 GetMagnitude(int startIndex = 0)
        {
            if (points.Count < 2 || startIndex >= points.Count)
            {
                return Vector3.zero;
            }

            float deltaTime = points[points.Count - 1].time - points[startIndex].time;
            return (points[points.Count - 1].pos - points[startIndex].pos) / deltaTime;
        }

        public Vector3 GetVector(int startIndex = 0)
        {
            if (points.Count < 2 || startIndex >= points.Count)
            {
                return Vector3.zero;
            }

            // Net displacement without the time division.
            return points[points.Count - 1].pos - points[startIndex].pos;
        }
    }

    /// <summary>
    /// Tracks elapsed time, remaining time and the per-call delta against the game system clock
    /// rather than Unity's time.
    /// </summary>
    public class TimeChecker
    {
        float startTime;
        float duration;
        float deltaTime;
        float prevTime;
        bool isPlay;

        public bool IsPlay
        {
            get
            {
                return isPlay;
            }
        }

        public TimeChecker()
        {
            Stop();
        }

        public void Start(float _startTime, float _duration)
        {
            startTime = _startTime;
            prevTime = _startTime;
            duration = _duration;
            deltaTime = 0;
            isPlay = true;
        }

        public void Stop()
        {
            startTime = 0;
            duration = 0;
            deltaTime = 0;
            prevTime = 0;
            isPlay = false;
        }

        public void Update()
        {
            // The delta is the clock change between two Update calls; the first call after Start
            // measures from the start time.
            deltaTime = AFootballGameSystem.Instance.CurrentTime - prevTime;

            prevTime = AFootballGameSystem.Instance.CurrentTime;
        }

        public bool Duration()
        {
            return (TotalTime() >= duration);
        }

        public float TotalTime()
        {
            return AFootballGameSystem.Instance.CurrentTime - startTime;
        }

        public float DeltaTime()
        {
            return deltaTime;
        }

        public float RemainingTime()
        {
            // Becomes negative once the duration has passed.
            return duration - TotalTime();
        }
    }

    public static Line3D line;
    public static Drag drag;

    /// <summary>
    /// Maps x from [x0, x1] to [y0, y1], clamped at both ends. With 0..10 mapped to 0..100, x=2.5
    /// gives a=10, b=0 and a result of 25, while x=12 gives 100.
    /// </summary>
    public static float Liner(float x0, float x1, float x, float y0, float y1)
    {
        if (x > x1)
        {
            return y1;
        }

        if (x < x0)
        {
            return y0;
        }

        float a = (y1 - y0) / (x1 - x0);
        float b = -a * x0 + y0;

        return (a * x) + b;
    }


    /// <summary>
    /// Searches only direct children of the named root and returns the first name match, or null.
    /// The root object must exist in the scene.
    /// </summary>
    public static GameObject FindChild(string root, string name)
    {
        Transform _transform = GameObject.Find(root).GetComponent<Transform>();

        foreach (Transform _obj in _transform)
        {
            if (_obj.gameObject.name == name)
            {
                return _obj.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Appends to the caller's list without clearing it.
    /// </summary>
    public static void GetChildList(GameObject root, List<GameObject> childs)
    {
        Transform _transform = root.GetComponent<Transform>();

        foreach (Transform _obj in _transform)
        {
            childs.Add(_obj.gameObject);
        }
    }

    /// <summary>
    /// Position after timeStep fixed steps when velocity is updated before position each step. The
    /// gravity term sums 1+2+...+n = (n²+n)/2 steps of g·dt². With n=1 the result is p + v·dt +
    /// g·dt².
    /// </summary>
    public static Vector3 GetTrajectoryPoint(Vector3 startPosition, Vector3 startVelocity, float timeStep)
    {
        float deltaTimeStep = Time.fixedDeltaTime;
        Vector3 MoveStep = deltaTimeStep * startVelocity;
        Vector3 GravityStep = deltaTimeStep * deltaTimeStep * Physics.gravity;
        return startPosition + timeStep * MoveStep + (timeStep * timeStep + timeStep) * GravityStep * 0.5f;
    }

    public static float _bezier3(float p0, float p1, float p2, float t)
    {
        // Quadratic Bezier weights. At t=0.5 they are 0.25, 0.5 and 0.25.
        return p0 * (1 - t) * (1 - t) + 2 * p1 * (1 - t) * t + p2 * t * t;
    }

    public static Vector3 Bezier3(Vector3 v0, Vector3 v1, Vector3 v2, float t)
    {
        Vector3 bezier = Vector3.zero;
        bezier.x = _bezier3(v0.x, v1.x, v2.x, t);
        bezier.y = _bezier3(v0.y, v1.y, v2.y, t);
        bezier.z = _bezier3(v0.z, v1.z, v2.z, t);

        return bezier;
    }

    /// <summary>
    /// The inputs must be unit vectors. Otherwise the dot product can leave [-1, 1], and Acos then
    /// returns NaN.
    /// </summary>
    public static float Angle(Vector3 from, Vector3 to)
    {
        float dot = Vector3.Dot(from, to);
        return Mathf.Acos(dot) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Inverts GetTrajectoryPoint. lob seconds becomes n = lob × step rate (0.02 s steps give 50
    /// per second). It then solves the target equation for the launch velocity and divides by dt to
    /// get units per second.
    /// </summary>
    public static Vector3 GetTrajectoryVelocity(Vector3 startPosition, Vector3 targetPosition, float lob)
    {
        float deltaTimeStep = Time.fixedDeltaTime;
        float fixedHz = Mathf.Ceil(1f / deltaTimeStep);

        float _time = lob * fixedHz;
        Vector3 _distance = deltaTimeStep * deltaTimeStep * Physics.gravity;
        Vector3 b = targetPosition;
        Vector3 a = startPosition;

        Vector3 velocity = ((a + ((_time * _time) + _time) * _distance / 2f) - b) * -1f / _time;

        velocity /= deltaTimeStep;

        return velocity;
    }

    void Awake()
    {
        // The statics are replaced each time any instance wakes.
        line = new Line3D(this.gameObject);
        drag = new Drag();
    }

    void FixedUpdate()
    {
        if (drag != null)
        {
            drag.Update();
        }
    }
    void Update()
    {
        if (line != null)
        {
            line.Render();
        }
    }
}
