/*
 * Shows the course item held in TA_EditorApplication.m_currentCourseItem as one clickable entry.
 * Start uses its resURL to pick video or game mode, then sets the matching icon and the localized
 * name. OnItemClicked hides the dialog and then either opens the movie panel or fades to the game
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using ElraVex;

public class CourseListDialog:TA_MonoBehaviourSingleton<CourseListDialog>
{
	public Button courseItem;
	public Image iconGame;
	public Image iconVideo;
	public Text txtName;

    private bool isViedo; 
    private string GameSceneName;
	void Start()
	{
		isViedo = true;
        Debug.Log(TA_EditorApplication.m_currentCourseItem.resURL);

        // Only the resURL values "ChaChe" and "TaDiao" are used as scene names; any other value
        // keeps isViedo true and is played as a movie.
        switch (TA_EditorApplication.m_currentCourseItem.resURL)
        {
            case "ChaChe":
            case "TaDiao":
                GameSceneName = TA_EditorApplication.m_currentCourseItem.resURL;
                isViedo = false;
                break;
            default:
                break;
        }

		iconGame.gameObject.SetActive (!isViedo);
		iconVideo.gameObject.SetActive (isViedo);

		// The index is zero-padded to two digits, so name "X" with index 3 looks up the key
		// "X_RES_03".
		txtName.text = TA_LocalizationManager.Instance.GetString(TA_EditorApplication.m_currentCourseItem.name + "_RES_" + string.Format ("{0:D2}",TA_EditorApplication.m_currentCourseItem.index));
		courseItem.interactable = !string.IsNullOrEmpty (TA_EditorApplication.m_currentCourseItem.resURL);

	}

	public void OnItemClicked()
	{
		gameObject.SetActive (false);
		if (isViedo) {
			TA_MonoBehaviourSingleton<TA_FTEManager>.Instance.ShowMoviePanel (TA_EditorApplication.m_currentCourseItem.resURL);
		} else {
			FadeTransition.instance.transitionScene(GameSceneName, 0.5f, 0.5f);
		}
	}

	public void OnBgBtnClicked()
	{
		gameObject.SetActive (false);
	}
}
