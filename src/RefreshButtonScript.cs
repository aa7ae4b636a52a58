/*
 * Runs the client side of a PlayFab farming game. Start sends four separate requests for title
 * data, inventory, user data and the equipment store, and their callbacks fill the fields and
 * dictionaries below. Nothing waits for those replies. Delayed Invoke calls and a three-second
 * timer in Update redraw gold, seeds, flowers, eight land slots, worn equipment and shop prices
 * from the cached values. Button handlers check the local values, call Cloud Script or a purchase,
 * and on success change the same values to match. Slot actions share currentSlot and
 * currentSlotName, which ClickSlotBTN sets and the unlock, plant and harvest replies read.
 */
using System.Collections.Generic;
using UnityEngine;
using PlayFab.ClientModels;
using PlayFab;
using System;
using TMPro;
using UnityEngine.UI;

public class RefreshButtonScript : MonoBehaviour
{

    private string grassHarvestTime;
    private int grassNumberMax;
    private int grassGrowInterval;
    private int grassPrice;
    private int slotPrice;
    private int reqTime;
    private int flowerGrowthBase;
    private int flowerPriceBase;
    private int seedPrice;
    private int gold;
    private int seedNumber;
    private string seedItemInstanceId;
    private int flowerNumber;
    private string flowerItemInstanceId;
    private int flowerPriceBonus;
    private int flowerGrowthBonus;
    /// <summary>
    /// Set by each ClickSlotBTN call and read when the unlock, plant or harvest reply arrives, so
    /// those replies act on whichever slot was clicked last.
    /// </summary>
    private string currentSlotName;
    private GameObject currentSlot;
    /// <summary>
    /// Keys look like "Slot3Status" and map to "0" to "3": locked, empty, growing, ready to
    /// harvest, following the transitions in the reply handlers.
    /// </summary>
    private Dictionary<string, string> slotsStatus = new Dictionary<string, string>();
    /// <summary>
    /// Keys look like "Slot3PlantTime" and hold Unix seconds as a string, or "" after a harvest.
    /// </summary>
    private Dictionary<string, string> slotsPlantTime = new Dictionary<string, string>();
    /// <summary>
    /// Maps a body position such as "head" to the worn item id; the same position string names a
    /// child of BodyObject.
    /// </summary>
    private Dictionary<string, string> body = new Dictionary<string, string>();
    /// <summary>
    /// Item ids of owned items other than flowers and seeds; the equipment shop checks it to block
    /// a second purchase.
    /// </summary>
    private List<string> inventoryList = new List<string>();
    /// <summary>
    /// Item id to the parsed store custom data, plus an "equipPrice" entry holding the GD price.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> equips = new Dictionary<string, Dictionary<string, string>>();
    private Dictionary<string, equipClass> equs = new Dictionary<string, equipClass>();
    public GameObject Slot1;
    public GameObject Slot2;
    public GameObject Slot3;
    public GameObject Slot4;
    public GameObject Slot5;
    public GameObject Slot6;
    public GameObject Slot7;
    public GameObject Slot8;
    public GameObject GoldTXT;
    public GameObject SeedsTXT;
    public GameObject FlowersTXT;
    public GameObject BodyObject;
    public GameObject InventoryListObject;
    public GameObject MessageBoard;
    public Sprite image0;
    public Sprite image1;
    public Sprite image2;
    public Sprite image3;
    /// <summary>
    /// Seconds left until the next periodic redraw; RecurTime is the period it is reset to.
    /// </summary>
    private float RecurTimer;
    private float RecurTime;


    void Start()
    {
        RefreshServerData();
        ShowMessage("Loading");
        // Invoke finds the method by its string name, so renaming RefreshLocalData or
        // DisplayEquipments breaks these calls without a compile error.
        Invoke("RefreshLocalData",3);
        Invoke("DisplayEquipments",4);
        RecurTimer = 0;
        RecurTime = 3;

    }

