using System.Reflection;
using Xunit;

namespace FA.FrameCommon.Tests
{
    public class UserAccessUtilityTests
    {
        // The table is built once per process from the first call's option string; each case
        // starts it again so that its own option string is read.
        private static bool GetUserAccessFirstTime(FAUserLevel userRole, string operationName, string opt)
        {
            typeof(UserAccessUtility).GetField("IsInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            return UserAccessUtility.GetUserAccess(userRole, operationName, opt);
        }

        [Fact]
        public void WithoutOptionEachRoleGetsItsDefaults()
        {
            Assert.False(GetUserAccessFirstTime(FAUserLevel.Guest, "Add", null));
            Assert.True(UserAccessUtility.GetUserAccess(FAUserLevel.Guest, "Save_File", null));
            Assert.True(UserAccessUtility.GetUserAccess(FAUserLevel.Operator, "Upload", null));
            Assert.False(UserAccessUtility.GetUserAccess(FAUserLevel.Operator, "SaveProject", null));
            Assert.True(UserAccessUtility.GetUserAccess(FAUserLevel.Administrator, "DAQWrite", null));
            Assert.False(UserAccessUtility.GetUserAccess(FAUserLevel.Administrator, "add", null));
            Assert.False(UserAccessUtility.GetUserAccess(FAUserLevel.Administrator, "Delete", null));
        }

        [Fact]
        public void OptionStringOnlyNarrowsTheDefaults()
        {
            // A '0' at an operation's index disables it, even for the Administrator.
            Assert.False(GetUserAccessFirstTime(FAUserLevel.Administrator, "Download", "000000000000"));
            Assert.False(UserAccessUtility.GetUserAccess(FAUserLevel.Administrator, "Save_Database", "000000000000"));
            Assert.True(UserAccessUtility.GetUserAccess(FAUserLevel.Administrator, "Add", "000000000000"));

            // A '1' keeps a false default false, and operations with no index keep theirs.
            Assert.False(GetUserAccessFirstTime(FAUserLevel.Guest, "Upload", "111111111111"));
            Assert.False(UserAccessUtility.GetUserAccess(FAUserLevel.Guest, "Add", "111111111111"));
            Assert.True(UserAccessUtility.GetUserAccess(FAUserLevel.Operator, "DAQWrite", "111111111111"));

            // Too short for Upload's index: the role default stays.
            Assert.False(GetUserAccessFirstTime(FAUserLevel.Guest, "Upload", "11111111"));
            Assert.True(UserAccessUtility.GetUserAccess(FAUserLevel.Operator, "Upload", "11111111"));
        }
    }
}
