/*
 * Logs in with the custom ID that a registration saved in PlayerPrefs, then shows the result text
 * and, on success, activates the next button.
 */
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuickLoginButton : MonoBehaviour
{
    public GameObject MessageFeedback;
    public GameObject NextBTN;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Click(){
        // A missing key returns an empty string, which is sent unchanged as the custom ID.
        string customId = PlayerPrefs.GetString("CustomId");
        
        var request = new LoginWithCustomIDRequest
        {
            CustomId = customId
        };
        PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnLoginFailure);
    }
    
    void OnLoginSuccess (LoginResult result) {
        MessageFeedback.GetComponent<TextMeshProUGUI>().text = "Login Success";
        Debug.Log("Login Success");
        NextBTN.SetActive(true);

    }

    void OnLoginFailure (PlayFabError error) {
        Debug.LogError(error.ToString());
        MessageFeedback.GetComponent<TextMeshProUGUI>().text = error.ToString();
    }
}