    void Update()
    {
        // Counts down by frame time and redraws each time the timer reaches zero; because Start
        // sets it to 0, the first frame also redraws, before any server reply has arrived.
        if(RecurTimer > 0){
            RecurTimer -= Time.deltaTime;
        }
        // Clamps the overshoot so the equality test below can match, since subtracting deltaTime
        // almost never lands exactly on 0.
        if(RecurTimer < 0){
            RecurTimer = 0;
        }
        if(RecurTimer == 0){
            RefreshLocalData();
            RecurTimer = RecurTime;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
     {
         Application.Quit();
     }
    }



    

    
    //Refresh
    private void RefreshServerData(){
          // The four requests are in flight together and may finish in any order; each callback
          // fills only its own fields.
          RefreshGetTitleData();
          RefreshGetUserInventory();
          RefreshGetUserData();
          RefreshGetStoreItems();
    }
    //Refresh Local Data from Dictionaries 
    public void RefreshLocalData(){
        UpdateLocalValue();
    }
    //Calculate Bonus
    private void CalculateLocalData(){
        // Each Body Equipment
        flowerGrowthBonus = 0;
        flowerPriceBonus = 0;
        foreach (KeyValuePair<string, string> Body in body){
            string tempItemID = Body.Value;
            Dictionary<string, string> tempData;
            // A null item, or one missing from equips, adds nothing, and each bonus key is
            // optional; two worn items with growth 10 and 5 give flowerGrowthBonus 15.
            if(tempItemID != null && equips.TryGetValue(tempItemID, out tempData)){
                string tempValue = "";
                    // Increasing Growth
                    if (tempData.TryGetValue("flowerGrowthBonusEquip", out tempValue)){
                        flowerGrowthBonus += Convert.ToInt32(tempValue);
                    }
                    // Increasing Price
                    if (tempData.TryGetValue("flowerPriceBonusEquip", out tempValue)){
                        flowerPriceBonus += Convert.ToInt32(tempValue);
                    }
                    
            }
            
        }
        Debug.Log("flowerPriceBonus " + flowerPriceBonus);
        Debug.Log("flowerGrowthBonus " + flowerGrowthBonus);
    }
    //Update all Data to the client
    private void UpdateLocalValue(){
        // UpdateLocalWearEquips must run before UpdateLocalItems, because the sell price shown
        // there uses the flowerPriceBonus summed here.
        UpdateLocalKeyValue();
        UpdateLocalSlots();
        UpdateLocalWearEquips();
        UpdateLocalItems();
    }
    //Update Local For Worn Equipments
    private void UpdateLocalWearEquips(){
        // Reset before summing so the redraw every three seconds does not add the same bonuses
        // again.
        flowerGrowthBonus = 0;
        flowerPriceBonus = 0;
        foreach(KeyValuePair<string, string> Body in body){
            // Positions with no item are skipped, so their sprites keep whatever they last showed.
            if(Body.Value != null && Body.Value != ""){
                // Copies the sprite from the inventory panel child named by the item id; that
                // child must exist, otherwise Find returns null and the chained call throws.
                BodyObject.transform.Find(Body.Key).gameObject.GetComponent<Image>().sprite = InventoryListObject.transform.Find(Body.Value).gameObject.GetComponent<Image>().sprite;
                // Indexes equips directly, so a worn item that is missing from the store data or
                // lacks either bonus key throws KeyNotFoundException.
                flowerGrowthBonus += Convert.ToInt32(equips[Body.Value]["flowerGrowthBonusEquip"]);
                flowerPriceBonus += Convert.ToInt32(equips[Body.Value]["flowerPriceBonusEquip"]);
                // The labels are written inside the loop, so when nothing is worn they keep their
                // previous text.
                GameObject.Find("EquipPanel/StatusBoard/FlowerGrowthBonus/FlowerGrowthBonusTXT").GetComponent<TMPro.TextMeshProUGUI>().text =  "+" + flowerGrowthBonus + "%";
                GameObject.Find("EquipPanel/StatusBoard/FlowerPriceBonus/FlowerPriceBonusTXT").GetComponent<TMPro.TextMeshProUGUI>().text = "+" + flowerPriceBonus + "%";
            }
        }
        print("flowerPriceBonus" + flowerPriceBonus);
        print("flowerGrowthBonus" + flowerGrowthBonus);
    }
    //Update Local Two Shop
    private void UpdateLocalItems(){
        // Update Equipments Shop
        foreach(KeyValuePair<string, Dictionary<string, string>> item in equips){
            // Each store item id must name a scene object with Name and Price children for
            // GameObject.Find to resolve.
            GameObject.Find(item.Key + "/Name").GetComponent<TMPro.TextMeshProUGUI>().text = item.Key;
            GameObject.Find(item.Key + "/Price").GetComponent<TMPro.TextMeshProUGUI>().text = item.Value["equipPrice"];
        }
        // Update Seeds Shop
        GameObject.Find("BuySeedsPriceTXT").GetComponent<TMPro.TextMeshProUGUI>().text = seedPrice.ToString();
        // Update Flowers Shop 
        GameObject.Find("SellFlowersPriceTXT").GetComponent<TMPro.TextMeshProUGUI>().text = ((flowerPriceBase * (flowerPriceBonus + 100)/100)).ToString();
    }
    //Update Key values
    private void UpdateLocalKeyValue(){
            //Update the GoldTXT
            GoldTXT.GetComponent<TMPro.TextMeshProUGUI>().text = gold.ToString();
            //Update the SeedsTXT
            SeedsTXT.GetComponent<TMPro.TextMeshProUGUI>().text = seedNumber.ToString();
            //Update the FlowersTXT
            FlowersTXT.GetComponent<TMPro.TextMeshProUGUI>().text = flowerNumber.ToString();
            
    }
    //Update the Lands
    private void UpdateLocalSlots(){
        // Slot objects must be named "Slot1" to "Slot8", because every dictionary lookup builds
        // its key from the object name.
        List<GameObject> tempSlots = new List<GameObject>();
        tempSlots.Add(Slot1);
        tempSlots.Add(Slot2);
        tempSlots.Add(Slot3);
        tempSlots.Add(Slot4);
        tempSlots.Add(Slot5);
        tempSlots.Add(Slot6);
        tempSlots.Add(Slot7);
        tempSlots.Add(Slot8);
        foreach(GameObject slot in tempSlots){
            UpdateLocalSlot(slot);
        }
    }
    

    private void UpdateLocalSlot(GameObject SlotTemp){
        
        
        // A slot with no status entry, as happens before the user data reply arrives, is only
        // logged and left as it is.
        if(slotsStatus.TryGetValue(SlotTemp.name + "Status", out string tempValue)){
           
            int slotStatus = Convert.ToInt32(tempValue);
            Debug.Log(SlotTemp.name + "Status " + slotStatus);
            // When a Status entry exists, a matching PlantTime entry is required; the indexer
            // throws KeyNotFoundException without one.
            Debug.Log(SlotTemp.name + "PlantTime" + slotsPlantTime[SlotTemp.name + "PlantTime"]);
            if(slotStatus == 0){
                SlotTemp.GetComponent<Image>().sprite = image0;
                RefreshPercentageStatus(SlotTemp,0);
                
            } else if(slotStatus == 1){
                SlotTemp.GetComponent<Image>().sprite = image1;
                RefreshPercentageStatus(SlotTemp,0);
            } else if(slotStatus == 2){
                // Until the ReadyRequest reply sets the status to "3", every redraw that finds the
                // slot complete sends another ReadyRequest.
                float SlotPercentage = CalProcessPercentage(SlotTemp);
                print(SlotTemp.name + " percent " + SlotPercentage);
                if(SlotPercentage >= 1){
                    CloudScriptReadyRequest(SlotTemp);
                    SlotTemp.GetComponent<Image>().sprite = image3;
                    RefreshPercentageStatus(SlotTemp, 1);
                } else {
                    SlotTemp.GetComponent<Image>().sprite = image2;
                    RefreshPercentageStatus(SlotTemp, SlotPercentage);
                }
            } else if(slotStatus == 3){
                SlotTemp.GetComponent<Image>().sprite = image3;
                RefreshPercentageStatus(SlotTemp, 1f);
            } else {
                Debug.LogError(SlotTemp.name + " Error slot status " + slotStatus);
                PlayerPrefs.SetInt(SlotTemp.name + "Status", 1);
            }
        } else {
          
            Debug.LogError(SlotTemp.name + "Status not find in the Dictionary");
        }
    }
    //Calcuate the percentage between two cloudplant datetime for Lands
    private float CalProcessPercentage(GameObject SlotTemp){
        // reqTime is in seconds, like the Unix timestamps: planted at 1000 with reqTime 600, a
        // current time of 1300 gives 300/600 = 0.5.
        double neededTime = Convert.ToDouble(reqTime);
        if(slotsPlantTime.TryGetValue(SlotTemp.name + "PlantTime", out string plantTimeString)){
            // An empty plant time, as left by a harvest, counts as now, so the elapsed time is 0
            // and progress reads 0.
            if(plantTimeString == ""){
                plantTimeString = GetCurrentTime();
            }
            double deltaTime = Convert.ToDouble(GetCurrentTime()) - Convert.ToDouble(plantTimeString);
            // A delta of zero or less, including a plant time ahead of the local clock, reports no
            // progress.
            if(deltaTime <= 0){
                return 0;
            } else if (deltaTime > neededTime){
                SlotTemp.GetComponent<Image>().sprite = image3;
                PlayerPrefs.SetInt(SlotTemp.name,3);
                return 1;
            } else {
                return (float)(deltaTime / neededTime);
            }
            
        } else {
            Debug.LogError("error");
            return 0;
        }
        


    }
    private string GetCurrentTime(){
        // UTC clock time as whole Unix seconds; the timestamps it is compared with must use the
        // same unit.
        return System.Convert.ToInt64((System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0,0)).TotalSeconds).ToString();
    }
    //Refresh Slider and TXT in Lands
    private void RefreshPercentageStatus(GameObject Slot, float percent){
        // Each slot needs children named after itself, such as "Slot3Slider" and
        // "Slot3ProcessTXT".
        Slot.transform.Find(Slot.name + "Slider").GetComponent<Slider>().value = percent;
        // Shows the raw float scaled, so 0.5 becomes "50%" and a third becomes "33.33333%".
        Slot.transform.Find(Slot.name + "ProcessTXT").GetComponent<TMPro.TextMeshProUGUI>().text = (percent*100f).ToString() + "%";
    }




