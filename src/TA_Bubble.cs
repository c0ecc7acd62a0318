/*
 * Exposes one public UI Text field and defines no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using ElraVex;
using DG.Tweening;

public class TA_Bubble : MonoBehaviour
{
    public Text text;
}
