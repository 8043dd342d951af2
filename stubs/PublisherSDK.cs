// Stand-in for the publisher's SDKs: PaymentSDK (the platform's sound switch, more-games and exit dialogs, app version)
// and AldeniaSDK (publisher account/sign-in service: user id, gift switch, support, mail, CD key and ranking pages).
// Nothing native is reached: every call is recorded in Calls, and plain values are answered. Neither SDK sells
// anything here; purchases go through BillingStore, which answers unpaid.
using System;
using System.Collections.Generic;

public class PaymentSDK
{
	static PaymentSDK instance;

	/// <summary>Names of the calls made, in order.</summary>
	public static List<string> Calls = new List<string>();

	/// <summary>The platform sound switch: environment variable SDK_MUSIC ("0" or "false" turns it off), default on.</summary>
	public bool music;
	/// <summary>Whether the platform has a more-games page; the stand-in has none.</summary>
	public bool moreGame = false;
	/// <summary>The app version code.</summary>
	public int versionCode = 1;

	public PaymentSDK()
	{
		string s = Environment.GetEnvironmentVariable("SDK_MUSIC");
		music = !(s == "0" || string.Equals(s, "false", StringComparison.OrdinalIgnoreCase));
	}

	public static PaymentSDK getInstance()
	{
		if (instance == null) instance = new PaymentSDK();
		return instance;
	}

	public bool isMusic() { Calls.Add("isMusic"); return music; }
	public bool haveMoreGame() { Calls.Add("haveMoreGame"); return moreGame; }
	public void startMoreGame() { Calls.Add("startMoreGame"); }
	/// <summary>The platform's exit dialog; only recorded, the game keeps running.</summary>
	public void exitGame() { Calls.Add("exitGame"); }
	public int getVersionCode() { Calls.Add("getVersionCode"); return versionCode; }
}

/// <summary>Reached both as AldeniaSDK.Instance and through the game's TSingleton (which makes its own with new()),
/// so all state is static and every instance answers the same.</summary>
public class AldeniaSDK
{
	static AldeniaSDK instance;
	static readonly string uid = new Random().Next(10000000, 100000000).ToString();

	/// <summary>Names of the calls made, in order.</summary>
	public static List<string> Calls = new List<string>();

	/// <summary>Whether the publisher lets upsell gift popups show.</summary>
	public static bool CanShowGift = true;
	/// <summary>Whether this is a CP (content provider) build, which hides the support button.</summary>
	public static bool CP = false;
	public static int UnreadMail = 0;

	public static AldeniaSDK Instance
	{
		get
		{
			if (instance == null) instance = new AldeniaSDK();
			return instance;
		}
	}

	public bool IsCanShowGift() { Calls.Add("IsCanShowGift"); return CanShowGift; }
	/// <summary>The user id: made once per run.</summary>
	public string GetUID() { Calls.Add("GetUID"); return uid; }
	public bool IsCP() { Calls.Add("IsCP"); return CP; }
	public void OpenKefu() { Calls.Add("OpenKefu"); }
	public int GetUnReadMailCount() { Calls.Add("GetUnReadMailCount"); return UnreadMail; }
	public void OpenMailPage() { Calls.Add("OpenMailPage"); }
	public void OpenCDKey() { Calls.Add("OpenCDKey"); }
	public void openRank() { Calls.Add("openRank"); }
}
