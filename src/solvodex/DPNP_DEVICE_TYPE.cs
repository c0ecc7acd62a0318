/*
 * Device kinds passed to the native library's count, id and association calls, valued from zero in
 * declared order.
 */
namespace solvodex
{
    public enum DPNP_DEVICE_TYPE
    {
        DPNP_DEVICE_TYPE_UNKNOWN,
        DPNP_DEVICE_TYPE_TRACKER,
        DPNP_DEVICE_TYPE_HMD,
        DPNP_DEVICE_TYPE_CONTROLLER,
        DPNP_DEVICE_TYPE_DISPLAY,
        DPNP_DEVICE_TYPE_BASESTATION,
        DPNP_DEVICE_TYPE_GENERIC,
    }
}
