// Stand-in for the asset-store FadeTransition helper (scene change behind a fade; nothing is drawn here).
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Changes scene behind a fade: waits fadeOutTime seconds of game time, runs fadedOut, loads the
/// scene, waits fadeInTime and runs fadedIn. Kept across scene loads. A call made while a
/// transition runs is ignored.
/// </summary>
public class FadeTransition : MonoBehaviour
{
    private static FadeTransition current;

    private bool transitioning;

    /// <summary>The scene's FadeTransition, made on first use when the scene has none.</summary>
    public static FadeTransition instance
    {
        get
        {
            if (current == null)
            {
                new GameObject("FadeTransition").AddComponent<FadeTransition>();
            }
            return current;
        }
    }

    private void Awake()
    {
        if (current != null && current != this)
        {
            Destroy(gameObject);
            return;
        }
        current = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <param name="asyncLoad">The scene loads the same way either way here.</param>
    public void transitionScene(string scene, float fadeOutTime = 0.5f, float fadeInTime = 0.5f, Action fadedOut = null, Action fadedIn = null, bool asyncLoad = false)
    {
        if (transitioning)
        {
            Debug.LogWarning("FadeTransition: already changing scene, " + scene + " ignored");
            return;
        }
        transitioning = true;
        StartCoroutine(Transition(scene, fadeOutTime, fadeInTime, fadedOut, fadedIn));
    }

    private IEnumerator Transition(string scene, float fadeOutTime, float fadeInTime, Action fadedOut, Action fadedIn)
    {
        yield return new WaitForSeconds(fadeOutTime);
        transitioning = false;
        if (fadedOut != null)
        {
            fadedOut();
        }
        SceneManager.LoadScene(scene);
        // The load is applied at the next frame; the fade-in starts in the new scene.
        yield return null;
        yield return new WaitForSeconds(fadeInTime);
        if (fadedIn != null)
        {
            fadedIn();
        }
    }
}
