/*
 * While a big banner is active, ShowBigBanner closes the bottom banner. It then shows a big native
 * ad for OPPO, VIVO, MOMOYU and any unlisted type, a throttled full video for ERSANSAN, and
 * nothing for the other listed types. On disable it restores the bottom banner.
 */
using UnityEngine;

public class ShowBigBanner : MonoBehaviour
{
	void OnEnable ()
	{
		CytarenSdk.Instance.CloseBanner();

		switch(CytarenSdk.Instance.CurrentSdkType)
		{
			case AdSdkType.NONE:
				break;
			case AdSdkType.OPPO:
			case AdSdkType.VIVO:
			case AdSdkType.MOMOYU:
			default:
				CytarenSdk.Instance.ShowBigNativeBottom();
				break;
			case AdSdkType.ERSANSAN:
				CytarenSdk.PlayFullVideoTime();
				break;
			case AdSdkType.MI:
			case AdSdkType.HUAWEI:
			case AdSdkType.PANGOLIN:
			case AdSdkType.MGC:
				break;
		}
	}
	void OnDisable()
	{
		CytarenSdk.Instance.CloseBigNative();
		CytarenSdk.Instance.ShowBannerBottom();
	}
}
