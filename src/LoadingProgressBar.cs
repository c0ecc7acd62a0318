/*
 * Shows a 0–1 progress value as image fill and as text, rounding up so 0.421 reads 43/100.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingProgressBar : MonoBehaviour {

    public Image loadingSprite;
    public Text showText;
	// Use this for initialization
	void Start () {
	
	}

    public void SetLoading(float pro) {
        loadingSprite.fillAmount = pro;
        showText.text = string.Format("{0}/100", Mathf.CeilToInt(pro * 100f));
    }
}
