/*
 * Holds game settings as public fields of one MonoBehaviour, so values set on the component in the
 * Unity editor replace the defaults written here. The settings cover debug switches, server host
 * and port, login data, map bounds, reconnect timeouts, bundle, language, skin and performance
 * options. IsSameLoginId is the only member with logic, comparing BaseLoginId with LoginId.
 */
using System;
using UnityEngine;
using SimpleJson;

public class Parameters : MonoBehaviour
{
    public bool IsDebug = true;
    public bool IsDebugVerbose = true;
    public string Ip = "192.168.0.222";
    public int Port = 9999;
    public string FaqUrl = "http://sharehub.example/vikings/{0}/main.html";
    public string BaseLoginId;
    public bool IsSameLoginId
    {
        // String == compares contents, so two null ids also count as the same.
        get { return BaseLoginId == LoginId; }
    }
    public string LoginId;
	public string FacebookToken;
	public string FacebookUID;
	public const string BundleIdentifier = "com.braredex.vikings";
	public const int CompactDialogWidth = 570;
	public const int MiniChatWidth = 660;
	public int MAX_MAP_X_COORD = 512;
	public int MAX_MAP_Y_COORD = 1024;
    public string MainJsonRoot = "http://live.example/vikings/";
	public int FastReconnectInternetTimeout = 7000;
	public int FastReconnectGameTimeout = 5000;
	
	public string DictionaryBundleUrl = string.Empty;

	public string VersionValue;
	/// <summary>
	/// HideInInspector only hides the field in the editor; Unity still serializes it, unlike the
	/// NonSerialized fields below.
	/// </summary>
	[HideInInspector]
	public Version Version;

	public bool IsDebugVerbose2;

	public string TextureCompression = "atc";

	public int TermsOfUseVersion;
	public string TermsOfUseUrl = "https://krcdn.example/vikings/assets/termsOfUse";

	public TermsOfUseShowingType TermsOfUseShowingType;

	public const string DEFAULT_CITY_SKIN = "default";
	public string CitySkin = DEFAULT_CITY_SKIN;

	public bool DebugFacebook;

	public bool CacheBundles = true;

	public bool ShowPlacements;

	public bool RateUsEnabled = true;

	public JSONArray BrokenProfiles;

    public bool CustomCaching;

	/// <summary>
	/// static readonly fixes the array reference, but its elements can still be replaced at run
	/// time.
	/// </summary>
	public static readonly string[] KnownLanguages = new string[] { "ru", "en", "sp", "de", "fr", "it", "jp", "kr", "tr" };
	
	#region FPSTweaks
    /// <summary>
    /// 1 / 17f is float division, about 0.0588; an integer 1 / 17 would give 0.
    /// </summary>
    [HideInInspector]
	public readonly float LoadStepLength = 1 / 17f;
	public int MaxPauseTime = 300;
	[HideInInspector]
	public bool LowMemoryConfig;
	[HideInInspector]
	public bool LowTexturesConfig;
	[HideInInspector]
	public bool UnloadCityMap = true;
	[HideInInspector]
	public bool UnloadGlobalMap = true;
	[HideInInspector]
	public int UnloadTextureDelay = 15;
	/// <summary>
	/// NonSerialized fields are not saved with the component, so each run starts from these
	/// initializer values and editor edits never reach them.
	/// </summary>
	[NonSerialized]
	public bool FreezeAnimationOnScroll = false;
	[NonSerialized]
	public bool FreezeOffectsOnScroll = false;
	[NonSerialized]
	public int CityMapStaticFramerate = 30;
	[NonSerialized]
	public int CityMapDynamicFramerate = 60;
	[NonSerialized]
	public int UIFramerate = 30;
	[NonSerialized]
    [HideInInspector]
    public bool SupportOpenGL3;
	[NonSerialized]
	[HideInInspector]
	public bool HaveWritePermissions = true;
	public bool PlayIntroInEditor;
	#endregion
}
