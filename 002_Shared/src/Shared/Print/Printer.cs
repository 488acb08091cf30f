/*
 * Connects a WMI scope for root\cimv2, then runs a Win32_Printer query through a searcher on its
 * default scope and casts each result to ManagementObject.
 */
using System.Management;

namespace Shared.Print {
    public static class Printer {
        private static void GetList() {
            ManagementScope scope = new ManagementScope("\\root\\cimv2");
            scope.Connect();
            var searcher = new ManagementObjectSearcher(@"SELECT * FROM Win32_Printer");
            foreach ( var printer in searcher.Get() ) {
                ManagementObject mo = (ManagementObject)printer;
            }
        }
    }

}
