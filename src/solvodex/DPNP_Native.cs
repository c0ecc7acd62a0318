/*
 * Declares the plain value types and numeric codes the solvodex namespace uses for device values,
 * connection state, render settings, the user profile, sensor readings, poses and predictions.
 * There is no behavior here, only field layouts and enum values.
 */
using System;

namespace solvodex
{
    /// <summary>
    /// Each family has a count code equal to its index (0 to 8), and its base value is that index
    /// plus one, times 256. For example QUATERNION_COUNT is 3 and QUATERNION is (3+1)*256 = 1024.
    /// </summary>
    public enum DPNP_VALUE_TYPE
    {
        DPNP_VALUE_TYPE_POSE_COUNT = 0,
        DPNP_VALUE_TYPE_POSITION_COUNT = 1,
        DPNP_VALUE_TYPE_TIME_COUNT = 2,
        DPNP_VALUE_TYPE_QUATERNION_COUNT = 3,
        DPNP_VALUE_TYPE_VECTOR_COUNT = 4,
        DPNP_VALUE_TYPE_AXIS_COUNT = 5,
        DPNP_VALUE_TYPE_BUTTON_COUNT = 6,
        DPNP_VALUE_TYPE_ATTRIBUTE_COUNT = 7,
        DPNP_VALUE_TYPE_FEEDBACK_COUNT = 8,

        DPNP_VALUE_TYPE_POSE = 256,
        /// <summary>
        /// POSE_W takes the base value 256, and each member after it without an explicit value adds
        /// one. So POSE_I is 257 and POSE_K is 259.
        /// </summary>
        DPNP_VALUE_TYPE_POSE_W = DPNP_VALUE_TYPE_POSE,
        DPNP_VALUE_TYPE_POSE_I,
        DPNP_VALUE_TYPE_POSE_J,
        DPNP_VALUE_TYPE_POSE_K,

        /// <summary>
        /// The angular members continue the pose family's run: ANGULAR_VELOCITY_X is 260 and
        /// ANGULAR_ACCELERATION_Z is 265, all still below POSITION at 512.
        /// </summary>
        DPNP_VALUE_TYPE_ANGULAR_VELOCITY_X,
        DPNP_VALUE_TYPE_ANGULAR_VELOCITY_Y,
        DPNP_VALUE_TYPE_ANGULAR_VELOCITY_Z,
        DPNP_VALUE_TYPE_ANGULAR_ACCELERATION_X,
        DPNP_VALUE_TYPE_ANGULAR_ACCELERATION_Y,
        DPNP_VALUE_TYPE_ANGULAR_ACCELERATION_Z,

        DPNP_VALUE_TYPE_POSITION = 512,
        DPNP_VALUE_TYPE_POSITION_X = DPNP_VALUE_TYPE_POSITION,
        DPNP_VALUE_TYPE_POSITION_Y,
        DPNP_VALUE_TYPE_POSITION_Z,
        DPNP_VALUE_TYPE_POSITION_VELOCITY_X,
        DPNP_VALUE_TYPE_POSITION_VELOCITY_Y,
        DPNP_VALUE_TYPE_POSITION_VELOCITY_Z,
        DPNP_VALUE_TYPE_POSITION_ACCELERATION_X,
        DPNP_VALUE_TYPE_POSITION_ACCELERATION_Y,
        DPNP_VALUE_TYPE_POSITION_ACCELERATION_Z,

        DPNP_VALUE_TYPE_TIME = 768,
        DPNP_VALUE_TYPE_TIME_CURRENT = DPNP_VALUE_TYPE_TIME,

        DPNP_VALUE_TYPE_QUATERNION = 1024,
        DPNP_VALUE_TYPE_QUATERNION_W = DPNP_VALUE_TYPE_QUATERNION,
        DPNP_VALUE_TYPE_QUATERNION_I,
        DPNP_VALUE_TYPE_QUATERNION_J,
        DPNP_VALUE_TYPE_QUATERNION_K,

