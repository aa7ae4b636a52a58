// Stand-in for the PlayFab client SDK's models (PlayFab.ClientModels): the requests and results that the
// scripts use, with the members they use.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PlayFab.ClientModels
{
    public class LoginWithEmailAddressRequest
    {
        public string Email;
        public string Password;
    }

    public class LoginWithCustomIDRequest
    {
        public string CustomId;
    }

    public class LoginResult
    {
        public string PlayFabId;
    }

    public class RegisterPlayFabUserRequest
    {
        public string Email;
        public string Password;
        public bool? RequireBothUsernameAndEmail;
    }

    public class RegisterPlayFabUserResult
    {
        public string PlayFabId;
    }

    public class LinkCustomIDRequest
    {
        public string CustomId;
    }

    public class LinkCustomIDResult { }

    public class GetTitleDataRequest
    {
        public List<string> Keys;
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }

    public class GetUserDataRequest
    {
        public List<string> Keys;
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult { }

    public class GetUserInventoryRequest { }

    public class GetUserInventoryResult
    {
        public List<ItemInstance> Inventory;
        public Dictionary<string, int> VirtualCurrency;
    }

    public class ItemInstance
    {
        public string ItemId;
        public string ItemInstanceId;
        public int? RemainingUses;
    }

    public class GetStoreItemsRequest
    {
        public string CatalogVersion;
        public string StoreId;
    }

    public class GetStoreItemsResult
    {
        public List<StoreItem> Store;
    }

    public class StoreItem
    {
        public string ItemId;
        /// <summary>The item's custom data as compact JSON.</summary>
        public object CustomData;
        public Dictionary<string, uint> VirtualCurrencyPrices;
    }

    public class PurchaseItemRequest
    {
        public string CatalogVersion;
        public string StoreId;
        public string ItemId;
        public int Price;
        public string VirtualCurrency;
    }

    public class PurchaseItemResult { }

    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        public object FunctionParameter;
    }

    public class ExecuteCloudScriptResult
    {
        /// <summary>What the function returned: a string, a number, or an object whose ToString is its JSON.</summary>
        public object FunctionResult;

        public string ToJson() => JsonConvert.SerializeObject(this);
    }
}
