using UnityEngine;

/// <summary>
/// 축구(와 골프)에서 쓰는 드래그 입력: DragHelper 의 드래그 값을 그대로 쓴다
/// </summary>
public class SoccerDragHelper : DragHelper
{
}
