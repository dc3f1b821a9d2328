using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Text;

namespace Pelrivia.Util
{
    /// <summary>
    /// Runs a program packed as a manifest resource of this assembly and serves its dependencies
    /// from other resources through AssemblyResolve.
    /// </summary>
    public static class Loader
    {
        public const int FailCode = 1;
        public const int SuccessCode = 0;

        private static string GetEntryPointAssemblyName()
        {
            string[] resourceNames = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            foreach (string resourceName in resourceNames)
            {
                if (resourceName != null && resourceName.EndsWith("EntryPoint"))
                {
                    // The resource named by the "EntryPoint" suffix holds the entry assembly's
                    // name as UTF-8 text; the first match wins and an empty string means none was
                    // found.
                    byte[] resourceBytes = ReadResourceBytes(resourceName, false);
                    return Encoding.UTF8.GetString(resourceBytes);
                }
            }
            return string.Empty;
        }

        private static byte[] ReadResourceBytes(string resourceName, bool uncompress)
        {
            byte[] readBytes = null;

            using (Stream resStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                if (resStream != null)
                {
                    // The whole resource is read into one array; the stream length must fit in an
                    // int.
                    int size = (int)resStream.Length;
                    readBytes = new byte[size];
                    resStream.Read(readBytes, 0, size);
                }
            }

            return readBytes;
        }

        private static Assembly LoadAssemblyFromMemory(byte[] bytes)
        {
            return Assembly.Load(bytes);
        }

        /// <summary>
        /// Returns SuccessCode once Main returns, whatever it returned; exceptions thrown inside it
        /// arrive as TargetInvocationException and are handled in Main.
        /// </summary>
        private static int InvokeEntryPoint(Assembly assembly, string[] args)
        {
            ParameterInfo[] parameters = assembly.EntryPoint.GetParameters();

            // Only Main() and Main(string[]) are accepted.
            if (parameters.Length == 0)
            {
                assembly.EntryPoint.Invoke(null, new object[] { });
            }
            else if (parameters.Length == 1 && parameters[0].ParameterType == typeof(string[]))
            {
                assembly.EntryPoint.Invoke(null, new object[] { args });
            }
            else
            {
                ReportDeveloperProblem("Embedded assembly entry point must have no parameters or only one parameter of type string[]");
                return FailCode;
            }

            return SuccessCode;
        }

