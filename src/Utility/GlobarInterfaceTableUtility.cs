using System;
using System.Runtime.InteropServices;
using Logging;

namespace FA.FrameCommon.Utility
{
    /// <summary>
    /// Wraps the COM Global Interface Table so that interface pointers can be passed between
    /// apartments by cookie; each call gets its own table object and releases it afterwards.
    /// </summary>
    public class GlobarInterfaceTableUtility
    {
        static Guid CLSID_StdGlobalInterfaceTable = new Guid("00000323-0000-0000-c000-000000000046");

        /// <summary>
        /// Registers the interface pointer in the global interface table.
        /// </summary>
        /// <param name="obj">[in] The interface pointer to be registered. You cannot
        /// register NULL pointers using this method. The returned cookie of a NULL
        /// pointer is zero, which can be ambiguous when determining if a function failed
        /// or if a NULL pointer was registered.</param>
        /// <param name="iid">[in] Specifies the interface identifier of the interface pointer
        /// to be registered.</param>
        /// <returns>Cookie corresponding to the interface pointer.</returns>
        public static UInt32 RegisterInterfaceInGlobal(Object obj, ref Guid iid)
        {
            // Zero is returned on failure, and zero is also the cookie of a null pointer, so the
            // result alone cannot tell them apart.
            UInt32 cookie = 0;
            IGlobalInterfaceTable git = null;

            try
            {
                git = GetGlobalInterfaceTable();
                cookie = git.RegisterInterfaceInGlobal(obj, ref iid);
            }
            catch (Exception ex)
            {
                Logger.LogInternalMessage(InternalLogCategory.Error, string.Format
                    ("{0} on {1}:{2} -- {3}", ex.GetType().Name, ex.Source, ex.TargetSite, ex.Message),
                    "GlobarInterfaceTableUtility", "RegisterInterfaceInGlobal()");
            }
            finally
            {
                if (git != null)
                {
                    // The table object is released in every case; registrations stay in the
                    // process-wide table until revoked.
                    Marshal.ReleaseComObject(git);
                }
            }

            return cookie;
        }

        /// <summary>
        /// Returns a copy of the interface represented by the specified cookie.
        /// </summary>
        /// <param name="cookie">[in] Cookie that represents the interface to be returned.</param>
        /// <param name="iid">[in] The interface to be returned.</param>
        /// <returns>A copy of the desired interface pointer.</returns>
        public static Object GetInterfaceFromGlobal(UInt32 cookie, ref Guid iid)
        {
            // Null is returned when the cookie is unknown or the lookup fails, and the error is
            // logged.
            Object obj = null;
            IGlobalInterfaceTable git = null;

            try
            {
                git = GetGlobalInterfaceTable();
                obj = git.GetInterfaceFromGlobal(cookie, ref iid);
            }
            catch (Exception ex)
            {
                Logger.LogInternalMessage(InternalLogCategory.Error, string.Format
                    ("{0} on {1}:{2} -- {3}", ex.GetType().Name, ex.Source, ex.TargetSite, ex.Message),
                    "GlobarInterfaceTableUtility", "GetInterfaceFromGlobal()");
            }
            finally
            {
                if (git != null)
                {
                    Marshal.ReleaseComObject(git);
                }
            }

            return obj;
        }

        /// <summary>
        /// Revokes the registration of an interface pointer in the Global Interface Table.
        /// </summary>
        /// <param name="cookie">[in] Cookie that represents the interface to be revoked.</param>
        public static void RevokeInterfaceFromGlobal(UInt32 cookie)
        {
            IGlobalInterfaceTable git = null;
            try
            {
                git = GetGlobalInterfaceTable();
                // A cookie must be revoked once when it is no longer needed, or the registered
                // interface stays referenced in the table.
                git.RevokeInterfaceFromGlobal(cookie);
            }
            catch (Exception ex)
            {
                Logger.LogInternalMessage(InternalLogCategory.Error, string.Format
                    ("{0} on {1}:{2} -- {3}", ex.GetType().Name, ex.Source, ex.TargetSite, ex.Message),
                    "GlobarInterfaceTableUtility", "RevokeInterfaceFromGlobal()");
            }
            finally
            {
                if (git != null)
                {
                    Marshal.ReleaseComObject(git);
                }
            }
        }

        /// <summary>
        /// Unlike the other methods, this one throws when the table cannot be created, and the
        /// error is logged first; the callers above catch that throw.
        /// </summary>
        public static IGlobalInterfaceTable GetGlobalInterfaceTable()
        {
            IGlobalInterfaceTable igit = null;

            try
            {
                Object obj = Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID_StdGlobalInterfaceTable));
                igit = (IGlobalInterfaceTable)obj;
            }
            catch (Exception ex)
            {
                Logger.LogInternalMessage(InternalLogCategory.Error, string.Format
                    ("{0} on {1}:{2} -- {3}", ex.GetType().Name, ex.Source, ex.TargetSite, ex.Message),
                    "GlobarInterfaceTableUtility", "GetGlobalInterfaceTable()");
            }
            finally
            {
                // The throw sits in finally so that it also fires after a logged creation failure,
                // which means this method never returns null.
                if (igit == null)
                {
                    throw new Exception("Unable to create Global Interface Table object");
                }
            }

            return igit;
        }
    }
}
