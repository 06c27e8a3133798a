/*
 * Win screen for the two-car race: Start finds both cars by their car1 and car2 tags, setYouWon
 * shows the winner's name and stops both cars, and the retry button reloads the current scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class guiHandlerMultiplayer : MonoBehaviour
{
    public Text youWonText;
    public GameObject youWonObject;

    private carMultiplayer car1, car2;

    // Start is called before the first frame update
    void Start()
    {
        car1 = (GameObject.FindGameObjectWithTag("car1")).GetComponent<carMultiplayer>();
        car2 = (GameObject.FindGameObjectWithTag("car2")).GetComponent<carMultiplayer>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setYouWon(string player)
    {
        youWonText.text = player + " won";
        youWonObject.SetActive(true);
        // Both flags drop, so neither car can accelerate after a win.
        car1.canControl = false;
        car2.canControl = false;
    }

    public void retryBtnClicked()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
