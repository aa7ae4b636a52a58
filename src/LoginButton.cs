/*
 * Signs a player in to PlayFab with the email and password read from two TextMeshPro labels, and
 * registers a new account instead when the login fails with "User not found". Either success
 * stores the returned PlayFab ID and runs the "RefreshUserData" cloud script, whose success shows
 * the next button two seconds later. A new registration also links a custom ID built from the
 * email plus a fresh GUID, saves it in PlayerPrefs for QuickLoginButton, and writes starting user
 * data. All results arrive through PlayFab callbacks, so these steps finish in no fixed order.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using TMPro;

public class LoginButton : MonoBehaviour
{
    public GameObject LoginBTN;
    public GameObject EmailTXT; //用來"登入"的信箱帳號
    public GameObject PasswordTXT;
    public GameObject MessageTXT;
    public GameObject NextBTN;
    /// <summary>
    /// Set by OnLoginSuccess or OnRegistSuccess and sent by SkipToGame as the cloud script
    /// parameter.
    /// </summary>
    private string playfabId;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Clears the previous message before the asynchronous login so earlier feedback does not stay
    /// on screen.
    /// </summary>
    public void Click(){
        //Feedback
        MessageTXT.GetComponent<TextMeshProUGUI>().text = "";
        EmailLogin();//完整參考登入邏輯的主程式碼
    }

    //登入信箱
    void EmailLogin()
    {
        string Email = EmailTXT.GetComponent<TextMeshProUGUI>().text.Trim();
        string PassWord = PasswordTXT.GetComponent<TextMeshProUGUI>().text.Trim();
        // After Trim, the last character of each value is cut off; RegisterEmail and LinkCustomID
        // cut the same way, so all three requests use the same email. If the trimmed text is
        // empty, the length passed is -1 and Substring throws.
        Email =  Email.Substring(0, Email.Length-1);
        PassWord = PassWord.Substring(0, PassWord.Length-1);
        var request = new LoginWithEmailAddressRequest
        {
            Email = Email,
            Password = PassWord
        };
        PlayFabClientAPI.LoginWithEmailAddress(request, OnLoginSuccess, OnLoginFailure);
    }

    void OnLoginSuccess (LoginResult result) {
        MessageTXT.GetComponent<TextMeshProUGUI>().text = "Login Success! ";
        Debug.Log("Login Success!");
        playfabId = result.PlayFabId;
        SkipToGame();
    }

    void OnLoginFailure(PlayFabError error){
        
        Debug.Log("error Message: "+error.ErrorMessage+"length: "+error.ErrorMessage.Length);
        

        // Only this exact message text switches to registration; any other error, such as a wrong
        // password, is shown to the player.
        if(error.ErrorMessage == "User not found")
        {
            Debug.Log("Player Account not exist, Start register");
            RegisterEmail();
        }
        else
        {

            Debug.Log("ReEnter the correct Player Account/ Password");
            MessageTXT.GetComponent<TextMeshProUGUI>().text = error.ErrorMessage;

        }
    }

    void RegisterEmail()
    {
        string Email = EmailTXT.GetComponent<TextMeshProUGUI>().text.Trim();
        string PassWord = PasswordTXT.GetComponent<TextMeshProUGUI>().text.Trim();
        Email =  Email.Substring(0, Email.Length-1);
        PassWord = PassWord.Substring(0, PassWord.Length-1);
        var request  = new RegisterPlayFabUserRequest{
            Email = Email,
            Password = PassWord,
            RequireBothUsernameAndEmail = false

        };
        PlayFabClientAPI.RegisterPlayFabUser(request, OnRegistSuccess, OnRegistFailure);
    }


    void OnRegistSuccess(RegisterPlayFabUserResult result){
        Debug.Log("register success");
        MessageTXT.GetComponent<TextMeshProUGUI>().text = "register success";
        // playfabId is assigned here and, on the plain email-login path, in OnLoginSuccess.
        playfabId = result.PlayFabId;
        // LinkCustomID and SkipToGame both start requests without waiting, so the link, the
        // starting data and the cloud script may complete in any order.
        LinkCustomID();
        SkipToGame();
        
    }

    void OnRegistFailure (PlayFabError error){
        Debug.Log("register error");
        MessageTXT.GetComponent<TextMeshProUGUI>().text = error.ErrorMessage;
    }

    void SkipToGame(){
        // playfabId is assigned just before each call, so this check only skips an empty ID.
        if(playfabId != "")
        {
            var request = new ExecuteCloudScriptRequest
            {
                FunctionName = "RefreshUserData",
                FunctionParameter = new { playfabId }

            };
            PlayFabClientAPI.ExecuteCloudScript(request, OnRefreshUserDataSuccess, OnFailure);

        }
    }

    void NextButton(){
        NextBTN.SetActive(true);
    }

    // 刷新數據
    private void OnRefreshUserDataSuccess(ExecuteCloudScriptResult result){
        // Invoke finds the method by its name string, so renaming NextButton would stop the button
        // from appearing without any compile error.
        Invoke("NextButton", 2);
    }

    void LinkCustomID(){
        string customId = EmailTXT.GetComponent<TextMeshProUGUI>().text.Trim();
        customId =  customId.Substring(0, customId.Length-1);
        customId = customId + System.Guid.NewGuid();

        var request = new LinkCustomIDRequest
        {
            CustomId = customId 
        };
        // The ID is stored only once the link succeeds.
        PlayFabClientAPI.LinkCustomID(request, result => {
            //自動保存到本地手機
            SaveCustomId(customId);
            OnLinkSuccess(result);
        }, OnLinkFailure);
    }

    void OnLinkSuccess(LinkCustomIDResult result) {
        RefreshBasicData();
        Debug.Log("Link Success");
    }

    /// <summary>
    /// Builds 21 starting entries: slot 1 status "1", slots 2 to 8 status "0", an empty plant time
    /// for each of the 8 slots, and empty values for five equipment keys. Dictionary.Add throws on
    /// a repeated key, so any new key needs a distinct name.
    /// </summary>
    void RefreshBasicData(){
        var basicDataDictionary = new Dictionary<string, string>();
        basicDataDictionary.Add ("Slot1Status", "1");
        basicDataDictionary.Add ("Slot1PlantTime", "");
        for(int i=2; i <= 8; i++)
        {
            basicDataDictionary.Add ("Slot" + i + "Status", "0");
            basicDataDictionary.Add ("Slot" + i + "PlantTime", "");
        }

        string[] itemList = {"head", "chest", "feet", "leftHand", "rightHand"};
        
        foreach(string items in itemList){
            basicDataDictionary.Add (items, "");
        }
        
        // Prints each pair to the Unity console only; nothing sent to PlayFab changes.
        foreach(KeyValuePair<string, string> items in  basicDataDictionary){
            print(items);
        }
        PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest{ Data = basicDataDictionary }, result => Debug.Log("Basic data saved"), OnFailure);

    }
    //錯誤訊息顯示
    void OnFailure(PlayFabError error){
        Debug.LogError(error);
    }

    void OnLinkFailure(PlayFabError error) {
        Debug.Log(error.ToString());
    }

    /// <summary>
    /// QuickLoginButton reads this same key, so both files must keep the string "CustomId".
    /// </summary>
    void SaveCustomId (string customId) {
        //自動保存到本地手機
        PlayerPrefs.SetString("CustomId", customId);
    }
}
