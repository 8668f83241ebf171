/*
 * Reloads the scene named Game, which restarts play from that scene.
 */
using UnityEngine;

public class RestartButton : MonoBehaviour
{
    public void RestartGame()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
    }


}
