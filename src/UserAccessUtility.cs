/*
 * Answers whether a user role may perform a named operation, using per-role permission tables
 * built lazily on the first query. GetUserAccess triggers the one-time build with the option
 * string it was given, then looks up the role and the operation. InitilizeUserAccessManager fills
 * one table each for Administrator, Guest and Operator, passing every role default through
 * IsOperationEnabledByOption. That helper reads single characters at fixed positions of the option
 * string, and a '0' there turns the matching operations off. The tables are static shared state,
 * so after a successful build the first call's option string decides the answers for every later
 * call.
 */
using System.Collections.Generic;


namespace FA.FrameCommon
{
    public static class UserAccessUtility
    {
        /// <summary>
        /// Maps each of the three built roles to its operation-name table; keys use the default
        /// comparer, so operation lookups are case-sensitive.
        /// </summary>
        static Dictionary<FAUserLevel ,Dictionary <string,bool>> mUserAccessDictionary;
        static Dictionary<string,bool> mUserAccessPermissions;
        /// <summary>
        /// Set only after all three role tables are complete, so a build that throws part-way is
        /// rerun on the next query.
        /// </summary>
        private static bool IsInitialized = false;
        /// <summary>
        /// The opt argument matters only on the call that triggers initialization; later calls
        /// ignore it. A role without a table, or a name not in the role's table (for example "add"
        /// instead of "Add"), yields false.
        /// </summary>
        public static bool GetUserAccess(FAUserLevel userRole, string OperationName, string opt)
        {
            if (!IsInitialized)
            {
                InitilizeUserAccessManager(opt);
            }
            // Both key checks are needed because indexing a missing key would throw
            // KeyNotFoundException instead of returning false.
            if (mUserAccessDictionary.ContainsKey(userRole) && mUserAccessDictionary[userRole].ContainsKey (OperationName))
            {
                return mUserAccessDictionary[userRole][OperationName];
            }
            else
                return false;
        }
        private static void InitilizeUserAccessManager(string opt)
        {
            // A fresh dictionary replaces any table left by an earlier failed build, so the Add
            // calls below cannot hit duplicate keys.
            mUserAccessDictionary = new Dictionary<FAUserLevel, Dictionary<string, bool>>();
            // Administrator defaults are true for every operation, so only a '0' in the option
            // string can deny an Administrator anything.
            Dictionary<string, bool> AdministratorPermissions = new Dictionary<string, bool>();
            // Add, Remove, Rename, Scan, SetAddress, UpdateCatalog, SaveLastKnown and DAQWrite
            // have no option character, so they keep their role defaults whatever the option
            // string.
            AdministratorPermissions.Add("Add", IsOperationEnabledByOption("Add" , true , opt));
            AdministratorPermissions.Add("Remove", IsOperationEnabledByOption("Remove" , true , opt));
            AdministratorPermissions.Add("Rename", IsOperationEnabledByOption("Rename" , true , opt));
            AdministratorPermissions.Add("Scan", IsOperationEnabledByOption("Scan" , true , opt));
            AdministratorPermissions.Add("SetAddress", IsOperationEnabledByOption("SetAddress" , true , opt));
            AdministratorPermissions.Add("UpdateCatalog", IsOperationEnabledByOption("UpdateCatalog" , true , opt));
            AdministratorPermissions.Add("Upload", IsOperationEnabledByOption("Upload" , true , opt));
            AdministratorPermissions.Add("Download", IsOperationEnabledByOption("Download" , true , opt));
            AdministratorPermissions.Add("Save_File", IsOperationEnabledByOption("Save_File" , true , opt));
            AdministratorPermissions.Add("Load_File", IsOperationEnabledByOption("Load_File" , true , opt));
            AdministratorPermissions.Add("Save_Database", IsOperationEnabledByOption("Save_Database" , true , opt));
            AdministratorPermissions.Add("Load_Database", IsOperationEnabledByOption("Load_Database", true , opt));
            AdministratorPermissions.Add("SaveLastKnown", IsOperationEnabledByOption("SaveLastKnown" , true , opt));
            AdministratorPermissions.Add("SaveProject", IsOperationEnabledByOption("SaveProject" , true , opt));
            AdministratorPermissions.Add("DAQRead", IsOperationEnabledByOption("DAQRead" , true , opt));
            AdministratorPermissions.Add("DAQWrite", IsOperationEnabledByOption("DAQWrite" , true , opt));
            AdministratorPermissions.Add("Reporting", IsOperationEnabledByOption("Reporting" , true , opt));
            mUserAccessDictionary.Add(FAUserLevel.Administrator, AdministratorPermissions);

            // Guest defaults are true only for Save_File, Load_File, Load_Database, DAQRead and
            // Reporting; the option string can never grant Guest the others.
            Dictionary<string, bool> GuestPermissions = new Dictionary<string, bool>();
            GuestPermissions.Add("Add", IsOperationEnabledByOption("Add" , false , opt));
            GuestPermissions.Add("Remove", IsOperationEnabledByOption("Remove" , false , opt));
            GuestPermissions.Add("Rename", IsOperationEnabledByOption("Rename" , false , opt));
            GuestPermissions.Add("Scan", IsOperationEnabledByOption("Scan" , false , opt));
            GuestPermissions.Add("SetAddress", IsOperationEnabledByOption("SetAddress" , false , opt));
            GuestPermissions.Add("UpdateCatalog", IsOperationEnabledByOption("UpdateCatalog" , false , opt));
            GuestPermissions.Add("Upload", IsOperationEnabledByOption("Upload" , false , opt));
            GuestPermissions.Add("Download", IsOperationEnabledByOption("Download" , false , opt));
            GuestPermissions.Add("Save_File", IsOperationEnabledByOption("Save_File" , true , opt));
            GuestPermissions.Add("Load_File", IsOperationEnabledByOption("Load_File" , true , opt));
            GuestPermissions.Add("Save_Database", IsOperationEnabledByOption("Save_Database" , false , opt));
            GuestPermissions.Add("Load_Database", IsOperationEnabledByOption("Load_Database", true , opt));
            GuestPermissions.Add("SaveLastKnown", IsOperationEnabledByOption("SaveLastKnown" , false , opt));
            GuestPermissions.Add("SaveProject", IsOperationEnabledByOption("SaveProject" , false , opt));
            GuestPermissions.Add("DAQRead", IsOperationEnabledByOption("DAQRead" , true , opt));
            GuestPermissions.Add("DAQWrite", IsOperationEnabledByOption("DAQWrite" , false , opt));
            GuestPermissions.Add("Reporting", IsOperationEnabledByOption("Reporting" , true , opt));
            mUserAccessDictionary.Add(FAUserLevel.Guest, GuestPermissions);

            // Operator defaults are false for Add, Remove, Scan, Rename, SetAddress, UpdateCatalog
            // and SaveProject, and true for the rest.
            Dictionary<string, bool> OperatorPermissions = new Dictionary<string, bool>();
            OperatorPermissions.Add("Add", IsOperationEnabledByOption("Add" , false , opt));
            OperatorPermissions.Add("Remove", IsOperationEnabledByOption("Remove" , false , opt));
            OperatorPermissions.Add("Scan", IsOperationEnabledByOption("Scan" , false , opt));
            OperatorPermissions.Add("Rename", IsOperationEnabledByOption("Rename" , false , opt));
            OperatorPermissions.Add("SetAddress", IsOperationEnabledByOption("SetAddress" , false , opt));
            OperatorPermissions.Add("UpdateCatalog", IsOperationEnabledByOption("UpdateCatalog" , false , opt));
            OperatorPermissions.Add("Upload", IsOperationEnabledByOption("Upload" , true , opt));
            OperatorPermissions.Add("Download", IsOperationEnabledByOption("Download" , true , opt));
            OperatorPermissions.Add("Save_File", IsOperationEnabledByOption("Save_File" , true , opt));
            OperatorPermissions.Add("Load_File", IsOperationEnabledByOption("Load_File" , true , opt));
            OperatorPermissions.Add("Save_Database", IsOperationEnabledByOption("Save_Database" , true , opt));
            OperatorPermissions.Add("Load_Database", IsOperationEnabledByOption("Load_Database", true , opt));
            OperatorPermissions.Add("SaveLastKnown", IsOperationEnabledByOption("SaveLastKnown" , true , opt));
            OperatorPermissions.Add("SaveProject", IsOperationEnabledByOption("SaveProject" , false , opt));
            OperatorPermissions.Add("DAQRead", IsOperationEnabledByOption("DAQRead" , true , opt));
            OperatorPermissions.Add("DAQWrite", IsOperationEnabledByOption("DAQWrite" , true , opt));
            OperatorPermissions.Add("Reporting", IsOperationEnabledByOption("Reporting" , true , opt));
            mUserAccessDictionary.Add(FAUserLevel.Operator, OperatorPermissions);

            // Set last so that GetUserAccess never reads half-built tables after an exception in
            // the calls above.
            IsInitialized = true;
        }

