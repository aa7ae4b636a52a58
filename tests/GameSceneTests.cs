/*
 * Drives the farm scene as a newly registered player through Play's typed commands and checks the
 * texts, sprites, panel offsets and item positions that the scene shows. Every test starts from
 * Play.Farm, so each gold figure can be traced from the new player's 100 gold, 10-gold seeds and
 * 20-gold flowers. Shown counts change only on a redraw, so most checks click RefreshBTN or wait
 * first. One test sets the process time zone and restores it afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameSceneTests
{
    /// <summary>
    /// Reads the bottom and top offsets of the panel's RectTransform, which is how the scene shows
    /// or moves a tab's panel.
    /// </summary>
    static (float, float) Edges(string panel)
    {
        var rect = GameObject.Find(panel).GetComponent<RectTransform>();
        return (rect.offsetMin.y, rect.offsetMax.y);
    }

    /// <summary>
    /// The chosen panel sits at offsets (0, -138), and each of the other three is pushed to (3000,
    /// 3000).
    /// </summary>
    static void AssertShown(string tab)
    {
        foreach (string panel in new[] { "Farm", "Equip", "Inventory", "Store" })
            Assert.Equal(panel == tab ? (0, -138) : (3000, 3000), Edges(panel + "Panel"));
    }

    [Fact]
    public void Each_tab_shows_its_panel_and_moves_the_others_up()
    {
        Play.Farm();
        AssertShown("Farm");
        // The list ends on Farm, so switching back to the first panel is checked too.
        foreach (string tab in new[] { "Store", "Equip", "Inventory", "Farm" })
        {
            Play.Do("click " + tab + "BTN");
            AssertShown(tab);
        }
    }

    [Fact]
    public void The_farm_redraws_every_three_seconds_and_on_refresh_and_hides_unowned_equipment()
    {
        Play.Farm();

        // Buying changes nothing on screen yet: seeds still read 0 until RefreshBTN redraws, then
        // show 10 seeds and 100 - 10 = 90 gold.
        Play.Do("click BuySeedsBTN");
        Assert.Equal("0", Play.Text("SeedsTXT"));
        Play.Do("click RefreshBTN");
        Assert.Equal(("10", "90"), (Play.Text("SeedsTXT"), Play.Text("GoldTXT")));
        // The second purchase is shown with no refresh: 3.1 s is enough for the periodic redraw to
        // show 20 seeds.
        Play.Do("click BuySeedsBTN", "wait 3.1");
        Assert.Equal("20", Play.Text("SeedsTXT"));
        // Unowned equipment is still in place about 3.1 s in, and is moved to y 3000 once a
        // further second has passed.
        Assert.Equal(0, GameObject.Find("InventoryListObject/strawHat").transform.position.y);
        Play.Do("wait 1");
        Assert.Equal(3000, GameObject.Find("InventoryListObject/strawHat").transform.position.y);
    }

    [Fact]
    public void Slots_unlock_while_the_gold_covers_their_price()
    {
        Play.Farm();

        // Each unlock costs 50 here: Slot2 takes gold from 100 to 50, Slot3 from 50 to 0, and
        // Slot4 is then refused.
        Play.Do("click Slot2", "click RefreshBTN");
        Assert.Equal(("Slot2 unlocked", "empty", "50"), (Play.Message, Play.Sprite("Slot2"), Play.Text("GoldTXT")));
        Play.Do("click Slot3", "click RefreshBTN");
        Assert.Equal(("empty", "0"), (Play.Sprite("Slot3"), Play.Text("GoldTXT")));
        Play.Do("click Slot4");
        Assert.Equal(("Need more gold", "locked"), (Play.Message, Play.Sprite("Slot4")));
    }

    [Fact]
    public void Planting_uses_a_seed_and_the_slot_then_grows()
    {
        Play.Farm();

        // Gold is 100 - 10 = 90 for the seeds, and planting uses one of the 10 seeds, leaving 9.
        Play.Do("click BuySeedsBTN", "click Slot1", "click RefreshBTN");
        Assert.Equal(("Slot1 planted", "growing", "9", "90"), (Play.Message, Play.Sprite("Slot1"), Play.Text("SeedsTXT"), Play.Text("GoldTXT")));
        Play.Do("click Slot1");
        Assert.Equal("Growing!", Play.Message);
    }

    [Fact]
    public void A_planted_slot_grows_and_turns_ready_after_the_required_time()
    {
        // The device's clock is on Taipei time (UTC+8); the title keeps its times in Unix seconds.
        string zone = Environment.GetEnvironmentVariable("TZ");
        // ClearCachedData makes TimeZoneInfo.Local read TZ again, and the finally block restores
        // both so later tests keep the old zone.
        Environment.SetEnvironmentVariable("TZ", "Asia/Taipei");
        TimeZoneInfo.ClearCachedData();
        try
        {
            Play.Farm();

            Play.Do("click BuySeedsBTN", "click Slot1");
            // Reloading the scene after planting checks that the growth is rebuilt from the stored
            // plant time, not from state held by the scene.
            SceneManager.LoadScene("GameScene");
            Play.Do("wait 2.05", "click RefreshBTN");
            float grown = GameObject.Find("Slot1/Slot1Slider").GetComponent<UnityEngine.UI.Slider>().value;
            Assert.InRange(grown, 0.2f, 0.8f);
            // The percentage is the slider value times 100 printed as a float, so a value of 0.5
            // shows "50%".
            Assert.Equal(grown * 100 + "%", Play.Text("Slot1/Slot1ProcessTXT"));
            // By about 6.15 s after planting, the slot reads ready at 100%.
            Play.Do("wait 4.1", "click RefreshBTN");
            Assert.Equal(("Slot1 Ready To harvest", "ready", "100%"), (Play.Message, Play.Sprite("Slot1"), Play.Text("Slot1/Slot1ProcessTXT")));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
    }

    [Fact]
    public void Harvesting_a_ready_slot_brings_flowers_and_empties_it()
    {
        Play.Farm();
        Play.GrowSlot1();

        Play.Do("click Slot1", "click RefreshBTN");

        Assert.Equal(("Harvest 5 flower", "5", "empty"), (Play.Message, Play.Text("FlowersTXT"), Play.Sprite("Slot1")));
    }

    [Fact]
    public void Selling_a_flower_brings_its_price()
    {
        Play.Farm();
        Play.GrowSlot1();
        Play.Do("click Slot1");

        Play.Do("click SellFlowersBTN", "click RefreshBTN");

        // Gold is 100 - 10 for seeds + 20 for the flower = 110, and the 5 harvested flowers drop
        // to 4.
        Assert.Equal(("Sell Success\nflower - 1\ngold + 20", "4", "110"), (Play.Message, Play.Text("FlowersTXT"), Play.Text("GoldTXT")));
    }

    [Fact]
    public void The_first_grass_harvest_brings_the_full_grass_in_gold()
    {
        Play.Farm();

        Play.Do("click Grass", "click RefreshBTN");

        // Ten grass bring 20 gold, so 100 becomes 120.
        Assert.Equal(("Harvest 10 grass\ngold + 20", "120"), (Play.Message, Play.Text("GoldTXT")));
    }

    [Fact]
    public void Bought_equipment_costs_its_price_and_shows_in_the_inventory()
    {
        Play.Farm();
        // The wait lets the inventory redraw move unowned items away first, so the bought hat is
        // seen coming back to y 0 while the apron stays at 3000.
        Play.Do("wait 4.05");

        Play.Do("click StorePanel/ItemsList/equips/strawHat", "click RefreshBTN");

        Assert.Equal(("Purchase strawHat Success!\n gold - 40", "60"), (Play.Message, Play.Text("GoldTXT")));
        Assert.Equal(0, GameObject.Find("InventoryListObject/strawHat").transform.position.y);
        Assert.Equal(3000, GameObject.Find("InventoryListObject/apron").transform.position.y);
    }

    [Fact]
    public void Worn_equipment_shows_on_the_body_and_raises_growth_and_price()
    {
        Play.Farm();
        // Wearing the hat adds 20% to the harvest, so the usual 5 flowers become 5 × 1.2 = 6.
        Play.Do("click StorePanel/ItemsList/equips/strawHat", "click InventoryListObject/strawHat", "click RefreshBTN");
        Assert.Equal(("strawHat", "+20%"), (Play.Sprite("BodyObject/head"), Play.Text("FlowerGrowthBonusTXT")));

        Play.GrowSlot1();
        Play.Do("click Slot1");
        Assert.Equal("Harvest 6 flower", Play.Message);

        // Gold is 100 - 40 for the hat - 10 for seeds = 50, and the grass brings it to 70, enough
        // for the 60-gold apron. The apron lifts the flower price from 20 to 22.
        Play.Do("click Grass", "click StorePanel/ItemsList/equips/apron", "click InventoryListObject/apron", "click RefreshBTN");
        Assert.Equal(("apron", "22"), (Play.Sprite("BodyObject/chest"), Play.Text("SellFlowersPriceTXT")));
        Play.Do("click SellFlowersBTN");
        Assert.Equal("Sell Success\nflower - 1\ngold + 22", Play.Message);
    }

    [Fact]
    public void Escape_ends_the_game()
    {
        Play.Farm();

        Play.Do("key Escape");

        Assert.True(Engine.Quitting);
    }

    [Fact]
    public void Refusals_leave_gold_seeds_flowers_and_grass_as_they_are()
    {
        Play.Farm();

        Play.Do("click SellFlowersBTN", "click RefreshBTN");
        // With no flowers the sale shows nothing, so the board still reads "Loading".
        Assert.Equal(("Loading", "100"), (Play.Message, Play.Text("GoldTXT")));
        Play.Do("click Slot1");
        Assert.Equal(("Need More Seeds", "empty"), (Play.Message, Play.Sprite("Slot1")));
        // The first grass click harvests, taking gold to 120, and the second is refused.
        Play.Do("click Grass", "click Grass");
        Assert.Equal("Grass unready to harvest", Play.Message);
        // The hat takes gold from 120 to 80, which is below the watering can's 90.
        Play.Do("click StorePanel/ItemsList/equips/strawHat", "click StorePanel/ItemsList/equips/strawHat");
        Assert.Equal("strawHat Has been bought", Play.Message);
        Play.Do("click StorePanel/ItemsList/equips/wateringCan", "click RefreshBTN");
        Assert.Equal(("Need more gold\n gold: 80\n equipments Price: 90", "80"), (Play.Message, Play.Text("GoldTXT")));
    }
}
