using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.UI;



public static class Device
{
	public static bool CheckAppInstalled (string id)
	{
		#if UNITY_ANDROID
		return CheckAppInstalledAndroid (id);
		#else
		return false;
		#endif
	}
	#if UNITY_ANDROID
	private static bool CheckAppInstalledAndroid(string bundleId){

		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageMgr = currentActivity.Call<AndroidJavaObject>("getPackageManager");

		Debug.Log (" ********LaunchOtherApp ");
		AndroidJavaObject intent = null;
		try {
			intent = packageMgr.Call<AndroidJavaObject>("getLaunchIntentForPackage",bundleId);
		}catch(System.Exception e){
			Debug.Log("exception"+e.Message);
		}
		if(intent == null){
			return false;
		}
		return true;
	}
	#endif

	public static  void ShareText(string title,string message){

		ShareSheet shareSheet = new ShareSheet();
		shareSheet.Text = title +"\r\n"+message;

		NPBinding.UI.SetPopoverPointAtLastTouchPosition();
		NPBinding.Sharing.ShowView( shareSheet, (eShareResult _result)=>{
		});
	}


	public static bool LaunchApp(string packageId){
		#if !UNITY_EDITOR && UNITY_ANDROID
		return LaunchAppAndroid(packageId);
		#endif

		return false;
	}

	public static bool LaunchAppAndroid(string packagedId){
		#if UNITY_ANDROID
		AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageMgr = currentActivity.Call<AndroidJavaObject>("getPackageManager");
		AndroidJavaObject intent = packageMgr.Call<AndroidJavaObject>("getLaunchIntentForPackage",packagedId);

		if(intent == null){
			return false;
		}

		currentActivity.Call("startActivity",intent);
		return true;
		#endif
		return false;
	}
}
