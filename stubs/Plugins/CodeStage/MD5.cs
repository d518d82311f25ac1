// Stands in for the Anti-Cheat Toolkit's CodeStage.AntiCheat.Common.MD5 (its MD5 for platforms without one): real MD5 via System.Security.Cryptography.
namespace CodeStage.AntiCheat.Common
{
	public class MD5
	{
		public static MD5 Create() { return new MD5(); }

		public byte[] ComputeHash(byte[] input) { return System.Security.Cryptography.MD5.HashData(input); }
	}
}
