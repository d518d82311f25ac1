/*
 * Scores darts that enter the board's trigger. The dart's position becomes a distance from
 * scoreCenterTransform and an angle from the direction toward scoreCenterUpTransform. The first
 * targetPoints row whose distance and angle ranges hold the dart gives the sector score, the
 * multiplier and whether it is a bull. A match goes to DartGameSystem as a hit with the dart's
 * lucky type, and no match goes as a miss. Either way the dart's collider is turned off and the
 * board's animation timeline pauses until NextRound resumes it. NextRound also decides, from fever
 * and sport item mode, whether this board is shown at all.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using static LuckySystem;

public class DartTarget : MonoBehaviourObject
{
    public Transform scoreCenterTransform;
    public Transform scoreCenterUpTransform;

    public AnimationTimeLine animationTimeLine;

    public bool isMaxFeverTarget = false;
    public bool isSportItemTarget = false;

    /// <summary>
    /// Being serializable, the table shows in the inspector, and values saved on a prefab or scene
    /// replace the initializer below.
    /// </summary>
    [Serializable]
    public class TargetPoint
    {
        /// <summary>
        /// Both distance and degree ranges are half-open, start included and end excluded;
        /// distances are world units measured from scoreCenterTransform.
        /// </summary>
        public float startDistance;
        public float endDistance;
        public float startDegree;
        public float endDegree;
        /// <summary>
        /// score is the sector value and scoreBonus the multiplier passed on with it; isBull marks
        /// the two centre rings.
        /// </summary>
        public float score;
        public float scoreBonus;
        public bool isBull;

        public TargetPoint(float _startDistance, float _endDistance, float _startDegree, float _endDegree, float _score, float _scoreBonus, bool _isBull)
        {
            startDistance = _startDistance;
            endDistance = _endDistance;
            startDegree = _startDegree;
            endDegree = _endDegree;
            score = _score;
            scoreBonus = _scoreBonus;
            isBull = _isBull;
        }
    }

    /// <summary>
    /// Rows are searched in order and the first match wins. With the defaults the rings run out
    /// from the centre: bull with multiplier 2 up to 0.055 and bull with 1 up to 0.124, then
    /// single, triple, single and double rings of sixteen 22.5-degree sectors each, ending at
    /// 0.542. Anything farther out matches no row.
    /// </summary>
    public TargetPoint[] targetPoints = new TargetPoint[]
    {
        //                                      start dis, end dis, start deg, end deg, score, bonus, bull

        new TargetPoint(    0.0f,   0.055f,     0.0f,   360.0f,      25.0f,      2.0f,  true),    // 불스아이
        new TargetPoint(  0.055f,   0.124f,     0.0f,   360.0f,      25.0f,      1.0f,  true),    // 불스

        new TargetPoint(  0.124f,   0.238f,     0.0f,    22.5f,      20.0f,      1.0f,  false),
        new TargetPoint(  0.124f,   0.238f,    22.5f,     45.0f,       5.0f,      1.0f,  false),
        new TargetPoint(  0.124f,   0.238f,    45.0f,     67.5f,      18.0f,      1.0f,  false),
        new TargetPoint(  0.124f,   0.238f,    67.5f,     90.0f,       9.0f,      1.0f,  false),
        new TargetPoint(  0.124f,   0.238f,    90.0f,    112.5f,      16.0f,      1.0f,  false),
        new TargetPoint(  0.124f,   0.238f,   112.5f,    135.0f,      10.0f,      1.0f,  false),
        new TargetPoint(  0.124f,   0.238f,   135.0f,    157.5f,      17.0f,      1.0f,  false),
        new TargetPoint(  0.124f,   0.238f,   157.5f,    180.0f,      13.0f,      1.0f,  false),
        new TargetPoint(  0.124f,   0.238f,   180.0f,    202.5f,       7.0f,      1.0f,  false),
        new TargetPoint(  0.124f,   0.238f,   202.5f,    225.0f,      19.0f,      1.0f,  false),
        new TargetPoint(  0.124f,   0.238f,   225.0f,    247.5f,       8.0f,      1.0f,  false),
        new TargetPoint(  0.124f,   0.238f,   247.5f,    270.0f,      15.0f,      1.0f,  false),
        new TargetPoint(  0.124f,   0.238f,   270.0f,    292.5f,      11.0f,      1.0f,  false),
        new TargetPoint(  0.124f,   0.238f,   292.5f,    315.0f,      14.0f,      1.0f,  false),
        new TargetPoint(  0.124f,   0.238f,   315.0f,    337.5f,      12.0f,      1.0f,  false),
        new TargetPoint(  0.124f,   0.238f,   337.5f,    360.0f,       6.0f,      1.0f,  false),

        // 트리플.
        new TargetPoint(   0.238f,   0.31f,     0.0f,    22.5f,      20.0f,      3.0f,  false),
        new TargetPoint(   0.238f,   0.31f,    22.5f,     45.0f,       5.0f,      3.0f,  false),
        new TargetPoint(   0.238f,   0.31f,    45.0f,     67.5f,      18.0f,      3.0f,  false),
        new TargetPoint(   0.238f,   0.31f,    67.5f,     90.0f,       9.0f,      3.0f,  false),
        new TargetPoint(   0.238f,   0.31f,    90.0f,    112.5f,      16.0f,      3.0f,  false),
        new TargetPoint(   0.238f,   0.31f,   112.5f,    135.0f,      10.0f,      3.0f,  false),
        new TargetPoint(   0.238f,   0.31f,   135.0f,    157.5f,      17.0f,      3.0f,  false),
        new TargetPoint(   0.238f,   0.31f,   157.5f,    180.0f,      13.0f,      3.0f,  false),
        new TargetPoint(   0.238f,   0.31f,   180.0f,    202.5f,       7.0f,      3.0f,  false),
        new TargetPoint(   0.238f,   0.31f,   202.5f,    225.0f,      19.0f,      3.0f,  false),
        new TargetPoint(   0.238f,   0.31f,   225.0f,    247.5f,       8.0f,      3.0f,  false),
        new TargetPoint(   0.238f,   0.31f,   247.5f,    270.0f,      15.0f,      3.0f,  false),
        new TargetPoint(   0.238f,   0.31f,   270.0f,    292.5f,      11.0f,      3.0f,  false),
        new TargetPoint(   0.238f,   0.31f,   292.5f,    315.0f,      14.0f,      3.0f,  false),
        new TargetPoint(   0.238f,   0.31f,   315.0f,    337.5f,      12.0f,      3.0f,  false),
        new TargetPoint(   0.238f,   0.31f,   337.5f,    360.0f,       6.0f,      3.0f,  false),

        // 안쪽 단일 1점짜리
        new TargetPoint(    0.31f,  0.473f,     0.0f,    22.5f,      20.0f,      1.0f,  false),
        new TargetPoint(    0.31f,  0.473f,    22.5f,     45.0f,       5.0f,      1.0f,  false),
        new TargetPoint(    0.31f,  0.473f,    45.0f,     67.5f,      18.0f,      1.0f,  false),
        new TargetPoint(    0.31f,  0.473f,    67.5f,     90.0f,       9.0f,      1.0f,  false),
        new TargetPoint(    0.31f,  0.473f,    90.0f,    112.5f,      16.0f,      1.0f,  false),
        new TargetPoint(    0.31f,  0.473f,   112.5f,    135.0f,      10.0f,      1.0f,  false),
        new TargetPoint(    0.31f,  0.473f,   135.0f,    157.5f,      17.0f,      1.0f,  false),
        new TargetPoint(    0.31f,  0.473f,   157.5f,    180.0f,      13.0f,      1.0f,  false),
        new TargetPoint(    0.31f,  0.473f,   180.0f,    202.5f,       7.0f,      1.0f,  false),
        new TargetPoint(    0.31f,  0.473f,   202.5f,    225.0f,      19.0f,      1.0f,  false),
        new TargetPoint(    0.31f,  0.473f,   225.0f,    247.5f,       8.0f,      1.0f,  false),
        new TargetPoint(    0.31f,  0.473f,   247.5f,    270.0f,      15.0f,      1.0f,  false),
        new TargetPoint(    0.31f,  0.473f,   270.0f,    292.5f,      11.0f,      1.0f,  false),
        new TargetPoint(    0.31f,  0.473f,   292.5f,    315.0f,      14.0f,      1.0f,  false),
        new TargetPoint(    0.31f,  0.473f,   315.0f,    337.5f,      12.0f,      1.0f,  false),
        new TargetPoint(    0.31f,  0.473f,   337.5f,    360.0f,       6.0f,      1.0f,  false),

        // 안쪽 더블 2점짜리
        new TargetPoint(  0.473f,   0.542f,     0.0f,    22.5f,      20.0f,      2.0f,  false),
        new TargetPoint(  0.473f,   0.542f,    22.5f,     45.0f,       5.0f,      2.0f,  false),
        new TargetPoint(  0.473f,   0.542f,    45.0f,     67.5f,      18.0f,      2.0f,  false),
        new TargetPoint(  0.473f,   0.542f,    67.5f,     90.0f,       9.0f,      2.0f,  false),
        new TargetPoint(  0.473f,   0.542f,    90.0f,    112.5f,      16.0f,      2.0f,  false),
        new TargetPoint(  0.473f,   0.542f,   112.5f,    135.0f,      10.0f,      2.0f,  false),
        new TargetPoint(  0.473f,   0.542f,   135.0f,    157.5f,      17.0f,      2.0f,  false),
        new TargetPoint(  0.473f,   0.542f,   157.5f,    180.0f,      13.0f,      2.0f,  false),
        new TargetPoint(  0.473f,   0.542f,   180.0f,    202.5f,       7.0f,      2.0f,  false),
        new TargetPoint(  0.473f,   0.542f,   202.5f,    225.0f,      19.0f,      2.0f,  false),
        new TargetPoint(  0.473f,   0.542f,   225.0f,    247.5f,       8.0f,      2.0f,  false),
        new TargetPoint(  0.473f,   0.542f,   247.5f,    270.0f,      15.0f,      2.0f,  false),
        new TargetPoint(  0.473f,   0.542f,   270.0f,    292.5f,      11.0f,      2.0f,  false),
        new TargetPoint(  0.473f,   0.542f,   292.5f,    315.0f,      14.0f,      2.0f,  false),
        new TargetPoint(  0.473f,   0.542f,   315.0f,    337.5f,      12.0f,      2.0f,  false),
        new TargetPoint(  0.473f,   0.542f,   337.5f,    360.0f,       6.0f,      2.0f,  false),
    };

    #region MonoBehaviour
    private void Awake()
    {
        if(animationTimeLine == null)
        {
            // Falls back to a component on this object when none was assigned.
            animationTimeLine = GetComponent<AnimationTimeLine>();
        }
    }

    private void Update()
    {
        // The timeline is driven by the game's clock, not by Unity's own animation time.
        animationTimeLine.UpdateTime(DartGameSystem.Instance.CurrentTime);
    }
    #endregion

    private void OnTriggerEnter(Collider other)
    {
        // Only colliders carrying a DartPin count; anything else entering the trigger is ignored.
        DartPin dartArrow = other.GetComponent<DartPin>();

        if (null != dartArrow)
        {
            bool isBull;                                    // output value
            ObscuredFloat scoreBonus;                       // output value
            ObscuredFloat score = GetHitLine(dartArrow._position, out isBull, out scoreBonus);

            // Every default row has a positive score and multiplier, so a miss here means no row
            // matched, as for a dart farther than 0.542 from the centre.
            if (0.0f >= score || 0.0f >= scoreBonus)
            {
                DartGameSystem.Instance.Miss();
            }
            else
            {
                DartGameSystem.Instance.Hit(score, isBull, scoreBonus, dartArrow.luckyPinType);
            }

            // Turning off the dart's collider keeps it from entering the trigger again before its
            // next Reset.
            dartArrow.TargetHit();
            animationTimeLine.PauseAnimationTimeLine();

            return;
        }
    }

    public void NextRound()
    {
        animationTimeLine.ResumeAnimationTimeLine();

        // The board shows only when its flags fit the mode. Under max fever only fever boards
        // show, whatever isSportItemTarget says. Otherwise only non-fever boards whose
        // isSportItemTarget equals IsSportItemMode show, so a plain board is hidden both in fever
        // and in sport item mode.
        bool active = false;

        if( DartGameSystem.Instance.IsMaxFever && isMaxFeverTarget)
        {
            active = true;
        }
        if (false == DartGameSystem.Instance.IsMaxFever && false == isMaxFeverTarget)
        {
            if (DartGameSystem.Instance.IsSportItemMode && isSportItemTarget)
            {
                active = true;
            }
            else if (false == DartGameSystem.Instance.IsSportItemMode && false == isSportItemTarget)
            {
                active = true;
            }
        }

        SetActive(active);
    }

    /// <summary>
    /// 해당 과녁 위치에 화살이 꼿혔는지 체크하는 함수.
    /// </summary>
    private ObscuredFloat GetHitLine(Vector3 point, out bool isBull, out ObscuredFloat scoreBonus)
    {
        // Distance in world space from the centre, compared directly with the table ranges.
        float distance = Vector3.Distance(scoreCenterTransform.position, point);

        Vector3 upVector = (scoreCenterUpTransform.position - scoreCenterTransform.position);
        Vector3 pinPoint = (point - scoreCenterTransform.position);

        // Vector3.Angle returns 0 to 180 degrees with no side, so the cross product below picks
        // the side.
        float degree = Vector3.Angle(upVector, pinPoint);

        Vector3 cross = Vector3.Cross(upVector, pinPoint);
        // Only the z component of the cross product is read, so the side is judged about the world
        // z axis. A dart 30 degrees off the up direction reads 30 on one side, landing in the 22.5
        // to 45 sector that scores 5. On the other side it reads -30, later 330, landing in the
        // 315 to 337.5 sector that scores 12.
        if (cross.z > 0.0f)
        {
            degree = -degree;
        }

        TargetPoint targetPoint = GetTargetPoint(distance, degree);

        if (targetPoint == null)
        {
            // No row matched, so score and multiplier are zero, which OnTriggerEnter treats as a
            // miss.
            isBull = false;
            scoreBonus = 0.0f;
            return 0.0f;
        }

        isBull = targetPoint.isBull;
        scoreBonus = targetPoint.scoreBonus;

        return targetPoint.score;
    }

    private TargetPoint GetTargetPoint(float distance, float angle)
    {
        if (angle < 0)
        {
            // Negative angles from GetHitLine are moved into 0 to 360; for example -30 becomes
            // 330.
            angle += 360.0f;
        }

        // Keeps the value below 360 so it fits the half-open end of the last sector.
        angle %= 360.0f;

        foreach (TargetPoint targetPoint in targetPoints)
        {
            if (targetPoint.startDistance <= distance && distance < targetPoint.endDistance && targetPoint.startDegree <= angle && angle < targetPoint.endDegree)
            {
                return targetPoint;
            }
        }

        // Null when the point falls outside every row.
        return null;
    }
}
