/*
 * Walks a folder tree, records each reachable folder, then totals the bytes under each one and
 * fills shared data tables with results, errors and excluded paths. ProcessFolder drives the work:
 * FillList recurses through subfolders up to OptionValues.levels deep and appends each folder to
 * dirList after its subfolders, then CalculateList turns every listed folder into a result row
 * through createRow, which sums its whole subtree with DirSize. Folders the current identity
 * cannot read, found by an ACL check or an UnauthorizedAccessException, go into the exclusion
 * list, which both passes consult. All state is static, so results accumulate across runs until
 * ClearResults replaces dirList and the tables, and foldersSinceStep carries over between runs and
 * passes.
 */
using System;
using System.IO;
using System.Collections;
using System.Data;
using System.Linq;
using System.Security;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Globalization;
using FolderSizeCalc.info;
using FolderSizeCalc.info.data;

namespace FolderSizeCalc
{
    public class BuildList
    {
        /// <summary>
        /// Folders queued for sizing, in the order FillList adds them: each folder appears after
        /// all of its listed subfolders, so for C:\R with one child C:\R\A the list holds A, then
        /// R. It only grows until ClearResults replaces it.
        /// </summary>
        public static ArrayList dirList = new ArrayList(100);
        /// <summary>
        /// Counts folders, rows and error rows since progress last advanced; FillList, createRow
        /// and createErrorRow all raise it, and it returns to 0 at each step.
        /// </summary>
        private static int foldersSinceStep = 0;
        /// <summary>
        /// Holds ResultTable, ErrorTable and ExcludeList, which this class fills and reads;
        /// ClearResults swaps in a new, empty instance.
        /// </summary>
        public static GDT GlobalDataTables = new GDT();
        private static bool firstTimeInPermissions = true;
        /// <summary>
        /// Rebuilt from en-US defaults at the start of each createRow, so the decimal digits set
        /// for one unit never carry over to the next folder.
        /// </summary>
        private static NumberFormatInfo NumFormatInfo;
        /// <summary>
        /// Depth of the current FillList recursion, counted only through folders that have
        /// subfolders; compared with OptionValues.levels to stop descending.
        /// </summary>
        private static int levelsCounted = 0;

        /// <summary>
        /// Folders per progress step, about a twentieth of dirList; compared against
        /// foldersSinceStep.
        /// </summary>
        private static double foldersPerStep;
        /// <summary>
        /// Dialog whose progress bar FillList advances; when null, FillList writes dots to the
        /// console instead.
        /// </summary>
        private static frmDialog dialog;

        #region Populate List
        /// <summary>
        /// Processes the folder and reports progress to the given dialog box
        /// </summary>
        /// <param name="rootFolder"></param>
        /// <param name="openDialog"></param>
        public static void ProcessFolder(DirectoryInfo rootFolder, frmDialog openDialog)
        {
            // Any exception that FillList rethrows or CalculateList raises ends the run here with
            // a fatal error report; rows added before that stay in the tables.
            try
            {
                dialog = openDialog;
                // Reset so the depth limit counts from rootFolder even if an earlier run stopped
                // partway down the tree.
                levelsCounted = 0;
                FillList(rootFolder);
                // Integer division, so foldersPerStep is whole folders, e.g. 57 folders
                // gives 2 and fewer than 20 gives 0, which makes every counted folder advance the
                // bar. It is set only after FillList, so the fill pass steps by the value left
                // from the last run.
                foldersPerStep = dirList.Count / 20;
                // Passes the stored dialog so the sizing pass drives the same progress bar as the
                // fill pass.
                CalculateList(dialog);
            }
            catch (Exception ex)
            {
                info.frmErrorReport errorform = new info.frmErrorReport("ProcessFolder /w dialog", ex, LogPriority.Fatal);
                errorform.ShowDialog();
            }
        }

