/*
 * Loads the scroll ad list from a JSON file at oAssetBundleUrl, falling back to the bundled
 * Hotel_Ads_En text asset when the request yields null, and caches one texture per listed image.
 * Start splits the URL into folder and file name, FetchData requests the file, SetupData parses
 * it, and DownloadTextures fills oDictTexture from Resources or by downloading each image from the
 * same folder.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

using MiniJSON;

public class TelvovoAdsManagerController : NetworkExtensions
{
    private static TelvovoAdsManagerController myInstance;

    [HideInInspector]
    private IList _ArrayScrollAds;

    [HideInInspector]
    public IList ArrayScrollAds
    {
        get { return _ArrayScrollAds; }
    }

    [HideInInspector]
    public Dictionary<string, Texture> oDictTexture;
    private string appKey = "";

    public static TelvovoAdsManagerController Instance
    {
        get { return myInstance; }
    }
    public string oAssetBundleUrl = "";

    private string mAssetBundleUrl = "";
    private string oJsonName = "";

    private bool _AdsLoadedSuccessful = false;

    void Awake()
    {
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
        // For a/b/ads.json, oJsonName becomes ads.json and mAssetBundleUrl becomes a/b/.
        oJsonName = oAssetBundleUrl.Split('/').Last();
        mAssetBundleUrl = oAssetBundleUrl.Replace(oJsonName, "");
    }

    public void FetchData()
    {
        // The flag is set only inside the response callback, so calls made before the first answer
        // arrives each send a request.
        if (_AdsLoadedSuccessful)
        {
            return;
        }

        SendRequestGetText(mAssetBundleUrl + oJsonName, (string str) =>
        {
            if (str != null)
            {
                this.SetupData(str);
            }
            else
            {
                // Null text falls back to the bundled asset, parsed the same way; the reference is
                // dropped before UnloadUnusedAssets.
                UnityEngine.TextAsset container = Resources.Load("Hotel_Ads_En") as TextAsset;
                SetupData(container.ToString());
                container = null;
                Resources.UnloadUnusedAssets();
            }

            _AdsLoadedSuccessful = true;
            return;
        }, 500);
    }

    private void SetupData(string _ListItem)
    {
        IDictionary mIDContainer = (IDictionary)Json.Deserialize(_ListItem);
        _ArrayScrollAds = (IList)mIDContainer["ScrollAds"];
        IList MovieAds = (IList)mIDContainer["MovieAds"];
        // oDictTexture is created only when ScrollAds has entries, so readers must allow for it
        // being null.
        if (_ArrayScrollAds.Count > 0)
        {
            this.DownloadTextures(_ArrayScrollAds);
        }
    }

    private void DownloadTextures(IList mList)
    {
        oDictTexture = new Dictionary<string, Texture>();
        foreach (var mIDEach in mList)
        {
            var image = (string)((IDictionary)mIDEach)["image"];
            if (image == "kangoku_eng.png")
            {
                oDictTexture.Add(image, Resources.Load("kangoku_eng") as Texture);
            }
            else if (image == "tasokareHotel_eng.png")
            {
                oDictTexture.Add(image, Resources.Load("tasokareHotel_eng") as Texture);
            }
            else
            {
                this.DownloadTexture(image);
            }
        }
    }

    private void DownloadTexture(string name)
    {
        string _url = mAssetBundleUrl + name;
        SendRequestGetTexture(_url, (Texture tex) =>
        {
            // Failed downloads leave no entry, and the ContainsKey check keeps a repeated image
            // name from throwing.
            if (tex != null && !oDictTexture.ContainsKey(name))
            {
                oDictTexture.Add(name, tex);
            }
        }, 500);
    }
}
