/*
 * Mirrors the right controller's live input on its model each frame: Start caches the named child
 * parts, then Update polls Polaris keys and axes, swaps each button part between two materials
 * when its press state changes, and moves the stick and tilts the trigger from axis values.
 */
using UnityEngine;

namespace solvodex
{
    public class SolvodexRightControllerModel : MonoBehaviour
    {
        GameObject grip1;
        GameObject grip2;
        GameObject stick;
        GameObject sys_menu;
        GameObject trigger;
        GameObject XA;
        GameObject YB;

        /// <summary>
        /// These hold the last seen input states; a material is swapped only when a polled value
        /// differs from them, not on every frame.
        /// </summary>
        int RB = 0;
        bool stick_press = false;
        bool a_key = false;
        bool b_key = false;
        bool menu_key = false;

        public Material material0;
        public Material material1;
        // Start is called before the first frame update
        void Start()
        {
            // Each child must exist under this transform, since Find returns null for a missing
            // name and reading .gameObject then throws.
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
            bool key = Polaris.GetKey(Polaris_Key.Right_Controller_Stick_Press);
            if (key != stick_press)
            {
                stick_press = key;
                stick.GetComponent<MeshRenderer>().material = key ? material1 : material0;
            }

            key = Polaris.GetKey(Polaris_Key.Right_Controller_A);
            if (key != a_key)
            {
                a_key = key;
                XA.GetComponent<MeshRenderer>().material = key ? material1 : material0;
            }

            key = Polaris.GetKey(Polaris_Key.Right_Controller_B);
            if (key != b_key)
            {
                b_key = key;
                YB.GetComponent<MeshRenderer>().material = key ? material1 : material0;
            }

            key = Polaris.GetKey(Polaris_Key.Right_Controller_Menu);
            if (key != menu_key)
            {
                menu_key = key;
                sys_menu.GetComponent<MeshRenderer>().material = key ? material1 : material0;
            }

            // Any nonzero grip axis counts as pressed and lights both grip meshes together.
            int axis = Polaris.GetAxis(Polaris_Axis.Right_Controller_RB);
            if (axis != RB)
            {
                RB = axis;
                grip1.GetComponent<MeshRenderer>().material = axis != 0 ? material1 : material0;
                grip2.GetComponent<MeshRenderer>().material = axis != 0 ? material1 : material0;
            }

            // Raw axis values are scaled into local units; e.g. a reading of 1000 moves the stick
            // 0.005 along x.
            float stick_x = Polaris.GetAxis(Polaris_Axis.Right_Controller_STICK_X) / 200000f;
            float stick_y = Polaris.GetAxis(Polaris_Axis.Right_Controller_STICK_Y) / 200000f;
            Vector3 vec = stick.transform.localPosition;
            vec.x = stick_x;
            vec.z = -0.002849556f + stick_y;
            stick.transform.localPosition = vec;


            // Trigger travel becomes degrees added to a 330 rest angle; e.g. a reading of 500
            // gives 8 degrees, so x becomes 338.
            float rt = Polaris.GetAxis(Polaris_Axis.Right_Controller_RT) / 1000f * 16;
            Vector3 angle = trigger.transform.localEulerAngles;
            angle.x = 330 + rt;
            trigger.transform.localEulerAngles = angle;
        }
    }
}
