// Stand-in for the payment plug-in's Java class cn.bmob.pay.UnityHelper, a billing service that
// BmobPays reaches through AndroidJavaClass. It always answers unpaid: a payment answers OnPay_Fail
// and an order query OnQuery_Fail, sent to the callback object as the plug-in's UnitySendMessage
// does. Nothing here can mark a purchase as paid.
using UnityEngine;

namespace cn.bmob.pay
{
    public static class UnityHelper
    {
        public static void init(string appId) { }

        public static void pay(string name, string desc, string price, string orderType, string callBackObj) =>
            GameObject.Find(callBackObj).SendMessage("OnPay_Fail", "unpaid: no payment service here");

        public static void query(string orderId, string callBackObj) =>
            GameObject.Find(callBackObj).SendMessage("OnQuery_Fail", "unpaid: no payment service here");

        public static void installBmobPayPlugin(string fileName) { }
    }
}
