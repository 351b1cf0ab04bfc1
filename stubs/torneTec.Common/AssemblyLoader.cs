// Stand-in for the maker's library torneTec.Common.AssemblyLoader (finding and creating plug-in classes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace torneTec.Common.AssemblyLoader
{
    /// <summary>
    /// A class found by <see cref="AssemblyLoad.GetClassNamesForAttribute"/>.
    /// </summary>
    public sealed class ClassInfo
    {
        /// <summary>Full name of the class.</summary>
        public string TypeName { get; internal set; }

        /// <summary>Full name of its assembly.</summary>
        public string AssemblyName { get; internal set; }
    }

    /// <summary>
    /// Finds classes in the application's assemblies and creates them.
    /// </summary>
    public static class AssemblyLoad
    {
        /// <summary>
        /// Returns the classes in the .dll and .exe files of the application's base folder that carry
        /// an attribute of the given full name. Assemblies that can't be loaded are passed over.
        /// </summary>
        public static IEnumerable<ClassInfo> GetClassNamesForAttribute(string attributeFullName)
        {
            var found = new List<ClassInfo>();
            var seen = new HashSet<string>();
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in Directory.GetFiles(folder, "*.dll").Concat(Directory.GetFiles(folder, "*.exe")))
            {
                Type[] types;
                Assembly assembly;
                try
                {
                    assembly = Load(AssemblyName.GetAssemblyName(file).FullName, file);
                    if (!seen.Add(assembly.FullName))
                    {
                        continue;
                    }
                    try
                    {
                        types = assembly.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        types = ex.Types;
                    }
                }
                catch (Exception)
                {
                    continue;
                }
                foreach (Type type in types)
                {
                    if (type != null && type.IsClass && HasAttribute(type, attributeFullName))
                    {
                        found.Add(new ClassInfo { TypeName = type.FullName, AssemblyName = assembly.FullName });
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Returns the named type from the named assembly, or null when it can't be loaded.
        /// </summary>
        public static Type GetType(string typeName, string assemblyName)
        {
            try
            {
                return Load(assemblyName, null).GetType(typeName, false);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Creates a new instance of the named type from the named assembly as <typeparamref name="T"/>.
        /// </summary>
        public static T CreateObjectFromAssemblyEx<T>(string typeName, string assemblyName)
        {
            Type type = GetType(typeName, assemblyName);
            if (type == null)
            {
                throw new TypeLoadException("Type " + typeName + " not found in " + assemblyName);
            }
            return (T)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Returns the assembly already loaded under that name, else loads it by name or from the file.
        /// </summary>
        private static Assembly Load(string assemblyName, string file)
        {
            foreach (Assembly loaded in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (loaded.FullName == assemblyName || loaded.GetName().Name == assemblyName)
                {
                    return loaded;
                }
            }
            return file != null ? Assembly.LoadFrom(file) : Assembly.Load(assemblyName);
        }

        private static bool HasAttribute(Type type, string attributeFullName)
        {
            try
            {
                return type.GetCustomAttributesData().Any(a => a.Constructor.DeclaringType.FullName == attributeFullName);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