        /// <summary>
        /// Unattended Mode
        /// </summary>
        /// <param name="rootFolder"></param>
        /// <param name="levels"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        public static void ProcessFolder(DirectoryInfo rootFolder, int levels, long min, long max)
        {
            try
            {
                Console.Write("\nProcessing Folder " + rootFolder.Name + "...");
                // min and max are later compared in createRow against each folder's size in the
                // unit chosen by OptionValues.size, so they are bytes only when that unit is B.
                OptionValues.levels = levels;
                OptionValues.minimum = min;
                OptionValues.maximum = max;
                // FillList advances the stored dialog's bar if one is set, otherwise it writes
                // console dots.
                FillList(rootFolder);
                Console.WriteLine();
                foldersPerStep = dirList.Count / 20; //have to update number in dirlist in this case
                CalculateList();
            }
            catch (Exception ex)
            {
                // As in the dialog overload, a failure ends in a modal error report form.
                info.frmErrorReport errorform = new info.frmErrorReport("ProcessFolder", ex, LogPriority.Fatal);
                errorform.ShowDialog();
            }
        }

        public static void ClearResults()
        {
            // Replacing rather than clearing gives later runs empty lists and tables;
            // foldersSinceStep and foldersPerStep are left as they are.
            dirList = new ArrayList(100);
            GlobalDataTables = new GDT();
        }
        #endregion

        #region Build List

        /// <summary>
        /// Called from Unattended mode that Writes to Console
        /// </summary>
        public static void CalculateList()
        {
            Console.Write("\nCalculating Folder Sizes...");
            // Each listed folder gets its own row, and DirSize sums its whole subtree, so a
            // parent's size already includes every subfolder reported in earlier rows.
            foreach (DirectoryInfo d in dirList)
            {
                createRow(d);
                // foldersSinceStep was raised by createRow and by any error rows; when
                // foldersPerStep is 0, every folder writes a dot.
                if (foldersSinceStep >= foldersPerStep)
                {
                    foldersSinceStep = 0;
                    Console.Write("."); //no dialog so write to console
                }
            }
        }

