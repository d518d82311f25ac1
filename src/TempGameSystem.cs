/// <summary>
/// Exposes the shared base instance typed as TempGameSystem, with no extra initialization.
/// </summary>
public class TempGameSystem : GameSystemBase
{
    public static TempGameSystem Instance
    {
        get { return (TempGameSystem)m_instance; }
    }

    protected override void OnInit()
    {
        
    }
}
