using UnityEngine;
using UnityEngine.SceneManagement;
public class NextSceneButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Click(){
        // The scene is loaded by name, so "GameScene" has to be included in the build settings.
        SceneManager.LoadScene("GameScene");
    }
}
