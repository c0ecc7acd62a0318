/*
 * Quits the application when the configured key, Escape by default, is pressed.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour
{
    
    public KeyCode quit = KeyCode.Escape;
    public KeyCode loadNextScene = KeyCode.N;

    void Update()
    {
        if(Input.GetKeyDown(quit))
        {
            Application.Quit();
        }
    
     
    }
}
