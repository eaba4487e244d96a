/*
 * Forwards currency, event-tracking and payment requests from Unity scripts to the running Android
 * activity. Each static method gets UnityPlayer's currentActivity over JNI and calls a named Java
 * method on it with its arguments. The using blocks dispose both Java references after the call.
 * No state is kept between calls, so the methods can run in any order, but only where the Android
 * Java bridge exists.
 */
using UnityEngine;

public class MATInterface {
	public const string LOGIN = "login";
	public const string REGIST = "registration";
	public const string PURCHASE = "purchase";
	public const string ADVERTISER_ID = "YOUR_ADVERTISER_ID";
	public const string APP_KEY = "YOUR_APP_KEY";

	public MATInterface() {

	}

	/// <summary>
	/// Passes code unchanged to OnSetCurrenceCode, so the activity must declare a method with that
	/// name taking one string.
	/// </summary>
	public static void SetCurrenceCodeAndroid(string code) {
        using(var pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
        {
            using(var activityObject = pluginClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activityObject.Call("OnSetCurrenceCode", code);
            }
        }
	}

	/// <summary>
	/// eventName is a free string, as in MATActionAndroid; LOGIN, REGIST and PURCHASE supply the
	/// common values.
	/// </summary>
	public static void TrackAndroid(string eventName, string eventValue) {
        using(var pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
        {
            using(var activityObject = pluginClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activityObject.Call("OnTrack", eventName, eventValue);
            }
        }
	}

	/// <summary>
	/// revenue crosses JNI as a Java double, so the Java MATAction must take a string, a double and
	/// a string in that order.
	/// </summary>
	public static void MATActionAndroid(string eventName, double revenue, string currency) {
        using(var pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
        {
            using(var activityObject = pluginClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activityObject.Call("MATAction", eventName, revenue, currency);
            }
        }
	}

	/// <summary>
	/// Logs every argument before the call, so these values appear in the device log.
	/// </summary>
	public static void U3DOnMolPinPay(string referenceId, string currencyCode, string customerId, string description) {
		Debug.Log ("U3DOnMolPinPay->referenceId=" + referenceId + " currencyCode=" + currencyCode + " customerId=" + customerId + " description=" + description);
        using(var pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
        {
            using(var activityObject = pluginClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activityObject.Call("OnMolPinPay", referenceId, currencyCode, customerId, description);
            }
        }
	}

	/// <summary>
	/// amount is an int and goes over as a Java int, so callers must convert any fractional amount
	/// first.
	/// </summary>
	public static void U3DOnMolWalletPay(string referenceId, int amount, string currencyCode, string customerId, string description) {
		Debug.Log ("U3DOnMolWalletPay->referenceId=" + referenceId + " amount=" + amount + " currencyCode=" + currencyCode + " customerId=" + customerId + " description=" + description);
        using(var pluginClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
        {
            using(var activityObject = pluginClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                activityObject.Call("OnMolWalletPay", referenceId, amount, currencyCode, customerId, description);
            }
        }
	}

	/// <summary>
	/// Holds one purchased item; revenue is a separate field and is not computed from unitPrice and
	/// quantity here.
	/// </summary>
	public struct MATItem {
		public string name;
		public double unitPrice;
		public int quantity;
		public double revenue;
		
		public string attribute1;
		public string attribute2;
		public string attribute3;
		public string attribute4;
		public string attribute5;
	}
}