        /// <summary>
        /// Form Interface used to call updates to the dialog box
        /// </summary>
        /// <param name="dialog"></param>
        public static void CalculateList(frmDialog dialog)
        {
            dialog.Text = "Calculating Folder Sizes...";
            // Resets the bar the fill pass advanced, so the sizing pass fills it from the start.
            dialog.pbBar.Value = 0; //reset dialog box
            foreach (DirectoryInfo d in dirList)
            {
                createRow(d);
                if (foldersSinceStep >= foldersPerStep)
                {
                    foldersSinceStep = 0;
                    // In unattended mode the bar stays still, though rows are still created.
                    if (!OptionValues.unattended)
                    {
                        //Update the progress bar
                        dialog.pbBar.PerformStep();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the total length in bytes of all files in dir and, recursively, in every
        /// subfolder; an excluded folder counts as 0 with everything beneath it. If listing dir or
        /// reading one of its files fails, an error row is added and dir counts as 0, while a
        /// failing subfolder only zeroes itself. Example: files of 100 and 200 bytes plus one
        /// subfolder holding 50 bytes give 350.
        /// </summary>
        private static long DirSize(DirectoryInfo dir)
        {
            long directorySize = 0;
            try
            {
                if (IsNotInExclusionList(dir))
                {
                    directorySize = dir.GetFiles().Sum((FileInfo fi) => fi.Length) + dir.GetDirectories().Sum((DirectoryInfo di) => DirSize(di)); //add in all the files in this folder and dirs
                }
                
            }
            catch (Exception ex)
            {
                // The error row raises foldersSinceStep, so failures also move the progress count.
                createErrorRow(dir, null, ex);
            }
            return directorySize;
        }

        /// <summary>
        /// Fills the storage list with DirectoryInfo items to calculate later for sizes
        /// </summary>
        /// <param name="d"></param>
        private static void FillList(DirectoryInfo d)
        {
            try
            {
                // An excluded folder is skipped entirely: it is not listed and its subfolders are
                // not visited.
                if (IsNotInExclusionList(d))
                {
                    // A folder that fails the ACL check is excluded and not listed, so DirSize
                    // later treats it and its subtree as 0 in any parent's total.
                    if (checkPermissions(d, "FillList"))
                    {
                        DirectoryInfo[] dirInfo = d.GetDirectories();
                        // A folder with no subfolders leaves levelsCounted unchanged, so depth is
                        // counted only along branches that go deeper.
                        if (dirInfo.Length > 0)
                        {
                            levelsCounted++;
                            // levels 0 means no limit. Example with levels 1: the root has
                            // subfolders, levelsCounted becomes 1 and its children are visited; a
                            // child with subfolders raises it to 2, so its subfolders are not
                            // visited, yet the child is still listed and its size still includes
                            // them.
                            if (OptionValues.levels == 0 || levelsCounted <= OptionValues.levels)
                            {
                                foreach (DirectoryInfo i in dirInfo)
                                {
                                    // Each subfolder visited counts once toward the next progress
                                    // step.
                                    foldersSinceStep++;
                                    if (foldersSinceStep >= foldersPerStep)
                                    {
                                        if (dialog != null)
                                        {
                                            dialog.pbBar.PerformStep();
                                        }
                                        else
                                        {
                                            Console.Write(".");
                                        }
                                        foldersSinceStep = 0;
                                    }
                                    FillList(i);
                                }
                            }
                            // Restored before returning so sibling branches are measured from the
                            // same depth.
                            levelsCounted--;
                        }

                        // Added only after its subfolders have been walked, which gives dirList
                        // its child-before-parent order.
                        dirList.Add(d);
                    }
                    else
                    {
                        //add to exclusion list; no rights to folder
                        AddToExclusionList(d);
                        WriteLog("FillList", "Added to exclusion list, No Permission on Folder :" + d.Name);
                    }
                }
            }
            catch (UnauthorizedAccessException oneEx)
            {
                //Add to exclusion list
                createErrorRow(d, null, oneEx); //Need to report the error in results
                // The exception is caught in this folder's own call, so the parent goes on with
                // the remaining siblings, and excluding the folder makes later checks and DirSize
                // skip its subtree.
                AddToExclusionList(d); //For now just pretend they are not here; no access
                WriteLog("FillList", "Unauthorized access exception to folder : " + d.Name + " : Added to exclusion list ");
            }
            catch (Exception ex)
            {
                // Other errors leave this folder and every unfinished parent unlisted and end the
                // walk at ProcessFolder's catch.
                throw ex; //pass the error up
            }
        }
        #endregion

        #region exclusion list
        private static void AddToExclusionList(System.IO.DirectoryInfo d)
        {
            // Keeps out a path already covered by itself or by an excluded parent folder.
            if (IsNotInExclusionList(d))
            {
                DataRow r = GlobalDataTables.ExcludeList.NewExcludeListRow();
                // Column 0 holds the full path that IsNotInExclusionList matches against.
                r[0] = d.FullName;
                GlobalDataTables.ExcludeList.Rows.Add(r);
                GlobalDataTables.ExcludeList.AcceptChanges();
            }
        }

        /// <summary>
        /// Returns false when d or any folder above it is excluded. The scan is linear over
        /// ExcludeList and logs each entry, plus a start message and a finish message when nothing
        /// matches.
        /// </summary>
        private static bool IsNotInExclusionList(System.IO.DirectoryInfo d)
        {
            WriteLog("IsNotInExclusionList", "Checking Exclusion List...");
            bool retVal = true;
            if (GlobalDataTables != null)
            {
                foreach (GDT.ExcludeListRow r in GlobalDataTables.ExcludeList.Rows)
                {
                    WriteLog("IsNotInExclusionList", "Checking : " + r[0].ToString());
                    // A folder counts as excluded when its full path contains a listed path as
                    // whole folder names, so all subfolders of an excluded folder match as well,
                    // but a sibling whose name only begins with the same text does not.
                    if ((d.FullName + Path.DirectorySeparatorChar).IndexOf(r[0].ToString() + Path.DirectorySeparatorChar) >= 0)
                    {
                        // Example: with C:\Data\Temp excluded, C:\Data\Temp\Logs\ contains
                        // C:\Data\Temp\ and returns false here, while C:\Data\Temp2\ does not
                        // contain it. The comparison is case-sensitive.
                        return false;
                    }
                }
            }
            WriteLog("IsNotInExclusionList", "Finish...");
            return retVal;
        }
        #endregion

        #region Table Stuff
        /// <summary>
        /// Adds one ErrorTable row: column 0 is the folder name, or folder\file when f is given;
        /// column 1 is the text of e.ToString() before its first colon, which begins with the
        /// exception's type name, such as System.UnauthorizedAccessException; column 2 is
        /// e.Message.
        /// </summary>
        private static void createErrorRow(DirectoryInfo d, FileInfo f, Exception e)
        {
            DataRow r = GlobalDataTables.ErrorTable.NewRow();
            if (f == null)
            {
                r[0] = d.Name;
            }
            else
            {
                r[0] = d.Name + "\\" + f.Name;
            }
            string[] temp = e.ToString().Split(':');
            r[1] = temp[0];
            r[2] = e.Message;
            GlobalDataTables.ErrorTable.Rows.Add(r);
            // Counts toward progress like a folder, so errors can advance the bar during both
            // passes.
            foldersSinceStep++;
        }


        /// <summary>
        /// Builds one ResultTable row for d, holding its name, its size in the unit from
        /// OptionValues.size and its full path, then adds it only if the size passes the min/max
        /// filter. Errors are logged, and the folder then gets no row and no progress count.
        /// </summary>
        private static void createRow(DirectoryInfo d)
        {
            try 
            {
                bool minOption = false;
                bool maxOption = false;

                // A limit of 0 or less turns that filter off.
                if (OptionValues.minimum > 0)
                {
                    minOption = true;
                }
                if (OptionValues.maximum > 0)
                {
                    maxOption = true;
                }

                // Built with user overrides ignored, so the group separator and decimal point used
                // to format the size are the same ones used to parse it back.
                NumFormatInfo = new CultureInfo("en-US", false).NumberFormat;
                double size = 0;
                DataRow r = GlobalDataTables.ResultTable.NewRow();

                //check to make sure we have permissions to this folder
                bool OK = checkPermissions(d, "createRow");
                if (OK)
                {
                    // Column 0 is set only on this path; an access-denied row has no name.
                    r[0] = d.Name;
                    size = DirSize(d);
                    // If OptionValues.size is none of B, K, M or G, column 1 is never assigned.
                    if (OptionValues.size == "B")
                    {
                        NumFormatInfo.NumberDecimalDigits = 0; //set to zero decimals
                        // Formatting with N and parsing back rounds the value to the chosen
                        // digits; in bytes the value is already whole, so nothing changes.
                        r[1] = Convert.ToDouble(size.ToString("N", NumFormatInfo), NumFormatInfo); //set formatting in bytes
                    }
                    if (OptionValues.size == "K")
                    {
                        size = size / 1024; //calculate to kilobytes
                        NumFormatInfo.NumberDecimalDigits = 1; //set to one decimal
                        r[1] = Convert.ToDouble(size.ToString("N", NumFormatInfo), NumFormatInfo);
                    }
                    if (OptionValues.size == "M")
                    {
                        // Example: 1,536,000 bytes is 1.46484375 MB, formatted as 1.46 and stored
                        // as 1.46; in K it would be 1500.0.
                        size = size / 1024 / 1024;
                        NumFormatInfo.NumberDecimalDigits = 2; //set to two decimals
                        r[1] = Convert.ToDouble(size.ToString("N", NumFormatInfo), NumFormatInfo);
                    }
                    if (OptionValues.size == "G")
                    {
                        size = (size / 1024) / 1024 / 1024;
                        NumFormatInfo.NumberDecimalDigits = 2; //set to two decimals
                        r[1] = Convert.ToDouble(size.ToString("N", NumFormatInfo), NumFormatInfo);
                    }
                    r[2] = d.FullName;
                }
                else
                {
                    // size stays 0 here, so a minimum filter drops this row and a maximum-only
                    // filter keeps it.
                    r[1] = 0;
                    r[2] = "Access Denied";
                }

                // size is compared after unit conversion but before rounding, so the limits are in
                // the chosen unit: with M, a minimum of 100 keeps a 150 MB folder.
                if (OptionValues.maximum > 0 || OptionValues.minimum > 0)
                { //check options for min/max values
                    long max = 0;
                    if (OptionValues.maximum != 0)
                    {
                        max = OptionValues.maximum;
                    }
                    long min = 0;
                    if (OptionValues.minimum != 0)
                    {
                        min = OptionValues.minimum;
                    }
                    // Every comparison is strict, so a size equal to a limit is dropped. With both
                    // limits set, only the third branch can add the row, so a minimum of 100 with
                    // a maximum of 50 drops every folder.
                    if (minOption == true & size > min & maxOption == false)
                    {
                        //min given only
                        GlobalDataTables.ResultTable.Rows.Add(r);
                    }
                    else if (minOption == false & size < max & maxOption == true)
                    {
                        //max given only
                        GlobalDataTables.ResultTable.Rows.Add(r);
                    }
                    else if (minOption == true & size > min & size < max & maxOption == true)
                    {
                        GlobalDataTables.ResultTable.Rows.Add(r);
                    }
                    //else exclude from list
                }
                else
                {
                    GlobalDataTables.ResultTable.Rows.Add(r);
                }

                // Counted whether the row was kept or filtered out.
                foldersSinceStep++;
            }
            catch (Exception ex)
            {
                FolderSizeCalc.info.Log.WriteToLog(ProjectInfo.ProjectLog, "createRow", ex, LogPriority.Exception);
            }
        }
        #endregion

        #region Permissions stuff
        /// <summary>
        /// Returns the ACL check result for d and logs which caller asked and whether access was
        /// granted; exceptions from reading the ACL pass to the caller.
        /// </summary>
        private static bool checkPermissions(System.IO.DirectoryInfo d, string CallFunction)
        {
            WriteLog("checkPermissions", "Checking Permissions for :" + d.Name);
            bool perm = HasPermissionOnDir(d.FullName);
            if (perm)
            {
                WriteLog("checkPermissions", CallFunction + " : Permission granted to " + d.Name);
                return true;
            }
            else
            {
                WriteLog("checkPermissions", CallFunction + " : Permission Denied to " + d.FullName);
                return false;
            }
        }

        /// <summary>
        /// Decides read access from the folder's explicit and inherited access rules, keyed by SID.
        /// A rule applies when its SID begins the current user's SID or one of the user's group
        /// SIDs and it covers ReadExtendedAttributes; any applying deny gives false, otherwise any
        /// applying allow gives true, and no applying rule gives false.
        /// </summary>
        private static bool HasPermissionOnDir(string path)
        {
            bool allowed = false;
            bool denied = false;
            DirectorySecurity acl = Directory.GetAccessControl(path);
            if (acl == null)
                return false;

            AuthorizationRuleCollection rules = acl.GetAccessRules(true, true, typeof(SecurityIdentifier));
            if (rules == null)
                return false;

            foreach (FileSystemAccessRule rule in rules)
            {
                string userSid = WindowsIdentity.GetCurrent().User.ToString();
                string ruleSid = rule.IdentityReference.ToString();
                IdentityReferenceCollection groupSids = WindowsIdentity.GetCurrent().Groups;
                
                if (userSid.IndexOf(ruleSid) == 0)
                {
                    // Rules without ReadExtendedAttributes are ignored; this continue also skips
                    // the group checks for this rule.
                    if (!(FileSystemRights.ReadExtendedAttributes == (rule.FileSystemRights & FileSystemRights.ReadExtendedAttributes)))
                    {
                        continue;
                    }
                    if (rule.AccessControlType == AccessControlType.Allow)
                        allowed = true;
                    else if (rule.AccessControlType == AccessControlType.Deny)
                        denied = true;
                }

                foreach(IdentityReference ir in groupSids)
                {
                    if (ir.ToString().IndexOf(ruleSid) == 0)
                    {
                        if (!(FileSystemRights.ReadExtendedAttributes == (rule.FileSystemRights & FileSystemRights.ReadExtendedAttributes)))
                        {
                            // This continue only moves on to the next group SID.
                            continue;
                        }
                        if (rule.AccessControlType == AccessControlType.Allow)
                            allowed = true;
                        else if (rule.AccessControlType == AccessControlType.Deny)
                            denied = true;
                    }

                }

            }

            if (denied)
            {
                //Deny overrides ALLOW
                return false;
            }
            return allowed;
        }

        /// <summary>
        /// Writes the folder's access rules to the log and changes no permissions or state. For
        /// every rule, each group SID of the current identity is logged even outside debug mode; in
        /// debug mode it also logs the user and rule SIDs and the identity, rights and allow or
        /// deny type of each rule whose SID begins the user's or a group's SID and includes
        /// Traverse. Any exception is logged at Info level and not rethrown.
        /// </summary>
        private static void WritePermissionsOnDir(string path)
        {
            try
            {
                DirectorySecurity acl = Directory.GetAccessControl(path);
                if (acl == null)
                    return;

                AuthorizationRuleCollection rules = acl.GetAccessRules(true, true, typeof(SecurityIdentifier));
                if (rules == null)
                    return;

                foreach (FileSystemAccessRule rule in rules)
                {
                    string userSid = WindowsIdentity.GetCurrent().User.ToString();
                    string ruleSid = rule.IdentityReference.ToString();
                    IdentityReferenceCollection groupSids = WindowsIdentity.GetCurrent().Groups;

                    if (FolderSizeCalc.OptionValues.debugMode)
                    {
                        WriteLog("WritePermissionsOnDir", "SysGUID:" + userSid);
                        WriteLog("WritePermissionsOnDir", "ruleGUID:" + ruleSid);
                    }
                    foreach (IdentityReference ir in groupSids)
                    {
                        WriteLog("WritePermissionsOnDir", "groupGUIDS:" + ir.ToString());
                    }

                    if (userSid.IndexOf(ruleSid) == 0)
                    {
                        if (!(FileSystemRights.Traverse == (rule.FileSystemRights & FileSystemRights.Traverse)))
                        {
                            continue;
                        }

                        if (FolderSizeCalc.OptionValues.debugMode)
                        {
                            WriteLog("WritePermissionsOnDir", "ID:" + rule.IdentityReference.ToString());
                            WriteLog("WritePermissionsOnDir", "FSR:" + rule.FileSystemRights.ToString());
                            WriteLog("WritePermissionsOnDir", "ACL:" + rule.AccessControlType.ToString());
                        }
                    }

                    foreach (IdentityReference ir in groupSids)
                    {
                        if (ir.ToString().IndexOf(ruleSid) == 0)
                        {
                            if (FileSystemRights.Traverse == (rule.FileSystemRights & FileSystemRights.Traverse))
                            {
                                if (FolderSizeCalc.OptionValues.debugMode)
                                {
                                    WriteLog("WritePermissionsOnDir", "ID:" + rule.IdentityReference.ToString());
                                    WriteLog("WritePermissionsOnDir", "FSR:" + rule.FileSystemRights.ToString());
                                    WriteLog("WritePermissionsOnDir", "ACL:" + rule.AccessControlType.ToString());
                                }
                            }

                        }
                    }

                }
            }
            catch (Exception e)
            {
                FolderSizeCalc.info.Log.WriteToLog(ProjectInfo.ProjectLog, "WritePermissionsOnDir", e, LogPriority.Info);
            }
        }
        #endregion

        #region Logging
        /// <summary>
        /// Every message goes to the project log at Info priority, whether or not debug mode is on.
        /// </summary>
        private static void WriteLog(string caller, string message)
        {
            FolderSizeCalc.info.Log.WriteToLog(ProjectInfo.ProjectLog, caller, message, LogPriority.Info);
        }
        #endregion
    }
}
