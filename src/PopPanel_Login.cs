using GalleTec;

/// <summary>
/// Shown while the title logs in and loads the account; Title closes it when loading is done.
/// </summary>
public class PopPanel_Login : GamePanel
{
	public UILabel login_Label;

	protected override void OnIn()
	{
		login_Label.text = Localization.GetString("Login", "Title_Login");
	}
}
