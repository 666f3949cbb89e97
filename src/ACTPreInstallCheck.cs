using System;
using System.Collections;
using System.Diagnostics;
using System.ServiceProcess;
using System.Management;
using System.IO;
using Microsoft.Win32;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Net.Sockets;


namespace InstallChecker
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class ACTPreInstallCheck
    {
        static string lUserName;
		static string lUserDocandSet;
		static string lUserAppData;
		static string allUserDir;

		public bool CheckLanmanserverKey()
		{// begin CheckLanmanserverKey
			//Return value
			bool RetVal = true;
		
			//Get reference to registry class
			RegistryKey objRegKeyLocalMachine=null;
			
			//Get reference to sub key
			objRegKeyLocalMachine= Registry.LocalMachine.OpenSubKey(@"SYSTEM\ControlSet001\Services\lanmanserver");

			if (objRegKeyLocalMachine == null)
			{
				RetVal=false;
			}
			return RetVal;

		}// end CheckLanmanserverKey

		public bool IsIETheDefaultBrowser()
		{// begin IsIETheDefaultBrowser

			//Return value
			bool retVal=true;

			//Declare local variables
			string strIECommand = null;
			string strIEVersion = null ;

			RegistryKey regBrowserCommand = null;
			RegistryKey regIE = null;

			short ieMajorVer = 0;

			try
			{
				
				//check to see if IE is the default browser
				regBrowserCommand = Registry.ClassesRoot.OpenSubKey( @"HTTP\shell\open\command",false );

				//get full path to IE
				strIECommand = regBrowserCommand.GetValue(null).ToString().ToLower().Replace("\"","");

				//remove commandline options
				if (!strIECommand.EndsWith("exe") )
				{
					// LastIndexOf(".exe") + 4 keeps everything up to and including ".exe", which
					// drops any command-line switches that follow the path. If ".exe" is absent,
					// LastIndexOf gives -1, so the length is 3 and the result is the first three
					// characters.
					strIECommand = strIECommand.Substring(0, (strIECommand.LastIndexOf(".exe"))+4 );
				}

				//use a FileInfo object to get just the filename from the full path
				System.IO.FileInfo fi = new System.IO.FileInfo(strIECommand);

				if ( fi.Name == "iexplore.exe" )
				{

					//Open registry key 
					
					try
					{
						regIE = Registry.LocalMachine.OpenSubKey( @"SOFTWARE\Microsoft\Internet Explorer");
					
					}
					catch 
					{
						retVal = false;
					}
				
					finally
					{

						//if registry key open then get version information
						if ( regIE != null )
						{

							//get string representing IE version
							strIEVersion = regIE.GetValue("Version").ToString();

							//close key
							regIE.Close();

							//crack version to determine whether it is 4,5 or 6
							ieMajorVer = Convert.ToInt16(strIEVersion.Substring(0,1));
							// The result of this call is discarded. It only throws if the
							// version string is shorter than three characters.
							Convert.ToInt16(strIEVersion[2]); //minor version

							if ( ieMajorVer > 6 )
							{
								retVal = true;
							}
							else
							{
								retVal = false;
							}

						}
					}
				
				}
				else
				{
					retVal = false;
				}

			}
			finally
			{
				if ( regBrowserCommand != null )
				{
					regBrowserCommand.Close( );
				}

			}

			return retVal;
		}// end IsIETheDefaultBrowser

		public bool IsSuppotedOS()
		{// begin IsSuppotedOS
			string[] osNames = 
                  {
                      "Microsoft Windows 2000 Server",
                      "Microsoft Windows 2000 Professional",
                      "Microsoft Windows 2000 Server Standard Edition",
                      "Microsoft Windows 2000 Advanced Server",
                      "Microsoft Windows XP Professional",
					  "Microsoft Windows XP Home Edition",
                      "Microsoft Windows Server 2003 Standard Edition",
                      "Microsoft Windows Server 2003 for Small Business Server",
                      "Microsoft Windows Server 2003 Enterprise Edition",
                      "Microsoft Windows Server 2003 Web Edition",
                      "Microsoft Windows Server 2003 R2 Enterprise Edition",
                      "Microsoft Windows Server 2003 R2 Standard Edition",
					  "Microsoft Windows Server 2003 R2 for Small Business Server"
                 };
			
			
			bool osOK = true;
			string osType = null;
			string osMajorVer = null;
			bool osNameOK = false;
			
			//Query for OS Info
			SelectQuery q = new SelectQuery("Win32_OperatingSystem");

			ManagementObjectSearcher s = new ManagementObjectSearcher(q);

			// Each operating-system instance returned overwrites osOK, so the last one decides the
			// result.
			foreach (ManagementObject os in s.Get())
			{
				osType = os["OSType"].ToString();

				// OSType 18 is the WMI value for the Windows NT family. Any other value fails the
				// check.
				if (osType == "18")
				{
					osMajorVer = os["Version"].ToString();
					osMajorVer = osMajorVer.Substring(0,1);
					if (osMajorVer == "5")
					{

						String osSystem = os["Name"].ToString();
						// IndexOf("|") returning -1 would make Substring throw. Name is expected
						// to hold the product name before the first "|".
						osSystem = osSystem.Substring(0,osSystem.IndexOf("|"));


						for (int i=0;i<osNames.Length;i++)
						{
							if (osSystem == osNames[i])
							{
								osNameOK = true;
							}
						}

						if (osNameOK == false)
						{
							osOK = false;
						}
					}
					else
					{
						osOK = false;
					}
					// This runs after the major-version-5 branch, so a Version starting with "6"
					// overrides the false set just above. Only the first character of Version is
					// looked at, so "10.0" reads as "1".
					if (osMajorVer == "6")
					{
						osOK = true;
					}
					
				}
				else
				{
					osOK = false;
				}
	
			}

			return osOK;

		}// end IsSuppotedOS

		public string IsSuppotedOS1()
		{// begin IsSuppotedOS1
			string[] osNames = 
                  {
                      "Microsoft Windows 2000 Server",
                      "Microsoft Windows 2000 Professional",
                      "Microsoft Windows 2000 Server Standard Edition",
                      "Microsoft Windows 2000 Advanced Server",
                      "Microsoft Windows XP Professional",
					  "Microsoft Windows XP Home Edition",
                      "Microsoft Windows Server 2003 Standard Edition",
                      "Microsoft Windows Server 2003 for Small Business Server",
                      "Microsoft Windows Server 2003 Enterprise Edition",
                      "Microsoft Windows Server 2003 Web Edition",
                      "Microsoft Windows Server 2003 R2 Enterprise Edition",
                      "Microsoft Windows Server 2003 R2 Standard Edition",
					  "Microsoft Windows Server 2003 R2 for Small Business Server"
                 };
			
			string RetVal = "";
			string osType = null;
			string osMajorVer = null;
			bool osNameOK = false;
			
			//Query for OS Info
			SelectQuery q = new SelectQuery("Win32_OperatingSystem");

			ManagementObjectSearcher s = new ManagementObjectSearcher(q);

			foreach (ManagementObject os in s.Get())
			{
				osType = os["OSType"].ToString();

				if (osType == "18")
				{
					osMajorVer = os["Version"].ToString();
					osMajorVer = osMajorVer.Substring(0,1);
					if (osMajorVer == "5")
					{
						String osVal = os["Name"].ToString();
						osVal = osVal.Substring(0,osVal.IndexOf("|"));
						for (int i=0;i<osNames.Length;i++)
						{
							if (osVal == osNames[i])
							{
								osNameOK = true;
							}
						}

						if (osNameOK == false)
						{
							// Only filled when the name is not in the list. On success RetVal
							// stays empty.
							RetVal = osVal + " osType="+ osType + " osMajorVer="+ osMajorVer;
						}
					}
					else
					{
						String osVal = os["Name"].ToString();
						osVal = osVal.Substring(0,osVal.IndexOf("|"));
						RetVal = osVal + " osType="+ osType + " osMajorVer="+ osMajorVer;
					}
					// As in IsSuppotedOS, this overrides RetVal for a major version starting with
					// "6". An empty string means the OS matched the list.
					if (osMajorVer == "6")
					{
						String osVal = os["Name"].ToString();
						osVal = osVal.Substring(0,osVal.IndexOf("|"));
						RetVal = osVal + " osType="+ osType + " osMajorVer="+ osMajorVer;
					}
					
				}
				else
				{
					String osVal = os["Name"].ToString();
					osVal = osVal.Substring(0,osVal.IndexOf("|"));
					RetVal = osVal + " osType="+ osType + " osMajorVer="+ osMajorVer;
				}
	
			}

			return RetVal;

		}// end IsSuppotedOS1


		public bool IsValidSP()
		{// Begin IsValidSP

			string[] osNames = 
                  {
                      "Microsoft Windows 2000 Server",
                      "Microsoft Windows 2000 Professional",
                      "Microsoft Windows 2000 Server Standard Edition",
                      "Microsoft Windows 2000 Advanced Server",
                      "Microsoft Windows XP Professional",
					  "Microsoft Windows XP Home Edition",
                      "Microsoft Windows Server 2003 Standard Edition",
                      "Microsoft Windows Server 2003 for Small Business Server",
                      "Microsoft Windows Server 2003 Enterprise Edition",
                      "Microsoft Windows Server 2003 Web Edition",
                      "Microsoft Windows Server 2003 R2 Enterprise Edition",
                      "Microsoft Windows Server 2003 R2 Standard Edition",
					  "Microsoft Windows Server 2003 R2 for Small Business Server"
                 };
			
			
			bool osOK = true;
			string osType = null;
			string osMajorVer = null;
			bool osNameOK = false;
			string spVersion = null;

			bool spResult = false;

			SelectQuery q = new SelectQuery("Win32_OperatingSystem");

			ManagementObjectSearcher s = new ManagementObjectSearcher(q);
	
			foreach (ManagementObject os in s.Get())
			{
				osType = os["OSType"].ToString();

				if (osType == "18")
				{
					osMajorVer = os["Version"].ToString();
					osMajorVer = osMajorVer.Substring(0,1);
					if (osMajorVer == "5")
					{

						//OsType OK now get OS name
						String osName = os["Name"].ToString();
						osName = osName.Substring(0,osName.IndexOf("|"));


						for (int i=0;i<osNames.Length;i++)
						{
							if (osName == osNames[i])
							{
								osNameOK = true;
							}
						}

						if (osNameOK == true)
						{
							// The service pack must be at least the one CheckSP expects for that
							// OS family.
							spVersion = os["ServicePackMajorVersion"].ToString();
							spResult = CheckSP(osName,spVersion);
							if (spResult == false)
							{
								osOK = false;
							}
						}
						else
						{
							osOK = false;
						}
					}
					else
					{
						osOK = false;
					}
				}
				else
				{
					osOK = false;
				}
			}

			return osOK;
		}


        /// <summary>
        /// Returns true when spValue is at least the service pack tied to the family of osName.
        /// Names outside the three families always give false.
        /// </summary>
        public bool CheckSP(string osName,string spValue)
		{
			bool TheResult = false;
			
			
			//Win2000 checks
			if (osName == "Microsoft Windows 2000 Server" || osName == "Microsoft Windows 2000 Professional" || osName == "Microsoft Windows 2000 Server Standard Edition" || osName == "Microsoft Windows 2000 Advanced Server")
			{
				if (Convert.ToInt16(spValue) >= 4)
				{
					TheResult = true;
				}
			}

			if (osName == "Microsoft Windows Server 2003 Standard Edition" || osName == "Microsoft Windows Server 2003 for Small Business Server" || osName == "Microsoft Windows Server 2003 Enterprise Edition" || osName == "Microsoft Windows Server 2003 Web Edition" || osName == "Microsoft Windows Server 2003 R2 Enterprise Edition" || osName == "Microsoft Windows Server 2003 R2 Standard Edition" || osName == "Microsoft Windows Server 2003 R2 for Small Business Server")
			{
				if (Convert.ToInt16(spValue) >= 1)
				{
					TheResult = true;
				}
			}

			if (osName == "Microsoft Windows XP Professional" || osName == "Microsoft Windows XP Home Edition")
			{
				if (Convert.ToInt16(spValue) >= 2)
				{
					TheResult = true;
				}
			}

			return TheResult;

		}



		public bool GetLoggedOnUserIsAdmin()
		{// begin GetLoggedOnUserIsAdmin

			//Return value
			bool retVal= true;

			bool IsAdmin= true;

			//Get the logged in users id
			WindowsIdentity wiLoggedInUser=null;
			WindowsPrincipal wpBuiltInAdmin=null;
			
			

			try
			{
				wiLoggedInUser= WindowsIdentity.GetCurrent();

				//Build security context
				wpBuiltInAdmin = new WindowsPrincipal(wiLoggedInUser);
				
				//Test to see if they are a member of the built in admin group
				IsAdmin = wpBuiltInAdmin.IsInRole(WindowsBuiltInRole.Administrator);

				
				//Define return value
				if (IsAdmin ==false)
				{
					retVal=false;
				}
						
			}
			catch
			{
				retVal=false;
            
			}

			return retVal;
		}// end GetLoggedOnUserIsAdmin

		public bool GetRAM()
		{// begin GetRAM

			

			//Local variables
            long TotalVis = 0;

			
			// Create a query to get the physicalmemory installed
            SelectQuery q= new SelectQuery("Win32_OperatingSystem");

			ManagementObjectSearcher s = new ManagementObjectSearcher(q);

			foreach (ManagementObject os in s.Get())
			{
				TotalVis = Convert.ToInt64(os["TotalVisibleMemorySize"]);

			}

			// TotalVisibleMemorySize is in kilobytes. True here means too little memory: under
			// 511000 KB, which is roughly 500 MB. With several instances, the last one read
			// decides.
			if (TotalVis < 511000)
			{
					return true;
			}
	
			return false;

		}// end GetRAM

		
			
		public string GetProcessorTypeAndSpeed() // begin GetProcessorTypeAndSpeed
		{
			string retVal=null;

			//retreive ~Mhz registry value
			string strProcClock=null;
			
			//retreive processor type
			string strProcID=null;

			//retreive processor type
			string strArch=null;
			
			short sFamily=0;

			//retrieve processor family string
			string strFamily=null;

			

			int procClock=0;

			//Get reference to registry class
			RegistryKey objRegKeyLocalMachine=null;
			
			//Get reference to sub key
			try
			{
				// If the key can't be opened, the finally block below still dereferences
				// objRegKeyLocalMachine. An unopened key therefore surfaces as an exception, not
				// as the error message set here.
				objRegKeyLocalMachine= Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0",false);
			}
			catch
			{
				retVal = "(ERROR) Unable to open registry key that holds microprocessor information.";
				
			}
			finally
			{
				//Retreive ID
				strProcID=objRegKeyLocalMachine.GetValue("Identifier").ToString();
			}

			//confirm ID != null
			//indendifier issue 1
			if ( strProcID !=null)
			{
				//need to compare first 3 chars
				//indendifier issue 2
				strArch = strProcID.Substring(0,3);
				
				// Only an Identifier starting with "x86", or with the 64-bit "AMD64", "EM64T" or
				// "Intel64", goes on to the processor-type and clock checks.
				if ( strArch == "x86" || strProcID.StartsWith("AMD64") || strProcID.StartsWith("EM64T") || strProcID.StartsWith("Intel64") )
				{
					//grabbing the digits from the Identifier value
					//indendifier issue 3
				    strFamily = strProcID.Substring(strProcID.IndexOf(" ")+8,2);
                    // The two characters after "Family " are the family number ("6 " or "15").
                    // Each Convert here expects the slice to be digits, with at most a trailing
                    // space; any other character throws, and nothing in this method catches it.
                    sFamily = Convert.ToInt16(strFamily);

					//determine processor name
					if ( ProcessorType(sFamily)==false)
					{
						retVal = "(ERROR) Unsupported microprocessor detected.";
					}
					else
					{//if the procType was acceptable check the clock speed

						//get ~Mhz
						try
						{
							strProcClock=objRegKeyLocalMachine.GetValue("~Mhz").ToString();
						}
						catch
						{
							retVal = "(WARNING) Unable to determine clock speed.";
						}

						//if no issue with grabbing the value move to the rest of the code
						if ( strProcClock!=null)
						{
							///convert string to number
							procClock=Convert.ToInt32(strProcClock);
						
							//registry value between 550 and 600 cannot be trusted.
							if (procClock < 550)
							{
								retVal="(ERROR) Processor clock speed less than 550 Mhz:"+ procClock.ToString();
							}

						}
					}
				}
				else
				{
					//if there is no "x86" or 64-bit prefix in there
					retVal = "(ERROR) This is not an x86 or compatible processor";
				}
			}	
			
			//close key
			objRegKeyLocalMachine.Close();

			return retVal;

		}// end GetProcessorTypeAndSpeed

		//this method returns the name of the microprocessor architecture
		private string GetArchType(short typeNum)
		{
			string retVal=null;
		
			//Processor type values from Platform SDK winnt.h
			//Processor architecture
			switch (typeNum)
			{
				case 0: //PROCESSOR_ARCHITECTURE_INTEL
					retVal="x86";
                break;
				case 1: //PROCESSOR_ARCHITECTURE_MIPS
					retVal ="MIPS";
                break;
				case 2: //PROCESSOR_ARCHITECTURE_ALPHA
					retVal = "Alpha";
                break;
				case 3: //PROCESSOR_ARCHITECTURE_PPC
					retVal = "PowerPC";
                break;
				case 4: //PROCESSOR_ARCHITECTURE_IA64
					retVal = "Intel Itanium Processor Family (IPF)";
                break;
			
			}
        

			return retVal;
		}

		//this method will determine if the mircroprocessor is capable
		//of running ACT! and then if it is capable it determins the
		//general processor type
		public bool ProcessorType(short typeNum)
		{

			//set return value to true
			bool RetVal=true;

			//Processor type values from Platform SDK winnt.h (reflect these codes)
			//Processor types
			switch (typeNum)
			{

			//below are types that ACT! 7 will install on
				case 6: //PROCESSOR_INTEL_486
				// Type 6 passes only if the ~Mhz value is above 545. This reads the same registry
				// key a second time.
				RetVal = CheckClock(6);
					break;
				
				case 14: //PROCESSOR_INTEL_686
					RetVal = true;
					break;
				
				case 15: //PROCESSOR_INTEL_P5
					RetVal = true;
					break;
				
				case 17: //PROCESSOR_INTEL_PENTIUM
					RetVal = true;
					break;
				
				case 28: //PROCESSOR_INTEL_NX586
					RetVal = true;
					break;

				case 176: //PROCESSOR_AMD_X8664
					RetVal = true;
					break;
				
				case 177: //PROCESSOR_AMD_X8665
					RetVal = true;
					break;
				
				case 178: //PROCESSOR_AMD_X8666
					RetVal = true;
					break;
				
				case 179: //PROCESSOR_AMD_X8667
					RetVal = true;
					break;
				
				case 181: //PROCESSOR_AMD_X8669
					RetVal = true;
					break;
				
				case 182: //PROCESSOR_AMD_X8670
					RetVal = true;
					break;

				case 183: //PROCESSOR_AMD_K8
					RetVal = true;
					break;
				
				case 185: //PROCESSOR_AMD_UNKNOWN
					RetVal = true;
					break;
				default:
					RetVal = false;
                    break;
			
			}
			return RetVal;
		}

		/// <summary>
		/// this method will check the clock speed on the i386 class of processors
		/// </summary>
		/// <param name="family">family will be 6 or 15</param>
		/// <returns>bool</returns>
		public bool CheckClock(int family)
		{// begin CheckClock

			//create return value
			bool RetVal=false;

			//get registry value
			RegistryKey objRegKeyLocalMachine= Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0",false);
			
			//get ~Mhz
			string strMhz = objRegKeyLocalMachine.GetValue("~Mhz").ToString();
			
			//convert string to number
			int nMhz=0;
			// Convert.ToInt16 throws OverflowException for any value above 32767. The result is
			// widened to int before the 545 threshold is applied.
			nMhz=Convert.ToInt16(strMhz);
			
				if (nMhz > 545)
				{
					RetVal=true;
				}


			return RetVal;

		}// end CheckClock

				

		public string GetDefaultPrinter()
		{// begin GetDefaultPrinter
			//return variable
			string RetVal=null;
		
			RegistryKey prKey=null;
		
			try
			{
                //previously we were reading the printer names under this key in HKLM but in Vista that key is no longer populated
				//we'll read under the HKCU for our initial tests
				prKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\PrinterPorts",false);
			}
			catch
			{
				RetVal = "(ERROR) Unable to open registry key to check printer";

			}

			//get subkey names
			if (prKey != null)
			{
				string[] lPrinterNames = prKey.GetValueNames();

				// An existing key with no values gives a warning. A missing key leaves RetVal
				// null, which counts as a pass.
				if (lPrinterNames.Length <1)
				{
					RetVal="(WARNING) No default printer installed.";
				}
			}
			return RetVal;

		}// end GetDefaultPrinter

		public bool CanIWriteToMyDocs()
		{// begin CanIWriteToMyDocs

			bool retVal=true;

			//set string to user my documents
			string strMyDocs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

			//create dir object
			DirectoryInfo diMyDocs = new DirectoryInfo(strMyDocs);

			try
			{

				//try to create subdir
				diMyDocs.CreateSubdirectory("ActInstTestDir");
			}
			catch (System.UnauthorizedAccessException)
			{
				retVal=false;
			}
			catch (System.IO.IOException )
			{
				retVal=false;
			}

			// The probe folder is removed only after a successful create, so a failed attempt
			// leaves nothing behind to delete.
			if (retVal == true)
			{
				//delete dir
				Directory.Delete(strMyDocs + @"\" +"ActInstTestDir");
			}


			return retVal;
		}// end CanIWriteToMyDocs

		public bool IsMyDocUNC()
		{
			bool RetVal = false;
			try
			{
				//set string to user my documents
				string strMyDocs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

				// A path starting with two backslashes is a network (UNC) share. Any failure
				// counts as not UNC.
				if (strMyDocs.StartsWith(@"\\"))
				{
					RetVal = true;
				}
			}
			catch
			{
			}
			return RetVal;


		}

		public string GetDrivers()
		{// begin GetDrivers


			string RetVal=null;

			bool TcpExists = false;

			SelectQuery q;
			ManagementObjectSearcher s;

				
				q = new SelectQuery("Win32_SystemSystemDriver");
				s = new ManagementObjectSearcher(q);

				foreach (ManagementObject service in s.Get())
				{
					String sComp = service["PartComponent"].ToString();
					// PartComponent is an object path with the driver name in double quotes. The
					// text between the first and last quote is compared with "Tcpip".
					String sService = sComp.Substring(sComp.IndexOf(@"""") + 1);
					String sDriverName = sService.Substring(0,sService.LastIndexOf(@""""));

					if (sDriverName == "Tcpip")
					{
						TcpExists = true;
					}
	
				}

				if (!TcpExists)
				{
					RetVal = "(ERROR) The Tcpip driver is not running";
				}




				return RetVal;
		
		}// end GetDrivers

		public void GetEnvironmentVars()
		{// begin GetEnvironmentVars

			//returns dictionary
			IDictionary strEnvVars;
			
			strEnvVars= Environment.GetEnvironmentVariables();

			foreach (DictionaryEntry de in strEnvVars)
			{

				if (de.Key.ToString()== "USERNAME")
				{
					lUserName = de.Value.ToString();	
				}

				if (de.Key.ToString()== "APPDATA")
				{
					lUserAppData = de.Value.ToString();
				}
			
				if (de.Key.ToString()== "USERPROFILE")
				{
					lUserDocandSet = de.Value.ToString();	
				}
			
				if (de.Key.ToString()== "ALLUSERSPROFILE")
				{
					allUserDir = de.Value.ToString();	
				}
			
			}



		}// end GetEnvironmentVars

		
		public string GetRunningProcesses(string processName)
		{// begin GetRunningProcesses

			//return value
			//return nulll if nothing was found
			//return processname if an ACT! or Act! Addon was found
			string RetVal=null;

			//this section will use Process class

			//declare process array
			System.Diagnostics.Process[] execProc =null;

			try
			{
				//get array of ACT! processes
				execProc= System.Diagnostics.Process.GetProcessesByName(processName);
				
				//0 indicates that processes was not found
				if (execProc.Length >0)
				{
					// When several processes share the name, the last one in the array is
					// returned. An empty array, or any exception, returns null.
					RetVal = execProc[execProc.Length-1].ProcessName;
					execProc = null;
				}
			}
			catch
			{
			}


			return RetVal;
		}// end GetRunningProcesses

		public string GetServices(string serviceDisplayName)
		{// begin GetServices
			//Checks the display name of a service and then checks tha actual
			//service name and then checks for its running state

			//Return value
			string RetVal=null;

			SelectQuery q;
			ManagementObjectSearcher s;

			string sComp = null;

			q = new SelectQuery("Win32_Service");
			s = new ManagementObjectSearcher(q);
	
			// The name given may be a service name or a display name: ServiceName reads back the
			// service's own name, DisplayName its display name. A service that doesn't exist
			// throws, and that is swallowed, so the result is null.
			ServiceController ctrlActSvc = new ServiceController();

			//below will use service controller



			try
			{
				ctrlActSvc.ServiceName = serviceDisplayName;

				if ( (ctrlActSvc.ServiceName == "SQLAgent$ACT7") || (ctrlActSvc.ServiceName == "MSSQL$ACT7") )
				{
					if (ctrlActSvc.Status == ServiceControllerStatus.Running)
					{
						RetVal = "(WARNING) MSSQL$ named instance is running: " + ctrlActSvc.ServiceName;
					}
				}

				if (ctrlActSvc.ServiceName == "ACT! Scheduler" && ctrlActSvc.Status == ServiceControllerStatus.Running)
				{
					RetVal = "(WARNING) ACT! Scheduler is running: " + ctrlActSvc.ServiceName;
				}

				if (ctrlActSvc.DisplayName == "TCP/IP NetBIOS Helper" && ctrlActSvc.Status != ServiceControllerStatus.Running)
				{
					
					RetVal ="(ERROR) TCP/IP NetBIOS Helper service is stopped";
				}

				if (ctrlActSvc.DisplayName == "Server" && ctrlActSvc.Status != ServiceControllerStatus.Running)
				{
					
					RetVal="(ERROR) Lanman Server service is stopped";
				}

				if (ctrlActSvc.DisplayName == "Windows Installer" && ctrlActSvc.Status != ServiceControllerStatus.Running)
				{
					
					RetVal="(ERROR) Windows Installer service is disabled";
				}

				if (ctrlActSvc.DisplayName == "Workstation" && ctrlActSvc.Status != ServiceControllerStatus.Running)
				{
					
					RetVal="(ERROR) Workstation service stopped";
				}

			}
			catch
			{

			}

			return RetVal;
		}// end GetServices

		public string CheckMSSQLRegistryKeys()
		{
			string RetVal = null;

			RegistryKey regMSSql = null;

			string[] subKeys = null;

			try
			{
			
				regMSSql = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server");

				// A missing SQL Server key makes regMSSql null. The resulting exception is caught,
				// and the method returns null (no warning).
				subKeys = regMSSql.GetSubKeyNames();

				//if length is 0 no subkeys are there to begin with
				if (subKeys.Length > 0)
				{//begin if subkeys

					for ( int i = 0 ; i < subKeys.Length; i++)
					{
						// Any subkey other than these three names sets the warning. Several extra
						// keys still give the same single message.
						if ( subKeys[i] != "80" && subKeys[i] != "ACT7"  && subKeys[i] != "Component Set" )
						{
							RetVal = "(WARNING) Another SQL instance key is in the registry.";
						}


					}

				}//end is subkeys

			}
			catch
			{
			}

			return RetVal;
		}

		public string CheckMSSQLFolders()
		{
			//Returns null if no instances are found
			//Returns a warning if another MSSQL beside ACT7 is found
			string RetVal = null;

			DirectoryInfo sqlDir=null;
			
			// This fixed path is checked regardless of where Program Files actually is. If the
			// folder is missing, GetDirectories throws, that is swallowed, and the result is null.
			sqlDir = new DirectoryInfo("C:\\Program Files\\Microsoft SQL Server");

			try
			{//begin try

				//creates an array of directories

				DirectoryInfo[] Dir = sqlDir.GetDirectories();

				if (Dir.Length > 0)
				{//begin length check
					for ( int i = 0 ; i < Dir.Length ; i++ )
					{
						if ( Dir[i].Name != "80" && Dir[i].Name != "MSSQL$ACT7" )
						{
							RetVal = "(WARNING) Another MSSQL folder was found.";
						}

					}
				}//end length check
			}//end try
			catch
			{// begin exception check
			}//end exception check

			return RetVal;
		}

		public bool GetMDAC()
		{// begin GetMDAC

			//Return value 
			bool RetVal =true;

			string strMdacVer = null;

			RegistryKey objRegKeyLocalMachine=null;

			try
			{
				//Get reference to sub key
				objRegKeyLocalMachine= Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\DataAccess");
			}
			catch
			{
				RetVal = true;

			}
			
			//only continue if we opened the key ok
			if (objRegKeyLocalMachine != null)
			{

				//grab value of "version"
				strMdacVer = objRegKeyLocalMachine.GetValue("Version").ToString();
		
				//determine where last decimal point is
				//we only need to keep the Major and Minor version portions of the number
				//and ineed to strip off the Point Release section
				strMdacVer = strMdacVer.Substring(0, strMdacVer.LastIndexOf("."));

				//close key
				objRegKeyLocalMachine.Close();

				//cmp registry value to value we are expecting
				int CompResult = new Version(strMdacVer).CompareTo(new Version("2.81.1117"));

				//if the value we got is smaller, the value will be < 0
				if (CompResult < 0)
				{
					RetVal = false;
				}

			}

			return RetVal;
		}// end GetMDAC

		public string GetVideo()
		{// begin GetVideo
			string RetVal=null;
			int vidVert=0;
			int vidHorz=0;
            int minVidHorz = 800;
			int minVidVert = 600;

            Rectangle r = Screen.PrimaryScreen.Bounds;

			vidVert=r.Height;
			vidHorz=r.Width;

			if (vidVert < minVidVert || vidHorz < minVidHorz)
			{
				RetVal ="(ERROR) Video resolution is less than 800x600: "+ vidHorz.ToString() +"x"+ vidVert.ToString();
			}

			return RetVal;
		}//end GetVideo


		public bool GetHDSpace()
		{// begin GetHDSpace

	    	//Minimum harddrive space in bytes
            long MinAvailSpace = 500000000;

			long currentFree = 0;

			//Return variable
			bool RetVal=true;

                        SelectQuery q= new SelectQuery("Win32_LogicalDisk");

			ManagementObjectSearcher s = new ManagementObjectSearcher(q);
			

			foreach (ManagementObject disk in s.Get())

			{
                    // DriveType 3 is a local fixed disk. Every such disk needs at least
                    // 500,000,000 bytes free, so one short disk fails the whole check.
                    if (Convert.ToInt16(disk["DriveType"]) == 3)
                    {
                        //get freespace on local drive
							currentFree = Convert.ToInt64(disk["FreeSpace"]);
                            if (currentFree < MinAvailSpace)
                            {
                                RetVal = false;
                            }
                    }
			}

	
			return RetVal;
		}// end GetHDSpace

		public bool IsNTFSorFAT32()
		{// begin IsNTFSorFAT32

			//return value
			bool RetVal=true;

			string type = null;

			SelectQuery q= new SelectQuery("Win32_LogicalDisk");
			
			ManagementObjectSearcher s = new ManagementObjectSearcher(q);
			

			foreach (ManagementObject disk in s.Get())
			{

				//only concerned with local drives
				if (Convert.ToInt16(disk["DriveType"]) == 3)
				{
					type = disk["FileSystem"].ToString();

					if (type != "FAT32" && type != "NTFS")
					{
						RetVal = false;
					}
				}
				

			}
			return RetVal;
		}// end IsNTFSorFAT32

		public bool IsHDCompressed()
		{// begin IsHDCompressed
			bool RetVal=false;
			bool blnCompressed = false;

			SelectQuery q= new SelectQuery("Win32_LogicalDisk");
			
			ManagementObjectSearcher s = new ManagementObjectSearcher(q);

			short driveType;

			foreach (ManagementObject disk in s.Get())
			{

				driveType = Convert.ToInt16(disk["DriveType"]);
				//only concerned with local drives
				//driveType=2 means removable drive
				if (driveType == 2 || driveType == 3)
				{
					blnCompressed = Convert.ToBoolean(disk["Compressed"]);

					//if compressed 
					if ( blnCompressed == true ) 
					{
						RetVal = true;
					}
				}


			}
			return RetVal;
		}// end IsHDCompressed

		public string GetNetworkAdapter()
		{// begin GetNetworkAdapter

			//Create return variable
			string RetVal =null;

			//Declare local variables
			RegistryKey regObj=null;

			//must use string array to read subkeys
			string[] regSubKeys = null;

			try
			{
				//Open key
				regObj=Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\NetworkCards",false);

				//Get list of subkeys
				regSubKeys = regObj.GetSubKeyNames();

			}
			catch
			{
				RetVal="(ERROR) Unable to open registry key containing installed network cards.";
			}
			finally
			{
				//check to see if no network cards
				if ( regSubKeys == null || regSubKeys.Length == 0)
				{
					RetVal="(WARNING) No network card installed.";
				
				}

				//check to see if more than one network card
				if ( ( regSubKeys != null ) && (regSubKeys.Length > 1) )
				{
					RetVal="(WARNING) More than one network card installed.";	
				}
			}
	  
			return RetVal;
		}// end GetNetworkAdapter

		public bool GetDotNet2dot0Ver()
		{// begin GetDotNet2dot0

			bool RetVal = false;
			string net2SubKey = "50727";   //This is the key that was changed to with SP1
			string strNet2VersionString = null;


			// Get the registry key that .NET Framework 2.0 is an entry in.
			Microsoft.Win32.RegistryKey netKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\.NETFramework\policy\v2.0");

			if (netKey != null)
			{
				try
				{
					// Check .NET Framework 2.0
					strNet2VersionString = netKey.GetValue(net2SubKey).ToString();
				}
				catch{}
		
				// Only this exact value string counts. If the value is missing,
				// strNet2VersionString stays null and the comparison is non-zero, so the result is
				// false.
				if (String.Compare(strNet2VersionString,"50727-50727") == 0)
				{
					RetVal = true;
				}
			}
			return RetVal;
	
		}// end GetDotNet2dot0Ver

		public string IsODBCinstalled()
		{// begin IsODBCinstalled

			//return value
			string RetVal = null;
			
			//local variables
			bool odbcInst = false;

			string strODBCDriverSQl=null;
			
			RegistryKey regObj=null;
			try
			{
				regObj= Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBCINST.INI\ODBC Drivers");
			}
			catch
			{
				RetVal = "(ERROR) Error opening HKLM\\SOFTWARE\\ODBC\\ODBCINST.INI\\ODBC Drivers";
			}

			//check to see if we opened the key ok
			if (regObj != null)
			{
		
				try
				{
					strODBCDriverSQl=regObj.GetValue("SQL Server").ToString();

					//driver values found
					if (strODBCDriverSQl == "Installed" )
					{
						odbcInst = true;
					}
				}
				catch
				{
					RetVal = "(ERROR) No ODBC driver registry value was found";
				}

				//close registry key
				regObj.Close();
			}

			//if we did not find the correct registry value we did get when were looking for

			if (odbcInst == false)
			{
				RetVal = "(ERROR) The ODBC driver in not installed";
			}

			//return value
			return RetVal;
		}// end IsODBCinstalled

		public bool CanIWriteToProgramFiles()
		{// begin CanIWriteToProgramFiles

			bool retVal=true;

			//set string to program files
			string strProgFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

			//create dir object
			DirectoryInfo diProgFiles = new DirectoryInfo(strProgFiles);

			try
			{

				//try to create subdir
				diProgFiles.CreateSubdirectory("ActInstTestDir");

				//delete dir
				Directory.Delete(strProgFiles + @"\" +"ActInstTestDir");

			}
			catch (System.UnauthorizedAccessException)
			{
				retVal=false;
			}
			catch (System.IO.IOException )
			{
				retVal=false;
			}


			return retVal;
		}// end CanIWriteToProgramFiles

		public bool CanIWriteToHKLM_HKCU_HKCR()
		{// begin CanIWriteToHKLM_HKCU_HKCR
			bool retVal=true;
			RegistryKey readWriteKey = null;
			
			//test HKLM
			try
			{
				// Opening a key with write access is the whole test. If the open is refused it
				// throws; if the key is missing it returns null, and Close then throws. Either way
				// the result is false, and nothing is written.
				readWriteKey = Registry.LocalMachine.OpenSubKey(@"Software", true);
				readWriteKey.Close();
			}
			catch
			{
				retVal = false;
			}

			//test HKCU
			try
			{
				readWriteKey = Registry.CurrentUser.OpenSubKey(@"Software", true);
				readWriteKey.Close();
			}
			catch
			{
				retVal = false;
			}

			//test HKCR
			try
			{
				readWriteKey = Registry.ClassesRoot.OpenSubKey(@"CLSID", true);
				readWriteKey.Close();
			}
			catch
			{
				retVal = false;
			}

			return retVal;
		}// end CanIWriteToHKLM_HKCU_HKCR
		

		public bool IsSimpleFileSharingOff()
		{// begin IsSimpleFileSharingOff

			bool RetVal=true;

			string strRegVal = null;

			string strKeyVal = "forceguest";

			RegistryKey regObj=null;


			try
			{
				regObj = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Lsa",false);
			}
			catch
			{
			}

			if (regObj != null)
			{
				try
				{
					//get value of registry key
					strRegVal=regObj.GetValue(strKeyVal).ToString();
				}
				catch
				{
					// A missing forceguest value makes ToString throw on null, so absence counts
					// as false.
					RetVal = false;
				}
		
				// A value other than "1" or "0" leaves RetVal as it was: true, unless the read
				// above failed.
				if (strRegVal != null)
				{
					if ( String.Compare(strRegVal, "1") == 0 )
					{
						RetVal = false;
					}
					if ( String.Compare(strRegVal, "0") == 0 )
					{
						RetVal = true;
					}


				}
				if (regObj != null)
				{
					regObj.Close();
				}
			}
			return RetVal;
			
		}// end IsSimpleFileSharingOff

		public string CanIWriteToAppData()
		{// begin CanIWriteToAppData

			string RetVal ="";
			
			
			try
			{			
				//set string to user application data

				string MyAppData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

				DirectoryInfo diMyAppData = new DirectoryInfo(MyAppData);
				diMyAppData.CreateSubdirectory("Test");

				
				Directory.Delete(MyAppData + @"\" + "Test");
			}
			catch (Exception e)
			{
				
				// An empty string means success. Otherwise the full exception text is returned.
				RetVal = e.ToString();
			}

			return RetVal;
		}// end CanIWriteToAppData

		public string CanIWriteToAllUsers()
		{// begin CanIWriteToAllUsers

			string RetVal ="";

			try
			{			
				// The probe folder is "Application Data" under the parent of
				// CommonApplicationData.
				string AllUsersAppData = string.Format("{0}\\Application Data", Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)).FullName);

				DirectoryInfo diAllUsersAppData = new DirectoryInfo(AllUsersAppData);
				diAllUsersAppData.CreateSubdirectory("Test");

				Directory.Delete(AllUsersAppData + @"\" + "Test");
				RetVal = "";
			}
			catch (Exception e)
			{
				RetVal = e.ToString();
			}

			return RetVal;
		}// end CanIWriteToAllUsers

		public string PerfMonCheck()
		{// begin PerfMonCheck

			//Return value
			string retVal=null;

			//Local var
			System.Diagnostics.PerformanceCounterCategory processPerfMon=null;

			//check to see if process exists as a category
			if (System.Diagnostics.PerformanceCounterCategory.Exists("Process"))
			{

				//create an instance
				processPerfMon = new System.Diagnostics.PerformanceCounterCategory();
				
				//set category name for reference	
				processPerfMon.CategoryName = "Process";
				
			}
			else 
			{
				retVal = "(ERROR) Performance Counter Category 'Process' doesn't exist.";
			}
		
		
			return retVal;
		}// end PerfMonCheck

		public bool IsTcpIpEnabled()
		{// begin IsTcpIpEnabled
			bool RetVal=false;

			//First instantiate the TcpListener class with a local port number to listen
			TcpListener myTcpListener = new TcpListener(65000);

			//Within a try-catch statement, call the Start method on the listener
			//to begin listening on that port
			try
			{
				myTcpListener.Start();
				myTcpListener.Stop();
				RetVal = true;
			}
			catch (Exception)
			{
				RetVal = false;
			}

			return RetVal;
		}// End IsTcpIpEnabled

		public string IsMSIVerOK() // begin IsMSIVerOK
		{
			string MSIVER_NEEDED = "3.1";
			string retval = "MSI Version is not Compatible.";


			string sAppFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);

			try
			{
				if (File.Exists(sAppFolder + @"\msi.dll"))
				{
					System.Diagnostics.FileVersionInfo curVer = System.Diagnostics.FileVersionInfo.GetVersionInfo(sAppFolder + @"\msi.dll");

					// The file's major and minor version must be at least 3.1, so "4.5" passes too.
					// The leading spaces on a mismatch are kept as part of the returned text.
					if (new Version(curVer.FileMajorPart, curVer.FileMinorPart) >= new Version(MSIVER_NEEDED))
						retval = "";
					else
						retval = "         " + curVer.FileVersion.ToString();
				}
			}
			catch (Exception e) 
			{
				retval = "MSI Error: " + e.ToString();
			}
			return retval;
		}
		
		// end IsMSIVerOK

		public string GetSystemUserLoggedOn()
		{// begin GetSystemUserLoggedOn
			

			//Return value
			string retVal = null;
			
			//look in win32sysacct
			string strDomainCheck=null;
			bool blnSystemExists=false;
            
			SelectQuery q;
			ManagementObjectSearcher s;

			q = new SelectQuery("Win32_SystemAccount");
			s = new ManagementObjectSearcher(q);

			foreach (ManagementObject account in s.Get())
			{		
				strDomainCheck = account["Name"].ToString();
			
				// The check only confirms that a SYSTEM account exists. It does not check who is
				// logged on.
				if (strDomainCheck == "SYSTEM")
				{
					blnSystemExists=true;
				}

			}//end foreach query loop

			//if we did not find the system user the system is not in a valid user context 
			if (blnSystemExists ==false )
			{
				retVal ="(ERROR) No SYSTEM user found";
			}

			return retVal;

		}// end GetSystemUserLoggedOn
    }
}
