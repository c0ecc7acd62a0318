using System.IO;
using Xunit;

namespace Program.Tests
{
    public class VmScratch
    {
        [Fact]
        public void Scratch()
        {
            TestHost.FreshData();
            ElraVex.TA_EditorApplication.CurrentVenueName = File.ReadAllText("/tmp/vm/venue.txt").Trim();
            ElraVex.TA_EditorApplication.VenueCameraPosition = new UnityEngine.Vector3(0, 5, -10);
            ((System.Collections.Generic.List<Newtonsoft.Json.JsonConverter>)RenviLia.JsonNetUtility.defaultSettings.Converters).RemoveAll(c => c.GetType().Assembly.GetName().Name.StartsWith("Microsoft."));
            string cmds = File.ReadAllText("/tmp/vm/cmds.txt");
            string scene = File.ReadAllText("/tmp/vm/scene.txt").Trim();
            string output = "";
            if (scene == "ITEC") { TestHost.StartServer(); UnityEngine.EngineLoop.Reset(); var pm = TA_ProjectManager.Instance; bool done = false; BusinessAPI.checkLogin("teacher", "xyz98765", BusinessAPI.MY_PLATFORM, r => { TA_ProjectManager.Instance.CurLoginData = r; done = true; }); for (int i = 0; i < 100 && !done; i++) Start.Host.Step(1); UnityEngine.SceneManagement.SceneManager.LoadScene("ITEC"); Start.Host.Wait(1f); }
            else output = TestHost.Run(scene);
            foreach (string c in cmds.Split('\n'))
            {
                if (c.StartsWith("pos"))
                {
                    foreach (var a in EvraNor.VM.instance.actorList) output += "POS " + a.name + " " + a.transform.position + " vis " + a.gameObject.activeSelf + " scale " + a.transform.localScale + "\n";
                    foreach (System.Collections.DictionaryEntry e in EvraNor.VM.instance.variableList) output += "VAR " + e.Key + "=" + e.Value + "\n";
                }
                else if (c.StartsWith("json"))
                {
                    foreach (var a in EvraNor.VM.instance.actorList) output += "JSON " + a.name + " " + EvraNor.VMSerializer.Serializer.Serialize(EvraNor.VM.instance.GetEnv(a).actions) + "\n";
                }
                else if (c.StartsWith("reload")) output += TestHost.Run("WorkSpace");
                else output += TestHost.Execute(c);
            }
            File.WriteAllText("/tmp/vm/out.txt", output);
        }
    }
}
