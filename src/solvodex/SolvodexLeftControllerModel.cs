/*
 * Mirrors the left controller's input on its 3D model every frame. Start caches the named child
 * parts. Update polls Polaris, swapping a part to material1 while it is pressed and back to
 * material0 on release, shifting the stick in its local plane and tilting the trigger.
 */
using UnityEngine;

namespace solvodex
{
    public class SolvodexLeftControllerModel : MonoBehaviour
    {
        GameObject grip1;
        GameObject grip2;
        GameObject stick;
        GameObject sys_menu;
        GameObject trigger;
        GameObject XA;
        GameObject YB;

        /// <summary>
        /// Last seen input states; a material is assigned only when a reading differs, so until the
        /// first change each part keeps the material set on the model.
        /// </summary>
        int LB = 0;
        bool stick_press;
        bool x_key;
        bool y_key;
        bool home_key;

        public Material material0;
        public Material material1;

        // Start is called before the first frame update
        void Start()
        {
            // Find returns null for a missing child, so a renamed part makes .gameObject throw
            // here and leaves the fields unset for Update.
            grip1 = transform.Find("grip1").gameObject;
            grip2 = transform.Find("grip2").gameObject;
            stick = transform.Find("stick").gameObject;
            sys_menu = transform.Find("sys_menu").gameObject;
            trigger = transform.Find("trigger").gameObject;
            XA = transform.Find("XA").gameObject;
            YB = transform.Find("YB").gameObject;
        }

        // Update is called once per frame
        void Update()
        {
            bool key = Polaris.GetKey(Polaris_Key.Left_Controller_Stick_Press);
            if (key != stick_press)
            {
                stick_press = key;
                stick.GetComponent<MeshRenderer>().material = stick_press ? material1 : material0;
            }
            key = Polaris.GetKey(Polaris_Key.Left_Controller_X);
            if (key != x_key)
            {
                x_key = key;
                XA.GetComponent<MeshRenderer>().material = x_key ? material1 : material0;
            }
            key = Polaris.GetKey(Polaris_Key.Left_Controller_Y);
            if (key != y_key)
            {
                y_key = key;
                YB.GetComponent<MeshRenderer>().material = y_key ? material1 : material0;
            }
            key = Polaris.GetKey(Polaris_Key.Left_Controller_Home);
            if (key != home_key)
            {
                home_key = key;
                sys_menu.GetComponent<MeshRenderer>().material = home_key ? material1 : material0;
            }

            // Both grip meshes light up for any nonzero grip axis value.
            int axis = Polaris.GetAxis(Polaris_Axis.Left_Controller_LB);
            if (axis != LB)
            {
                LB = axis;
                grip1.GetComponent<MeshRenderer>().material = LB != 0 ? material1 : material0;
                grip2.GetComponent<MeshRenderer>().material = LB != 0 ? material1 : material0;
            }

            // Dividing by 200000 turns the axis into a local offset, so a reading of 1000 moves
            // the stick 0.005 along x. The z offset is added to a fixed base z.
            float stick_x = Polaris.GetAxis(Polaris_Axis.Left_Controller_STICK_X) / 200000f;
            float stick_y = Polaris.GetAxis(Polaris_Axis.Left_Controller_STICK_Y) / 200000f;

            Vector3 newPos = stick.transform.localPosition;
            newPos.x = stick_x;
            newPos.z = -0.002849556f + stick_y;
            stick.transform.localPosition = newPos;

            // A reading of 500 gives 500 / 1000 × 16 = 8 degrees, so the trigger's x angle becomes
            // 330 + 8 = 338.
            float trigger_x = Polaris.GetAxis(Polaris_Axis.Left_Controller_LT) / 1000f * 16;
            Vector3 temp_angle = trigger.transform.localEulerAngles;
            temp_angle.x = 330 + trigger_x;
            trigger.transform.localEulerAngles = temp_angle;
        }
    }
}