        DPNP_VALUE_TYPE_VECTOR = 1280,
        DPNP_VALUE_TYPE_VECTOR_X = DPNP_VALUE_TYPE_VECTOR,
        DPNP_VALUE_TYPE_VECTOR_Y,
        DPNP_VALUE_TYPE_VECTOR_Z,

        DPNP_VALUE_TYPE_AXIS = 1536,
        DPNP_VALUE_TYPE_BUTTON = 1792,

        /// <summary>
        /// KEYBOARD is only a second name for BUTTON's value, 1792, so the two compare equal.
        /// </summary>
        DPNP_VALUE_TYPE_KEYBOARD = DPNP_VALUE_TYPE_BUTTON,
        DPNP_VALUE_TYPE_ATTRIBUTE = 2048,
        /// <summary>
        /// The attribute members count up from 2048. For example DEVICE_NAME is 2049, BATTERY_POWER
        /// is 2057 and FIX_POSE is 2061.
        /// </summary>
        DPNP_VALUE_TYPE_ATTRIBUTE_DEVICE_STATUS = DPNP_VALUE_TYPE_ATTRIBUTE,
        DPNP_VALUE_TYPE_ATTRIBUTE_DEVICE_NAME,
        DPNP_VALUE_TYPE_ATTRIBUTE_DEVICE_SERIAL_NUMBER,
        DPNP_VALUE_TYPE_ATTRIBUTE_DEVICE_VID,
        DPNP_VALUE_TYPE_ATTRIBUTE_DEVICE_PID,
        DPNP_VALUE_TYPE_ATTRIBUTE_FIRMWARE_VERSION,
        DPNP_VALUE_TYPE_ATTRIBUTE_HARDWARE_VERSION,
        DPNP_VALUE_TYPE_ATTRIBUTE_BACK_LIGHT,
        DPNP_VALUE_TYPE_ATTRIBUTE_P_SENSOR,
        DPNP_VALUE_TYPE_ATTRIBUTE_BATTERY_POWER,
        DPNP_VALUE_TYPE_ATTRIBUTE_RF_VERSION,
        DPNP_VALUE_TYPE_ATTRIBUTE_FPGA_VERSION,
        DPNP_VALUE_TYPE_ATTRIBUTE_RECENTER_GLOBAL,
        DPNP_VALUE_TYPE_ATTRIBUTE_FIX_POSE,

        DPNP_VALUE_TYPE_FEEDBACK = 2304,
        DPNP_VALUE_TYPE_FEEDBACK_BREATH_LIGHT = DPNP_VALUE_TYPE_FEEDBACK,
        /// <summary>
        /// MOTOR follows BREATH_LIGHT by one, giving 2305.
        /// </summary>
        DPNP_VALUE_TYPE_FEEDBACK_MOTOR,
    }

    public enum SolvodexConnectionState
    {
        Error = -1,
        /// <summary>
        /// Disconnected is zero, so a default or uninitialized SettingInfo-style field of this enum
        /// reads as Disconnected rather than Error.
        /// </summary>
        Disconnected = 0,
        Scanning = 1,
        Connecting = 2,
        Connected = 3
    }

    /// <summary>
    /// Marked serializable so instances can be stored by serializers that honor the attribute. A
    /// default instance has pcScreenOutputMode LEFT_EYE (0), because NONE is -1.
    /// </summary>
    [Serializable]
    public struct SettingInfo
    {
        public dpncOutputMode pcScreenOutputMode;
        public TEXTURE_DEPTH eyeTextureDepth;
        public float worldScale;
        public int minimumVsync;
        public bool resetTrackerOnLoad;
        public float eyeTextureScale;
        public bool polarisSupport;
    }

