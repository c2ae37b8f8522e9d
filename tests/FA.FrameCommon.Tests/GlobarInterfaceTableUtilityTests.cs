/*
 * Registers a plain object in the COM global interface table and checks the round trip. It checks
 * that the cookie is nonzero, that a lookup gives back the same instance, and that after revoking,
 * the lookup gives null instead of throwing.
 */
using System;
using FA.FrameCommon.Utility;
using Xunit;

namespace FA.FrameCommon.Tests
{
    public class GlobarInterfaceTableUtilityTests
    {
        [Fact]
        public void RegisteredObjectComesBackUntilRevoked()
        {
            Guid iidUnknown = new Guid("00000000-0000-0000-C000-000000000046");
            object registered = new object();

            uint cookie = GlobarInterfaceTableUtility.RegisterInterfaceInGlobal(registered, ref iidUnknown);

            Assert.NotEqual(0u, cookie);
            Assert.Same(registered, GlobarInterfaceTableUtility.GetInterfaceFromGlobal(cookie, ref iidUnknown));
            GlobarInterfaceTableUtility.RevokeInterfaceFromGlobal(cookie);
            Assert.Null(GlobarInterfaceTableUtility.GetInterfaceFromGlobal(cookie, ref iidUnknown));
        }
    }
}
