/*
 * Saves a TA_Actor as its uid plus its VM script, and rebuilds both on load. When the VM has no
 * Env for the actor, PopulateSerializableDictionary keeps whatever dictionary the base already
 * holds. ApplyProperties sets the uid, registers the actor through AddToVM, and only then looks up
 * the Env to attach the deserialized actions.
 */
using System.Collections.Generic;
using EvraNor;
using EvraNor.VMSerializer;

namespace ElraVex
{
    public class TA_ActorSerializer:TA_SerializableObject<TA_Actor>
    {
        public TA_ActorSerializer(TA_Actor obj) : base(obj)
        { }
        public TA_ActorSerializer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override Dictionary<string, object> PopulateSerializableDictionary()
        {

            Dictionary<string, object> reflectedProperties = new Dictionary<string, object>();

            Env env = VM.instance.GetEnv(target);

            if (env != null)
            {
                reflectedProperties.Add("uid", target.uid);
                reflectedProperties.Add("Script", Serializer.GetSerializedAction(env.actions));

            }
            else
            {
                // Falls back to the base class's existing dictionary, which is then returned
                // unchanged.
                reflectedProperties = base.reflectedProperties;
            }

            base.reflectedProperties = reflectedProperties;
            return reflectedProperties;

        }

        public override void ApplyProperties(object obj)
        {
            (obj as TA_Actor).uid = (long)reflectedProperties["uid"];

            SerializeAction action = reflectedProperties["Script"] as SerializeAction;

            (obj as TA_Actor).AddToVM();


            Env env = VM.instance.GetEnv(obj as TA_Actor);

            // If no Env is found after AddToVM, the stored script is not applied.
            if (env != null)
            {
                EvraNor.VMAction.CombinedAction deserializedAction=Serializer.Deserialize(action,env.actor);

                env.actions = deserializedAction;
            }
        }
    }
}