        private static void ReportDeveloperProblem(string message)
        {
            MessageBox.Show(message, "Fatal error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private static void ReportSecurityProblem()
        {
            string message = "This application is not allowed to run from this location.\r";
            message += "Please copy it to a local folder or contact Pelrivia at support@vendor.example for additional information.";
            MessageBox.Show(message, "Security error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private static void ReportTargetInvocationProblem(TargetInvocationException e)
        {
            string message = "This application failed to startup successfully.\r";
            message += "You should reinstall the software to fix the problem.";

            if (e != null && e.InnerException != null)
            {
                message += "\r\r";
                message += "Additional information:\r";
                message += e.InnerException.ToString();
            }

            message += "\r\r";
            message += "Please feel free to contact Pelrivia at support@vendor.example for additional information.";
            MessageBox.Show(message, "Startup error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private static void ReportUnknownProblem(Exception e)
        {
            string message = "This application failed to startup successfully.\r";
            message += "You should reinstall the software to fix the problem.";

            if (e != null)
            {
                message += "\r\r";
                message += "Additional information:\r";
                message += e.ToString();
            }

            message += "\r\r";
            message += "Please feel free to contact Pelrivia at support@vendor.example for additional information.";
            MessageBox.Show(message, "Unknown startup error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private static string ConvertToResourceName(string name)
        {
            int index = name.IndexOf(',');
            if (index == -1)
            {
                return name;
            }

            return name.Substring(0, index) + ".dll";
        }

        private static HybridDictionary m_assembliesCache = new HybridDictionary();

        /// <summary>
        /// Names not found as resources return null so the runtime goes on with its normal probing;
        /// only successful loads are cached, keyed by the full requested name.
        /// </summary>
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            object cachedObject = m_assembliesCache[args.Name];
            if (cachedObject != null)
            {
                return (Assembly)cachedObject;
            }

            // A display name such as "Lib, Version=..., Culture=..." maps to resource "Lib.dll"; a
            // name without a comma is used as it stands.
            string resourceName = ConvertToResourceName(args.Name);
            byte[] bytes = ReadResourceBytes(resourceName, true);

            if (bytes != null)
            {
                Assembly assembly = LoadAssemblyFromMemory(bytes);
                if (assembly != null)
                {
                    m_assembliesCache[args.Name] = assembly;
                    return assembly;
                }
            }
            return null;
        }

        private static int RunEntryPointAssembly(string[] args)
        {
            // The handler must be attached before the entry assembly loads, because its references
            // are resolved from resources while it runs.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            string assemblyName = GetEntryPointAssemblyName();
            if (assemblyName == null || assemblyName.Length == 0)
            {
                ReportDeveloperProblem("Unable to find entry point assembly name.");
                return FailCode;
            }

            // When no resource carries this name, the name is treated as a file path and loaded
            // from disk, unless it names this loader itself, which would run the loader again.
            byte[] bytes = ReadResourceBytes(assemblyName, true);
            if (bytes == null || bytes.Length == 0)
            {
                string myName = Path.GetFileName(Assembly.GetExecutingAssembly().Location);
                if (string.Compare(assemblyName, myName, true) != 0)
                {
                    Assembly asm = Assembly.LoadFrom(assemblyName);
                    return InvokeEntryPoint(asm, args);
                }
                throw new ApplicationException("Entry point assembly not found.");
            }

            Assembly assembly = LoadAssemblyFromMemory(bytes);

            if (assembly == null || assembly.EntryPoint == null)
            {
                ReportDeveloperProblem("Unable to load entry point assembly. Main assembly must have an entry point.");
                return FailCode;
            }

            return InvokeEntryPoint(assembly, args);
        }

        /// <summary>
        /// Copies every resource whose name starts with the prefix for the current process bitness
        /// (4-byte pointers mean x86) into the loader's folder, dropping the prefix from the file
        /// name; existing files are overwritten.
        /// </summary>
        private static void ExtractBootFiles()
        {
            bool x86 = (IntPtr.Size == 4);
            string bootFolderPrefix = x86 ? "boot_x86_" : "boot_x64_";

            string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            byte[] buffer = new byte[1024 * 64];
            string[] resourceNames = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            foreach (string resourceName in resourceNames)
            {
                if (resourceName != null && resourceName.StartsWith(bootFolderPrefix))
                {
                    // Replace removes every occurrence of the prefix, not only the leading one.
                    string name = resourceName.Replace(bootFolderPrefix, string.Empty);
                    using (Stream resStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                    using (FileStream fs = File.Create(Path.Combine(folder, name)))
                    {
                        while (true)
                        {
                            int bytesRead = resStream.Read(buffer, 0, buffer.Length);
                            // Copies in 64 KB chunks until Read returns zero, so large resources
                            // are never held in memory at once.
                            if (bytesRead <= 0)
                            {
                                break;
                            }
                            fs.Write(buffer, 0, bytesRead);
                        }
                    }
                }
            }
        }

        [STAThread]
        public static int Main(string[] args)
        {
            try
            {
                // Any argument containing this text switches to extraction only, and the program
                // then exits with 0 without running the main program.
                foreach (string arg in args)
                {
                    if (arg.Contains("extract_boot_files"))
                    {
                        ExtractBootFiles();
                        return SuccessCode;
                    }
                }
                // Makes relative paths, including the LoadFrom fallback, resolve against the
                // loader's folder rather than the launch folder.
                Environment.CurrentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                return RunEntryPointAssembly(args);
            }
            catch (TargetInvocationException e)
            {
                ReportTargetInvocationProblem(e);
            }
            catch (MethodAccessException)
            {
                ReportSecurityProblem();
            }
            catch (System.Security.SecurityException)
            {
                ReportSecurityProblem();
            }
            catch (System.Security.Policy.PolicyException)
            {
                ReportSecurityProblem();
            }
            catch (Exception e)
            {
                ReportUnknownProblem(e);
            }

            // Reached only after a reported exception.
            return FailCode;
        }
    }
}