    //Get Equipment List from PlayFab
    private void RefreshGetStoreItems(){
        PlayFabClientAPI.GetStoreItems(new GetStoreItemsRequest(){CatalogVersion = "Main", StoreId = "EquipStore"}, OnGetStoreItemSuccessEquipStore, OnFailure);
        
    }
    //Got Equipment List from PlayFab
    private void OnGetStoreItemSuccessEquipStore(GetStoreItemsResult result){
        
        result.Store.ForEach(SearchForEquipBonus);
    }
    private void SearchForEquipBonus(StoreItem itm){
        Dictionary<string, string> temp = new Dictionary<string, string>();
        // Flattens CustomData by removing braces and quotes and then splitting on commas and
        // colons, so {"equipPosition":"head","flowerGrowthBonusEquip":"10"} yields two entries;
        // values containing commas, colons or nested objects do not split correctly.
        string[] subStr = itm.CustomData.ToString().Replace("{", "").Replace("}", "").Replace("\"","").Split(',');
        foreach(string str in subStr){
            string[] keyValuePair = str.Split(':');
            // A piece with no colon throws IndexOutOfRangeException, and a repeated key throws
            // ArgumentException.
            temp.Add(keyValuePair[0],keyValuePair[1]);
            
        }
        // An item without a GD price leaves the out value at 0, so its equipPrice is "0".
        itm.VirtualCurrencyPrices.TryGetValue("GD", out uint tempGoldNumber);
        temp.Add("equipPrice",tempGoldNumber.ToString());
        // Add throws if the same ItemId appears twice, so this parse may run only once per
        // session.
        equips.Add(itm.ItemId,temp);
    }

