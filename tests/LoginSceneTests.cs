using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoginSceneTests
{
    [Fact]
    public void Login_of_a_new_email_registers_links_a_custom_id_and_stores_the_basic_data()
    {
        Play.Register();

        Assert.Equal("register success", Play.Text("MessageTXT"));
        // The saved id is the email followed by 36 hex digits and hyphens, the length of a
        // hyphenated GUID.
        Assert.Matches("^farmer@example.com[0-9a-f-]{36}$", PlayerPrefs.GetString("CustomId"));
        Dictionary<string, UserDataRecord> data = null;
        // The callback has run by the time the call returns, so data is filled before the
        // assertions.
        PlayFabClientAPI.GetUserData(new GetUserDataRequest(), result => data = result.Data, null);
        Assert.Equal(21, data.Count);
        // Only Slot1 starts at status "1", and plant times and worn equipment start empty.
        Assert.Equal(("1", "", "0", ""), (data["Slot1Status"].Value, data["Slot1PlantTime"].Value, data["Slot8Status"].Value, data["rightHand"].Value));
        // The next button appears only after about two seconds.
        Assert.Null(GameObject.Find("NextBTN"));
        Play.Do("wait 2.05");
        Assert.NotNull(GameObject.Find("NextBTN"));
    }

    [Fact]
    public void Email_login_of_a_registered_account_shows_next_two_seconds_later()
    {
        Play.Register();
        SceneManager.LoadScene("LoginScene");

        Play.Do("type EmailTXT farmer@example.com", "type PasswordTXT secret1", "click LoginBTN");

        Assert.Equal("Login Success! ", Play.Text("MessageTXT"));
        Assert.Null(GameObject.Find("NextBTN"));
        Play.Do("wait 2.05");
        Assert.NotNull(GameObject.Find("NextBTN"));
    }

    [Fact]
    public void Quick_login_with_the_saved_custom_id_shows_next_at_once()
    {
        Play.Register();
        SceneManager.LoadScene("LoginScene");

        Play.Do("click QuickLoginBTN");

        Assert.Equal("Login Success", Play.Text("MessageTXT"));
        // Unlike email login, quick login shows the next button with no delay.
        Assert.NotNull(GameObject.Find("NextBTN"));
    }

    [Fact]
    public void Login_errors_are_shown_and_register_nothing()
    {
        // A fresh start has no saved custom id, so quick login is rejected.
        Host.Start("LoginScene");
        Play.Do("click QuickLoginBTN");
        Assert.Equal("Invalid input parameters", Play.Text("MessageTXT"));
        Assert.Null(GameObject.Find("NextBTN"));

        Play.Register();
        Play.Do("type PasswordTXT secret2", "click LoginBTN");
        Assert.Equal("Invalid email address or password", Play.Text("MessageTXT"));

        // Play.Do returns the console output, so this shows that an empty email does not start a
        // registration.
        Assert.DoesNotContain("Start register", Play.Do("type EmailTXT", "click LoginBTN"));
        Assert.Equal("Invalid input parameters", Play.Text("MessageTXT"));

        // A new email with a short password does try to register, and the attempt fails.
        Assert.Contains("register error", Play.Do("type EmailTXT new@example.com", "type PasswordTXT short", "click LoginBTN"));
        Assert.Equal("Invalid input parameters", Play.Text("MessageTXT"));
    }

    [Fact]
    public void Next_opens_the_farm_with_the_new_players_data()
    {
        Play.Farm();

        Assert.Equal(("100", "0", "0"), (Play.Text("GoldTXT"), Play.Text("SeedsTXT"), Play.Text("FlowersTXT")));
        Assert.Equal("empty", Play.Sprite("Slot1"));
        for (int i = 2; i <= 8; i++) Assert.Equal("locked", Play.Sprite("Slot" + i));
        Assert.Equal(("10", "20"), (Play.Text("BuySeedsPriceTXT"), Play.Text("SellFlowersPriceTXT")));
        var prices = new Dictionary<string, string> { ["strawHat"] = "40", ["apron"] = "60", ["boots"] = "50", ["shovel"] = "80", ["wateringCan"] = "90" };
        foreach (var item in prices)
            Assert.Equal((item.Key, item.Value), (Play.Text("equips/" + item.Key + "/Name"), Play.Text("equips/" + item.Key + "/Price")));
    }
}
