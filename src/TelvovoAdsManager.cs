/*
 * Loads an ad configuration as JSON, turns its movie ad percentages into weights, caches scroll
 * banner textures, and picks which ad network plays. FetchData must run first: it fills
 * mDictionaryPercent and mArrayScrollAds_Json, then calls InitAds so each network is set up.
 * PlayMovieAds asks GetAbleMovieAds for a weighted random order of the configured types and plays
 * the first one that reports ready, falling back to an interstitial. Outcomes reach listeners
 * through CallDelegate with a MovieAdsStatus. WaittingReloadNewAds lets a caller wait up to
 * AD_WAIT_TIMEOUT seconds for a rewarded video to become ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Linq;
using MiniJSON;
using System;

public class TelvovoAdsManager : UnityAdsMovieRewards
{
    public string S3URL = "";
    /// <summary>
    /// Seconds of real time that _WaittingReloadNewAds waits for a rewarded video before running
    /// its callback anyway.
    /// </summary>
    public int AD_WAIT_TIMEOUT = 20;

    private const string Android_Path = "Android.json";
    private const string iOS_Path = "iOS.json";
    private const string Default_Path = "PC.json";
    public const string S3_ImagesFolder_URL = "https://s3-ap-northeast-1.amazonaws.com/telvovo-ads-configuration/Images/";

    [HideInInspector]
    public IList mArrayScrollAds_Json;
    [HideInInspector]
    public Dictionary<string, Texture> mArrayScrollAds_Texture;

    private static TelvovoAdsManager myInstance;
    public static TelvovoAdsManager Instance { get { return myInstance; } }

    bool _AdsLoadedSuccessful = false;
    private bool ForceShowAds = true;
    TelvovoAdsBase.MovieAdsEnum ForceShowEnumAds = TelvovoAdsBase.MovieAdsEnum.None;

    void Awake()
    {
        // The first instance survives scene loads and any later copy destroys its own GameObject,
        // so Instance keeps pointing at the first one.
        if (myInstance == null)
        {
            myInstance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void Start()
    {
        mArrayScrollAds_Texture = new Dictionary<string, Texture>();
    }

    public void FetchData(Action OnConpleted)
    {
        StartCoroutine(_FetchData(OnConpleted));
    }

    /// <summary>
    /// Requests the configuration, then sets up every ad network whether or not the request
    /// succeeded. OnConpleted runs before the banner images finish loading. Once that is done, a
    /// later call only runs OnConpleted.
    /// </summary>
    IEnumerator _FetchData(Action OnConpleted)
    {
        if (_AdsLoadedSuccessful)
        {
            OnConpleted();
            yield break;
        }
        // Set before the request starts, so a second call made while the first is still waiting
        // takes the early return and runs its callback at once, and a failed fetch is not tried
        // again.
        _AdsLoadedSuccessful = true;
        string URL = "";

        // Adds a slash only when S3URL lacks one, so a base ending in /cfg becomes
        // /cfg/Android.json; S3URL must not be empty, since Last() throws on an empty sequence.
        URL = this.S3URL + (!this.S3URL.Last().ToString().Equals("/") ? "/" : "") + Android_Path;

        // Appends t= plus a 14-digit local timestamp, joined with & when the URL already has a
        // query string, so the URL changes every second and a cached copy is not reused.
        URL += (URL.Contains("?") ? "&" : "?") + "t=" + DateTime.Now.ToString("yyyyMMddHHmmss");
        Debug.Log("--- TelvovoAdsManager ::: " + URL);
        // requestState is 0 while the request is pending, 1 on failure (null text) and 2 on success.
        // WaitUntil checks it once per frame.
        int requestState = 0;
        string json_str = "";

        SendRequestGetText(URL, (string str) =>
        {
            requestState = (str != null) ? 2 : 1;
            json_str = str;
        }, 10);
        yield return new WaitUntil(() => requestState != 0);

        if (requestState == 2)
        {
            Debug.Log($"--- Hotel_Ads_En.json ::: \n" + json_str + "\n:::");
            // The text must be a JSON object holding MovieAds and ScrollAds lists; each MovieAds
            // entry carries Type and Percentage as strings.
            IDictionary mIDContainer = (IDictionary)Json.Deserialize(json_str);
            IList mList = (IList)mIDContainer["MovieAds"];
            if (mList.Count > 0) {
                this.SetupMovieAds(mList);
            }
            mArrayScrollAds_Json = (IList)mIDContainer["ScrollAds"];
            foreach (IDictionary item in mArrayScrollAds_Json)
            {
                Debug.Log($"--- item ::: " + item["image"] );
                // The lambda captures the foreach variable, which C# scopes to each pass, so every
                // callback stores its texture under its own item's image name.
                GetTexture((string)item["image"], ( _error, _texture) => {
                    if (string.IsNullOrEmpty(_error)){
                        mArrayScrollAds_Texture.Add((string)item["image"], _texture);
                    }
                });
            }
            // InitAds runs on both branches, so the ad networks are set up even when the
            // configuration could not be loaded; mDictionaryPercent then keeps its earlier
            // contents.
            this.InitAds();
        }
        else
        {
            this.InitAds();
        }
        OnConpleted();
    }

    private void SetupMovieAds(IList mList)
    {
        // Clearing first makes the new list replace all earlier weights instead of merging with
        // them.
        this.mDictionaryPercent.Clear();
        foreach (IDictionary item in mList)
        {
            // Type is matched to a MovieAdsEnum name ignoring case, so Type unityads with
            // Percentage 60 gives UnityAds weight 60; an unknown name or non-numeric percentage
            // throws, and a repeated Type throws on Add.
            TelvovoAdsBase.MovieAdsEnum MovieAdsEnum = (TelvovoAdsBase.MovieAdsEnum)Enum.Parse(typeof(TelvovoAdsBase.MovieAdsEnum), (string)item["Type"], true);
            this.mDictionaryPercent.Add(MovieAdsEnum, Int32.Parse((string)item["Percentage"]));
        }
    }
    
    void InitAds()
    {
        this.SetupThreadHelper();
        this.SetupUnityAds();
        this.SetupGoogleAdsInterstitial();
        this.SetupGoogleAdsMovieRewards();
        this.SetupNendInterstitialAds();
        this.SetupNendRewardedVideo();
        this.SetupFacebookAdsMovieRewards();
    }

    public bool CheckMoiveRewardIsReady()
    {
        // Only the three rewarded video networks count here; interstitials are not checked.
        return this.IsReady_UnityAds() || this.IsReady_GoogleAdsMovieRewards() || this.IsReady_FacebookAdsMovieRewards();
    }

    public void WaittingReloadNewAds(Action Callback)
    {
        if (this.CheckMoiveRewardIsReady())
        {
            Callback();
            return;
        }

        StartCoroutine(_WaittingReloadNewAds(Callback));
    }

    IEnumerator _WaittingReloadNewAds(Action Callback)
    {
        float startWaitTime = Time.realtimeSinceStartup;
        // Polls once per frame; realtimeSinceStartup ignores Time.timeScale, so a paused game
        // still times out. Callback runs whether an ad became ready or the time ran out, so
        // callers must check readiness again.
        while (!this.CheckMoiveRewardIsReady() && Time.realtimeSinceStartup - startWaitTime < AD_WAIT_TIMEOUT)
        {
            yield return null;
        }
        Callback();
    }

    private void SetupThreadHelper()
    {
        var m_UnityThreadHelper = UnityThreadHelper.Dispatcher;
    }

    public void PlayMovieAds()
    {
        if (this.ForceShowAds) {
            // A null choice means no candidate is ready, and listeners get Failed without any ad
            // starting.
            TelvovoAdsBase.MovieAdsEnum? random = this.GetAbleMovieAds();
            Debug.Log("mAbleAds:::" + random);
            if (random != null)
            {
                if (random == TelvovoAdsBase.MovieAdsEnum.UnityAds)
                {
                    Debug.Log(" ****** UnityAds ****** ");
                    this.PlayUnityAds();
                }
                else if (random == TelvovoAdsBase.MovieAdsEnum.GoogleMovieAds)
                {
                    Debug.Log(" ****** GoogleAds ****** ");
                    this.PlayGoogleAdsMovieRewards();
                }
                else if (random == TelvovoAdsBase.MovieAdsEnum.FacebookAds)
                {
                    Debug.Log(" ****** FacebookAds ****** ");
                    this.PlayFacebookAdsMovieRewards();
                }
                else
                {
                    Debug.Log(" ****** GoogleInterstitialAds ****** ");
                    this.PlayGoogleAdsInterstitial();
                }
            }
            else
            {
                this.CallDelegate(MovieAdsStatus.Failed);
            }
        } else {
            // Started is sent before Failed so listeners that wait for an end state after a start
            // still get one.
            this.CallDelegate(MovieAdsStatus.Started);
            this.CallDelegate(MovieAdsStatus.Failed);
        }
    }

    private TelvovoAdsBase.MovieAdsEnum? GetAbleMovieAds()
    {
        // With UnityAds 60 and GoogleMovieAds 40, GoogleMovieAds comes first 40% of the time; if
        // it is not ready, the loop below moves on to UnityAds.
        List<TelvovoAdsBase.MovieAdsEnum> weightedAds = WeightedRandom.GetListWeightedRandom<TelvovoAdsBase.MovieAdsEnum>(this.mDictionaryPercent);
        Dictionary<TelvovoAdsBase.MovieAdsEnum, bool> mAbleAds = this.GetAbleDictAds();
        string WeightName = "";
        foreach (TelvovoAdsBase.MovieAdsEnum _Weight in weightedAds)
        {
            WeightName += _Weight.ToString() + ", ";
        }
        Debug.Log("--- WeightedRandom ::: " + WeightName);
        foreach (KeyValuePair<TelvovoAdsBase.MovieAdsEnum, bool> kvp in mAbleAds)
        {
            Debug.LogFormat("Key = {0}, Value = {1}", kvp.Key, kvp.Value);
        }
        Debug.Log("--- ForceShowEnumAds ::: " + ForceShowEnumAds);
        // A forced type wins before any readiness check.
        if (ForceShowEnumAds != TelvovoAdsBase.MovieAdsEnum.None) {
            return this.ForceShowEnumAds;
        }
        foreach (TelvovoAdsBase.MovieAdsEnum _Weight in weightedAds)
        {
            if (mAbleAds.ContainsKey(_Weight) && mAbleAds[_Weight])
            {
                return _Weight;
            }
        }

        if (mAbleAds.ContainsKey(TelvovoAdsBase.MovieAdsEnum.NendInterstitialAds) && mAbleAds[TelvovoAdsBase.MovieAdsEnum.NendInterstitialAds])
        {
            return TelvovoAdsBase.MovieAdsEnum.NendInterstitialAds;
        }

        // Reached when no weighted type is ready; the interstitial is used even if the
        // configuration gave it no weight.
        if (mAbleAds.ContainsKey(TelvovoAdsBase.MovieAdsEnum.GoogleInterstitialAds) && mAbleAds[TelvovoAdsBase.MovieAdsEnum.GoogleInterstitialAds])
        {
            return TelvovoAdsBase.MovieAdsEnum.GoogleInterstitialAds;
        }
        return null;
    }

    private Dictionary<TelvovoAdsBase.MovieAdsEnum, bool> GetAbleDictAds()
    {
        Dictionary<TelvovoAdsBase.MovieAdsEnum, bool> mAbleAds = new Dictionary<TelvovoAdsBase.MovieAdsEnum, bool>();
        mAbleAds.Add(TelvovoAdsBase.MovieAdsEnum.GoogleInterstitialAds, this.IsReady_GoogleAdsInterstitial());
        mAbleAds.Add(TelvovoAdsBase.MovieAdsEnum.GoogleMovieAds, this.IsReady_GoogleAdsMovieRewards());
        mAbleAds.Add(TelvovoAdsBase.MovieAdsEnum.FacebookAds, this.IsReady_FacebookAdsMovieRewards());
        mAbleAds.Add(TelvovoAdsBase.MovieAdsEnum.UnityAds, this.IsReady_UnityAds());
        return mAbleAds;
    }

    public void GetTexture(string image, Action<string, Texture> OnCompleted)
    {
        var image_url = S3_ImagesFolder_URL + image;
        // These two names are served from Resources and OnCompleted runs synchronously with an
        // empty error; any other name is downloaded from the image folder.
        if (image == "kangoku_eng.png")
        {
            OnCompleted("", Resources.Load("kangoku_eng") as Texture);
            return;
        }
        else if (image == "tasokareHotel_eng.png")
        {
            OnCompleted("", Resources.Load("tasokareHotel_eng") as Texture);
            return;
        }
        StartCoroutine(_GetTexture(image_url, OnCompleted));
    }

    IEnumerator _GetTexture(string url, Action<string, Texture> OnCompleted)
    {
        UnityWebRequest www = UnityWebRequestTexture.GetTexture(url);
        yield return www.SendWebRequest();
        // Only a successful download reaches OnCompleted, with an empty error string; errors are
        // just logged.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Texture myTexture = ((DownloadHandlerTexture)www.downloadHandler).texture;
            OnCompleted("", myTexture);
        }
        www.Dispose();
    }

    #region Force
    public void ForceShowInterstitial()
    {
        Debug.Log("--- ForceShowInterstitial ---");
        // Unlike PlayMovieAds, this skips the weighted choice and the readiness checks.
        this.PlayGoogleAdsInterstitialWithoutCallback();
    }
    #endregion
}
