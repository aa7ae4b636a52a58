// Stand-in for the game's PlayFab title, the server side: one title in memory for the run, read from title.json,
// with its players and the cloud script functions that the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class TitleServer
    {
        internal class Title
        {
            public Dictionary<string, string> TitleData;
            public Dictionary<string, int> VirtualCurrencies;
            public Dictionary<string, List<Item>> Catalogs;
            public Dictionary<string, List<Item>> Stores;
        }

        internal class Item
        {
            public string ItemId;
            public Dictionary<string, uint> Prices = new Dictionary<string, uint>();
            /// <summary>Uses a purchase grants, for a stackable item.</summary>
            public int? Uses;
            public JObject CustomData;
        }

        internal class Account
        {
            public string Email, Password, PlayFabId;
            public List<string> CustomIds = new List<string>();
            public Dictionary<string, string> Data = new Dictionary<string, string>();
            public List<ItemInstance> Inventory = new List<ItemInstance>();
            public Dictionary<string, int> VirtualCurrency;
        }

        internal static Title title;
        internal static List<Account> players;
        internal static Account current;

        static TitleServer() => Reset();

        /// <summary>Starts the title afresh from title.json, with no players and nobody logged in.</summary>
        public static void Reset()
        {
            title = JsonConvert.DeserializeObject<Title>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayFab", "title.json")));
            players = new List<Account>();
            current = null;
        }

        internal static Exception Refuse(string message) => new InvalidOperationException(message);

        /// <summary>The player who logged in or registered last.</summary>
        internal static Account Me() => current ?? throw Refuse("Must be logged in to call this method");

        internal static bool IsEmail(string email) => email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        static string NewId() => Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();

        internal static Account NewPlayer(string email, string password)
        {
            var player = new Account { Email = email, Password = password, PlayFabId = NewId(), VirtualCurrency = new Dictionary<string, int>(title.VirtualCurrencies) };
            players.Add(player);
            return player;
        }

        /// <summary>
        /// A null version is refused here, whereas PlayFab uses the title's primary catalog when
        /// CatalogVersion is null.
        /// </summary>
        internal static List<Item> Catalog(string version) => title.Catalogs.TryGetValue(version ?? "", out var items) ? items : throw Refuse("Catalog not found");

        internal static List<Item> Store(string storeId) => title.Stores.TryGetValue(storeId ?? "", out var items) ? items : throw Refuse("Store not found");

        internal static Item Find(List<Item> items, string itemId) => items.Find(item => item.ItemId == itemId) ?? throw Refuse("Item not found");

        internal static void Pay(Account player, string currency, int amount)
        {
            if (player.VirtualCurrency[currency] < amount) throw Refuse("Insufficient funds");
            player.VirtualCurrency[currency] -= amount;
        }

        /// <summary>A stackable item (one with uses) goes onto the player's one stack of it; any other is one instance more.</summary>
        internal static void Grant(Account player, string itemId, int? uses)
        {
            // Stacking is decided by uses alone here. In PlayFab, the catalog item's stackable
            // flag decides it, and a consumable that is not stackable gets a new instance on each
            // grant.
            var stack = uses == null ? null : player.Inventory.Find(item => item.ItemId == itemId);
            if (stack != null) stack.RemainingUses += uses;
            else player.Inventory.Add(new ItemInstance { ItemId = itemId, ItemInstanceId = NewId(), RemainingUses = uses });
        }

        static void Consume(ItemInstance stack, int count)
        {
            if (stack == null || stack.RemainingUses < count) throw Refuse("Insufficient uses");
            stack.RemainingUses -= count;
        }

        static int Number(string titleDataKey) => int.Parse(title.TitleData[titleDataKey]);

        /// <summary>That bonus summed over the store equipment that the player wears.</summary>
        static int Bonus(Account player, string key) => title.Stores.Values.SelectMany(items => items)
            .Where(item => item.CustomData != null && player.Data.TryGetValue((string)item.CustomData["equipPosition"], out string worn) && worn == item.ItemId)
            .Sum(item => (int)item.CustomData[key]);

        /// <summary>The title's cloud script functions; slot keys are SlotNStatus and SlotNPlantTime, times Unix seconds.</summary>
        internal static object Run(Account me, string function, JObject args)
        {
            string slot = (string)args["slotName"];
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            switch (function)
            {
                case "RefreshUserData":
                    var player = players.Find(p => p.PlayFabId == (string)args["playfabId"]) ?? throw Refuse("User not found");
                    return "User data refreshed for " + player.PlayFabId;
                case "UnlockRequest":
                    Pay(me, "GD", Number("slotPrice"));
                    me.Data[slot + "Status"] = "1";
                    return slot + " unlocked";
                case "PlantRequest":
                    Consume(me.Inventory.Find(item => item.ItemId == "seeds"), 1);
                    me.Data[slot + "Status"] = "2";
                    me.Data[slot + "PlantTime"] = now.ToString();
                    return slot + " planted";
                case "ReadyRequest":
                    if (now - long.Parse(me.Data[slot + "PlantTime"]) < Number("reqTime")) throw Refuse(slot + " is still growing");
                    me.Data[slot + "Status"] = "3";
                    return slot + " is ready";
                case "HarvestRequest":
                    int flowers = Number("flowerGrowthBase") * (100 + Bonus(me, "flowerGrowthBonusEquip")) / 100;
                    Grant(me, "flowers", flowers);
                    me.Data[slot + "Status"] = "1";
                    me.Data[slot + "PlantTime"] = "";
                    return flowers;
                case "GrassHarvestRequest":
                    int grass = me.Data.TryGetValue("grassHarvestTime", out string last)
                        ? (int)Math.Min((now - long.Parse(last)) / Number("grassGrowInterval"), Number("grassNumberMax"))
                        : Number("grassNumberMax");
                    int income = grass * Number("grassPrice");
                    me.VirtualCurrency["GD"] += income;
                    me.Data["grassHarvestTime"] = now.ToString();
                    return JObject.FromObject(new { time = now.ToString(), income, feedback = $"Harvest {grass} grass\ngold + {income}" });
                case "SellFlowersRequest":
                    int number = (int)args["numberTemp"];
                    // The player's one stack of flowers: the instance id the client sends is the one it loaded at start, if any.
                    Consume(me.Inventory.Find(item => item.ItemId == "flowers"), number);
                    int gold = number * Number("flowerPriceBase") * (100 + Bonus(me, "flowerPriceBonusEquip")) / 100;
                    me.VirtualCurrency["GD"] += gold;
                    return gold;
                case "WearEquipmentRequest":
                    string itemId = (string)args["itemInstanceIdTemp"];
                    if (!me.Inventory.Any(item => item.ItemId == itemId)) throw Refuse(itemId + " is not owned");
                    Find(Catalog((string)args["CatalogVersionTemp"]), itemId);
                    me.Data[(string)Find(Store((string)args["StoreIdTemp"]), itemId).CustomData["equipPosition"]] = itemId;
                    return "Wear " + itemId + " Success";
                default:
                    throw Refuse("Cloud script function not found: " + function);
            }
        }
    }
}
