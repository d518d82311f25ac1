using System;

#if !(UNITY_IOS && UNITY_5) || UNITY_5_5_OR_NEWER
using System.Security.Cryptography;
#endif

#if NETFX_CORE
using MD5 = CodeStage.AntiCheat.Common.MD5;
#endif

namespace CodeStage.AntiCheat.Common
{
	[Serializable]
	public struct ACTkByte4
	{
		#region internal
		public byte b1;
		public byte b2;
		public byte b3;
		public byte b4;
		#endregion
	}
}
