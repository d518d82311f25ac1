// The maker's ad API: rewarded video ads, shown by the platform SDK (stubs/Plugins/GalleTecSDK), which has none here.
using GalleTec.SDK;

namespace GalleTec
{
	public static class ADAPI
	{
		public delegate void OnCallback(bool isSuccess, object userData);

		public static void Init()
		{
		}

		/// <summary>Shows a rewarded video; the callback says whether it was watched to the end.</summary>
		public static void ShowVideoAd(string adUnitID, OnCallback callback, object userData = null)
		{
			GalleTecSDK.Post(delegate() { if (callback != null) callback(GalleTecSDK.ShowVideoAd(adUnitID), userData); });
		}
	}
}
