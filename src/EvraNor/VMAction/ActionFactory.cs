/*
 * Registry that maps command tokens to action types, display names and icon names, and creates
 * actions from a token by reflection. AddAction replaces any earlier entry with the same name.
 * Looking up or creating an unknown name gives null rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvraNor.VMAction
{
    /// <summary>
    /// 动作工厂，统一管理所有的功能性Action
    /// </summary>
    public class ActionFactory
    {
        private Dictionary<string, ActionInfo> actionTypeDict = new Dictionary<string, ActionInfo>();

        public ActionFactory()
        {
        }

        public void AddAction(ActionFactory.ActionInfo info)
        {
            actionTypeDict[info.name] = info;
        }

        public List<ActionInfo> GetFactoryList()
        {
            return actionTypeDict.Values.ToList();
        }

        public ActionInfo GetActionInfo(string name)
        {
            ActionInfo ret = null;
            actionTypeDict.TryGetValue(name, out ret);
            return ret;
        }

        // 创建并返回一个动作实例
        public IAction Create(string token, Actor actor, int line)
        {
            ActionInfo info = null;
            if (actionTypeDict.TryGetValue(token, out info))
            {
                // The type needs a public constructor taking (string token, Actor actor, string
                // displayName), as every action here declares; the line argument is not passed on.
                // The as-cast gives null if the created object is not an IAction.
                return Activator.CreateInstance(info.type, new object[] 
                { 
                    token,
                    actor,
                    info.displayName,
                }) as IAction;
            } 
            else
            {
                return null;
            }
        }

        public class ActionInfo
        {
            // 命令字符
            public string name; 
            // 对应的Action类型 
            public Type type; 
            // 在屏幕命令的显示命令
            public string displayName;
            // UI图标名字
            public string iconName;

            public ActionInfo()
            { 
            }
        }
    }
}
