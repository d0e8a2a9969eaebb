/*
 * Turns a device's touchpad off or on from the command line by calling a native library whose
 * install folder is read from the registry. Main maps the first argument to a mode, ManageTouchpad
 * passes it to TouchPadControl.SetTouchpadAvailable, and that method loads the library and applies
 * the change. It then releases the library on the paths where the load succeeded. TouchPadControl
 * keeps one module handle and one delegate per native export as shared state. Every status read or
 * write depends on LoadAsusTPLibrary having filled those delegates first; ReleaseAsusTPLibrary
 * sets them back to null.
 */
using System;
using System.Linq;
using StaticTools;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Threading;

namespace SetTouchPadStatus
{
    /// <summary>
    /// Console entry point, plus the two nested helper classes that wrap the native calls.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Logs a start line, the parsed mode and an end line around the work, each tagged with the
        /// current process's session id string.
        /// </summary>
        static void Main(string[] args)
        {
            // Only an exact, case-sensitive "1" as the first argument gives mode 1. No arguments,
            // a null array, or any other text such as "01" or "true" gives 0.
            int mode = (args != null && args.Length > 0 && args[0].Equals("1") ? 1 : 0);
            Tools.ShowLog("SetTouchPadStatus start==================", System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
            Tools.ShowLog("SetTouchPadStatus arg : " + mode, System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
            ManageTouchpad(mode);
            Tools.ShowLog("SetTouchPadStatus end==================", System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
        }

        /// <summary>
        /// Creates a fresh TouchPadControl for the call, so no library handle is carried over
        /// between runs. The bool from SetTouchpadAvailable is not used here, so its outcome shows
        /// up only in the log.
        /// </summary>
        private static void ManageTouchpad(int mode)
        {
            try
            {
                // Mode 1 means disable, so it passes false to SetTouchpadAvailable; mode 0 passes
                // true.
                if (mode == 1)
                {
                    TouchPadControl asstp = new TouchPadControl();
                    asstp.SetTouchpadAvailable(false);
                }
                else
                {
                    TouchPadControl asstp = new TouchPadControl();
                    asstp.SetTouchpadAvailable(true);
                }
            }
            catch (Exception ex)
            {
                // Logs any exception with the mode and its message and does not rethrow it, so
                // Main still writes its end log line.
                Tools.ShowLog("ManageTouchpad mode : " + mode + "  ; get error" + ex.Message, System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
            }

        }

        /// <summary>
        /// Thin P/Invoke layer over kernel32's dynamic loading calls, with helpers that turn raw
        /// function pointers into managed delegates of a given delegate type. SetLastError = true
        /// lets callers read Marshal.GetLastWin32Error after a call.
        /// </summary>
        public class DLLWrapper
        {
            /// <summary>
            /// Windows API call to load a library 
            /// </summary>
            [DllImport("kernel32", SetLastError = true)]
            internal static extern IntPtr LoadLibrary(string lpLibName);

            /// <summary>
            /// Windows API call to get the address of an object in a library 
            /// </summary>
            [DllImport("kernel32", SetLastError = true)]
            internal static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);

            /// <summary>
            /// Windows API call to free the library 
            /// </summary>
            [DllImport("kernel32", SetLastError = true)]
            internal static extern bool FreeLibrary(IntPtr hModule);

            /// <summary> 
            /// Gets the function address from dll. 
            /// </summary> 
            /// <param name="dllModule">
            /// The pointer to the DLL. 
            /// </param> 
            /// <param name="functionName">
            /// Name of the function to find address for. 
            /// </param> 
            /// <param name="t">
            /// The principal type of the object. 
            /// </param> 
            /// <returns>
            /// Address of the function. 
            /// </returns> 
            public static Delegate GetFunctionAddress(IntPtr dllModule, string functionName, Type t)
            {

                // Get the address of the function 
                IntPtr address = GetProcAddress(dllModule, functionName);
                // GetProcAddress returns zero when the export is not found, and
                // Marshal.GetDelegateForFunctionPointer rejects a zero pointer. Returning null
                // here lets callers test for a missing export instead of catching an exception.
                if (address == IntPtr.Zero)
                {
                    return null;
                }
                else
                    return Marshal.GetDelegateForFunctionPointer(address, t);
            }

            /// <summary>
            /// Same zero check as GetFunctionAddress, for a pointer the caller already holds.
            /// </summary>
            public static Delegate GetDelegateFromIntPtr(IntPtr address, Type t)
            {
                if (address == IntPtr.Zero)
                {
                    return null;
                }
                else
                    return Marshal.GetDelegateForFunctionPointer(address, t);
            }

            /// <summary>
            /// Overload for an address held in an int. It is widened with new IntPtr, so it can
            /// carry only values that fit in 32 bits.
            /// </summary>
            public static Delegate GetDelegateFromIntPtr(int address, Type t)
            {
                if (address == 0)
                {
                    return null;
                }
                else
                    return Marshal.GetDelegateForFunctionPointer(new IntPtr(address), t);
            }

        }

        /// <summary>
        /// Owns one loaded copy of the touchpad library. The order of use is LoadAsusTPLibrary,
        /// then reads or writes through the delegate fields, then ReleaseAsusTPLibrary. Calling a
        /// read or write method before a successful load calls a null delegate and throws
        /// NullReferenceException.
        /// </summary>
        public class TouchPadControl
        {

            #region PUBLIC_DEFINE
            /// <summary>
            /// The integer values match what the native status get and set calls exchange: 0 is off
            /// and 1 is on. -1 is returned by this class when a native call reports failure.
            /// </summary>
            public enum TOUCHPAD_STATUS
            {

                ASUS_TP_ERROR = -1,                             // NG
                ASUS_TP_STATUS_OFF = 0,                 // disable
                ASUS_TP_STATUS_ON = 1,                  // enable
            };

            /// <summary>
            /// Values exchanged with the high-priority export pair. 0 lets the normal on/off
            /// setting apply, 1 forces the touchpad off, and -1 is this class's own failure value.
            /// </summary>
            public enum TOUCHPAD_HighPriorityStatus
            {
                ASUS_TP_HighPriorityStatus_ERROR = -1,                              // NG
                ASUS_TP_HighPriorityStatus_BySettings = 0,                  // user defined
                ASUS_TP_HighPriorityStatus_ForceDisable = 1,            // force disable TP
            };
            #endregion

            #region PUBLIC_API
            /// <summary>
            /// Each delegate mirrors one native export's signature. A bool return uses default
            /// marshaling as a 4-byte Win32 BOOL, and ref int passes a pointer that the native side
            /// fills in.
            /// </summary>
            private delegate bool ATPDLL_GetTPStatus(ref int pnAsyncStreamStatus);

            private delegate bool ATPDLL_SetTPStatus(int nAsyncStreamStatus);

            private delegate bool ATPDLL_AsusTPHwInit();

            private delegate bool ATPDLL_AsusTPHwDeInit();

            private delegate bool ATPDLL_GetDrvLoadStatus();

            private delegate bool ATPDLL_GetTPStatusHighPriority(ref int pnAsyncStreamStatus);

            private delegate bool ATPDLL_SetTPStatusHighPriority(int nAsyncStreamStatus);
            #endregion

            #region REGISTRY
            /// <summary>
            /// Subkey under HKEY_LOCAL_MACHINE that holds the InstalledDir value used to find the
            /// library.
            /// </summary>
            private const string ASUS_LOCAL_ENUM_REG = "SOFTWARE\\ASUS\\ASUS Smart Gesture";

            /// <summary>
            /// These pieces are appended to InstalledDir with no separator added at the front. For
            /// example, InstalledDir "C:\Dir\" in a 64-bit process gives
            /// "C:\Dir\AsTPCenter\x64\AsusTPApi.dll", so the stored value must end with a
            /// backslash.
            /// </summary>
            private string ASUS_APP_FOLDER = "AsTPCenter";
            private string X86_PATH = "\\x86";
            private string X64_PATH = "\\x64";
            private string ASUS_TP_DLL_NAME = "\\AsusTPApi.dll";
            #endregion

            #region LOCAL
            /// <summary>
            /// A nonzero handle marks the library as loaded. Load returns early on it, and Release
            /// uses it to decide whether there is anything to free.
            /// </summary>
            private IntPtr hTPLib = IntPtr.Zero;
            private ATPDLL_GetTPStatus pATPDLL_GetTPStatus;
            private ATPDLL_SetTPStatus pATPDLL_SetTPStatus;
            private ATPDLL_AsusTPHwInit pATPDLL_AsusTPHwInit;
            private ATPDLL_AsusTPHwDeInit pATPDLL_AsusTPHwDeInit;
            private ATPDLL_GetTPStatusHighPriority pATPDLL_GetTPStatusHighPriority;
            private ATPDLL_SetTPStatusHighPriority pATPDLL_SetTPStatusHighPriority;
            #endregion

            #region PRIVATE_FUNCTION



            /// <summary>
            /// Returns "" when the key is missing or the registry read throws. It returns "NoValue"
            /// when the key exists but has no InstalledDir value. That text is not empty, so the
            /// caller goes on to build a path from it.
            /// </summary>
            private string AsusTPGetDllPath()
            {
                string InstalledDir  = "";

                try
                {
                    // OpenSubKey opens the key read-only and returns null if it does not exist. In
                    // a 32-bit process on 64-bit Windows this HKLM\SOFTWARE path is redirected to
                    // the WOW6432Node view.
                    RegistryKey key = Registry.LocalMachine.OpenSubKey(ASUS_LOCAL_ENUM_REG);
                    if ( key != null )
                    {
                        // Any value type is turned into text with ToString. The key is closed here
                        // only on the normal path; an exception skips the Close.
                        InstalledDir = key.GetValue("InstalledDir", "NoValue").ToString() ;
                        key.Close();
                    }
                }
                catch (Exception ex)
                {
                    Tools.ShowLog("AsusTPGetDllPath get error" + ex.Message, System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
                }

                return InstalledDir;
            }

            /// <summary>
            /// Returns true at once if a handle is already held, without running hardware init
            /// again. Otherwise it resolves four required exports, freeing the module and returning
            /// false if any is missing, and two optional high-priority exports that stay null if
            /// absent. Only then does it call hardware init. If init fails it returns false but
            /// keeps the module loaded, so a later call takes the early return.
            /// </summary>
            public bool LoadAsusTPLibrary()
            {
                if (hTPLib != IntPtr.Zero)
                {
                    return true;
                }
                string AsTPApiPath = AsusTPGetDllPath();
                // An empty directory from the registry skips all loading and falls through to
                // return false.
                if (AsTPApiPath.Length != 0)
                {
                    
                    // A process can load only a DLL of its own bitness, so the subfolder follows
                    // the running process rather than the OS.
                    if (Environment.Is64BitProcess == true)
                    {
                        AsTPApiPath = AsTPApiPath + ASUS_APP_FOLDER + X64_PATH + ASUS_TP_DLL_NAME;
                    }
                    else
                    {
                        AsTPApiPath = AsTPApiPath + ASUS_APP_FOLDER + X86_PATH + ASUS_TP_DLL_NAME;
                    }

                    Console.WriteLine(AsTPApiPath);

                    // The handle is not tested here. The export lookups below are what decide
                    // whether loading counts as successful.
                    hTPLib = DLLWrapper.LoadLibrary(AsTPApiPath);
                    Tools.ShowLog("g_hTPLib != 0", System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
                    Console.WriteLine("g_hTPLib != 0");
                    pATPDLL_GetTPStatus = (ATPDLL_GetTPStatus)DLLWrapper.GetFunctionAddress(hTPLib, "ATPDLL_GetTPStatus", typeof(ATPDLL_GetTPStatus));
                    if (null == pATPDLL_GetTPStatus)
                    {
                        Tools.ShowLog("ATPDLL_GetTPStatus fail.", System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
                        Console.WriteLine("ATPDLL_GetTPStatus fail.");
                        // The handle is reset to zero after FreeLibrary so the early return in
                        // later calls does not treat a freed module as loaded.
                        DLLWrapper.FreeLibrary(hTPLib);
                        hTPLib = IntPtr.Zero;
                        return false;
                    }

                    pATPDLL_SetTPStatus = (ATPDLL_SetTPStatus)DLLWrapper.GetFunctionAddress(hTPLib, "ATPDLL_SetTPStatus", typeof(ATPDLL_SetTPStatus));
                    if (null == pATPDLL_SetTPStatus)
                    {
                        Tools.ShowLog("ATPDLL_SetTPStatus fail.", System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
                        Console.WriteLine("ATPDLL_SetTPStatus fail.");
                        DLLWrapper.FreeLibrary(hTPLib);
                        hTPLib = IntPtr.Zero;
                        return false;
                    }

                    //Use this API to replace ATPDLL_SetTPStatus
                    try
                    {
                        // This export is optional. The catch swallows any error from creating the
                        // delegate, which leaves the field unchanged, null on a fresh instance.
                        pATPDLL_GetTPStatusHighPriority = (ATPDLL_GetTPStatusHighPriority)DLLWrapper.GetFunctionAddress(hTPLib, "ATPDLL_GetTPStatusHighPriority", typeof(ATPDLL_GetTPStatusHighPriority));

                    }
                    catch
                    {}
                    // Only logs whether the export was found. A null here does not fail the load;
                    // SetTouchpadAvailable then uses the plain status calls.
                    if (null == pATPDLL_GetTPStatusHighPriority)
                    {
                        Tools.ShowLog("pATPDLL_GetTPStatusHighPriority is null", System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
                        Console.WriteLine("pATPDLL_GetTPStatusHighPriority is null");
                    }
                    else
                    {
                        Tools.ShowLog("pATPDLL_GetTPStatusHighPriority is not null !!!!!!", System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
                        Console.WriteLine("pATPDLL_GetTPStatusHighPriority is not null !!!!!!");
                    }

                    try
                    {
                        // Same optional lookup for the setter. The high-priority path is used only
                        // when both this and the getter are non-null.
                        pATPDLL_SetTPStatusHighPriority = (ATPDLL_SetTPStatusHighPriority)DLLWrapper.GetFunctionAddress(hTPLib, "ATPDLL_SetTPStatusHighPriority", typeof(ATPDLL_SetTPStatusHighPriority));
                    }
                    catch
                    {}
                    if (null == pATPDLL_SetTPStatusHighPriority)
                    {
                        Tools.ShowLog("pATPDLL_SetTPStatusHighPriority is null", System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
                        Console.WriteLine("pATPDLL_SetTPStatusHighPriority is null");
                    }
                    else
                    {
                        Tools.ShowLog("pATPDLL_SetTPStatusHighPriority is not null !!!!!!", System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
                        Console.WriteLine("pATPDLL_SetTPStatusHighPriority is not null !!!!!!");
                    }



                    // Hardware init and de-init are required exports. Release calls de-init
                    // without a null check, so load refuses to succeed without it.
                    pATPDLL_AsusTPHwInit = (ATPDLL_AsusTPHwInit)DLLWrapper.GetFunctionAddress(hTPLib, "ATPDLL_AsusTPHwInit", typeof(ATPDLL_AsusTPHwInit));
                    if (null == pATPDLL_AsusTPHwInit)
                    {
                        Tools.ShowLog("ATPDLL_AsusTPHwInit fail.", System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
                        Console.WriteLine("ATPDLL_AsusTPHwInit fail.");
                        DLLWrapper.FreeLibrary(hTPLib);
                        hTPLib = IntPtr.Zero;
                        return false;
                    }

                    pATPDLL_AsusTPHwDeInit = (ATPDLL_AsusTPHwDeInit)DLLWrapper.GetFunctionAddress(hTPLib, "ATPDLL_AsusTPHwDeInit", typeof(ATPDLL_AsusTPHwDeInit));
                    if (null == pATPDLL_AsusTPHwDeInit)
                    {
                        Tools.ShowLog("ATPDLL_AsusTPHwDeInit fail.", System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
                        Console.WriteLine("ATPDLL_AsusTPHwDeInit fail.");
                        DLLWrapper.FreeLibrary(hTPLib);
                        hTPLib = IntPtr.Zero;
                        return false;
                    }

                }
                else
                {

                    return false;
                }

                // Hardware init is the last step and runs only after every required export has
                // been resolved.
                if (!pATPDLL_AsusTPHwInit())
                {
                    Tools.ShowLog("TP HW init fail.", System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
                    Console.WriteLine("TP HW init fail.");
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Calls de-init while the module is still mapped, then frees it, then clears every
            /// delegate. This way any later call fails with a null delegate instead of jumping into
            /// unloaded code. It returns true whether or not anything was loaded.
            /// </summary>
            public bool ReleaseAsusTPLibrary()
            {
                if (hTPLib != IntPtr.Zero)
                {

                    pATPDLL_AsusTPHwDeInit();
                    DLLWrapper.FreeLibrary(hTPLib);

                    hTPLib = IntPtr.Zero;

                    pATPDLL_GetTPStatus = null;
                    pATPDLL_SetTPStatus = null;
                    pATPDLL_GetTPStatusHighPriority = null;
                    pATPDLL_SetTPStatusHighPriority = null;
                    pATPDLL_AsusTPHwInit = null;
                    pATPDLL_AsusTPHwDeInit = null;
                }
                return true;
            }

            #endregion

            #region PUBLIC_FUNCTION

            /// <summary>
            /// Sends the same message to the console and to Tools.ShowLog with the session id.
            /// </summary>
            private static void ConsoleWriteLine(string meg)
            {
                Console.WriteLine(meg);
                Tools.ShowLog(meg, System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
            }

            /// <summary>
            /// The int filled in by the native call is cast to the enum without a range check, so a
            /// value such as 2 comes back as an unnamed enum value. A false return gives
            /// ASUS_TP_ERROR.
            /// </summary>
            public TOUCHPAD_STATUS AsusTPStatusRead()
            {
                int nAsusTPStatus = 0;
                if (pATPDLL_GetTPStatus(ref nAsusTPStatus))
                    return (TOUCHPAD_STATUS)nAsusTPStatus;

                return TOUCHPAD_STATUS.ASUS_TP_ERROR;
            }

            /// <summary>
            /// Tries up to 10 times and sleeps 200 ms after each failed attempt, about 2 seconds in
            /// the worst case, before returning the error value. Each failure is logged with its
            /// attempt index, 0 through 9.
            /// </summary>
            public TOUCHPAD_HighPriorityStatus AsusTPHighPriorityStatusRead()
            {
                int nAsusTPHighPriorityStatus = 0;
                for (int i = 0; i < 10; i++)
                {
                    if (pATPDLL_GetTPStatusHighPriority(ref nAsusTPHighPriorityStatus))
                    {
                        ConsoleWriteLine("pATPDLL_GetTPStatusHighPriority  success, result=" + ((TOUCHPAD_HighPriorityStatus)nAsusTPHighPriorityStatus).ToString());
                        return (TOUCHPAD_HighPriorityStatus)nAsusTPHighPriorityStatus;
                    }
                    ConsoleWriteLine("pATPDLL_GetTPStatusHighPriority  error count:" + i);
                    Thread.Sleep(200);
                }
                
                return TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ERROR;
            }

            /// <summary>
            /// Accepts only ON or OFF. ASUS_TP_ERROR or any other enum value returns false without
            /// calling the native setter.
            /// </summary>
            public bool AsusTPStatusWrite(TOUCHPAD_STATUS tpStatus)
            {
                int nStatus;

                if (tpStatus == TOUCHPAD_STATUS.ASUS_TP_STATUS_ON)
                {
                    nStatus = (int)TOUCHPAD_STATUS.ASUS_TP_STATUS_ON;
                }
                else if (tpStatus == TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF)
                {
                    nStatus = (int)TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF;
                }
                else
                {
                    return false;
                }

                if (pATPDLL_SetTPStatus(nStatus))
                    return true;

                return false;
            }


            /// <summary>
            /// Toggles the state: ON is written as OFF and OFF as ON, and the new state is
            /// returned. ERROR is returned if the write fails. If the read returns ERROR or an
            /// unknown value, nothing is written and that value is returned as it is.
            /// </summary>
            public TOUCHPAD_STATUS AsusTPStatusSwitch()
            {
                TOUCHPAD_STATUS nTPStatus = AsusTPStatusRead();
                if (nTPStatus == TOUCHPAD_STATUS.ASUS_TP_STATUS_ON)
                {
                    nTPStatus = TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF;
                    if (!pATPDLL_SetTPStatus((int)TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF))
                        return TOUCHPAD_STATUS.ASUS_TP_ERROR;
                }
                else if (nTPStatus == TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF)
                {
                    nTPStatus = TOUCHPAD_STATUS.ASUS_TP_STATUS_ON;
                    if (!pATPDLL_SetTPStatus((int)TOUCHPAD_STATUS.ASUS_TP_STATUS_ON))
                        return TOUCHPAD_STATUS.ASUS_TP_ERROR;
                }
                return nTPStatus;
            }

            /// <summary>
            /// Each call does a full load, change and release. When both high-priority exports
            /// exist, it uses them: BySettings to enable, ForceDisable to disable. Otherwise it
            /// falls back to the plain on/off status. It returns true only if the status reported
            /// back equals the one asked for. A failed load or any caught exception leaves the
            /// result false.
            /// </summary>
            public bool SetTouchpadAvailable(bool on)
            {
                bool result = false;
                try
                {
                    if (on)
                    {
                        if (LoadAsusTPLibrary())
                        {
                            // Both exports are required because the switch method reads through
                            // the getter before it writes through the setter.
                            if (pATPDLL_SetTPStatusHighPriority != null && pATPDLL_GetTPStatusHighPriority != null)
                            {
                                TOUCHPAD_HighPriorityStatus nHighPriorityTPStatus = AsusTPHighPriorityStatusSwitch(TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_BySettings);
                                // The library is released before the result is checked, so it is
                                // freed whether the change worked or not.
                                ReleaseAsusTPLibrary();
                                if (nHighPriorityTPStatus == TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_BySettings)
                                {
                                    result = true;
                                }
                            }
                            else
                            {
                                // Fallback path when the library lacks the high-priority exports.
                                // The plain setter is called only if the current status differs.
                                TOUCHPAD_STATUS nStatus = AsusTPStatusSwitch(TOUCHPAD_STATUS.ASUS_TP_STATUS_ON);
                                ReleaseAsusTPLibrary();
                                if (nStatus == TOUCHPAD_STATUS.ASUS_TP_STATUS_ON)
                                {
                                    result = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        //disable touchpad
                        if (LoadAsusTPLibrary())
                        {
                            // Same choice as the enable branch, but it asks for ForceDisable,
                            // which the native comments describe as locking the touchpad off.
                            if (pATPDLL_SetTPStatusHighPriority != null && pATPDLL_GetTPStatusHighPriority != null)
                            {
                                TOUCHPAD_HighPriorityStatus nHighPriorityTPStatus = AsusTPHighPriorityStatusSwitch(TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ForceDisable);
                                ReleaseAsusTPLibrary();
                                if (nHighPriorityTPStatus == TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ForceDisable)
                                {
                                    result = true;
                                }
                            }
                            else
                            {
                                // Fallback disable through the plain status; it succeeds only if
                                // the status ends up OFF.
                                TOUCHPAD_STATUS nStatus = AsusTPStatusSwitch(TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF);
                                ReleaseAsusTPLibrary();
                                if (nStatus == TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF)
                                {
                                    result = true;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                    Tools.ShowLog("SetTouchpadAvailable get error :" + ex.Message, System.Diagnostics.Process.GetCurrentProcess().SessionId.ToString());
                }
                return result;
            }
            #endregion

            #region PRIVATE
            /// <summary>
            /// Reads the current status and writes only when it differs from the one requested. For
            /// example, asking for ON while the read gives OFF calls SetTPStatus(1) and returns ON,
            /// or ERROR if that call fails. A read of ERROR also differs from ON, so it triggers
            /// the write too.
            /// </summary>
            private TOUCHPAD_STATUS AsusTPStatusSwitch(TOUCHPAD_STATUS mode)
            {
                TOUCHPAD_STATUS TP_status;

                switch (mode)
                {
                    case TOUCHPAD_STATUS.ASUS_TP_STATUS_ON:
                        //read current status
                        TP_status = AsusTPStatusRead();
                        // When the touchpad is already ON, no native write is made and ON is
                        // returned.
                        if (TP_status != TOUCHPAD_STATUS.ASUS_TP_STATUS_ON)
                        {
                            TP_status = TOUCHPAD_STATUS.ASUS_TP_STATUS_ON;
                            if (!pATPDLL_SetTPStatus((int)TOUCHPAD_STATUS.ASUS_TP_STATUS_ON))
                                TP_status = TOUCHPAD_STATUS.ASUS_TP_ERROR;
                        }
                        break;
                    case TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF:
                        //read current status
                        TP_status = AsusTPStatusRead();
                        if (TP_status != TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF)
                        {
                            TP_status = TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF;
                            if (!pATPDLL_SetTPStatus((int)TOUCHPAD_STATUS.ASUS_TP_STATUS_OFF))
                                TP_status = TOUCHPAD_STATUS.ASUS_TP_ERROR;
                        }
                        break;
                    default:
                        // Any requested value other than ON or OFF, such as ERROR, returns ERROR
                        // without calling the library.
                        TP_status = TOUCHPAD_STATUS.ASUS_TP_ERROR;
                        break;
                }

                return TP_status;
            }


            /// <summary>
            /// Always calls the high-priority setter with the requested value. It returns that
            /// value on success and the error value on failure.
            /// </summary>
            private TOUCHPAD_HighPriorityStatus AsusTPHighPriorityStatusSwitch(TOUCHPAD_HighPriorityStatus mode)
            {
                TOUCHPAD_HighPriorityStatus TP_status;

                switch (mode)
                {
                    case TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ForceDisable:
                        //read current status
                        TP_status = AsusTPHighPriorityStatusRead();
                        // The value read is overwritten right away, so the write happens whatever
                        // the current state is. The read only adds its log lines and up to about 2
                        // seconds of retries.
                        TP_status = TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ForceDisable;
                        // on success of invoke(1) the touchpad is disabled and can't be changed by other procedures or HID events.
                        // on failure of invoke(1) it returns false, and the status will be ASUS_TP_HighPriorityStatus_ERROR
                        if (!pATPDLL_SetTPStatusHighPriority((int)TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ForceDisable))
                        {
                            ConsoleWriteLine("pATPDLL_SetTPStatusHighPriority force disable TP result = false ASUS_TP_HighPriorityStatus_ERROR");
                            TP_status = TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ERROR;
                        }
                        else
                        {
                            ConsoleWriteLine("pATPDLL_SetTPStatusHighPriority force disable TP result = success");
                        }
                        break;
                    case TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_BySettings:
                        // the touchpad status is restored to the user's setting
                        //read current status
                        TP_status = AsusTPHighPriorityStatusRead();
                        // Same pattern as ForceDisable: the read result is replaced before the
                        // setter is called with 0.
                        TP_status = TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_BySettings;
                        // on success of invoke(0) the touchpad follows the user's setting and can be changed by other procedures or HID events.
                        // on failure of invoke(0) it returns false, and the status will be ASUS_TP_HighPriorityStatus_ERROR
                        if (!pATPDLL_SetTPStatusHighPriority((int)TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_BySettings))
                        {
                            ConsoleWriteLine("pATPDLL_SetTPStatusHighPriority set to user's setting result = false ASUS_TP_HighPriorityStatus_ERROR");
                            TP_status = TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ERROR;
                        }
                        else
                        {
                            ConsoleWriteLine("pATPDLL_SetTPStatusHighPriority set to user's setting result = success");
                        }
                        break;
                    // Any other requested value, including the error value, returns the error
                    // value without a native call.
                    default:
                        TP_status = TOUCHPAD_HighPriorityStatus.ASUS_TP_HighPriorityStatus_ERROR;
                        break;
                }

                return TP_status;
            }
            #endregion
        }

    }
}
