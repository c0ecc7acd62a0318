using UnityEngine;

public class TaDiaoGameController : MonoBehaviour {


	[Header("安全区域")]
	[Tooltip("安全区域collider物体")]
	public	GameObject			f_safeRange;
	[Tooltip("安全区域的大小")]
	public	Vector3 			f_rangeSize					= new Vector3(50,100,50);

	//输送的集装容器总数
	private	const int			F_CONTAINER_ALL_COUNT = 10;

	//标记成功输送的箱体数量
	private int					f_currentFinishedCount 		= 0;
	//标记销毁箱体数量
	private	int 				f_currentDestroyCount 		= 0;
	//标记输送失败的数量
	private int  					f_currentFailedCount 		= 0;
	//target success transport container count
	private int					f_successConditionCount     = 5;
	//left transport container count
	private	int 			    f_leftCount 				= F_CONTAINER_ALL_COUNT;

	public	TaDiaoUIManager 	f_uiManager;

	//the time of reset the scene after the game is end
	public	float			   	f_showEndStrTime			= 5f;

    private bool isQuit = false;
	public  bool                f_isGameStart;

	public	AudioSource			f_backAudioSource;
	public	AudioClip			f_backClip;

	/// <summary>
	/// f_safeRange must carry a BoxCollider; its size is overwritten from f_rangeSize at Start.
	/// </summary>
	void SetSafeRangeSize(){
		if(!f_safeRange){
			Debug.LogError("安全区域为空！");
			return;
		}
		f_safeRange.GetComponent<BoxCollider>().size	=	f_rangeSize;
	}

	//the property of f_leftCount appears negative,
	//and visibly opposite for other property
	private	int SubLeftCount{
		// Set-only: the assigned value is subtracted. The end text appears only when the count
		// reaches exactly 0; e.g. 6 delivered, 1 destroyed and 3 failed out of 10 end the game.
		set{
			f_leftCount -= value;
			if(f_leftCount == 0){
				ShowGameEndText();
			}
		}
	}

	/// <summary>
	/// Set-only: the assigned value is added, so assigning 1 counts one container.
	/// </summary>
	private	int		AddCurrentFinishedCount{
		set{
			f_currentFinishedCount += value;
		}
	}

	private	int 	AddCurrentDestroyCount{
		set{
			f_currentDestroyCount  += value;
		}
	}

	private	int AddCurrentFailedCount{
		set{
			f_currentFailedCount   += value;
		}
	}

	//if the container arrive the predestined system, 
	//function will be excuted
	public	void TransportPropContainerSuccessful(){
		f_uiManager.ShowTipsText(TaDiaoStringConfig.TextString.TransportSuccessful);
		AddCurrentFinishedCount = 1;
		SubLeftCount = 1;
	}

	//if the container was destroied by player,
	//function would be excuted
	public	void TransportPropContainerDestroyed(){
		f_uiManager.ShowTipsText(TaDiaoStringConfig.TextString.DestroyPropContainer);
		AddCurrentDestroyCount = 1;
		SubLeftCount = 1;
	}

	//If the container overstep the boundary and got out,
	//function will be excuted
	public	void TransportPropContainerUnsuccessful(){
		f_uiManager.ShowTipsText(TaDiaoStringConfig.TextString.TransportFailed);
		AddCurrentFailedCount = 1;
		SubLeftCount = 1;
	}

	void Start () {
		SetSafeRangeSize();
		DebugErrorIfParamsNull();
	}

    void quitGame()
    {
        // Repeated calls start the scene transition only once.
        if (isQuit)
        {
            return;
        }

        isQuit = true;
        FadeTransition.instance.transitionScene("MainPlayer");
    }

	void DebugErrorIfParamsNull(){
		if (!f_uiManager){
			Debug.LogError("UIManager为空！");
		}
	}

	void ShowGameEndText(){
				f_uiManager.ShowTipsText
					(TaDiaoStringConfig.TextString.EndGameTips(f_currentFinishedCount,f_successConditionCount, f_currentFailedCount, f_currentDestroyCount), 
				 	f_showEndStrTime);
	}
	
	public void ChangeGameStatus(){
		// The audio source is created on the first toggle; Pause keeps the playback position for
		// the next start.
		f_isGameStart = !f_isGameStart;
		ControlPlayBackgroundAudio(f_isGameStart);
	}

	private void InitBackgroundAudioSource(){
		// Reached only when no source was assigned; an assigned source keeps its own clip and
		// settings.
		f_backAudioSource	 					= gameObject.AddComponent<AudioSource>();
		f_backAudioSource.clip				= f_backClip;
		f_backAudioSource.volume				= 0.3f;
		// Fully 3D, so loudness depends on the listener's distance, following the source's custom
		// rolloff curve.
		f_backAudioSource.spatialBlend 		= 1.0f;
		f_backAudioSource.rolloffMode		= AudioRolloffMode.Custom;//rolloff声音的衰退
	}

	private void ControlPlayBackgroundAudio(bool _isPlay){
		if (!f_backAudioSource){
			InitBackgroundAudioSource();
		}
		if (_isPlay){
			f_backAudioSource.Play();
		}else{
			f_backAudioSource.Pause();
		}
	}

	void OnDestroy () {
	}

	public void BacktoWorkSpace()
    {
        FadeTransition.instance.transitionScene("WorkSpace");
    }
}