    //Get User Data from PlayFab
    private void RefreshGetUserData(){
        PlayFabClientAPI.GetUserData(new GetUserDataRequest(){Keys = new List<string>()}, OnGetUserDataSuccess, OnFailure);
    }
    //Got User Data from PlayFab
    private void OnGetUserDataSuccess(GetUserDataResult result){
        // Missing records leave that position out of body; body.Add throws on a key already
        // present, so this handler expects to run once.
        result.Data.TryGetValue("head", out UserDataRecord tempRecord);if(tempRecord != null){body.Add("head", tempRecord.Value);};
        result.Data.TryGetValue("chest", out tempRecord);if(tempRecord != null){body.Add("chest", tempRecord.Value);};
        result.Data.TryGetValue("feet", out tempRecord);if(tempRecord != null){body.Add("feet", tempRecord.Value);};
        result.Data.TryGetValue("leftHand", out tempRecord);if(tempRecord != null){body.Add("leftHand", tempRecord.Value);};
        result.Data.TryGetValue("rightHand", out tempRecord);if(tempRecord != null){body.Add("rightHand", tempRecord.Value);};
        result.Data.TryGetValue("grassHarvestTime", out tempRecord);if(tempRecord != null){grassHarvestTime = tempRecord.Value;};
        
        
        
        // Checks Slot0 through Slot8, nine names; only those present in user data are stored.
        for(int i = 0; i <= 8; i++){
            
            string tempSlotStatus = "Slot"+i+"Status";
            string tempSlotPlantTimeStr = "Slot"+i+"PlantTime";
            result.Data.TryGetValue(tempSlotStatus, out tempRecord);if(tempRecord != null){slotsStatus.Add(tempSlotStatus,tempRecord.Value);};
            result.Data.TryGetValue(tempSlotPlantTimeStr, out tempRecord);if(tempRecord != null){slotsPlantTime.Add(tempSlotPlantTimeStr,tempRecord.Value);};
        }
    }

