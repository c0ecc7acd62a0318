/*
 * Marks a road piece and the point where the next piece attaches.
 */
using UnityEngine;

public class CTerrain_Road : MonoBehaviour
{
    public Transform tranEndPos = null;


    void Start()
    {
    }

    void Update()
    {
    }
}
