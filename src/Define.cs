/// <summary>
/// Names shared across the lobby: pool keys handed to PoolManager.Spawn and Despawn.
/// </summary>
public static class Define
{
	public static class Prefab
	{
		public const string UpgradeCharacterLevel = "UpgradeCharacterLevel";
	}
}
