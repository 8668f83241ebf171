/*
 * Exposes a public method that quits the running application through Application.Quit.
 */
using UnityEngine;

public class ExitGameButton : MonoBehaviour
{
    public void ExitGame()
    {
        Application.Quit();
    }
}
