using System;
using ElraVex;
using EvraNor;
using EvraNor.VMAction;
using EvraNor.VMSerializer;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class VmTests
    {
        /// <summary>
        /// The scene parts a block program needs: the scene and program managers (the latter loads
        /// ActionList.json) and the updater that ticks the VM each frame.
        /// </summary>
        static TA_Actor Setup(string actorName)
        {
            Host.Init();
            // The test runner's own converters are loaded here too (Unity has none of them).
            ((System.Collections.Generic.List<Newtonsoft.Json.JsonConverter>)RenviLia.JsonNetUtility.defaultSettings.Converters).RemoveAll(c => c.GetType().Assembly.GetName().Name.StartsWith("Microsoft."));
            EngineLoop.Reset();
            TA_EditorApplication.CurrentVenueName = string.Empty;
            new GameObject("SceneManager").AddComponent<TA_SceneManager>().enabled = false;
            new GameObject("ProgramManager").AddComponent<TA_ProgramManager>();
            new GameObject("VMUpdater").AddComponent<TA_VMUpdater>();
            return AddActor(actorName);
        }

        static TA_Actor AddActor(string name)
        {
            TA_Actor actor = new GameObject(name).AddComponent<TA_Actor>();
            actor.AddToVM();
            return actor;
        }

        [Fact]
        public void WhenStartMoveMovesTheActorAndStopPutsItBack()
        {
            TA_Actor actor = Setup("Robot");
            // As a saved scene hands the program back (TA_ActorSerializer.ApplyProperties).
            VM.instance.GetEnv(actor).actions = Serializer.Deserialize(
                "{\"t\":\"\",\"c\":[{\"t\":\"WhenStart\",\"c\":[{\"t\":\"MoveAction\",\"f\":{\"speed\":{\"x\":0,\"y\":0,\"z\":2},\"duration\":1.5}}]}]}", actor);

            VM.instance.PlayAll();
            Host.Wait(2f);
            Assert.InRange(actor.transform.position.z, 2.95f, 3.05f);

            VM.instance.Stop();
            Assert.Equal(Vector3.zero, actor.transform.position);
        }
    }
}