    //Get Inventory List from playfab
    private void RefreshGetUserInventory(){
        PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(){},OnGetUserInventorySuccess, OnFailure);
    }
    //Got Inventory List from playfab
    private void OnGetUserInventorySuccess(GetUserInventoryResult result){
        // With no GD balance in the reply, the out value stays 0 and gold becomes 0.
        result.VirtualCurrency.TryGetValue("GD", out int tempIntData ); gold = tempIntData;
        foreach(ItemInstance item in result.Inventory ){
            // Flowers and seeds are counted by RemainingUses; the instance id is kept for
            // SellFlowersRequest. Casting a null RemainingUses throws InvalidOperationException.
            if(item.ItemId == "flowers"){
                flowerNumber = (int)item.RemainingUses;
                flowerItemInstanceId = item.ItemInstanceId;
            } else if(item.ItemId == "seeds"){
                seedNumber = (int)item.RemainingUses;
                seedItemInstanceId = item.ItemInstanceId;
            } else {
                // Added once per item instance, so a repeated item id appears more than once.
                inventoryList.Add(item.ItemId);
            }
        }

    }


  // Get Base flower Price and Growth , Grass Number etc
  private void RefreshGetTitleData(){
      PlayFabClientAPI.GetTitleData(new GetTitleDataRequest(){Keys = new List<string>()}, OnGetTitleDataSuccess, OnFailure);
  }
  private void OnGetTitleDataSuccess(GetTitleDataResult result){
      // A missing key leaves tempData null, and Convert.ToInt32 of a null string returns 0, so
      // absent settings become 0.
      result.Data.TryGetValue("flowerGrowthBase", out string tempData); flowerGrowthBase = Convert.ToInt32(tempData);
      result.Data.TryGetValue("flowerPriceBase", out tempData); flowerPriceBase = Convert.ToInt32(tempData);
        result.Data.TryGetValue("grassPrice", out tempData); grassPrice = Convert.ToInt32(tempData);
        result.Data.TryGetValue("reqTime", out tempData); reqTime = Convert.ToInt32(tempData);
        result.Data.TryGetValue("slotPrice", out tempData); slotPrice = Convert.ToInt32(tempData);
        result.Data.TryGetValue("grassNumberMax", out tempData); grassNumberMax = Convert.ToInt32(tempData);
        result.Data.TryGetValue("grassGrowInterval", out tempData); grassGrowInterval = Convert.ToInt32(tempData);
        result.Data.TryGetValue("seedPrice", out tempData); seedPrice = Convert.ToInt32(tempData);
  }
    //Catch Error
    private void OnFailure(PlayFabError error){
        // Shared by every request in this class: failures are only logged, and local values are
        // left unchanged.
        Debug.LogError(error.ToString());
    }




    // Message Board Display
    private void ShowMessage(string message){
        MessageBoard.SetActive(true);
        MessageBoard.transform.Find("MessageBoard").GetComponent<TMPro.TextMeshProUGUI>().text = message;
        // Earlier scheduled closes are not cancelled, so a message shown soon after another can
        // close before its own two seconds have passed.
        Invoke("DelayClose", 2);
    }
    private void DelayClose(){
        MessageBoard.SetActive(false);
    }
    


    public void ClickSlotBTN(GameObject Slot){
        
        currentSlotName = Slot.name;
        currentSlot = Slot;
        // Throws KeyNotFoundException if the slot's status has not been loaded yet.
        int slotStatusNow = Convert.ToInt32(slotsStatus[currentSlotName + "Status"]);
        if(slotStatusNow == 0){
            StartUnlock();
        } else if (slotStatusNow == 1){
            StartPlant();
        } else if (slotStatusNow == 2){
            StartGrow();
        } else if(slotStatusNow == 3){
            StartHarvest();
        } else{
            Debug.LogError("Error Slot status: "  + Slot.name);
        }
    }
    //Start Unlock Command
    private void StartUnlock(){
        // Only the local gold copy is checked here; the Cloud Script decides whether the unlock
        // actually happens.
        if(gold >= slotPrice){
            CloudScriptUnlockRequest();
        } else {
            ShowMessage("Need more gold");
        }
    }
    private void CloudScriptUnlockRequest(){
        PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest(){
            FunctionName = "UnlockRequest", FunctionParameter = new{slotName = currentSlotName}}, OnUnlockRequestSuccess, OnFailure);
    }
    /// <summary>
    /// Changes gold and status locally to match the server instead of reloading them; the reply's
    /// return value becomes the message text.
    /// </summary>
    private void OnUnlockRequestSuccess(ExecuteCloudScriptResult result){
        //Gold Change
        gold -= slotPrice;
        //Slot Change
        slotsStatus[currentSlotName + "Status"] = "1";
        //Image reverse
        currentSlot.GetComponent<Image>().sprite = image1;
        ShowMessage(result.FunctionResult.ToString());
    }
    
    //Start Plant Command 
    private void StartPlant(){
        if(seedNumber >= 1){
            CloudScriptPlantRequest();
        } else {
            ShowMessage("Need More Seeds");
        }
        Debug.Log("StartPlant TO DO");
    }
    private void CloudScriptPlantRequest(){
        PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest(){
            FunctionName = "PlantRequest", FunctionParameter = new {slotName = currentSlotName}}, OnPlantRequestSuccess, OnFailure);
    }
    /// <summary>
    /// Stamps the plant time with the client clock; CalProcessPercentage later measures progress
    /// from this value.
    /// </summary>
    private void OnPlantRequestSuccess(ExecuteCloudScriptResult result){
         //Seed Change
        seedNumber -= 1;
        //Plant Time and Slot Change
        slotsPlantTime[currentSlotName + "PlantTime"] = GetCurrentTime();
        slotsStatus[currentSlotName + "Status"] = "2";
        //Image Change
        currentSlot.GetComponent<Image>().sprite = image2;
        ShowMessage(result.FunctionResult.ToString());
    }

    /// <summary>
    /// Growing slots have no action; the click just redraws and shows a note.
    /// </summary>
    private void StartGrow(){
        UpdateLocalValue();
        ShowMessage("Growing!");
    }
    /// <summary>
    /// Leaves the current slot alone, so a pending plant or harvest reply still updates its own
    /// slot; the reply to this request updates SlotTemp.
    /// </summary>
    private void CloudScriptReadyRequest(GameObject SlotTemp){
        string slotName = SlotTemp.name;
        PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest(){
            FunctionName = "ReadyRequest", FunctionParameter = new {slotName = slotName}}, result => OnReadyRequestSuccess(result, slotName), OnFailure);

    }
    private void OnReadyRequestSuccess(ExecuteCloudScriptResult result, string slotName){
        slotsStatus[slotName + "Status"] = "3";
        ShowMessage(slotName + " Ready To harvest");
    }
    private void StartHarvest(){
        CloudScriptHarvestRequest();
    }
    private void CloudScriptHarvestRequest(){
        PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest(){
            FunctionName = "HarvestRequest", FunctionParameter = new {slotName = currentSlotName}}, OnHarvestRequestSuccess, OnFailure);
    }
    /// <summary>
    /// FunctionResult is the number of flowers harvested, and clearing the plant time makes the
    /// slot show 0% progress.
    /// </summary>
    private void OnHarvestRequestSuccess(ExecuteCloudScriptResult result){
        currentSlot.GetComponent<Image>().sprite = image1;
        slotsStatus[currentSlotName + "Status"] = "1";
        slotsPlantTime[currentSlotName + "PlantTime"] = "";
        object temp = result.FunctionResult;
        flowerNumber += Convert.ToInt32(temp);
        ShowMessage("Harvest " + temp + " flower");
    }





    //Start Grass Harvest
    public void ClickGrass(){
        // The null and "" tests must come first, because Convert.ToInt32("") throws. With an
        // interval of 60 and the last harvest at 1000, a harvest is allowed at 1066 (66 > 65) but
        // not at 1065.
        if(grassHarvestTime == null || grassHarvestTime == "" || Convert.ToInt32(GetCurrentTime()) - Convert.ToInt32(grassHarvestTime) > grassGrowInterval + 5){
            CloudScriptGrassHarvestRequest();
        } else {
            ShowMessage("Grass unready to harvest");
        }
    }
    private void CloudScriptGrassHarvestRequest(){
        PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest(){
            FunctionName = "GrassHarvestRequest"} 
            , (ExecuteCloudScriptResult OnGrassHarvestRequestSuccess ) => {
                print(OnGrassHarvestRequestSuccess.ToJson());
                // Parses the result's string form as JSON into GrassHarvestRequestClass;
                // JsonUtility matches fields by name.
                GrassHarvestRequestClass temp = JsonUtility.FromJson<GrassHarvestRequestClass>(OnGrassHarvestRequestSuccess.FunctionResult.ToString());
                grassHarvestTime = temp.time;
                gold += temp.income;
                ShowMessage(temp.feedback);
                
            }, OnFailure) ;
    }





    //Start Buy Seeds 
    public void ClickSeedsBTN(GameObject sender){
        // Returns silently when the local gold is too low, with no message.
        if(seedPrice > gold){
            return;
        }
        PlayFabClientAPI.PurchaseItem(new PurchaseItemRequest(){
            CatalogVersion = "Main",
            ItemId ="seeds",
            Price = seedPrice,
            VirtualCurrency = "GD"
        }, (PurchaseItemResult OnPurchaseSeedsSuccess ) => {
                // The local count adds ten seeds for each purchase of the "seeds" item.
                seedNumber += 10;
                gold -= seedPrice;
                ShowMessage("Purchase Seed Success!\n gold - " + seedPrice);
        }, OnFailure);
    }

    //Start Sell Flowers
    public void ClickFlowersBTN(GameObject sender){
        if(flowerNumber < 1){
            return;
        }
        // Sells one flower per click, using the instance id saved when the inventory loaded.
        PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest(){
            FunctionName = "SellFlowersRequest", 
            FunctionParameter = new {flowerItemInstanceIdTemp = flowerItemInstanceId, numberTemp = 1}}, 
            (ExecuteCloudScriptResult OnSellFlowersRequestSuccess ) => {
               int tempGold = Convert.ToInt32(OnSellFlowersRequestSuccess.FunctionResult.ToString());
                gold += tempGold;
                flowerNumber -= 1;
                ShowMessage("Sell Success\nflower - 1\ngold + " + tempGold);
            },OnFailure);
    }
    //Start Buy Buy Equipment starts
    public void ClickBuyEquipment(GameObject sender){
        string equipNameTemp = sender.name;
        // The button's name must equal a store item id; otherwise the equips indexer throws before
        // any check runs.
        int equipPriceTemp = Convert.ToInt32(equips[equipNameTemp]["equipPrice"]);
        if(inventoryList.Contains(equipNameTemp)){
            ShowMessage(equipNameTemp + " Has been bought");
            return;
        } else if(equipPriceTemp > gold){
                ShowMessage("Need more gold\n" + " gold: " + gold +"\n" + " equipments Price: "+ equipPriceTemp);
                return;
        }
        PlayFabClientAPI.PurchaseItem(new PurchaseItemRequest(){
            CatalogVersion = "Main",
            StoreId ="EquipStore",
            ItemId = equipNameTemp,
            Price = equipPriceTemp,
            VirtualCurrency = "GD"
        }, (PurchaseItemResult OnPurchaseEquipmentSuccess ) => {
                gold -= equipPriceTemp;
                inventoryList.Add(equipNameTemp);
                // Moves the entry back down by the 3000 units that DisplayEquipments moved it up
                // when it was not owned.
                ShowObject(InventoryListObject.transform.Find(equipNameTemp).gameObject);
                ShowMessage("Purchase " + equipNameTemp + " Success!\n gold - " + equipPriceTemp);
        }, OnFailure);
    }
    //Start Buy Buy Equipment ends

    //Start Wear Equipment
    public void ClickWearEquipment(GameObject sender){
        string equipNameTemp = sender.name;
        // The body position comes from the item's "equipPosition" custom data entry.
        string equipPositionTemp = equips[equipNameTemp]["equipPosition"];
        PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest(){
            FunctionName = "WearEquipmentRequest", 
            FunctionParameter = new {itemInstanceIdTemp = equipNameTemp, CatalogVersionTemp = "Main", StoreIdTemp = "EquipStore"}}, 
            (ExecuteCloudScriptResult OnWearEquipmentRequestSuccess ) => {
             
                // body changes only in the success reply, and the next redraw then adds this
                // item's bonuses.
                body[equipPositionTemp] = equipNameTemp;
                ShowMessage(OnWearEquipmentRequestSuccess.FunctionResult.ToString());
            }, OnFailure);
        // Runs as soon as the request is sent, not in the reply, so the sprite changes whatever
        // the outcome.
        BodyObject.transform.Find(equipPositionTemp).GetComponent<Image>().sprite = sender.GetComponent<Image>().sprite;
    }

    //Functions
    private void HideObject(GameObject obj){
        // HideObject and ShowObject shift the position relative to where it is, so each Show must
        // follow exactly one Hide to land where it started.
        obj.transform.position = new Vector2(obj.transform.position.x, obj.transform.position.y + 3000);
    }
    private void ShowObject(GameObject obj){
        obj.transform.position = new Vector2(obj.transform.position.x, obj.transform.position.y - 3000);
    }
    private void DisplayEquipments(){
        // Invoked four seconds after Start so that store items and inventory have time to load; if
        // equips is still empty, nothing is hidden.
        foreach(string Key in equips.Keys){
            if(!inventoryList.Contains(Key))
                if(InventoryListObject.transform.Find(Key) != null){
                    HideObject(InventoryListObject.transform.Find(Key).gameObject);
            }
        }
    }

    private class equipClass
    {
        public int flowerGrowthBonusEquip;
        public int flowerPriceBonusEquip;
        public string equipPosition;
        public int equipPrice;
    }

    /// <summary>
    /// Field names must match the keys in the GrassHarvestRequest JSON, because JsonUtility maps
    /// them by name; time holds Unix seconds as a string.
    /// </summary>
    private class GrassHarvestRequestClass
    {
        public string time;
        public int income;
        public string feedback;
    }

}
