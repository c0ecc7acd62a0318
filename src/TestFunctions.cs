/*
 * Debug key bindings checked every frame. They toggle monoscopic and freeze modes on the current
 * device instance, step through build scenes with wraparound, cycle which object in necks is
 * active, and stop or restart through the camera rig and the neck objects. Device actions do
 * nothing when no device instance exists, and neck actions require a non-empty array.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using solvodex;

public class TestFunctions : MonoBehaviour
{
    //Togle Mono
    public KeyCode toggleMonoscopic = KeyCode.M;
    //Freeze Current Frame
    public KeyCode toggleFreeze = KeyCode.F;
    //Load Previous Scene
    public KeyCode loadPreviousScene = KeyCode.A;
    //Load Next Scene
    public KeyCode loadNextScene = KeyCode.S;
    //Show Previous Neck
    public KeyCode enablePreviousNeck = KeyCode.B;
    //Show Next Neck
    public KeyCode enableNextNeck = KeyCode.N;
    //Pause ZenbeTia Lib
    public KeyCode shutdownZenbeTia = KeyCode.C;
    //Resume ZenbeTia Lib
    public KeyCode startZenbeTia = KeyCode.V;


    public GameObject[] necks;
    /// <summary>
    /// Index of the neck this script treats as current; it starts at 0.
    /// </summary>
    int _current_neck = 0;

    void Update()
    {
        if (Input.GetKeyDown(toggleMonoscopic))
        {
            SolvodexDevice device = SolvodexDevice._instance;
            if (null != device)
            {
                device.MonoScopic(!device.GetMonoScopic());
            }
        }

        if (Input.GetKeyDown(toggleFreeze))
        {
            SolvodexDevice device = SolvodexDevice._instance;
            if (null != device)
            {
                device.Freeze(!device.GetFreezed());
            }
        }

        if (Input.GetKeyDown(loadPreviousScene))
        {
            // Wraps back to the last scene: at build index 0 with 5 scenes, -1 becomes 4.
            int scene = SceneManager.GetActiveScene().buildIndex - 1;
            if (scene < 0)
            {
                scene += SceneManager.sceneCountInBuildSettings;
            }
            SceneManager.LoadScene(scene);
        }

        if (Input.GetKeyDown(loadNextScene))
        {
            // Wraps forward: at index 4 of 5 scenes, 5 becomes 0.
            int scene = SceneManager.GetActiveScene().buildIndex + 1;
            if (scene >= SceneManager.sceneCountInBuildSettings)
            {
                scene -= SceneManager.sceneCountInBuildSettings;
            }
            SceneManager.LoadScene(scene);
        }


        if (Input.GetKeyDown(enablePreviousNeck) && null != necks && necks.Length > 0)
        {
            int old_neck = _current_neck;
            _current_neck--;
            if (_current_neck < 0)
            {
                _current_neck += necks.Length;
            }
            // Disabling before enabling means that an array with a single neck, where old and new
            // are the same, ends up enabled.
            necks[old_neck].SetActive(false);
            necks[_current_neck].SetActive(true);
        }

        if (Input.GetKeyDown(enableNextNeck) && null != necks && necks.Length > 0)
        {
            int old_neck = _current_neck;
            _current_neck++;
            if (_current_neck >= necks.Length)
            {
                _current_neck -= necks.Length;
            }
            necks[old_neck].SetActive(false);
            necks[_current_neck].SetActive(true);
        }

        // Calls the rig's static End only when a device instance exists and necks is non-empty.
        if (Input.GetKeyDown(shutdownZenbeTia) && null != necks && necks.Length > 0)
        {
            SolvodexDevice device = SolvodexDevice._instance;
            if (null != device)
            {
                SolvodexCameraRig.End();
            }
        }

        if (Input.GetKeyDown(startZenbeTia) && null != necks && necks.Length > 0)
        {
            // Turning the current neck off and on again reruns its disable and enable callbacks.
            necks[_current_neck].SetActive(false);
            necks[_current_neck].SetActive(true);
        }
    }

}
