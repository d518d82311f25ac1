using UnityEngine;


public struct CommandNoteData
{
    /// <summary>
    /// A 5-bit mask, one bit per listed value.
    /// </summary>
    public int      iOrganic;                                           // 기관 정보 (5bit : SK SW KT PG WX ) 주의!!! 현재 지원기관호출
    /// <summary>
    /// Valid range is 1 to 8.
    /// </summary>
    public int      iCommandNumber;                                     // 구동 번호 (1~8)
    public float    fBaseScore;                                         // 기본 점수
    public float    fBaseTime;                                          // 기본 시간 (메트로놈 thinking tempo)
    public string   strAnimSuccess;                                     // 성공 동작 이름
    public string   strAnimFail;                                        // 실패 동작 이름
}

/// <summary>
/// Per-note timing; the Early and Late windows decide success, and EarlyFailTime decides an early
/// miss.
/// </summary>
public struct NoteData
{
    public FigureNoteManager.eNoteType noteType;                        // 음표 타입
    public float    fLifeTime;                                          // 음표의 수명
    public float    fSpawnTime;                                         // 음표가 생성되는 위치
    public float    fEndTime;                                           // 음표가 사라지는 위치
    public float    fWaitTime;                                          // 대기 시간
    public float    fEarlyFailTime;                                     // 얼리 실패 판정 시간
    public float    fEarlyTime;                                         // 얼리 성공 판정 시간
    public float    fLateTime;                                          // 레이트 성공 판정 시간
    /// <summary>
    /// Same 5-bit mask layout as CommandNoteData.iOrganic.
    /// </summary>
    public int      iOrganic;                                           // 기관 정보 (5bit : SK SW KT PG WX ) 주의!!! 현재 지원기관호출
    public bool     isHidden;                                           // 노트 숨김 체크
}
