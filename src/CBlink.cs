/*
 * Blinks an Image by flipping its enabled flag every 0.3 seconds, using a coroutine that runs only
 * while this component is enabled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class CBlink : MonoBehaviour
{
    public Image imgTarget;	

    private float fStart;

    private float fTimer = 0.3f;

    void Start()
    {
    }

    void Update()
    {
			
    }

    void OnEnable()
    {
        StartCoroutine(DoBlink());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator DoBlink()
    {
        while (true)
        {
            fStart += Time.deltaTime;
            if (fStart >= fTimer)
            {
                imgTarget.enabled = !imgTarget.enabled;
                // Subtracting instead of zeroing keeps the overshoot: a 0.35 second frame toggles
                // once and leaves 0.05 toward the next flip.
                fStart -= fTimer;
            }
            yield return 0;
        }
    }

}
