/*
 * Runs per-actor script environments as one shared virtual machine. Each added actor gets an Env
 * keyed by the actor and a uid, and the IsPlaying setter is where runs start and stop: it caches
 * every Env's state before a run and restores it on stop. PlayAll runs every Env, PlayEnv runs one
 * held in currentPlayingEnv, and Update steps only the Envs still playing. Alongside, it keeps
 * named messages and variables addressed by list position, with handler delegates per position
 * that the broadcast methods invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElraVex;
using UnityEngine;
using EvraNor.VMAction;

namespace EvraNor
{
    public class VM
    {
        /// <summary>
        /// Decides what a play request does while already playing, and whether Update ends a run on
        /// its own.
        /// </summary>
        public enum PlayMode
        {
            /// <summary>
            /// Play requests during a run are ignored; Update stops the VM once IsAllEnd holds.
            /// </summary>
            StopWhenAllEnded,
            /// <summary>
            /// A play request during a run stops and restores every Env without notifying, then
            /// starts again with the same selection.
            /// </summary>
            StopWhenPlayNextTime,
            /// <summary>
            /// As the previous mode, but the restart happens only when every Env has already ended;
            /// otherwise the request leaves the run going.
            /// </summary>
            StopWhenPlayNextTimeAndAllEnded
        }
        /// <summary>
        /// Both events start with an empty handler, so they can be raised with no subscribers;
        /// onStopped has none and is null-checked instead.
        /// </summary>
        public event Action onMessageUpdated = () => { };
        public event Action onVariableUpdated = () => { };
        
        public event Action onStopped;

        private static VM _instance;
        /// <summary>
        /// One Env per actor; actorList holds the same actors in insertion order, which the
        /// index-based lookups rely on.
        /// </summary>
        private Dictionary<Actor, Env> envDict = new Dictionary<Actor, Env>();
        /// <summary>
        /// Null means play every Env; set only through PlayEnv.
        /// </summary>
        private Env currentPlayingEnv;
        private ActionFactory actionFactory = new ActionFactory();
        private bool isPlaying;
        public PlayMode playMode = PlayMode.StopWhenPlayNextTime;
        public Action<string> onActorClickedHandler;
        public List<Actor> actorList = new List<Actor>();

        /// <summary>
        /// Highest uid seen or handed out; an actor without a uid gets this plus one, so the first
        /// automatic uid is 2.
        /// </summary>
        private long currentUID = 1;
        private VM()
        {
            
        }
        /// <summary>
        /// 公共varaibles
        /// </summary>
        private List<string> m_messageList = new List<string>();
        /// <summary>
        /// Keys are list positions, not message text; RemoveMessage does not re-key these entries.
        /// variableHandler follows the same rule.
        /// </summary>
        private Dictionary<int, Action> messageHandler = new Dictionary<int, Action>();
        
        /// <summary>
        /// Maps variable name to value and also allows access by position, which the index-based
        /// variable methods use.
        /// </summary>
        private System.Collections.Specialized.OrderedDictionary m_variableList =
            new System.Collections.Specialized.OrderedDictionary();
        private Dictionary<int, Action> variableHandler = new Dictionary<int, Action>();
        public List<string> messageList
        {
            get { return m_messageList; }
            set
            {
                m_messageList = value;
                onMessageUpdated();
            }
        }

        public System.Collections.Specialized.OrderedDictionary variableList
        {
            get { return m_variableList; }
            set
            {
                m_variableList = value;
                onVariableUpdated();
            }
        }

        /// <summary>
        /// Created on first access; the constructor is private, so this is the only way to get a
        /// VM.
        /// </summary>
        public static VM instance
        {
            get
            {
                if (_instance == null)
                    _instance = new VM();
                return _instance;
            }
        }


        public bool IsPlaying
        {
            get { return isPlaying; }
            private set
            {
                // A play request during a run: depending on playMode, stop quietly and clear
                // isPlaying, keeping currentPlayingEnv so the start below reruns the same
                // selection.
                if (isPlaying && value)
                {
                    if (playMode == PlayMode.StopWhenPlayNextTime)
                    {
                        StopVM(false,false);
                        isPlaying = false;
                    }
                    else if (playMode == PlayMode.StopWhenPlayNextTimeAndAllEnded && IsAllEnd())
                    {
                        StopVM(false,false);
                        isPlaying = false;
                    }

                }
                // Starting: unpause, snapshot every Env's state (even when only one will run) so
                // StopVM can restore it, then start the chosen Env or all of them.
                if (!isPlaying && value)
                {
                    Pause = false;
                    foreach (var env in envDict)
                    {
                        env.Value.CacheState();
                    }
                    
                    if (currentPlayingEnv != null)
                    {
                        currentPlayingEnv.Start();
                    }
                    else
                    {
                        foreach (var env in envDict)
                        {
                            env.Value.Start();
                        }
                    }
                }
                else if (isPlaying && !value)
                {
                    // Ending a run notifies onStopped and clears the single-Env choice.
                    StopVM(true);
                }
                
                
                
                isPlaying = value;
            }
        }

        /// <summary>
        /// Stops each Env and restores the state cached when the run started; in a chess venue the
        /// chess scene is reset first.
        /// </summary>
        private void StopVM(bool notify = true, bool resetCurrentEnv = true)
        {
            if (resetCurrentEnv)
            {
                currentPlayingEnv = null;
            }

            if (TA_SceneManager.Instance != null && TA_SceneManager.Instance.CheckIsChessVenue())
            {
                TA_ChessSceneManager.Instance.OnVMStopChessReset();
            }
            foreach (var env in envDict)
            {
                env.Value.Stop();
                env.Value.RestoreState();
            }

            if (onStopped != null && notify)
            {
                onStopped();
            }
        }

        public bool IsPlayingAll
        {
            // True only while playing a single Env chosen by PlayEnv.
            get { return currentPlayingEnv != null && isPlaying; }
        }
        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            // After stopping, destroys every object the scene manager lists as cloned and empties
            // that list; without a scene manager only the stop happens.
            IsPlaying = false;
            if (TA_SceneManager.Instance==null)
            {
                return;
            }
            for (int i = 0; i < TA_SceneManager.Instance.clonedGos.Count; i++)
            {
                GameObject.DestroyImmediate(TA_SceneManager.Instance.clonedGos[i]);
            }
            TA_SceneManager.Instance.clonedGos.Clear();
        }

        /// <summary>
        /// 运行所有
        /// </summary>
        public void PlayAll()
        {
            // Clearing the choice makes the setter start every Env; if already playing, playMode
            // decides whether this restarts.
            currentPlayingEnv = null;
            IsPlaying = true;
        }
        /// <summary>
        /// 运行单个
        /// </summary>
        /// <param name="env"></param>
        public void PlayEnv(Env env)
        {
            // Switching to another Env first ends the current run, restoring state and notifying
            // onStopped; asking for the same Env again goes through playMode.
            if (currentPlayingEnv != env)
                IsPlaying = false;
            currentPlayingEnv = env;
            IsPlaying = true;
        }

        /// <summary>
        /// Read by Update; the IsPlaying setter clears it whenever a run starts.
        /// </summary>
        public bool Pause { get; set; }
        /// <summary>
        /// 清空
        /// </summary>
        public void Clear()
        {
            // The env map, the actor list and the single-env selection are emptied; currentUID keeps
            // its value.
            envDict.Clear();
            actorList.Clear();
            currentPlayingEnv = null;
        }

        public List<ActionFactory.ActionInfo> GetActionList()
        {
            return actionFactory.GetFactoryList();
        }

        public ActionFactory.ActionInfo GetActionInfo(string name)
        {
            return actionFactory.GetActionInfo(name);
        }

        public void Update()
        {
            if (!IsPlaying || Pause)
                return;
            // Iterating a copy means changes to envDict during an Env's Update do not invalidate
            // the loop.
            var envList = new List<Env>();
            foreach (var pair in envDict)
            {
                envList.Add(pair.Value);
            }
            for (int i = 0; i < envList.Count; i++)
            {
                if (envList[i].IsPlaying())
                
                    envList[i].Update();
               
            }
            // Only this mode stops on its own; the others keep isPlaying true until Stop or
            // another play request.
            if (playMode == PlayMode.StopWhenAllEnded)
            {
                if (IsAllEnd())
                {
                    IsPlaying = false;
                }
            }
           
        }
        /// <summary>
        /// IsAllEnd是否结束
        /// </summary>
        /// <returns></returns>
        public bool IsAllEnd()
        {
            // With no Envs this returns true.
            foreach(var env in envDict)
            {
                if (env.Value.IsPlaying())
                    return false;
            }
            return true;
        }
        /// <summary>
        /// 添加Actor
        /// </summary>
        /// <param name="actor"></param>
        public void AddActor(Actor actor)
        {
            if (actor == null)
                return;
            // An actor already present is ignored, keeping its uid and Env.
            if (!envDict.ContainsKey(actor))
            {
                // A positive uid is kept and lifts currentUID to at least it; e.g. currentUID 3
                // and uid 7 give 7, so the next automatic uid is 8.
                if (actor.uid > 0)
                {
                    currentUID = Math.Max(currentUID, actor.uid);
                }
                else
                {
                    
                    currentUID++;
                    actor.uid = currentUID;
                }
                envDict.Add(actor, new Env(actor));
                actorList.Add(actor);
            }
        }
        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="actor"></param>
        /// <returns></returns>
        public Env GetEnv(Actor actor)
        {
            // Returns null for a null actor or one never added.
            if (actor == null)
                return null;

            Env result = null;
            envDict.TryGetValue(actor, out result);
            return result;
        }

        public void Save(string name,string script)
        {
        }

   
        public void AddAction(ActionFactory.ActionInfo info)
        {
            actionFactory.AddAction(info);
        }
        /// <summary>
        /// 获取name
        /// </summary>
        /// <param name="exceptActor"></param>
        /// <returns></returns>
        public List<string> GetActorNameList(Actor exceptActor = null)
        {
            
           // Names in actorList order, without exceptActor when given; the same order
           // GetActorByIndex counts in.
           return actorList.Where(t => exceptActor == null ? true : t != exceptActor).Select(t => t.name).ToList();
        }
        /// <summary>
        /// 获取Actor
        /// </summary>
        /// <param name="index"></param>
        /// <param name="exceptActor"></param>
        /// <returns></returns>
        public Actor GetActorByIndex(int index, Actor exceptActor = null)
        {
            // Counts only actors other than exceptActor; e.g. actors A, B, C with A excepted:
            // index 0 gives B, 1 gives C, 2 gives null.
            int newIndex = -1;
            for(int i = 0; i < actorList.Count; ++i)
            {
                if (actorList[i] != exceptActor)
                {
                    ++newIndex;

                    if (index == newIndex)
                        return actorList[i];
                }
            }
           

            return null;
        }

        public int GetActorIndex(long uid,Actor exceptActor = null)
        {
            // The inverse of GetActorByIndex; -1 when no other actor has this uid.
            int newIndex = -1;
            for (int i = 0; i < actorList.Count; ++i)
            {
                if (actorList[i] != exceptActor)
                {
                    ++newIndex;
                    if (uid == actorList[i].uid)
                        return newIndex;
                }
            }
            return -1;
        }

        public Actor GetActorByUID(long uid)
        {
            // First actor with this uid, or null.
            return envDict.Keys.FirstOrDefault(t => t.uid == uid);
        }
        /// <summary>
        /// 移除Actor
        /// </summary>
        /// <param name="actor"></param>
        /// <param name="stopState"></param>
        public void RemoveActor(Actor actor, bool stopState = false)
        {
            Env env = null;
            // Removing the actor whose Env was chosen by PlayEnv falls back to playing all.
            if (envDict.TryGetValue(actor, out env) && env == currentPlayingEnv)
            {
                currentPlayingEnv = null;
            }
            envDict.Remove(actor);
            int index = actorList.IndexOf(actor);
            actorList.RemoveAt(index);
            // Once no actors remain, numbering restarts so the next automatic uid is 2.
            if( envDict.Count == 0)
                currentUID = 1;
            // By default this stops the VM, notifying onStopped if a run was going; passing true
            // leaves playback alone.
            if(!stopState)
                IsPlaying = stopState;
        }


        public IAction CreateAction(string token, Actor actor, int line = 0)
        {
            return actionFactory.Create(token, actor, line);
        }

        #region Message

        public void CreateMessage(string message)
        {
            // Duplicates are ignored; the list is changed in place, so the event is raised here
            // rather than by the setter.
            if (!messageList.Contains(message))
            {
                messageList.Add(message);
                onMessageUpdated();
            }
        }
        #endregion
        
        #region Variable
        public void CreatVariable(string variable)
        {
            // A new name starts with value 0; an existing one keeps its value.
            if (!variableList.Contains(variable))
            {
                variableList.Add(variable, 0);
                onVariableUpdated();
            }
        }
        #endregion
        public void RemoveMessage(int index)
        {
            // Out-of-range positions are ignored; later messages move down one position but their
            // handlers stay under the old keys.
            if (0 <= index && index < messageList.Count)
            {
                messageList.RemoveAt(index);
                onMessageUpdated();
            }
            
        }
        
        public void RemoveVariable(int index)
        {
            if (0 <= index && index < variableList.Count)
            {
                variableList.RemoveAt(index);
                onVariableUpdated();
            }
            
        }
        
        #region 消息
        public void RegisterMessageHandler(int index, Action handler)
        {
            // Removing and then re-adding the handler keeps a single subscription per delegate at
            // this position even when registered twice.
            if (0 <= index && index < messageList.Count)
            {
                if (messageHandler.ContainsKey(index))
                {
                    var oriAction = messageHandler[index];
                    oriAction -= handler;
                    oriAction += handler;
                    messageHandler[index] = oriAction;
                }
                else
                {
                    messageHandler[index] = handler;
                }
            }
        }
        public void RegisterVariableHandler(int index, Action handler)
        {
            if (0 <= index && index < variableList.Count)
            {
                if (variableHandler.ContainsKey(index))
                {
                    var oriAction = variableHandler[index];
                    oriAction -= handler;
                    oriAction += handler;
                    variableHandler[index] = oriAction;
                }
                else
                {
                    variableHandler[index] = handler;
                }
            }
        }

        public void UnRegisterMessageHandler(int index, Action handler)
        {
            if (0 <= index && index < messageList.Count)
            {
                // The key is dropped once its last handler is gone, so a broadcast finds nothing.
                if (messageHandler.ContainsKey(index))
                {
                    messageHandler[index] -= handler;
                    if (messageHandler[index] == null)
                    {
                        messageHandler.Remove(index);
                    }
                }
            }
        }
        public void UnRegisterVariableHandler(int index, Action handler)
        {
            if (0 <= index && index < variableList.Count)
            {
                if (variableHandler.ContainsKey(index))
                {
                    variableHandler[index] -= handler;
                    if (variableHandler[index] == null)
                    {
                        variableHandler.Remove(index);
                    }
                }
            }
        }
        public void BroadcastMessage(int index)
        {
            // Invokes every handler registered at this position; out-of-range or unregistered
            // positions do nothing.
            if (0 <= index && index < messageList.Count)
            {
                if (messageHandler.ContainsKey(index))
                {
                    if (messageHandler[index] != null)
                    {
                        messageHandler[index]();
                    }
                }
            }
        }

        public void BroadcastVariable(int index)
        {
            if (0 <= index && index < variableList.Count)
            {
                if (variableHandler.ContainsKey(index))
                {
                    if (variableHandler[index] != null)
                    {
                        variableHandler[index]();
                    }
                }
            }
        }

        public void ChangeVariableValue(int index, float value)
        {
            // Stores by position without raising onVariableUpdated or invoking the variable's
            // handlers.
            if ( 0<= index && index < variableList.Count)
            {
                Debug.Log(index);
                variableList[index] = value;
                Debug.Log((float)variableList[index]);
            }
        }

        #endregion
    }
}
