/*
 * Button behaviour that logs a venue visit, saves the current project, sets the current venue and
 * fades into the configured scene. It also pulses the button by swapping its sprite every two
 * seconds.
 */
using ElraVex;
using UnityEngine;
using UnityEngine.UI;

public class LoadCarScene : MonoBehaviour
{
	private Sprite normalS;

	private Sprite lightS;

	private Image thisImgae;

	public string loadSceneName;

	public void LoadtoCarScene()
	{
		EventLog value = new EventLog(EventLogType.Event_VisitVenue, "ITEC", string.Empty, string.Empty);
		TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.AddEventLog(value);
		TA_MonoBehaviourSingleton<TA_ProjectManager>.Instance.currentProject.Save();
		TA_EditorApplication.CurrentVenueName = TA_ProjectManager.ITEC;
		FadeTransition.instance.transitionScene(loadSceneName, 0.5f, 0.5f, null, null, true);
	}

	private void Start()
	{
		thisImgae = GetComponent<Image>();
		normalS = GetComponent<Image>().sprite;
		lightS = GetComponent<Button>().spriteState.highlightedSprite;
		InvokeRepeating("ChangeSpriteBreath", 2f, 2f);
	}

	private void ChangeSpriteBreath()
	{
		// Alternates between the normal and highlighted sprites; any other current sprite is reset
		// to normal.
		thisImgae.sprite = ((!(thisImgae.sprite == normalS)) ? normalS : lightS);
	}
}
