using UnityEngine;

namespace Start
{
    /// <summary>
    /// The prefabs the racing scene loads: the traffic light, the AI vehicles of TBL/AICarData and
    /// the car parts of TBL/Models (blank art, with the components and colliders the code uses).
    /// </summary>
    public static class ItecPrefabs
    {
        public const int MainCarLayer = 11;
        public const int AICarLayer = 12;
        public const int TerrainLayer = 13;

        public static void Register()
        {
            Resources.RegisterPrefab("Prefab/AI/TrafficLight", TrafficLight);
            Resources.RegisterPrefab("Prefab/AI/Moto", () => AICar("Moto", new Vector3(0.8f, 1.6f, 2f)));
            Resources.RegisterPrefab("Prefab/AI/Truck", () => AICar("Truck", new Vector3(2.4f, 3f, 8f)));
            Resources.RegisterPrefab("Prefab/AI/Car", () => AICar("Car", new Vector3(1.8f, 1.5f, 4f)));
            for (int i = 1; i <= 3; i++)
            {
                int n = i;
                Resources.RegisterPrefab("Prefab/Car/Chassis_" + n, () => Chassis(n));
                Resources.RegisterPrefab("Prefab/Car/Tyre_" + n, () => Tyre(n));
                Resources.RegisterPrefab("Prefab/Car/Body_" + n, () => Body(n));
            }
        }

        static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
        {
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.center = center;
            box.size = size;
            box.isTrigger = trigger;
            return box;
        }

        /// <summary>
        /// Red, yellow and green lamps; the trigger spans both lanes from the pole at x = -4.
        /// </summary>
        public static GameObject TrafficLight()
        {
            GameObject go = new GameObject("TrafficLight");
            CTrafficLight light = go.AddComponent<CTrafficLight>();
            light.objRedLight = SceneKit.Child(go, "Red", true);
            light.objYellowLight = SceneKit.Child(go, "Yellow", true);
            light.objGreenLight = SceneKit.Child(go, "Green", true);
            Box(go, new Vector3(4f, 1f, 0f), new Vector3(10f, 2f, 1f), true);
            return go;
        }

        /// <summary>
        /// A vehicle body on layer AICar; ahead of it a trigger across both lanes that counts the
        /// vehicle as passed once the player's car gets there.
        /// </summary>
        public static GameObject AICar(string name, Vector3 size)
        {
            GameObject go = new GameObject(name);
            go.layer = AICarLayer;
            go.AddComponent<CAICar>().clipRun = new CAudioManager.CAudioSlottInfo { pClip = Clip("clipRun"), fVolum = 1f };
            Box(go, new Vector3(0f, size.y / 2f, 0f), size, false);
            GameObject passed = SceneKit.Child(go, "TriggerPassed", true);
            passed.transform.localPosition = new Vector3(0f, 0f, size.z / 2f + 4f);
            passed.AddComponent<CTriggerAICar>().objTarget = go;
            Box(passed, new Vector3(0f, 1f, 0f), new Vector3(12f, 2f, 1f), true);
            return go;
        }

        /// <summary>
        /// A chassis with three wheel point sets (one per tyre kind) and three body points.
        /// </summary>
        public static GameObject Chassis(int n)
        {
            GameObject go = new GameObject("Chassis_" + n);
            go.AddComponent<CChassisLogic>();
            for (int set = 0; set < 3; set++)
            {
                GameObject points = SceneKit.Child(go, "ShoesPoint_" + (set + 1), true, typeof(CShoesPoint));
                float width = 0.8f + 0.05f * set + 0.05f * n;
                Vector3[] corners = { new Vector3(-width, 0f, 1.3f), new Vector3(width, 0f, 1.3f), new Vector3(-width, 0f, -1.3f), new Vector3(width, 0f, -1.3f) };
                for (int i = 0; i < 4; i++)
                {
                    SceneKit.Child(points, "Point_" + (i + 1), true).transform.localPosition = corners[i];
                }
            }
            GameObject body = SceneKit.Child(go, "BodyPoint", true);
            go.GetComponent<CChassisLogic>().pBodyPoint = body.AddComponent<CBodyPoint>();
            for (int i = 0; i < 3; i++)
            {
                SceneKit.Child(body, "Point_" + (i + 1), true).transform.localPosition = new Vector3(0f, 0.3f + 0.1f * i, 0f);
            }
            return go;
        }

        public static GameObject Tyre(int n)
        {
            GameObject go = new GameObject("Tyre_" + n);
            go.AddComponent<CRotationSelf>();
            return go;
        }

        public static GameObject Body(int n)
        {
            return new GameObject("Body_" + n);
        }

        public static AudioClip Clip(string name)
        {
            return Resources.Load<AudioClip>("Audio/Racing/" + name);
        }
    }
}
