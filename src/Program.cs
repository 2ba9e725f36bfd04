/*
 * Sets or clears the Windows computer description from the command line by writing the Description
 * property of the Win32_OperatingSystem WMI instance. Main scans the arguments in order. It calls
 * the change routine for each /change followed by a non-blank value and the delete routine for
 * each /delete. Both routines enumerate the instances, update the first one that has a Description
 * property and commit it with Put. They report progress or any exception on the console.
 */
using System;
using System.Management;

namespace ChangePcDescription
{
    class Program
    {
        static void Main(string[] args)
        {
            // Index 0 of this array is the program's own path, which is why the scan starts at 1.
            var parameters = Environment.GetCommandLineArgs();

            if (parameters != null && parameters.Length > 1)
            {
                // Arguments act in order, so "/change Lab /delete" sets the description and then
                // clears it. A value is also checked as a switch, so "/change /delete" first sets
                // the text "/delete" and then clears it.
                for (var i = 1; i < parameters.Length; i++)
                {
                    if (string.Equals(parameters[i], "/change", StringComparison.OrdinalIgnoreCase))
                    {
                        // The value is the argument right after /change; if /change is last, the
                        // value is empty and nothing is changed.
                        var newDescription = (i + 1 < parameters.Length ? parameters[i + 1] : "").Trim();
                        // A value made only of whitespace trims to empty and is skipped, so no WMI
                        // call is made for it.
                        if (!string.IsNullOrWhiteSpace(newDescription))
                        {
                            TryChangePCDescription(newDescription);
                        }
                    }

                    if (string.Equals(parameters[i], "/delete", StringComparison.OrdinalIgnoreCase))
                    {
                        TryDeletePCDescription();
                    }
                }
            }
        }

        private static void TryChangePCDescription(string newValue)
        {
            Console.WriteLine("Trying change PC description to {0}", newValue);

            // Any failure, from opening the WMI class to Put, is only printed, so Main goes on
            // with the next argument.
            try
            {
                using (var object_OperatingSystem = new ManagementClass("Win32_OperatingSystem"))
                {
                    using (var col_Instances = object_OperatingSystem.GetInstances())
                    {
                        foreach (ManagementObject obj_Instance in col_Instances)
                        {
                            if (obj_Instance.Properties["Description"] != null)
                            {
                                var currentDescription = Convert.ToString(obj_Instance.Properties["Description"].Value);
                                Console.WriteLine("-> found description {0}", currentDescription);
                                obj_Instance.Properties["Description"].Value = newValue;
                                // Assigning Value only changes the local copy of the instance; Put
                                // is what writes it back through WMI.
                                obj_Instance.Put();
                               
                                Console.WriteLine("-> changed to new description {0}", newValue);
                                // The loop stops here, so only the first instance with a
                                // Description property is changed.
                                break;
                            }
                       }
                    }
                }
            }

            catch (Exception ex)
            {
                Console.WriteLine("Catch error: {0}", ex.Message);
            }
        }

        private static void TryDeletePCDescription()
        {
            Console.WriteLine("Trying delete PC description");

            try
            {
                using (var object_OperatingSystem = new ManagementClass("Win32_OperatingSystem"))
                {
                    using (var col_Instances = object_OperatingSystem.GetInstances())
                    {
                        foreach (ManagementObject obj_Instance in col_Instances)
                        {
                            if (obj_Instance.Properties["Description"] != null)
                            {
                                var currentDescription = Convert.ToString(obj_Instance.Properties["Description"].Value);
                                Console.WriteLine("-> found description {0}", currentDescription);
                                // The description is cleared by writing an empty string, through
                                // the same Put path the change routine uses.
                                obj_Instance.Properties["Description"].Value = "";
                                obj_Instance.Put();

                                Console.WriteLine("-> delete description");
                                break;
                            }
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                Console.WriteLine("Catch error: {0}", ex.Message);
            }
        }
    }
}
