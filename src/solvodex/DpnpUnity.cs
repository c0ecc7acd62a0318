/*
 * Declares the native entry points of the SolvodexUnity library, all with the cdecl convention. A
 * caller counts the devices of a DPNP_DEVICE_TYPE, fetches an id by index and opens it to get a
 * device handle. The read, write, reset and register calls then take that handle along with an
 * index into one kind of value. Fixed-size values come back through float arrays whose lengths are
 * set by the size constants. Scalars come back as return values, and attributes go through a
 * caller-owned unmanaged buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace solvodex
{
    public class DpnpUnity
    {
        /// <summary>
        /// The runtime's native loader resolves this name and adds the platform's file prefix and
        /// extension, so the library file must match it on each target.
        /// </summary>
        public const string LibSolvodex = "SolvodexUnity";     

        /// <summary>
        /// Element counts of the float arrays exchanged for each value kind; every SizeConst below
        /// refers to them, so callers allocate arrays of exactly this length.
        /// </summary>
        public const int DPNP_VALUE_TYPE_SIZE_POSE = 10;
        public const int DPNP_VALUE_TYPE_SIZE_POSITION = 9;
        public const int DPNP_VALUE_TYPE_SIZE_TIME = 1;

        public const int DPNP_VALUE_TYPE_SIZE_QUATERNION = 4;
        public const int DPNP_VALUE_TYPE_SIZE_VECTOR = 3;

        /// <summary>
        /// Axis, button and feedback values travel as single scalars, not arrays.
        /// </summary>
        public const int DPNP_VALUE_TYPE_SIZE_AXIS = 1;
        public const int DPNP_VALUE_TYPE_SIZE_BUTTON = 1;
        public const int DPNP_VALUE_TYPE_SIZE_ATTRIBUTE = 1;
        public const int DPNP_VALUE_TYPE_SIZE_FEEDBACK = 1;

        /// <summary>
        /// Signatures the native side invokes; a delegate handed to native code must stay
        /// referenced from managed code for as long as it may be called, or the garbage collector
        /// can reclaim it and leave a dangling pointer.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void DpnpReadPoseFunc(IntPtr device, IntPtr userData, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R4, SizeConst = DPNP_VALUE_TYPE_SIZE_POSE)] float[] pose);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void DpnpReadPositionFunc(IntPtr device, IntPtr userData, [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R4, SizeConst = DPNP_VALUE_TYPE_SIZE_POSITION)] float[] position);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void DpnpHandleEventFunc(IntPtr device, DPNP_EVENT_TYPE event_type, IntPtr userData);


        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DpnupResume(IntPtr device);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DpnupPause(IntPtr device);

        /// <summary>
        /// Enumerate a type by calling DpnupGetDeviceId with indices from 0 to one less than this
        /// count.
        /// </summary>
        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DpnupQueryDeviceCount(DPNP_DEVICE_TYPE type);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DpnupGetDeviceId(DPNP_DEVICE_TYPE type, int index);

        /// <summary>
        /// Turns an id from DpnupGetDeviceId into a device handle; pair each open with
        /// DpnupCloseDevice on that handle.
        /// </summary>
        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DpnupOpenDevice(IntPtr deviceId);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DpnupCloseDevice(IntPtr device);

        /// <summary>
        /// Per-kind counts for an open device; each one bounds the index argument of the matching
        /// read, write, reset or register call.
        /// </summary>
        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DpnupGetDeviceButtonCount(IntPtr device);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DpnupGetDeviceAxisCount(IntPtr device);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DpnupGetDevicePoseCount(IntPtr device);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DpnupGetDevicePositionCount(IntPtr device);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DpupGetDeviceTimeCount(IntPtr device);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DpupGetDeviceQuaternionCount(IntPtr device);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DpupGetDeviceVectorCount(IntPtr device);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DpupGetDeviceAttributeCount(IntPtr device);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DpnupGetDeviceFeedbackCount(IntPtr device);

        /// <summary>
        /// Returns an unmanaged pointer, not a string, so the caller converts it itself, for
        /// example with Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DpnupReadDeviceId(IntPtr device);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DpnupGetAssociatedDevice(IntPtr device, DPNP_DEVICE_TYPE type);

        /// <summary>
        /// The bool result is marshalled as a 4-byte Win32 BOOL by default, and the [Out] array is
        /// filled by the native call, so it must already hold DPNP_VALUE_TYPE_SIZE_POSE elements.
        /// </summary>
        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DpnupReadDevicePose(IntPtr device, int index, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R4, SizeConst = DPNP_VALUE_TYPE_SIZE_POSE)] float[] pose);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DpnupReadDevicePosition(IntPtr device, int index, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R4, SizeConst = DPNP_VALUE_TYPE_SIZE_POSITION)] float[] position);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern Double DpnupReadDeviceTime(IntPtr device, int index);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]                                                 
        public static extern bool DpnupReadDeviceQuaternion(IntPtr device, int index, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R4, SizeConst = DPNP_VALUE_TYPE_SIZE_QUATERNION)] float[] quaternion);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool DpnupReadDeviceVector(IntPtr device, int index, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R4, SizeConst = DPNP_VALUE_TYPE_SIZE_VECTOR)] float[] vector);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern float DpnupReadDeviceAxis(IntPtr device, int index);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DpnupReadDeviceButton(IntPtr device, int index);

        /// <summary>
        /// The caller owns the unmanaged buffer, for example one from Marshal.AllocHGlobal, passes
        /// its length, and frees it after copying the contents out.
        /// </summary>
        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DpnupReadDeviceAttribute(IntPtr device, int index, [Out] IntPtr buffer, int buffer_length);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern int DpnupSetDeviceAttribute(IntPtr device, int index, IntPtr buffer, int buffer_length);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DpnupResetDevicePose(IntPtr device, int index, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R4, SizeConst = DPNP_VALUE_TYPE_SIZE_POSE)] float[] pose);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DpnupResetDevicePosition(IntPtr device, int index, [Out] [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.R4, SizeConst = DPNP_VALUE_TYPE_SIZE_POSITION)] float[] position);

        /// <summary>
        /// The callback is a raw pointer, so a DpnpReadPoseFunc delegate is converted with
        /// Marshal.GetFunctionPointerForDelegate and kept alive while it is registered.
        /// </summary>
        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DpnupRegisterReferencePoseFunction(IntPtr device, int index, IntPtr callback, IntPtr userData);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DpnupRegisterRererencePositionFunction(IntPtr device, int index, IntPtr callback, IntPtr userData);

        /// <summary>
        /// Here the marshaller converts the delegate itself, but the same lifetime rule applies, so
        /// keep the DpnpHandleEventFunc instance in a field.
        /// </summary>
        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DpnupRegisterEventNotificationFunction(IntPtr device, DpnpHandleEventFunc callback, IntPtr userData);

        [DllImport(LibSolvodex, CallingConvention = CallingConvention.Cdecl)]
        public static extern void DpnupWriteDeviceFeedback(IntPtr device, int index, Single value);

    }
}
