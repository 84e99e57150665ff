/*
 * Keeps one ad controller alive across scenes: Awake keeps the first instance, and Start
 * initialises the ads SDK, hooks scene changes and loads an interstitial. Every close of that
 * interstitial loads a replacement. When the app returns from pause, the loaded interstitial is
 * shown unless the Title scene is active, a movie reward is playing or AppManager's bkakinNoAd is
 * set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds;
using GoogleMobileAds.Api;

// 抱き合わせ広告処理
public class AdsManager : MonoBehaviour

{
    /// <summary>
    /// OnApplicationPause reads this through instance, so the value on the surviving singleton
    /// decides whether resuming shows an interstitial.
    /// </summary>
    public bool ApplicationPauseAdView = true;

    private static string outputMessage = string.Empty;



    /// <summary>
    /// Write-only: the setter stores into the static field, and there is no getter.
    /// </summary>
    public static string OutputMessage // property
    {
        set { outputMessage = value; }
    }


    public BannerView bannerView;

    private InterstitialAd interstitial;

    bool ApplicationPauseFLg;

    [HideInInspector]
    public bool ShowIntersView = false;

    private static AdsManager AdsManagerInstance = null;
    public static AdsManager instance
    {
        get
        {
            return AdsManagerInstance;
        }
    }


    void Awake()
    {
        // A copy brought in by a later scene destroys its whole GameObject, so the first instance
        // stays the one that instance returns.
        if (AdsManagerInstance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            AdsManagerInstance = this;
        }
    }
       

    public void Start()
    {
        MobileAds.SetiOSAppPauseOnBackground(true);
        MobileAds.Initialize(TelvovoAdsManager.Instance.GetAndroidApplicationID());
        // Because this object survives scene loads, the handler runs on every later active-scene
        // switch.
        SceneManager.activeSceneChanged += OnActiveSceneChanged;
        RequestInterstitial();
    }

    public void RequestBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }

        bannerView = new BannerView(TelvovoAdsManager.Instance.GetBannerUnitId(), AdSize.SmartBanner, AdPosition.Bottom);//広告用サイズ―※うえにだしたいときはトップ

        // リクエストを生成します。
        AdRequest request = new AdRequest.Builder().Build();

        // バナー広告表示
        bannerView.LoadAd(request);

    }



    /// <summary>
    /// シーン遷移時に抱き合わせ広告を読み込んでおく
    /// </summary>
    /// <param name="prevScene"></param>
    /// <param name="nextScene"></param>
    void OnActiveSceneChanged(Scene prevScene, Scene nextScene)
    {
       

        TelvovoAdsManager.Instance.LoadNewInterstitialAd();

        Debug.Log(prevScene.name + "->" + nextScene.name);

    }

    void OnApplicationPause(bool pauseStatus)
    {

        Debug.Log("--- bMovieRewardPlaying ::: " + AppManager.instance.bMovieRewardPlaying);

        if (instance.ApplicationPauseAdView == true)
        {

            try
            {
                // Unity passes false when the app resumes. Only resume is handled, and the call
                // made on going to the background does nothing.
                if (!pauseStatus)
                {
                    //タイトル画面と動画リワード再生中はスルー
                    if (!((SceneManager.GetActiveScene().name == "Title") || (AppManager.instance.bMovieRewardPlaying == true)))
                    {
                        //広告排除していなければ抱き合わせ復帰
                        if (AppManager.instance.bkakinNoAd != true)
                        {
                            // If no ad has finished loading, nothing is shown and no reload is
                            // requested here. A null interstitial ends in the catch below.
                            if (interstitial.IsLoaded())
                            {
                                interstitial.Show();
                            }
                        }
                    }

                }
            }
            catch (System.NullReferenceException ex)
            {
                Debug.Log("ERROR NullReferenceException >> " + ex);
            }

        }

    }





    /// <summary>
    /// Runs from Start and after every close. It builds a new InterstitialAd for the fixed unit ID
    /// and hooks OnAdClosed on that new object, so each close triggers the next load. It then
    /// starts loading at once.
    /// </summary>
    private void RequestInterstitial()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        // The previous ad object is let go before a new one takes its place.
        if (this.interstitial != null)
        {
            this.interstitial.Destroy();
        }

        // 目的の画面に入ったときの広告用のオブジェクトを生成
        this.interstitial = new InterstitialAd(adUnitId);

        // インタースティシャルを初期化する時にイベントハンドリングする
        this.interstitial.OnAdClosed += HandleOnAdClosed;

        // 初期化
        AdRequest request = new AdRequest.Builder().Build();

        // 広告を表示したいタイミングで呼び出す
        this.interstitial.LoadAd(request);
    }


    /// <summary>
    /// 広告が閉じられたので次の広告をリクエストしておく。
    /// </summary>
    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        RequestInterstitial();
    }
}
