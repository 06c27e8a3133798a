/*
 * Shows the win label object it holds when asked.
 */
using UnityEngine;

public class GuiHandlerScript : MonoBehaviour
{
    public GameObject youWonText;

    public void enableYouWonText()
    {
        youWonText.SetActive(true);
    }
}
