/*
 * Wraps the Android Java payment helper as a lazily created plain singleton. The paid order id is
 * persisted in PlayerPrefs, and HasPayed reports purchase state from whether that id is non-empty.
 * Init must run first, because it creates the Java class handle used by the pay, query and plugin
 * calls. The callback object name given to Init is passed along with every pay and query.
 */
using UnityEngine;
using PayType = BmobPaysTypes.PayType;

public delegate void BmobPaySuccess();

public class BmobPays : ISingleton<BmobPays>
{
    public BmobPaySuccess BmobPaySuccessCallback;
    /// <summary>
    /// Backed by PlayerPrefs, so purchase state survives restarts.
    /// </summary>
    public string orderID
    {
        get
        {
            return PlayerPrefs.GetString("BmobPayOrderID", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("BmobPayOrderID", value);
        }
    }

    public string PRICE = "0";
    public string NAME = "";
    public string DESC = "";
    private string _callBackTarget;

    /// <summary>
    /// Null until Init runs; any later call before Init fails.
    /// </summary>
    private AndroidJavaClass _andriodJC;

    public void Init(string callBackObj)
    {
        _callBackTarget = callBackObj;
        _andriodJC = new AndroidJavaClass("cn.bmob.pay.UnityHelper");
        _andriodJC.CallStatic("init", new object[] {"YOUR_BMOB_APP_ID"});
    }

    public bool HasPayed()
    {
        return !string.IsNullOrEmpty(orderID);
    }

    public void Pays(PayType payType)
    {
        // AliPay and WeChat make the same call; other pay types do nothing.
        switch (payType)
        {
            case PayType.AliPay:
            case PayType.WeChat:
                _andriodJC.CallStatic("pay", new object[] { NAME, DESC, PRICE, 0.ToString(), _callBackTarget});
                break;
        }
    }

    public void QueryOrder(string orderId)
    {
        _andriodJC.CallStatic("query", new object[] { orderId, _callBackTarget});
    }

    public void InstallWeChatPay()
    {
        _andriodJC.CallStatic("installBmobPayPlugin", new object[] { "bp.db"});
    }

}
