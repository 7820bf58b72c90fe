/*
 * Sends the player back to the Menu scene from the credits screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class _MGR_Credits : MonoBehaviour
{
    public void LoadMenu()
    {
        SceneManager.LoadScene("Menu");
    }
}
