/// <summary>
/// 스키점프 카메라의 스프링 카메라 설정 (SkiJumpCamera 가 하나 가진다)
/// </summary>
public class SkiJumpSpringCamera
{
}
