/*
 * Receives payment results, kept alive across scenes. The order id from OnPay_OrderId is queried
 * on pay success. Only a successful query stores it, unlocks "Player0", refreshes the role and
 * head UI, fires the success callback and sets GameManager.IAP.
 */
using UnityEngine;

public class BmobPaysCallBack : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this);
    }

	private string _tmpOrderID;

	void OnPay_OrderId(string orderId)
	{
		Debug.LogError("OrderId = " + orderId);
		_tmpOrderID = orderId;
	}

	void OnPay_Succeed(string s)
	{
		Debug.LogError("Pay Succeed " + s);
		BmobPays.Instance.QueryOrder(_tmpOrderID);
	}

	void OnPay_Fail(string reason)
	{
		Debug.LogError("Pay Fail, " + reason);
	}

	void OnQuery_Succeed(string state)
	{
		Debug.LogError("Query Succeed " + state);

		BmobPays.Instance.orderID = _tmpOrderID;
		PlayerPrefs.SetInt ("Player0",1);
		UIManager.Instance.UpdateAllRoleStatus ();
		UIManager.Instance.ChangeHeadUI ();
		if (BmobPays.Instance.BmobPaySuccessCallback != null) 
		{
			BmobPays.Instance.BmobPaySuccessCallback();
		}
		GameManager.Instance.IAP = BmobPays.Instance.HasPayed ();
	}

	void OnQuery_Fail(string reason)
	{
		Debug.LogError("Query Fail, " + reason);
	}
}