        #region IsOperationEnabledByOption
        /// <summary>
        /// The option string can only take a permission away: a '0' at the operation's position
        /// returns false, and any other character returns defaultEnabled unchanged. Example with
        /// opt "x0x1x0x1x1x1": position 1 is '0', so SaveProject is false for every role; position
        /// 3 is '1', so Operator Save_Database stays true but Guest Save_Database stays false.
        /// </summary>
        private static bool IsOperationEnabledByOption(string operationName, bool defaultEnabled, string opt)
        {
            // With no option string every role gets exactly its defaults, and no character
            // positions are read.
            if (string.IsNullOrEmpty(opt))
                return defaultEnabled;
            // Names are matched case-insensitively here, unlike the case-sensitive lookup in
            // GetUserAccess.
            if (string.Compare(operationName, "SaveProject", true) == 0)
            {
                char[] optArray = opt.ToCharArray();
                if (optArray != null)
                {
                    // Positions 1, 3, 5 and 7 are read without a length check, so a non-empty opt
                    // needs at least 8 characters; a shorter one throws IndexOutOfRangeException,
                    // which leaves the manager uninitialized.
                    if (optArray[1] == '0')
                        return false;
                    else
                        return defaultEnabled;
                }
            }
            else if ((string.Compare(operationName, "Save_Database", true) == 0) || (string.Compare(operationName, "Load_Database", true) == 0))
            {
                char[] optArray = opt.ToCharArray();
                if (optArray != null)
                {
                    // Save_Database and Load_Database share position 3, so one character disables
                    // both together.
                    if (optArray[3] == '0')
                        return false;
                    else
                        return defaultEnabled;
                }
            }
            else if ((string.Compare(operationName, "Save_File", true) == 0) || (string.Compare(operationName, "Load_File", true) == 0))
            {
                char[] optArray = opt.ToCharArray();
                if (optArray != null)
                {
                    // Save_File and Load_File share position 5, so saving and loading files are
                    // switched off together.
                    if (optArray[5] == '0')
                        return false;
                    else
                        return defaultEnabled;
                }
            }
            else if (string.Compare(operationName, "Reporting", true) == 0)
            {
                char[] optArray = opt.ToCharArray();
                if (optArray != null)
                {
                    // Position 7 is the highest index read without a length check, which sets the
                    // 8-character minimum.
                    if (optArray[7] == '0')
                        return false;
                    else
                        return defaultEnabled;
                }
            }
            else if (string.Compare(operationName, "Upload", true) == 0)
            {
                char[] optArray = opt.ToCharArray();
                // Upload and Download check the length; when the string is too short, they fall
                // through to the role default.
                if (optArray != null && optArray.Length > 9)
                {
                    // Upload needs a string of at least 10 characters to be affected.
                    if (optArray[9] == '0')
                        return false;
                    else
                        return defaultEnabled;
                }
            }
            else if (string.Compare(operationName, "Download", true) == 0)
            {
                char[] optArray = opt.ToCharArray();
                if (optArray != null && optArray.Length > 11)
                {
                    // Download needs at least 12 characters; with a 10-character string, position
                    // 9 can disable Upload while Download keeps its default.
                    if (optArray[11] == '0')
                        return false;
                    else
                        return defaultEnabled;
                }
            }
            // Reached by operations that have no option character, and by too-short strings for
            // Upload and Download; they keep the role default.
            return defaultEnabled;
        }
        #endregion
    }
}
