/*
 * Finds plugin classes in DLLs and records each one as a DLL path plus a type's full name. The
 * actual instance is created later. FindPlugins loads every DLL in a folder next to the executing
 * assembly and keeps each public, non-abstract class that implements IPlugin. CreateInstance loads
 * the assembly again from the stored path and instantiates the stored type.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Galbezo.Cherry.Plugins
{
    public class PluginInfo
    {
        public PluginInfo(string location, string class_name)
        {
            _location = location;
            _class_name = class_name;
        }

        public string Location
        {
            get
            {
                return _location;
            }

        }

        public string ClassName
        {
            get
            {
                return _class_name;
            }
        }

        public object CreateInstance()
        {
            Assembly assembly = Assembly.LoadFrom(Location);
            // Uses the type's parameterless constructor. Assembly.CreateInstance returns null when
            // no type with that name is found.
            return assembly.CreateInstance(ClassName);
        }

        public static List<PluginInfo> FindPlugins(string directory)
        {
            List<PluginInfo> ret = new List<PluginInfo>();
            string full_name = typeof(IPlugin).FullName;
            Assembly self = Assembly.GetExecutingAssembly();
            string self_location = Path.GetDirectoryName(self.Location);
            // The directory is resolved against the folder of the executing assembly, not the
            // current working directory. Directory.GetFiles throws if that directory does not
            // exist.
            string dir = Path.Combine(self_location, directory);

            string[] pathnames = Directory.GetFiles(dir, "*.dll");
            foreach (string pathname in pathnames)
            {
                Assembly a = Assembly.LoadFrom(pathname);
                foreach (var type in a.GetTypes())
                {
                    if (type.IsClass &&
                        type.IsPublic &&
                        !type.IsAbstract &&
                        type.GetInterface(full_name) != null)
                    {
                        ret.Add(new PluginInfo(pathname, type.FullName));
                    }
                }
            }

            return ret;
        }

        private string _location;
        private string _class_name;
    }
}
