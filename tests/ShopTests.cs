/*
 * Tests the main-menu shop: browsing the three heroes, buying hero 2 for coins, selecting heroes,
 * and buying the five items. Each test opens the menu with Play.Menu, seeding PlayerPrefs where it
 * needs them, then clicks through with Play.Do and checks Data.allCoin, the saved prefs and the
 * shop's texts and buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    static bool Interactable(string name)
    {
        // Reads whether the button can be clicked, not whether it is shown.
        return Play.Find<Button>(name).interactable;
    }

    [Fact]
    public void ArrowsBrowseTheThreeHeroesWithinTheirRange()
    {
        Play.Menu();
        Play.Do("click ButtonShop\nwait 0.1");
        Assert.False(Interactable("ButtonPrev"));
        Assert.True(Play.Active("Hero1"));
        Play.Do("click ButtonNext\nwait 0.1\nclick ButtonNext\nwait 0.1");
        Assert.True(Play.Active("Hero3"));
        Assert.False(Play.Active("Hero2"));
        Assert.False(Interactable("ButtonNext"));
        // Clicking a disabled button does nothing, so the handler is called directly to show that
        // hero 3 stays at the end of the range.
        Play.Find<Panelshop>().ButtonNext();
        Play.Do("wait 0.1");
        Assert.True(Play.Active("Hero3"));
        Play.Do("click ButtonPrev\nwait 0.1");
        Assert.True(Play.Active("Hero2"));
        Assert.True(Interactable("ButtonNext") && Interactable("ButtonPrev"));
    }

    [Fact]
    public void HeroTwoCostsFiftyThousandCoinsAndStaysBought()
    {
        // 49999 is one coin short of the 50000 price.
        Play.Menu("AllCoin=49999\n");
        Play.Do("click ButtonShop\nclick ButtonNext\nwait 0.1\nclick BuyChar2\nwait 0.1");
        Assert.Equal(49999, Data.allCoin);
        Assert.True(Play.Active("BuyChar2"));
        Assert.Equal(0, PlayerPrefs.GetInt("statusBuyChar2"));

        // 50001 leaves 1 coin after the purchase, and the purchase is saved as statusBuyChar2=1.
        Play.Menu("AllCoin=50001\n");
        Play.Do("click ButtonShop\nclick ButtonNext\nwait 0.1\nclick BuyChar2\nwait 0.1");
        Assert.Equal(1, Data.allCoin);
        Assert.Equal(1, PlayerPrefs.GetInt("AllCoin"));
        Assert.Equal(1, PlayerPrefs.GetInt("statusBuyChar2"));
        Assert.False(Play.Active("BuyChar2"));

        // Starting with statusBuyChar2=1 alone hides the buy button, so the purchase lasts across
        // sessions.
        Play.Menu("AllCoin=1\nstatusBuyChar2=1\n");
        Play.Do("click ButtonShop\nclick ButtonNext\nwait 0.1");
        Assert.False(Play.Active("BuyChar2"));
    }

    [Fact]
    public void AnyHeroCanBeSelectedAndHeroThreeStaysUnpaid()
    {
        Play.Menu();
        Play.Do("click ButtonShop\nwait 0.1");
        Assert.Equal("Selected", Play.Text("txtSelect1"));
        Assert.False(Interactable("SelectChar1"));
        Play.Do("click ButtonNext\nclick ButtonNext\nwait 0.1\nclick SelectChar3\nwait 0.1");
        // selectChar counts from 0, so hero 3 is saved as 2.
        Assert.Equal(2, PlayerPrefs.GetInt("selectChar"));
        Assert.Equal("Selected", Play.Text("txtSelect3"));
        Play.Do("click BuyChar3\nwait 0.1");
        // Pressing BuyChar3 leaves checkBuyChar3 at 0 and keeps its button, so hero 3 stays
        // unbought.
        Assert.Equal(0, IAPController.checkBuyChar3);
        Assert.True(Play.Active("BuyChar3"));
    }

    [Theory]
    [InlineData("ButtonItem1", "-50% duration poison trap", 700)]
    [InlineData("ButtonItem2", "Skill cooldown - 20%", 1200)]
    [InlineData("ButtonItem3", "+1 maximum health", 700)]
    [InlineData("ButtonItem4", "x2 collected coins", 400)]
    [InlineData("ButtonItem5", "Increased duration magnet 20%", 500)]
    public void EachItemShowsItsPriceAndIsBoughtOnlyWithEnoughCoins(string item, string text, int price)
    {
        Play.Menu("AllCoin=" + (price - 1) + "\n");
        Play.Do("click ButtonTouchToScreen\nclick ButtonBuy");
        // Buy with no item chosen leaves the warning empty.
        Assert.Equal("", Play.Text("txtWar"));
        Play.Do("click " + item + "\nwait 0.1");
        Assert.Equal(text, Play.Text("txtDes"));
        Assert.Equal(price.ToString(), Play.Text("txtPrice"));
        // The click particle moves under the chosen item's button.
        Assert.Equal(Play.Find<Transform>(item), Play.Find<PaticleClick>().transform.parent);
        Play.Do("click ButtonBuy");
        Assert.Equal("Not Enough", Play.Text("txtWar"));
        Assert.Equal(price - 1, Data.allCoin);

        // With exactly the price, the purchase succeeds and the wallet drops to 0.
        Data.allCoin = price;
        Play.Do("click ButtonBuy");
        Assert.Equal("Success", Play.Text("txtWar"));
        Assert.Equal(0, PlayerPrefs.GetInt("AllCoin"));
        // A second Buy right after a success clears the warning text.
        Play.Do("click ButtonBuy");
        Assert.Equal("", Play.Text("txtWar"));
    }
}
