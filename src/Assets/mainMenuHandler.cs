using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class mainMenuHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

   /// <summary>
   /// The scene names must match scenes included in the build.
   /// </summary>
   public void onclickSinglePlayer()
   {
      SceneManager.LoadScene("singlePlayer");
   }

   public void onclickMultiPlayer()
   {
       SceneManager.LoadScene("Track");
   }

   public void onclickQuit()
   {
       // Has no effect in the editor, only in a built player.
       Application.Quit();
   }
}
