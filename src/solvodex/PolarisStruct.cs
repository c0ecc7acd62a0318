/*
 * Holds plain snapshot data for a head and two controllers. Pose pairs a position with a rotation.
 * The two enums name each controller axis and key. PolarisData carries one reading with three
 * poses plus integer axis and button values per controller.
 */
using UnityEngine;

namespace solvodex
{
    /// <summary>
    /// Declared inside namespace solvodex, this Pose takes precedence over UnityEngine.Pose for
    /// code in this namespace, because namespace members are searched before the file-level using
    /// directive.
    /// </summary>
    public struct Pose
    {
        public Vector3 position; public Quaternion orientation;
    }
    /// <summary>
    /// Left axes take ordinals 0 to 3 and right axes 4 to 7, so the same control on the other hand
    /// is four apart; Polaris_Key follows the same layout.
    /// </summary>
    public enum Polaris_Axis
    {
        Left_Controller_STICK_X,
        Left_Controller_STICK_Y,
        Left_Controller_LT,
        Left_Controller_LB,
        Right_Controller_STICK_X,
        Right_Controller_STICK_Y,
        Right_Controller_RT,
        Right_Controller_RB,
    }

    public enum Polaris_Key
    {
        Left_Controller_Stick_Press,
        Left_Controller_X,
        Left_Controller_Y,
        Left_Controller_Home,
        Right_Controller_Stick_Press,
        Right_Controller_A,
        Right_Controller_B,
        Right_Controller_Menu,
    }


    /// <summary>
    /// Per controller, the integer fields appear in the same order as that hand's entries in
    /// Polaris_Axis and then Polaris_Key.
    /// </summary>
    public struct PolarisData
    {
        public Pose Head_Pose;
        public Pose Left_Controller_Pose;
        public int Left_Controller_STICK_X;
        public int Left_Controller_STICK_Y;
        public int Left_Controller_LT;
        public int Left_Controller_LB;
        public int Left_Controller_Stick_Press;
        public int Left_Controller_X;
        public int Left_Controller_Y;
        public int Left_Controller_Home;

        public Pose Right_Controller_Pose;
        public int Right_Controller_STICK_X;
        public int Right_Controller_STICK_Y;
        public int Right_Controller_RT;
        public int Right_Controller_RB;
        public int Right_Controller_Stick_Press;
        public int Right_Controller_A;
        public int Right_Controller_B;
        public int Right_Controller_Menu;
    }
}
