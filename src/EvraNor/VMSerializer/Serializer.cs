/*
 * Converts an action tree to and from JSON with Newtonsoft.Json. GetList walks an action
 * recursively and records its token, position and reflected fields, plus its sequence children,
 * value blocks and condition blocks with their slot indices; Serialize wraps that record in JSON.
 * Deserialize parses the JSON, makes a new ParallelAction for the actor and lets CreateAction fill
 * it from the root record. CreateAction recreates each child by token through VM.instance and
 * recurses. The root record's own token is never used to build the root.
 */
using System;
using System.Collections.Generic;
using EvraNor.VMAction;

using Newtonsoft.Json;

namespace EvraNor.VMSerializer
{
    /// <summary>
    /// One node of the saved tree. The member names are the JSON keys, so renaming one stops
    /// earlier saved data from loading into it.
    /// </summary>
    [Serializable]
    public class SerializeAction
    {
        [UnityEngine.SerializeField]
        public string t;    // token

        /// <summary>
        /// Field values keyed by field name; on load, a missing key leaves that field at its
        /// constructed default.
        /// </summary>
        [UnityEngine.SerializeField]
        public Newtonsoft.Json.Linq.JObject f; // fields 

        [UnityEngine.SerializeField]
        public List<SerializeAction> c; // child 子块

        [UnityEngine.SerializeField]
        public List<SerializeAction> v; // 输入值的输入器块

        /// <summary>
        /// Which input slot of the parent this value block fills; it is stored on the child's
        /// record, not on the parent's.
        /// </summary>
        [UnityEngine.SerializeField]
        public int vindex;  // 输入块索引

        [UnityEngine.SerializeField]
        public List<SerializeAction> cdv; // 判断值的输入器块

        [UnityEngine.SerializeField]
        public int cdvIndex;  // 输入块索引

        [UnityEngine.SerializeField]
        public float pos_x; // x位置
        [UnityEngine.SerializeField]
        public float pos_y; // y位置
    };

    public class Serializer
    {
        private static JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings() ;

        public Serializer()
        {
        }

        public static SerializeAction GetSerializedAction(CombinedAction action)
        {
            SerializeAction serialized = new SerializeAction();
            GetList(action, serialized);
            return serialized;
        }

        public static string Serialize(CombinedAction action)
        {
            SerializeAction serialized = GetSerializedAction(action);
            return JsonConvert.SerializeObject(serialized);
        }

        public static CombinedAction Deserialize(string str, Actor actor)
        {
            SerializeAction serialized = JsonConvert.DeserializeObject<SerializeAction>(str);
            return Deserialize(serialized, actor);
        }

        public static CombinedAction Deserialize(SerializeAction action, Actor actor)
        {
            // The root is always a fresh ParallelAction, so the saved top-level children run in
            // parallel.
            ParallelAction rootGroup = new ParallelAction(actor);

            CreateAction(rootGroup, action, actor);
            
            return rootGroup;
        }

        private  static void CreateAction(AbstractAction action, SerializeAction s, Actor actor)
        {
            action.pos_x = s.pos_x;
            action.pos_y = s.pos_y;
            // 通过反射来填充
            if (s.f != null && s.f.HasValues)
            {
                // Only fields that VMUtil.ForeachFields reports are filled. Each value is
                // converted with JToken.ToObject to the field's declared type, so a saved 3
                // becomes 3f for a float field.
                VMUtil.ForeachFields(action, (field, attr) =>
                {
                    var j = s.f.GetValue(field.Name);
                    if (j != null)
                    {
                        field.SetValue(action, j.ToObject(field.FieldType));
                    }
                });
            }

            // 初始化子块
            if (action is CombinedAction && s.c != null)
            {
                // Each child is added before its own fields and children are filled, so its parent
                // and actor are already set when CreateAction recurses. Saved order is kept.
                foreach (SerializeAction sChild in s.c)
                {
                    // Children are built with line 0, and an unknown token yields a null child,
                    // which is left out.
                    var child = VM.instance.CreateAction(sChild.t, actor, 0) as AbstractAction;
                    if (child == null)
                        continue;
                    (action as CombinedAction).AddChild(child);
                    CreateAction(child, sChild, actor);
                }
            }
            // 初始化new created 子块
            if(s.v != null)
            {
 
                foreach (SerializeAction sChild in s.v)
                {
                    // An unknown token, or one whose type is not a VariableActionBase, makes child
                    // null here, and it is left out.
                    var child = VM.instance.CreateAction(sChild.t, actor, 0) as VariableActionBase;
                    if (child == null)
                        continue;
                    //给子块序号，哪个输入快
                    child.inputFieldIndex = sChild.vindex;
                    //告父块有这个变量输入器
                    action.fieldActions.Add(child);
                    CreateAction(child, sChild, actor);
               }
            }
            //初始化判断值
            if (s.cdv != null)
            {

                foreach (SerializeAction sChild in s.cdv)
                {
                    // As with value blocks, an unknown token or a type that is not a condition
                    // block gives null here, and the record is skipped.
                    var child = VM.instance.CreateAction(sChild.t, actor, 0) as ConditionVariableActionBase;
                    if (child == null)
                        continue;
                    //给子块序号，哪个输入快
                    child.conditionIndex = sChild.cdvIndex;
                    //告父块有这个变量输入器
                    action.conditionActions.Add(child);
                    CreateAction(child, sChild, actor);
                }
            }
        }

        private static void GetList(AbstractAction action, SerializeAction serialize)
        {
            // The caller has already added the record to its parent's list, so a null action
            // leaves an empty record there.
            if (action == null)
            {
                return;
            }

            serialize.t = action.token;
            serialize.f = new Newtonsoft.Json.Linq.JObject();
            serialize.pos_x = action.pos_x;
            serialize.pos_y = action.pos_y;

            VMUtil.ForeachFields(action, (field, attr) =>
            {
                // Each reflected field is stored under its name as a JSON token, and CreateAction
                // reads it back by the same name.
                serialize.f[field.Name] = Newtonsoft.Json.Linq.JToken.FromObject(field.GetValue(action));
            });

            if (action is CombinedAction)
            {
                // Every container gets a child list, even an empty one, whereas v and cdv stay
                // null when there are no value or condition blocks.
                serialize.c = new List<SerializeAction>();

                foreach (AbstractAction step in (action as CombinedAction).actionSteps)
                {
                    var sAction = new SerializeAction();
                    serialize.c.Add(sAction);
                    GetList(step, sAction);
                }
            }
            //new Created
            if (action.fieldActions.Count > 0)
            {
                serialize.v = new List<SerializeAction>();

                //输入域里的变量
                foreach (VariableActionBase step in action.fieldActions)
                {
                    var sAction = new SerializeAction();
                    // The slot index is set here because GetList itself never writes vindex or
                    // cdvIndex.
                    sAction.vindex = step.inputFieldIndex;
                    serialize.v.Add(sAction);
                    GetList(step, sAction);
   
                }
            }
            //new Created
            if (action.conditionActions.Count > 0)
            {
                serialize.cdv = new List<SerializeAction>();

                //判断值里的变量
                foreach (ConditionVariableActionBase step in action.conditionActions)
                {
                    var sAction = new SerializeAction();
                    sAction.cdvIndex = step.conditionIndex;
                    serialize.cdv.Add(sAction);
                    GetList(step, sAction);
                }
            }
        }
    }
}
