/*
 * Lazily created singleton that survives scene loads and fetches a '#'-separated config string
 * over HTTP. It saves the string through Data.instance, then parses it into ad timing, status,
 * update and reward settings. It also fills a big button and up to six list buttons with
 * downloaded images and GotoUrl targets. SetBtnAndInit must supply the buttons before parsing, and
 * later Init calls reparse the saved text instead of downloading again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Moregames : MonoBehaviour {

    #region 单例模式
    /// <summary>
    /// Static, so it outlives any one instance; a string without '#' resets it, so the next Init
    /// downloads again.
    /// </summary>
    private static bool hasIn = false;
    private static Moregames _instance;
    public static Moregames GetInstance()
    {
        return Instance;
    }
    public static Moregames Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject moreGame = new GameObject("Moregames");
                _instance = moreGame.AddComponent<Moregames>();

                DontDestroyOnLoad(moreGame);
            }
            return _instance;
        }
    }
    #endregion

    private GameObject bigBtn;
    private GameObject[] allBtn;

    public void SetBtnAndInit(GameObject _bigBtn, GameObject[] btn)
    {
        bigBtn = _bigBtn;
        allBtn = btn;
        Init();
    }

    private string AdUrl;
    private string appcodestr = "com.pelvinix.egyptianmuseum";
    private string Ad_List;
    public string[] txtArraytmp;
    public string[] txtArray;

    /// <summary>
    /// 根据配置文件设置数据
    /// </summary>
    public int rateconfig; //广告轮播的时间
    public int gameStaus;  //开启与关闭
    public string HintConfigUpdate; //更新下载地址
    public string RewardConfigTxt; //视频奖励配置
    public string AdConfigTxt; //广告配置
    public string AdListConfigTxt; //列表配置

    public bool hasInfo;
    public void Init()
    {
        if (hasIn)
        {
            checkMoreGameInfo(Data.instance.moreGameInfo);
            return;
        }
        hasIn = true;
        Debug.Log("这里是安卓设备^_^");
        AdUrl = "http://moregames.example/gamead/AppConfig2017.asp?OsType=AN&AppsCode=" + appcodestr + "&ver=2017";
        StartCoroutine(DownloadData(AdUrl));
    }
   
    void checkMoreGameInfo(string txtStr)
    {
        // The text must hold at least six '#'-separated fields: rate, status, update address,
        // reward config, ad config and list config.
        if (txtStr.IndexOf("#") >= 0)
        {
            hasInfo = true;
            txtArraytmp = txtStr.Split('#');
            rateconfig = int.Parse(txtArraytmp[0]);
            gameStaus = int.Parse(txtArraytmp[1]);
            HintConfigUpdate = txtArraytmp[2];
            RewardConfigTxt = txtArraytmp[3];

            Data.instance.setFreeH(RewardConfigTxt);

            AdConfigTxt = txtArraytmp[4];
            AdListConfigTxt = txtArraytmp[5];
            // The ad config is split on '|': field 0 names the big button's image and field 1 goes
            // to GotoUrl.setId.
            txtArray = AdConfigTxt.Split('|');
            AsyncImageDownload.Instance.SetAsyncImage( txtArray[0] + "_Ad", bigBtn.GetComponent<Image>());
            bigBtn.AddComponent<GotoUrl>();
            bigBtn.GetComponent<GotoUrl>().setId(txtArray[1]);

            string[] tempArray = AdListConfigTxt.Split('|');
            if (tempArray.Length >= 3)
            {
                // The first half of the list holds image names and the second half their targets.
                // For example, 8 entries give mid 4 and pair entry 0 with entry 4. At most six
                // buttons are filled.
                int mid = tempArray.Length / 2;
                for (int j = 0; j < 6 && j < mid; j++)
                {
                    AsyncImageDownload.Instance.SetAsyncImage(tempArray[j], allBtn[j].GetComponent<Image>());
                    allBtn[j].AddComponent<GotoUrl>();
                    allBtn[j].GetComponent<GotoUrl>().setId(tempArray[j + mid]);
                }
            }
        }
        else
        {
            hasIn = false;
            hasInfo = false;
        }
    }
    IEnumerator DownloadData(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        string txtStr = www.text;
        Data.instance.saveMoreGameInfo(txtStr);
        checkMoreGameInfo(txtStr);
    }

}
