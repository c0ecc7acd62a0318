/*
 * Keeps one UI actor clone for each scene actor. CreateActor clones the template under actorRoot
 * and links the clone and actor both ways. RemoveActor removes the map entry and destroys the
 * clone. The select methods show or hide one shared selection panel and point it at an actor.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ElraVex
{
    public class TA_UISceneManager : MonoBehaviour
    {
        public TA_UIActor template;
        public Transform actorRoot;
        public UI_ActorSelect actorSelectUI;

        private Dictionary<TA_Actor, TA_UIActor> actorDict = new Dictionary<TA_Actor, TA_UIActor>();

        public void CreateActor(TA_Actor actor)
        {
            TA_UIActor uiActor = GameObject.Instantiate(template);
            uiActor.transform.SetParent(actorRoot, false);
            actor.uiActor = uiActor;
            uiActor.name = actor.name;
            uiActor.owner = actor;
            // Dictionary.Add throws on a duplicate key, so an actor must go through RemoveActor
            // before it can be created again.
            actorDict.Add(actor, uiActor);
        }
        public void RemoveActor(TA_Actor actor)
        {
            TA_UIActor uiActor = null;
            if (actorDict.TryGetValue(actor, out uiActor))
            {
                actorDict.Remove(actor);
                if (uiActor != null)
                {
                    Destroy(uiActor.gameObject);
                }
            }
        }
        public void SetSelectActor(TA_Actor actor)
        {
            if (actorSelectUI != null)
            {
                actorSelectUI.gameObject.SetActive(true);
                actorSelectUI.owner = actor;
            }
        }

        public void UnSetSelectActor()
        {
            if (actorSelectUI != null)
            {
                actorSelectUI.gameObject.SetActive(false);
                actorSelectUI.owner = null;
            }
        }
    }
}
