/*
 * Lists the two payment choices as an enum.
 */
namespace BmobPaysTypes
{
    public enum PayType
    {
        AliPay,
        WeChat,
    }
}
