/// <summary>
/// 컬링 아이템 상자: 시트 위 정해진 자리 중 하나에 나타나고, 스톤이 닿으면 아이템 (다트 아이템 상자와 같다)
/// </summary>
public class CurlingItemBox : DartItemBox
{
}
