/*
 * Tests the hero shop: selecting unlocked heroes, buying locked ones for 200 coins, the paid
 * special hero, and the arrows that cycle through unlocked heroes. ToFinish launches on the given
 * saves and sets PlayerDieTimes to 1, so that one death shows Finish.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    static string ToFinish(string saves)
    {
        Play.Launch(saves: saves);
        GameManager.Instance.PlayerDieTimes = 1;
        return Play.Die();
    }

    [Fact]
    public void TheShopSelectsUnlockedHeroesAndSellsLockedOnesForTwoHundred()
    {
        // The shop opens before any Finish screen too.
        Play.Launch(saves: "CoinNum=150");
        GameManager.Instance.UseCoinToUnlockPlayer();
        Assert.Contains("Shop: [Button_Close:close] Coin/Text=\"150\"", GameHost.Screen());
        ToFinish("CoinNum=150 Player2=1");
        var screen = Play.Do("tap Button_Shop");
        // Role_0 is the unpaid special hero, Role_1 the default selected one, Role_2 unlocked by
        // the save, and Role_3 locked.
        Assert.Contains("Shop: [Button_Close:close] Coin/Text=\"150\" [Role_0:Hero0] Role_0/Unpaid=unpaid [Role_1:Hero1] Role_1/Selected=selected Role_1/Unlocked=unlocked [Role_2:Hero2] Role_2/Unlocked=unlocked [Role_3:Hero3] Role_3/Locking=locking", screen);
        screen = Play.Do("tap Role_2");
        Assert.Contains("[Role_1:Hero1] Role_1/Unlocked=unlocked [Role_2:Hero2] Role_2/Selected=selected", screen);
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerIndex"));
        screen = Play.Do("tap Role_3");
        // 150 coins are short of the price, so a notice shows and Player3 stays locked.
        Assert.Contains("Notice:", screen);
        Assert.Equal(0, PlayerPrefs.GetInt("Player3"));
        PlayerPrefs.SetInt("CoinNum", 300);
        screen = Play.Do("tap Role_3");
        Assert.Contains("UnLock: ch_02=Hero3", screen);
        Assert.DoesNotContain("Shop: [", screen);
        // The purchase takes 200 of the 300 coins and swaps the shop for the unlock screen;
        // closing that returns to the shop with the new hero selected.
        Assert.Equal(100, PlayerPrefs.GetInt("CoinNum"));
        screen = Play.Do("tap UnLock/Button_Close");
        Assert.Contains("Coin/Text=\"100\"", screen);
        Assert.Contains("[Role_3:Hero3] Role_3/Selected=selected Role_3/Unlocked=unlocked", screen);
        Assert.DoesNotContain("Shop: [", Play.Do("tap Shop/Button_Close"));
    }

    [Fact]
    public void TheSpecialHeroStaysLockedUnpaidAndOnlyPaymentAnswersUnlockIt()
    {
        ToFinish("CoinNum=150");
        Play.Do("tap Button_Shop");
        // The UnityHelper stub answers a payment with OnPay_Fail, and the test expects the tap to
        // leave the hero unpaid and the prefs and coins unchanged.
        var screen = Play.Do("tap Role_0");
        Assert.Contains("Role_0/Unpaid=unpaid", screen);
        Assert.False(ISingleton<BmobPays>.Instance.HasPayed());
        Assert.Equal(0, PlayerPrefs.GetInt("Player0"));
        Assert.Equal(150, PlayerPrefs.GetInt("CoinNum"));

        var plugin = GameObject.Find("bMob");
        plugin.SendMessage("OnPay_OrderId", "order-1");
        plugin.SendMessage("OnPay_Succeed", "ok");
        // An order id and a pay success alone leave the hero unpaid; only the query success marks
        // it paid, selects hero 0 and sets IAP.
        Assert.False(ISingleton<BmobPays>.Instance.HasPayed());
        plugin.SendMessage("OnQuery_Succeed", "paid");
        screen = GameHost.Screen();
        Assert.Contains("[Role_0:Hero0] Role_0/Selected=selected Role_0/Unlocked=unlocked Role_0/Paid=paid", screen);
        Assert.Equal("order-1", ISingleton<BmobPays>.Instance.orderID);
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerIndex"));
        Assert.True(GameManager.Instance.IAP);

        Play.Do("tap Shop/Button_Close", "tap Button_Restart");
        screen = Play.TakeCoin();
        // After the payment a coin scores 2, adding 2 to the score and to the 150 saved coins.
        Assert.Contains("HUD: Score=\"2\" BestScore=\"2\" Coin=\"152\"", screen);
        Assert.Contains("FloatGold: Text=\"+2\"", screen);
    }

    [Fact]
    public void TheArrowsCycleTheUnlockedHeroesBothWays()
    {
        ToFinish("Player3=1");
        // A hero chosen in the shop is where the arrows start from.
        Play.Do("tap Button_Shop", "tap Role_3", "tap Shop/Button_Close");
        var animator = PlayerController.Instance.GetComponent<Animator>();
        string Hero(string arrow)
        {
            var screen = Play.Do("tap " + arrow);
            // Each arrow must keep the animator's hero in step with PlayerIndex; the PlayerImage
            // value is read as the five characters after its 12-character key.
            Assert.Equal(PlayerPrefs.GetInt("PlayerIndex"), animator.GetInteger("Player"));
            return screen.Substring(screen.IndexOf("PlayerImage=") + 12, 5);
        }
        // Only heroes 1 and 3 are unlocked, so Right from 3 wraps to 1 and then goes back to 3,
        // and Left from 3 goes to 1.
        Assert.Equal("Hero1", Hero("Button_Right"));
        Assert.Equal("Hero3", Hero("Button_Right"));
        Assert.Equal("Hero1", Hero("Button_Left"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerIndex"));
    }
}