    public enum TEXTURE_DEPTH
    {
        /// <summary>
        /// Names start with an underscore because C# identifiers cannot begin with a digit; each
        /// value equals its bit count.
        /// </summary>
        _0 = 0x0,
        _16 = 0x10, // 16
        _24 = 0x18 // 24
    }

    public struct solvodexProfile
    {
        public float interpupillary_distance;
        public solvodexVector2 fov;
        public float neck_to_eye_height;
        public float eye_depth;
        public float player_height;
        public dpnpGENDER gender;
    }

    public enum dpnpGENDER
    {
        SECRET = 0,
        MALE = 1,
        FEMALE = 2,
        NUM = 3
    }

    public struct solvodexSensorData
    {
        public solvodexVector3 angular_velocity;
        public solvodexVector3 linear_acceleration;
        public solvodexVector3 magnetometer;
    }

    public struct solvodexVector2
    {
        public float x;
        public float y;
    }

    public struct solvodexVector3
    {
        public float x;
        public float y;
        public float z;
    }

    public struct solvodexTransform
    {
        public solvodexQuarterion q;
        public solvodexVector3 p;
    }

    public struct dpnnDeviceInfo
    {
        public float ipd;
        public int resolution_x;
        public int resolution_y;
        public float fov_x;
        public float fov_y;
    }

    public struct dpnnPrediction
    {
        public int key;
        public solvodexQuarterion pose;
        public solvodexVector3 position;
        public double time;
        private double sampleTime;
    }

    public enum dpncEYE
    {
        LEFT = 0,
        RIGHT = 1,
        BOTH_LEFT = 2,
        BOTH_RIGHT = 3,
        /// <summary>
        /// NUM is 2, the same value as BOTH_LEFT, so the two names compare equal. Only LEFT and
        /// RIGHT lie below it.
        /// </summary>
        NUM = 2
    }

    public enum dpncOutputMode
    {
        NONE = -1,
        LEFT_EYE = 0,
        RIGHT_EYE = 1,
        BOTH_NORMAL = 2,
        BOTH_DISTORTION = 3
    }

    public enum dpnuUsageMode
    {
        /// <summary>
        /// The trailing COUNT member equals the number of members before it, here 3.
        /// </summary>
        DPNU_UM_DEFAULT,
        DPNU_UM_SENSOR_ONLY,
        DPNU_UM_EDITOR_MODE,
        DPNU_UM_COUNT
    }

    public enum dpncAPPLY
    {
        /// <summary>
        /// The values act as flags: DISTORTION_TIMEWARP is 3, which is DISTORTION (1) OR TIMEWARP
        /// (2), and NUM is 4.
        /// </summary>
        dpncAPPLY_NONE,
        dpncAPPLY_DISTORTION,
        dpncAPPLY_TIMEWARP,
        dpncAPPLY_DISTORTION_TIMEWARP,
        dpncAPPLY_NUM
    }

    public enum dpnhMESSAGE //WINDOW LOOP  MESSAGE
    {
        dpnhMESSAGE_OK,
        dpnhMESSAGE_KEY,
        dpnhMESSAGE_MOUSE_BUTTON,
        dpnhMESSAGE_MOUSE_MOVE,
        dpnhMESSAGE_RESIZE,
        dpnhMESSAGE_DISPLAY_CHANGE,
        dpnhMESSAGE_NUM
    }

    public enum dpncTwType
    {
        /// <summary>
        /// TW_DISTORTION is 3, the bitwise OR of DISTORTION (1) and TW (2).
        /// </summary>
        NONE = 0,
        DISTORTION = 1,
        TW = 2,
        TW_DISTORTION = 3
    }

    public enum dpnuCONFIG
    {
        dpnuCONFIG_FREEZE = 0,
        dpnuCONFIG_INTERPUPILLARY = 1,
        dpnuCONFIG_RENDER_FOVX = 2,
        dpnuCONFIG_RENDER_FOVY = 3,
        dpnuCONFIG_COUNT = 4
    }

}
