// Stand-in for the PlayFab client SDK (PlayFab.PlayFabClientAPI): each call is answered at once by the in-memory
// title of TitleServer, through exactly one of its two callbacks. No network is used.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;

        public override string ToString() => ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback, () =>
            {
                if (!TitleServer.IsEmail(request.Email)) throw TitleServer.Refuse("Invalid input parameters");
                var player = TitleServer.players.Find(p => p.Email == request.Email) ?? throw TitleServer.Refuse("User not found");
                if (player.Password != request.Password) throw TitleServer.Refuse("Invalid email address or password");
                TitleServer.current = player;
                return new LoginResult { PlayFabId = player.PlayFabId };
            });

        public static void RegisterPlayFabUser(RegisterPlayFabUserRequest request, Action<RegisterPlayFabUserResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback, () =>
            {
                if (!TitleServer.IsEmail(request.Email) || (request.Password ?? "").Length < 6) throw TitleServer.Refuse("Invalid input parameters");
                if (TitleServer.players.Any(p => p.Email == request.Email)) throw TitleServer.Refuse("Email address not available");
                TitleServer.current = TitleServer.NewPlayer(request.Email, request.Password);
                return new RegisterPlayFabUserResult { PlayFabId = TitleServer.current.PlayFabId };
            });

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback, () =>
            {
                if (string.IsNullOrEmpty(request.CustomId)) throw TitleServer.Refuse("Invalid input parameters");
                TitleServer.current = TitleServer.players.Find(p => p.CustomIds.Contains(request.CustomId)) ?? throw TitleServer.Refuse("User not found");
                return new LoginResult { PlayFabId = TitleServer.current.PlayFabId };
            });

        public static void LinkCustomID(LinkCustomIDRequest request, Action<LinkCustomIDResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback, () =>
            {
                var player = TitleServer.Me();
                if (string.IsNullOrEmpty(request.CustomId)) throw TitleServer.Refuse("Invalid input parameters");
                // The id is added without checking other players, whereas PlayFab refuses an id
                // already linked to another account unless ForceLink is set. A later
                // LoginWithCustomID then logs into the first player holding it.
                player.CustomIds.Add(request.CustomId);
                return new LinkCustomIDResult();
            });

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback, () =>
            {
                TitleServer.Me();
                return new GetTitleDataResult { Data = Pick(TitleServer.title.TitleData, request.Keys, value => value) };
            });

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback, () =>
                new GetUserDataResult { Data = Pick(TitleServer.Me().Data, request.Keys, value => new UserDataRecord { Value = value }) });

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback, () =>
            {
                var player = TitleServer.Me();
                foreach (var entry in request.Data) player.Data[entry.Key] = entry.Value;
                return new UpdateUserDataResult();
            });

        public static void GetUserInventory(GetUserInventoryRequest request, Action<GetUserInventoryResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback, () =>
            {
                var player = TitleServer.Me();
                return new GetUserInventoryResult
                {
                    Inventory = player.Inventory.ToList(),
                    VirtualCurrency = new Dictionary<string, int>(player.VirtualCurrency)
                };
            });

        public static void GetStoreItems(GetStoreItemsRequest request, Action<GetStoreItemsResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback, () =>
            {
                TitleServer.Me();
                TitleServer.Catalog(request.CatalogVersion);
                return new GetStoreItemsResult
                {
                    Store = TitleServer.Store(request.StoreId).Select(item => new StoreItem
                    {
                        ItemId = item.ItemId,
                        CustomData = item.CustomData?.ToString(Formatting.None),
                        VirtualCurrencyPrices = new Dictionary<string, uint>(item.Prices)
                    }).ToList()
                };
            });

        public static void PurchaseItem(PurchaseItemRequest request, Action<PurchaseItemResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback, () =>
            {
                var player = TitleServer.Me();
                var item = TitleServer.Find(TitleServer.Catalog(request.CatalogVersion), request.ItemId);
                var priced = request.StoreId == null ? item : TitleServer.Find(TitleServer.Store(request.StoreId), request.ItemId);
                if (!priced.Prices.TryGetValue(request.VirtualCurrency ?? "", out uint price) || price != request.Price)
                    throw TitleServer.Refuse("The price sent is not the item's price");
                TitleServer.Pay(player, request.VirtualCurrency, request.Price);
                TitleServer.Grant(player, item.ItemId, item.Uses);
                return new PurchaseItemResult();
            });

        /// <summary>
        /// When a cloud script function refuses, the error reaches errorCallback here. In PlayFab,
        /// such a script error comes back through resultCallback, in the result's Error field.
        /// </summary>
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback) =>
            Answer(resultCallback, errorCallback, () => new ExecuteCloudScriptResult
            {
                FunctionResult = TitleServer.Run(TitleServer.Me(), request.FunctionName, JObject.FromObject(request.FunctionParameter ?? new object()))
            });

        static Dictionary<string, T> Pick<T>(Dictionary<string, string> data, List<string> keys, Func<string, T> value) =>
            data.Where(entry => keys == null || keys.Count == 0 || keys.Contains(entry.Key)).ToDictionary(entry => entry.Key, entry => value(entry.Value));

        /// <summary>Answers through the result callback, or through the error callback when the title refuses.</summary>
        static void Answer<T>(Action<T> resultCallback, Action<PlayFabError> errorCallback, Func<T> call)
        {
            T result;
            try
            {
                result = call();
            }
            catch (Exception e)
            {
                errorCallback?.Invoke(new PlayFabError { ErrorMessage = e.Message });
                return;
            }
            // The callback runs before the API call returns, so code after a call in a script runs
            // after its callback. With the real SDK, callbacks arrive on a later frame.
            resultCallback?.Invoke(result);
        }
    }
}
