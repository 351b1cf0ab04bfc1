/*
 * Builds a table, shared by the whole process, that maps data source interface type names to
 * adapter plugin types, and uses it to create adapters for data source objects. It fills the table
 * by scanning the assembly loader's class list for classes marked with
 * DataSourceAdapterPluginAttribute. The first manager constructed runs the scan and later managers
 * reuse the static table. The scan reports progress and problems through the context's message
 * wrapper. Lookups match a data source's interfaces by full name under a shared lock, and each
 * adapter request creates a new adapter through AdapterPluginInfo.
 */
using torneTec.Common.AssemblyLoader;
using torneTec.Common.MessageHandler;
using torneTec.Common.PropertyConfiguration.Adapter;
using torneTec.Common.PropertyConfiguration.Messages;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace torneTec.Common.PropertyConfiguration
{
    class AdapterPluginManager
    {
        public AdapterPluginManager(IPropertyConfiguratorContext context)
        {
            _context = context;
            // Only the first manager constructed runs the scan and reports its messages; later
            // managers use their context only for TryGetAdapter's failure message.
            if (plugins == null)
                plugins = Initialize(context);
        }

        private static Dictionary<string, AdapterPluginInfo> Initialize(IPropertyConfiguratorContext context)
        {
            var plgs = new Dictionary<string, AdapterPluginInfo>();
            // Every message from the scan, from PluginFound to AdapterPluginsNotFound, is
            // submitted while the context created from LookUpAdapterPlugins2 is open, and the
            // using block disposes that context afterwards.
            using (context.MessageWrapper.CreateContext(new LookUpAdapterPlugins2()))
            {
                // Each entry found supplies a type name and an assembly name, which are resolved
                // to a Type one at a time below.
                var plgInfos = AssemblyLoad.GetClassNamesForAttribute(typeof(DataSourceAdapterPluginAttribute).FullName);
                foreach (var pluginInf in plgInfos)
                {
                    try
                    {
                        var attType = typeof(DataSourceAdapterPluginAttribute);
                        var theType = AssemblyLoad.GetType(pluginInf.TypeName, pluginInf.AssemblyName);
                        if (theType != null)
                        {
                            // Passing false means the attribute must sit on the class itself, not
                            // be inherited from a base class; a type that carries the attribute
                            // more than once ends in the AmbiguousMatchException handler below.
                            var theAtt = Attribute.GetCustomAttribute(theType, attType, false) as DataSourceAdapterPluginAttribute;
                            if (theAtt != null)
                            {
                                Assembly assembly = theType.Assembly;
                                context.MessageWrapper.Submit(new PluginFound(assembly.FullName));
                                lock (syncRoot)
                                {
                                    // Each source type listed in the attribute becomes its own key
                                    // by full name. When two plugins list the same source type,
                                    // the one found later in the scan replaces the earlier entry.
                                    foreach (var sourceType in theAtt.SourceTypes)
                                        plgs[sourceType.FullName] = new AdapterPluginInfo(assembly.FullName, theType);
                                }
                            }
                        }
                    }
                    catch (System.Reflection.AmbiguousMatchException)
                    {
                        context.MessageWrapper.Submit(new AmbiguousAdapterPluginAttribute(pluginInf.TypeName));
                    }
                    catch (System.Exception /*ex*/)
                    {
                        // Any other failure while loading or inspecting one type is reported by
                        // type name, and the scan goes on with the next entry.
                        context.MessageWrapper.Submit(new TypePluginAttributeError(pluginInf.TypeName));
                    }
                }

                context.MessageWrapper.Submit(new LookUpAdapterPluginsFinished());

                // An empty table is still returned rather than null, so later managers do not scan
                // again.
                if (plgs.Count == 0)
                {
                    context.MessageWrapper.Submit(new AdapterPluginsNotFound());
                }
            }

            return plgs;
        }

        /// <summary>
        /// Returns false, with adapter null, when the source is null, when no plugin matches, or
        /// when creating the adapter fails; only the last case submits FailCreateAdapterInstance.
        /// Each successful call returns a newly created adapter.
        /// </summary>
        public bool TryGetAdapter(object dataSource, out IDataSourceAdapter adapter)
        {
            adapter = null;
            if (dataSource != null)
            {
                AdapterPluginInfo pluginInfo = GetPluginInfo(dataSource);
                if (pluginInfo != null)
                {
                    try
                    {
                        // Reading Instance creates the adapter. Exceptions are swallowed here so
                        // that every creation failure is reported once, by the null check below.
                        adapter = pluginInfo.Instance;
                    }
                    catch (System.Exception /*ex*/)
                    {
                    }
                    if (adapter == null)
                    {
                        _context.MessageWrapper.Submit(new FailCreateAdapterInstance(pluginInfo.AdapterType.FullName));
                    }
                }
            }

            return adapter != null;
        }

        /// <summary>
        /// Creates a temporary adapter only to call CanConfigure with a null second argument. The
        /// result is NotSupported when no manager has built the table yet, when the source is null,
        /// when no plugin matches, when the adapter is null or when anything throws; otherwise it
        /// is Configurable or NotConfigurable.
        /// </summary>
        public static ConfigureState GetConfigureState(object dataSource)
        {
            var state = ConfigureState.NotSupported;
            if (plugins != null && dataSource != null)
            {
                AdapterPluginInfo pluginInfo = GetPluginInfo(dataSource);
                if (pluginInfo != null)
                {
                    try
                    {
                        var adapter = pluginInfo.Instance;
                        if (adapter != null)
                        {
                            if (adapter.CanConfigure(dataSource, null))
                                state = ConfigureState.Configurable;
                            else
                                state = ConfigureState.NotConfigurable;
                        }
                    }
                    catch (System.Exception /*ex*/)
                    {
                    }
                }
            }

            return state;
        }

        private static AdapterPluginInfo GetPluginInfo(object dataSource)
        {
            AdapterPluginInfo pluginInfo = null;
            if (dataSource != null)
            {
                var type = dataSource.GetType();
                // For an object whose runtime type is not an interface, only its implemented
                // interfaces are looked up, never the class name itself; the first interface in
                // the GetInterfaces array that has a plugin wins.
                if (type.IsInterface == false)
                {
                    var types = dataSource.GetType().GetInterfaces();
                    lock (syncRoot)
                    {
                        foreach (var definedType in types)
                        {
                            if (plugins.TryGetValue(definedType.FullName, out pluginInfo))
                                break;
                        }
                    }
                }
                else
                {
                    lock (syncRoot)
                    {
                        plugins.TryGetValue(type.FullName, out pluginInfo);
                    }
                }
            }

            return pluginInfo;
        }

        /// <summary>
        /// Guards every read and write of the plugins dictionary.
        /// </summary>
        static readonly object syncRoot = new object();
        private IPropertyConfiguratorContext _context;
        /// <summary>
        /// Null until the first AdapterPluginManager is constructed, and GetConfigureState checks
        /// for that case.
        /// </summary>
        static Dictionary<string, AdapterPluginInfo> plugins;
    }

    /// <summary>
    /// Pairs an adapter type with the full name of its assembly; it keeps no adapter instance.
    /// </summary>
    class AdapterPluginInfo
    {
        public AdapterPluginInfo(string assemblyName, Type adapterType)
        {
            _assemblyName = assemblyName;
            _adapterType = adapterType;
        }

        public IDataSourceAdapter Instance
        {
            get 
            {
                // Creates a new adapter through the assembly loader on every read, using the
                // type's full name and the stored assembly name.
                return AssemblyLoad.CreateObjectFromAssemblyEx<IDataSourceAdapter>(_adapterType.FullName, _assemblyName);
            }
        }

        public string AssemblyName
        {
            get 
            {
                return _assemblyName;
            }
        }

        public Type AdapterType
        {
            get
            {
                return _adapterType;
            }
        }

        private string _assemblyName;
        private Type _adapterType;
    }
}
