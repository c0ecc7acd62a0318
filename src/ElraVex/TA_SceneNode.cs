/*
 * Captures a GameObject hierarchy as a serializable tree and rebuilds GameObjects from it.
 * Building from a GameObject walks the children recursively, copying name, transform, metadata,
 * marked components and the VM's message and variable lists into each node. GetObjectData and the
 * deserialization constructor write and read the same keys, and a few of those keys may be missing
 * from older data. ToGameObject reverses the capture: it creates each object, applies metadata,
 * name and transform, then builds and parents each child.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;
using System.Collections.Specialized;
using ElraVex;
using EvraNor;

namespace ElraVex
{

    [System.Serializable]
    public class TA_SceneNode : ISerializable
    {
        public string Name;
        public TA_Transform Transform;
        public TA_Transform MainCameraTrans;
        /// <summary>
        /// Only carried through serialization; the GameObject constructor leaves it null.
        /// </summary>
        public string DefultLoadKey;

        public List<TA_SceneNode> Children;

        public TA_MetaData MetaData;

        public List<TA_ISerializable> Components;
        public List<string> messageList = new List<string>();
        /// <summary>
        /// Kept in insertion order; filled from VM.instance.variableList at capture.
        /// </summary>
        public OrderedDictionary variableList = new OrderedDictionary();
        /// <summary>
        /// Stays true unless the captured object has a TA_Actor or the stored data says otherwise.
        /// </summary>
        public bool originalName = true;

        public TA_SceneNode()
        {

        }

        public TA_SceneNode(SerializationInfo info, StreamingContext context)
        {

            Name = (string)info.GetValue("Name", typeof(string));
            Transform = (TA_Transform)info.GetValue("Transform", typeof(TA_Transform));
            // MainCameraTrans and DefultLoadKey share one guard. The inner catch rethrows, so a
            // failure in either read is only logged. DefultLoadKey is then left null, and
            // MainCameraTrans is also null if its key was the one missing.
            try
            {
                MainCameraTrans = (TA_Transform)info.GetValue("MainCameraTrans", typeof(TA_Transform));
                try
                {
                    DefultLoadKey = (string)info.GetValue("DefultLoadKey", typeof(string));
                }
                catch (System.Exception)
                {
                    throw;
                }

            }
            catch (System.Exception e)
            {

                Debug.Log(e.Message);
                Debug.Log("加载旧版本");
            }



            // These keys have no guard; SerializationInfo.GetValue throws when a key is missing,
            // which fails the whole load.
            Children = (List<TA_SceneNode>)info.GetValue("Children", typeof(List<TA_SceneNode>));

            MetaData = (TA_MetaData)info.GetValue("MetaData", typeof(TA_MetaData));

            Components = (List<TA_ISerializable>)info.GetValue("Components", typeof(List<TA_ISerializable>));

            messageList = (List<string>)info.GetValue("messageList", typeof(List<string>));

            // If variableList or B_OriginalName is missing, the field defaults remain: an empty
            // dictionary and true.
            try
            {

                variableList = (OrderedDictionary)info.GetValue("variableList", typeof(OrderedDictionary));
            }
            catch (System.Exception)
            {


            }
            try
            {
                originalName = info.GetBoolean("B_OriginalName");
            }
            catch (System.Exception)
            {

            }
        }

        public TA_SceneNode(GameObject root)
        {
            Name = root.name;
            // Every node in the captured tree gets its own copy of the VM's global lists, because
            // the recursive call below runs this constructor for each child.
            if (VM.instance.messageList.Count > 0)
            {
                messageList.AddRange(VM.instance.messageList);
            }
            if (VM.instance.variableList.Count > 0)
            {
                foreach (System.Collections.DictionaryEntry item in VM.instance.variableList)
                {
                    variableList.Add(item.Key, item.Value);
                }
            }

            Components = new List<TA_ISerializable>();


            TA_MetaDataComponent meta = root.GetComponent<TA_MetaDataComponent>();
            if (meta == null)
            {
                // Adds the metadata component to the live object if it has none, so capturing
                // changes the scene.
                meta = root.AddComponent<TA_MetaDataComponent>();
            }
            MetaData = meta.metaData;


            foreach (var component in root.GetComponents<Component>())
            {
                // GetComponents yields null for a missing script; those entries are skipped.
                if (component == null)
                {
                    continue;
                }

                // Only types that carry TA_ForceSerializeAttribute, declared or inherited, are
                // captured.
                if (component.GetType().GetCustomAttributes(typeof(TA_ForceSerializeAttribute), true).Length == 0)
                {
                    continue;
                }

                var serializable = TA_Serialization.CreateSerializableObject<Component>(component);
                if (serializable != null)
                {
                    // The dictionary is populated here, during capture, before the node is stored.
                    serializable.PopulateSerializableDictionary();
                    Components.Add(serializable);
                }
            }


            if (root.GetComponent<TA_Actor>() != null)
            {
                originalName = root.GetComponent<TA_Actor>().orignalName;
            }
            Transform = new TA_Transform();
            Transform.SetTRS(root.transform);

            // Only the node named SceneNodeGraphRoot records the main camera; Camera.main must
            // exist at that point or this throws.
            if (root.name == "SceneNodeGraphRoot")
            {

                MainCameraTrans = new TA_Transform();
                MainCameraTrans.SetTRS(Camera.main.transform);
            }
            Children = new List<TA_SceneNode>();
            foreach (Transform child in root.transform)
            {
                // Inactive children and children without TA_MetaDataComponent are dropped,
                // together with their whole subtree.
                if (child.gameObject.activeSelf && child.GetComponent<TA_MetaDataComponent>() != null)
                {
                    Children.Add(new TA_SceneNode(child.gameObject));
                }
            }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Name", Name, typeof(string));
            info.AddValue("Transform", Transform, typeof(TA_Transform));
            info.AddValue("MainCameraTrans", MainCameraTrans, typeof(TA_Transform));
            info.AddValue("DefultLoadKey", DefultLoadKey, typeof(string));
            info.AddValue("Children", Children, typeof(List<TA_SceneNode>));
            info.AddValue("MetaData", MetaData, typeof(TA_MetaData));
            info.AddValue("Components", Components, typeof(List<TA_SerializableObject<Component>>));
            info.AddValue("messageList", messageList, typeof(List<string>));
            info.AddValue("variableList", variableList, typeof(OrderedDictionary));
            info.AddValue("B_OriginalName", originalName);
        }

        public GameObject ToGameObject()
        {
            GameObject root;

            // Instance assets start from an empty object, and each stored component is added in
            // list order.
            if (MetaData.AssetType == AssetType.Instance)
            {
                root = new GameObject();

                foreach (TA_ISerializable comp in Components)
                {
                    root.AddComponent(comp);
                }
            }
            else
            {
                GameObject loadedInstance = null;

                if (loadedInstance != null)
                {
                    root = GameObject.Instantiate(loadedInstance);

                    MetaData.ComponentDiff.ApplayPath(root);
                }
                else
                {
                    root = new GameObject();
                }
            }

            TA_MetaDataComponent meta = root.GetComponent<TA_MetaDataComponent>();
            if (meta == null)
            {
                meta = root.AddComponent<TA_MetaDataComponent>();

            }
            // An existing metadata component is reused and its data overwritten, so the object
            // keeps only one.
            meta.metaData = MetaData;

            root.name = Name;
            root.transform.SetTRS(Transform);

            foreach (TA_SceneNode child in Children)
            {
                GameObject node = child.ToGameObject();
                // SetParent keeps the world pose by default, so the transform applied inside the
                // child's own ToGameObject is kept in world space.
                node.transform.SetParent(root.transform);
            }


            return root;
        }


        /// <summary>
        /// Does the same as ToGameObject; a null node throws.
        /// </summary>
        public static explicit operator GameObject(TA_SceneNode node)
        {
            return node.ToGameObject();
        }
    }

}
