/*
 * Scene object that actions run on, plus a component that drives the VM. Init must run before
 * actions use the actor, since it fills audioSource, animationComponent and animationNames and
 * hooks the editor's select events. CacheState and RestoreState snapshot and reset the actor
 * around a run. In a chess venue a TA_Actor_ChessPos is attached, mouse press and release move the
 * actor between chess pieces, and ActorSnapChessPiece decides whether it snaps or is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EvraNor;

namespace ElraVex
{
    [TA_ForceSerialize]
    public class TA_Actor : EvraNor.Actor
    {
        public event Action<TA_Actor> OnClicked;
		public event Action<TA_Actor> OnMouseOvered;
		
        /// <summary>
        /// Editor wrapper whose Selected and Unselected events Init subscribes to and OnDestroy
        /// releases.
        /// </summary>
        TA_ExposeToEditor owner;
		
		/// <summary>
		/// Speech and thought UI used by SayAction and ThinkAction; CacheState and RestoreState
		/// hide it when it is present.
		/// </summary>
		[NonSerialized]
        public TA_UIActor uiActor;
			
		/// <summary>
		/// The piece the chess position pointed at when CacheState ran; RestoreState hands it back
		/// to the chess scene manager.
		/// </summary>
		Chess_Piece cachedPiece;
		
		/// <summary>
		/// Set only by Init in a chess venue. Elsewhere it stays null, which turns off the chess
		/// handling on mouse press and in ActorSnapChessPiece.
		/// </summary>
		public TA_Actor_ChessPos ChessPos
		{
			get
			{
				return m_chessPos;     
			}
			set
			{
				m_chessPos = value; 
			}
		}
		
        /// <summary>
        /// Picks OnCloneDestroy over OnDestroy at teardown, and lets WhenStartAsCloneAction fire.
        /// </summary>
        public bool is_Cloned;
		TA_Actor_ChessPos m_chessPos;
        [NonSerialized]
        public AudioSource audioSource;
        [NonSerialized]
        public Animation animationComponent;
        Vector3 cachedPosition = UnityEngine.Vector3.zero;
         Quaternion cachedRotation = UnityEngine.Quaternion.identity;
         Vector3 cachedScale = UnityEngine.Vector3.one;
         bool cachedVisible = true;
        [HideInInspector]
        public bool orignalName = true;
        /// <summary>
        /// Names of the Animation component's states, filled by Init; PlayAnimByTimesAction's
        /// dropdown indexes into this list.
        /// </summary>
        [NonSerialized]
        public List<string> animationNames = new List<string>();
        /// <summary>
        /// The clip StopAnim returns to: "idle" unless Init finds a default clip on the Animation
        /// component.
        /// </summary>
        [NonSerialized]
        string defaultAnim = "idle";

        public Camera GetCamera()
        {
            return TA_EditorApplication.ActiveSceneCamera;
        }

        public bool visible
        {
            get
            {
                // activeSelf ignores parents, so an actor under an inactive parent still reads as
                // visible.
                return gameObject.activeSelf;
            }
            set
            {
                gameObject.SetActive(value);
            }
        }

        public Vector3 position
        {
            get
            {
                return transform.position;
            }
            set
            {
                transform.position = value;
            }
        }

        public Quaternion rotation
        {
            get
            {
                return transform.rotation;
            }
            set
            {
                transform.rotation = value;
            }
        }

        public Vector3 scale
        {
            get
            {
                return transform.localScale;
            }
            set
            {
                transform.localScale = value;
            }
        }

        public void Init(TA_ExposeToEditor owner)
        {
            TA_SceneManager.Instance.uiSceneManager.CreateActor(this);
            this.owner = owner;
            // An existing AudioSource is reused, and one is added otherwise, so audioSource is set
            // after Init.
            audioSource = GetComponent<AudioSource>();
            if (audioSource == null)
            {
                audioSource = gameObject.AddComponent<AudioSource>();
            }

            animationComponent = GetComponent<Animation>();
            if (animationComponent == null)
            {
                // Falls back to an Animation on a child when the object itself has none.
                animationComponent = GetComponentInChildren<Animation>();
            }
            if (animationComponent != null)
            {
                if (animationComponent.clip != null)
                {
                    defaultAnim = animationComponent.clip.name;
                }
                // Enumerating an Animation yields its AnimationStates, one per clip added to it.
                foreach (AnimationState animState in animationComponent)
                {
                    animationNames.Add(animState.name);
                }
            }
            owner.Selected.AddListener(OnSelect);
            owner.Unselected.AddListener(OnUnSelect);
			if (TA_SceneManager.Instance.CheckIsChessVenue())
				ChessPos = gameObject.AddComponent<TA_Actor_ChessPos>();
        }

        /// <summary>
        /// Returns the clip's length in seconds so callers can time the play. Returns 0 when there
        /// is no Animation component or no clip of that name.
        /// </summary>
        public float PlayAnim(string name, bool loop = false)
        {
            if (animationComponent == null)
            {
                return 0;
            }

             var clip = animationComponent.GetClip(name);
            if (clip != null)
            {
				// Passing loop as false sets WrapMode.Default, so a clip left looping by an
				// earlier call plays once this time.
				clip.wrapMode = loop?WrapMode.Loop:WrapMode.Default;				
				animationComponent.CrossFade(name);    
                return clip.length;
            }

            return 0;
        }

        public void StopAnim()
        {
            if (animationComponent != null)
            {
                // Returns early when the default clip is already playing or nothing is playing, so
                // stopping an idle actor does not start the default clip.
                if (animationComponent.IsPlaying(defaultAnim)||!animationComponent.isPlaying)
                {
                    return;
                }
				animationComponent.CrossFade(defaultAnim);
            }
        }
		/// <summary>
		/// Pressing on a chessman highlights its piece and marks the piece free, so the snap on
		/// release can occupy it again. For example, releasing without moving finds the piece free
		/// and snaps back onto it.
		/// </summary>
		private void OnMouseDown()
        {
			if(ChessPos != null && ChessPos.SetChessPiece != null)
			{
				ChessPos.SetChessPiece.SetChessHighlight(true, true);
				ChessPos.SetChessPiece.haveChessman = false;
			}
		}
        void OnMouseOver()
        {
            if (OnMouseOvered != null)
            {
                OnMouseOvered(this);
            }
        }

        /// <summary>
        /// Release raises OnClicked, then snaps with drop set to false. An occupied piece leaves
        /// the actor in place, but with no piece under ChessPos the actor is still destroyed.
        /// </summary>
        void OnMouseUp()
        {
            if (OnClicked != null)
            {
                OnClicked(this);
            }
            //判断该物体中是否挂载棋子脚本构件，并吸附到所在的棋子位置
            ActorSnapChessPiece(false, false);
        }

        void OnSelect(TA_ExposeToEditor owner)
        {
			//强制打开程序显示
            var view = TA_EditorApplication.GetWindow(EditorWindowType.ProgramView) as TA_ProgramView;
            // Shows the program view and binds this actor to it each time the actor is selected.
            if( view!=null)
            {
                view.Show(true);
                view.SetActor(this, false);
            }
            Debug.Log("我是：" + owner.name +"我的坐标是：" + owner.transform.position +"被选中了");
            TA_SceneManager.Instance.uiSceneManager.SetSelectActor(this);
        }
        void OnUnSelect(TA_ExposeToEditor owner)
        {   
            Debug.Log("我是：" + owner.name + "我的坐标是：" + owner.transform.position + "被丢弃了");

            TA_SceneManager.Instance.uiSceneManager.UnSetSelectActor();
            // Outside play mode, unselecting also resets the camera-lock button unless the scene
            // view has locked input.
            if (!TA_EditorApplication.IsPlaying)
            {
                if (TA_Editor.Instance == null)
                    return;
                if(TA_Editor.Instance.SceneView != null && !TA_Editor.Instance.SceneView.Is_LockInput)
                {
                    var top = TA_EditorTopToolPanel.instance;
                    top.SetLockCamBtnState(false, null);
                }
            }

        }
        public override void CacheState()
        {
            // When the current action list type is car, caching is skipped. RestoreState skips
            // too, so the actor keeps its end-of-run transform.
            if (TA_MonoBehaviourSingleton<TA_ProgramManager>.Instance.currentAction == actionListType.car)
            {
                return;
            }
            if (uiActor != null)
            {
                uiActor.HideAll();
            }
            cachedPosition = position;
            cachedRotation = rotation;
            cachedScale = scale;
            cachedVisible = visible;

            if (TA_SceneManager.Instance.CheckIsChessVenue())
                cachedPiece = m_chessPos.SetChessPiece;
        }

        public override void RestoreState()
        {
            if (TA_MonoBehaviourSingleton<TA_ProgramManager>.Instance.currentAction == actionListType.car)
            {
                return;
            }
            if (uiActor != null)
            {
                uiActor.HideAll();
            }
            rotation = cachedRotation;
            position = cachedPosition;
            scale = cachedScale;
            visible = cachedVisible;
            // Hands the chess position and the cached piece to the chess scene manager to be
            // placed again.
            if (TA_SceneManager.Instance.CheckIsChessVenue())
				 TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.PlacePiece(m_chessPos, cachedPiece, true);
        }

        protected override void OnDestroy()
        {
            // Listeners are removed and the UI entry dropped before the base teardown; clones then
            // end through OnCloneDestroy.
            if (owner != null)
            {
                owner.Selected.RemoveListener(OnSelect);
                owner.Unselected.RemoveListener(OnUnSelect);
            }
            if (TA_SceneManager.Instance != null && TA_SceneManager.Instance.uiSceneManager != null)
            {
                TA_SceneManager.Instance.uiSceneManager.RemoveActor(this);
            }

            if (!is_Cloned)
            {
                base.OnDestroy();
            }
            else
            {
                base.OnCloneDestroy();
            }
        }
        
        /// <summary>
        /// 棋子吸附
        /// </summary>
        public void ActorSnapChessPiece(bool pieceLight, bool drop = true)
        {
            // Without ChessPos nothing happens. A free piece gets the actor moved onto it,
            // highlighted and marked occupied. An occupied piece destroys the actor only when drop
            // is true, and no piece at all always deselects and destroys it.
            if (ChessPos != null)
            {
                
                Chess_Piece piece = ChessPos.SetChessPiece;
                if (piece != null)
                {
                    if (!piece.haveChessman)
                    {
                        transform.position = piece.transform.position;
                        piece.SetChessHighlight(pieceLight, true);
                        piece.haveChessman = true;
                        Debug.Log(piece.name + ":Set Chess");
                    }
                    else
                    {
                        if (drop)
                        {
                            piece.SetChessHighlight(pieceLight, true);
                            TA_SceneManager.Instance.uiSceneManager.UnSetSelectActor();
                            Destroy(gameObject);
                        }
                    }
                }
                else
                {
                    TA_SceneManager.Instance.uiSceneManager.UnSetSelectActor();
                    Destroy(gameObject);
                }
            }

           
        }
    }
}


/// <summary>
/// Calls the VM's Update once per Unity frame while this component is enabled.
/// </summary>
public class TA_VMUpdater :MonoBehaviour
{

    private void Update()
    {
        EvraNor.VM.instance.Update();
    }
}
