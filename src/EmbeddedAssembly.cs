using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace AlmeNia
{
    /// <summary>
    /// Keeps the assemblies the exe carries as manifest resources, so AssemblyResolve can hand them
    /// out when they are not found beside the exe.
    /// </summary>
    internal static class EmbeddedAssembly
    {
        static readonly Dictionary<string, Assembly> assemblies = new Dictionary<string, Assembly>();

        /// <summary>
        /// Loads the resource named embeddedResource; a name the exe does not hold is passed over.
        /// </summary>
        public static void Load(string embeddedResource, string fileName)
        {
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(embeddedResource))
            {
                if (stream == null)
                    return;
                byte[] data = new byte[stream.Length];
                stream.Read(data, 0, data.Length);
                Assembly assembly = Assembly.Load(data);
                assemblies[assembly.FullName] = assembly;
            }
        }

        public static Assembly Get(string assemblyFullName)
        {
            Assembly assembly;
            if (assemblies.TryGetValue(assemblyFullName, out assembly))
                return assembly;
            string name = new AssemblyName(assemblyFullName).Name;
            foreach (Assembly loaded in assemblies.Values)
                if (loaded.GetName().Name == name)
                    return loaded;
            return null;
        }
    }
}
