/*
 * Keeps a server-synchronised clock in one persistent instance. GetNow either answers at once from
 * the last sync or runs _GetNow. _GetNow starts a background thread that sends one SNTP client
 * packet and blocks on the reply, while the WaitForRequest coroutine polls threadRunning on the
 * main thread. Once the thread is done, WaitForRequest decodes the reply into ntpDate, records the
 * real-time clock in rcvAppDate and sets mNewTimer, which ends the wait. The DateTime property
 * extrapolates from that pair, and pausing the app clears the cached sync.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections;
using UnityEngine;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) { }
}

public class BaseNTP : MonoBehaviour
{

    /// <summary>
    /// NTPから取得した時刻．
    /// </summary>
    private DateTime ntpDate;

    /// <summary>
    /// ゲーム起動してからの時間[s].
    /// 時刻を取得した時点での起動時間．
    /// </summary>
    private float rcvAppDate;

    //NTP
    private IPEndPoint ipAny;
    private UdpClient sock;

    //threading
    private Thread thread;
    private volatile bool threadRunning = false;

    //Data from NTP
    private byte[] rcvData;

    //thread
    private bool bThredEnd;

    public bool isDebug;

    /// <summary>The NTP server asked for the time.</summary>
    public string strNtpServer = "ntp.jst.mfeed.ad.jp";

    private DateTime nextTicketPayDate = new DateTime(1900, 1, 1, 1, 1, 1);

    ////////////////////////////////////////////////////////////////////
    // ここから下はSingletonパターンの呼称と思われます。
    ////////////////////////////////////////////////////////////////////

    static BaseNTP _Instance;

    public static BaseNTP Instance {
        get {
            return _Instance;
        }
    }

    /// <summary>
    /// Keeps a single instance. The first to awake is stored and survives scene loads; any later
    /// copy destroys its own GameObject and returns before touching _Instance.
    /// </summary>
    void Awake()
    {
        //オブジェクト制限
        if (_Instance != null)
        {
            Destroy(gameObject);

            return;
        }

        //オブジェクト保持
        DontDestroyOnLoad(gameObject);

        //オブジェクト実態化
        _Instance = this;
    }

    ////////////////////////////////////////////////////////////////////
    // ここまで
    ////////////////////////////////////////////////////////////////////

    //--------------------------------------------------------------

    /// <summary>
    /// NtpTimeManagerから利用する場合この関数で時刻を得てください．
    /// </summary>
    /// <value>The now.</value>
    public DateTime DateTime {
        get {
            // Adds the real time elapsed since the reply was handled, so reads need no new
            // request. For example, an ntpDate of 12:00:00 taken at realtimeSinceStartup 100 and
            // read at 130 gives 12:00:30. realtimeSinceStartup is not affected by timeScale.
            return ntpDate.AddSeconds(Time.realtimeSinceStartup - rcvAppDate);
        }
    }






    private DateTime? mNewTimer;

    /// <summary>
    /// The callback gets null when the device reports no network. Otherwise it runs either
    /// immediately with the extrapolated time or later from the _GetNow coroutine.
    /// </summary>
    public void GetNow(Action<DateTime?> ActionDateTimeReturn, bool WantToWait = false)
    {
        //ネットが繋がってない
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            ActionDateTimeReturn.Invoke(null);

            return;
        }

        //通信:初回・対象アプリ別起動
        if (mNewTimer == null)
        {
            Debug.Log("+++ NEED GET FROM SERVER +++");

            StartCoroutine(_GetNow(ActionDateTimeReturn,WantToWait));
        }
        else
        {
            Debug.Log("--- NOT NEED GET FROM SERVER ---");

            ActionDateTimeReturn.Invoke(DateTime);
            return;
        }
    }
    //通信実施成功・失敗
    private bool bSyncing;
       const float fTimeLimit = 10f;

    private IEnumerator _GetNow(Action<DateTime?> ActionDateTimeReturn, bool WantToWait = false)
    {
        // A call made while a sync is running waits for it and gets its result.
        if (bSyncing)
        {
            while (bSyncing) yield return 0;
            ActionDateTimeReturn.Invoke(mNewTimer);
            yield break;
        }

        mNewTimer = null;

        bSyncing = true;

        StartRequestData();

        float time = 0f;

        while (mNewTimer == null)
        {
            time += Time.unscaledDeltaTime;

            // The limit is counted in real frame time, so it also ends while timeScale is 0.
            if(time > fTimeLimit)
            {
                bSyncing = false;

                ActionDateTimeReturn.Invoke(null);

                yield break;
            }

            yield return 0;
        }

        bSyncing = false;

        if (mNewTimer != null)
        {
            // With WantToWait, a reply that arrived within a second is held another half second
            // before the callback runs.
            if (time < 1f && WantToWait) yield return new WaitForSeconds(0.5f);

            ActionDateTimeReturn.Invoke(mNewTimer.Value);
        }
    }
      

    private void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            // Clearing the cache makes the next GetNow query the server again instead of
            // extrapolating.
            mNewTimer = null;
        }
    }

    /////////////////////////////////////////////////////////////////

    void OnApplicationQuit()
    {
        ClearRequestData();
    }

    private void ClearRequestData()
    {
        if (thread != null)
            thread.Abort();
        if (sock != null)
            sock.Close();
    }
/////////////////////////////////////////
//以降NTP情報取得ルーチンあり。
/////////////////////////////////////////
    private IEnumerator ieWaitForRequest;

    private void StartRequestData()
    {
        // Stops any earlier worker and socket first, so only one request runs and threadRunning
        // refers to this one.
        ClearRequestData();

        threadRunning = true;
        thread = new Thread(Request);
        thread.Start();



        if (ieWaitForRequest != null) StopCoroutine(ieWaitForRequest);
        ieWaitForRequest = WaitForRequest();
        StartCoroutine(ieWaitForRequest);
    }

// NTPサーバ一覧 http://support.ntp.org/bin/view/Servers/StratumTwoTimeServers
    private void Request()
    {
        // Runs on the worker thread. It resolves the host and uses the first address only to
        // choose an IPv4 or IPv6 socket; the packet is sent to the host name on port 123. If the
        // send throws, the method returns with threadRunning still true, so WaitForRequest keeps
        // waiting and _GetNow ends at its time limit.
        string host = strNtpServer;
        var addresslist = Dns.GetHostEntry(host).AddressList;
        var ipAddr = addresslist[0].ToString();

        IPAddress addr;
        if(IPAddress.TryParse(ipAddr, out addr))
        {
            switch (addr.AddressFamily)
            {
                case AddressFamily.InterNetwork:
                    //For IPv4
                    ipAny = new IPEndPoint(IPAddress.Any, 123);
                    sock = new UdpClient();
                    break;
                case AddressFamily.InterNetworkV6:
                    //For Ipv6
                    ipAny = new IPEndPoint(IPAddress.IPv6Any, 123);
                    sock = new UdpClient(AddressFamily.InterNetworkV6);
                    break;
                default:
                    ipAny = new IPEndPoint(IPAddress.Any, 123);
                    break;
            }
        }

        //Send
        byte[] sntpData = new byte[48];

        //LeapIndicator =0 (no warning)
        //VersionNum = 1
        //Mode = 3 (Client Mode)
        sntpData[0] = 0x0B;
        try
        {
            sock.Send(sntpData, sntpData.Length, host, 123);
        }
        catch (Exception)
        {
            Debug.Log("通信してから立ち上げてね");

            bThredEnd = true;

            return;
        }
        //Response
        rcvData = sock.Receive(ref ipAny);

        // This is the signal WaitForRequest polls for; the field is volatile because the main
        // thread reads it.
        threadRunning = false;
    }

    private IEnumerator WaitForRequest()
    {
        //待機
        while (threadRunning)
        {
            yield return 0;
        }

        //ゲーム起動後時間の測定
        rcvAppDate = Time.realtimeSinceStartup;

        //日付および時間の測定
        ntpDate = new DateTime(1900, 1, 1);
        // Bytes 40 to 47 hold the reply's transmit timestamp: whole seconds since 1900, then a
        // fraction, both big-endian. Each group is reversed so BitConverter reads it correctly on
        // a little-endian host.
        double dHigh = BitConverter.ToUInt32(new Byte[]
        {
            rcvData[43],
            rcvData[42],
            rcvData[41],
            rcvData[40]
        }, 0);
        double dLow = BitConverter.ToUInt32(new Byte[]
        {
            rcvData[47],
            rcvData[46],
            rcvData[45],
            rcvData[44]
        }, 0);
        // The fraction field is divided by the largest UInt32 value to give part of a second, then
        // added to the 1900 epoch. The unspecified-kind result is treated as UTC by ToLocalTime.
        ntpDate = ntpDate.AddSeconds(dHigh + (dLow / 4294967295.0));
        ntpDate = ntpDate.ToLocalTime();

        if (isDebug)
            ntpDate = System.DateTime.Now;

        // Read right after rcvAppDate is set, so it equals ntpDate; being non-null, it ends the
        // _GetNow loop.
        mNewTimer = DateTime;
    }

}
