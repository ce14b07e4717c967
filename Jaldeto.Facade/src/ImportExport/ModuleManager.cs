using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Jaldeto.Facade.ImportExport
{
    /// <summary>
    /// An installed processor; AssemblyName + ":" + ClassName is its type string.
    /// </summary>
    public class ProcessorInfo
    {
        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// Creates the import and calculation export processors (plug-ins) from their type strings
    /// "Assembly.dll:Namespace.Class", the assembly being loaded from the folder of the facade. The
    /// classes need not be public. A class that is not a processor of the kind asked for gives null.
    /// </summary>
    public class ModuleManager
    {
        public IImport CreateImportProcessor(string type)
        {
            return CreateProcessor(type) as IImport;
        }

        public ICalcExport CreateCalcExportProcessor(string type)
        {
            return CreateProcessor(type) as ICalcExport;
        }

        /// <summary>
        /// The calculation export processors found in the assemblies beside the facade.
        /// </summary>
        public List<ProcessorInfo> ListInstalledCalcExportProcessors()
        {
            List<ProcessorInfo> list = new List<ProcessorInfo>();
            foreach (string file in Directory.GetFiles(Folder, "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (Exception)
                {
                    // not a .NET assembly, or one whose references are missing
                    continue;
                }
                foreach (Type type in types)
                {
                    if (type.IsAbstract || !typeof(ICalcExport).IsAssignableFrom(type))
                        continue;
                    ICalcExport proc = (ICalcExport)Activator.CreateInstance(type, true);
                    list.Add(new ProcessorInfo { AssemblyName = Path.GetFileName(file), ClassName = type.FullName, Name = proc.Name, Description = proc.Description });
                }
            }
            return list;
        }

        private static object CreateProcessor(string type)
        {
            string[] parts = type.Split(new char[] { ':' }, 2);
            if (parts.Length != 2)
                throw new ArgumentException(string.Format("The processor type '{0}' is not of the form 'Assembly.dll:Class'.", type), "type");
            Assembly assembly = Assembly.LoadFrom(Path.Combine(Folder, parts[0]));
            return Activator.CreateInstance(assembly.GetType(parts[1], true), true);
        }

        private static string Folder
        {
            get { return Path.GetDirectoryName(typeof(ModuleManager).Assembly.Location); }
        }
    }
}
