/*
 * Declares the COM Global Interface Table interface under its standard IID: register an interface
 * pointer to get a cookie, retrieve it by cookie and riid, and revoke the cookie.
 */
using System;
using System.Runtime.InteropServices;

namespace FA.FrameCommon.Utility
{
    [ComImport]
    [Guid("00000146-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGlobalInterfaceTable
          {
             UInt32 RegisterInterfaceInGlobal(
             [MarshalAs(UnmanagedType.IUnknown)]
             object pUnk,
             [In] ref Guid riid);

             void RevokeInterfaceFromGlobal(
                UInt32 dwCookie);

             [return: MarshalAs(UnmanagedType.IUnknown)]
             Object GetInterfaceFromGlobal(
                [In] UInt32 dwCookie,
                [In] ref Guid riid);
          }
}
