/*
 * Loads compiled assemblies through reflection and builds a model tree of assemblies, modules,
 * types and members, with references between them. run first scans the input and search
 * directories to map assembly full names to files. The AppDomain resolve handler uses that map to
 * find dependencies. run then loads each user assembly and, if enabled, the assemblies those user
 * assemblies were found to reference. LoadAssembly sets the shared "current assembly" fields that
 * processType, the member builders and addAssemblyReference read, so assemblies must be processed
 * one at a time. Call and field-access references come from scanning each method's IL, and many
 * load failures are recorded per assembly location in m_Exceptions instead of stopping the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.IO;
using System.Diagnostics;
using System.Security;
using System.Text;
using System.Security.Cryptography;
using System.Windows.Forms;
using NorviRo.Common;
using NorviRo.DotNet.Configuration;
using NorviRo.DotNet.Model;
using NorviRo.DotNet.IL;
using Assembly = System.Reflection.Assembly;
using Type = System.Type;
using Module = System.Reflection.Module;
using Directory = System.IO.Directory;
using File = System.IO.File;


namespace NorviRo.DotNet
{
    //////////////////////
    // Assembly Reader
    //////////////////////
    public class Reader
    {
        /// <summary>
        /// Version string that goes, together with the executing assembly's full name, on every
        /// AnalysisUnit this class creates, both in run and when writing cache files.
        /// </summary>
        private const string m_ProducerVersion = "1";

        /// <summary>
        /// Errors keyed by the location of the assembly being read when they occurred;
        /// handleException fills it and printExceptions reports it.
        /// </summary>
        public Dictionary <string, List<Exception>> m_Exceptions = new Dictionary<string, List<Exception>>();

        Configuration.Settings m_Settings;

        /// <summary>
        /// Maps an assembly full name to a file path; discoverAssemblies fills it and keeps the
        /// first file found for each name.
        /// </summary>
        Dictionary<string, string> m_AssemblyName2Location = new Dictionary<string, string>();
        /// <summary>
        /// Holds one Reference object per target Id, shared by all nodes of the assembly being
        /// loaded; LoadAssembly clears it at the start of each assembly.
        /// </summary>
        public Dictionary<Id, Reference> m_ReferenceCache = new Dictionary<Id, Reference>();

        /// <summary>
        /// Both dictionaries are keyed by assembly full name, which is what
        /// AssemblyReference.ToAssemblyId holds, so run can skip references already loaded as user
        /// or external assemblies.
        /// </summary>
        public Dictionary<string, Model.Assembly> UserAssemblies = new Dictionary<string, Model.Assembly>();
        public Dictionary<string, Model.Assembly> ExternalAssemblies = new Dictionary<string, Model.Assembly>();

        /// <summary>
        /// State of the assembly being loaded: LoadAssembly sets it and the builders read it.
        /// m_CurrentAssemblyIsUser decides whether inheritance, interface, call and complexity data
        /// are gathered and whether non-public types are kept.
        /// </summary>
        string m_CurrentAssemblyLocation;
        Assembly m_CurrentAssembly;
        Model.Assembly m_CurrentOwnAssembly;
        bool m_CurrentAssemblyIsUser;

        /// <summary>
        /// Reused by getNameForParameters, which clears it on each call and returns a copy via
        /// ToString.
        /// </summary>
        StringBuilder m_StringBuilder = new StringBuilder(64);

        public Reader()
        {
            // Registered for the life of the process, so that dependencies the runtime cannot
            // resolve itself are looked up in the directories discoverAssemblies scanned.
            System.AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEvent);
        }

        /// <summary>
        /// Writes each assembly's errors as "type: message" followed by any inner message, merges
        /// identical lines through the HashSet, and returns true when any assembly had errors.
        /// </summary>
        public bool printExceptions()
        {
          System.Console.WriteLine("***ERROR: Errors in {0} assemblies:", m_Exceptions.Keys.Count);
          foreach (var errorsForAssembly in m_Exceptions.Keys)
          {
            HashSet<string> messages = new HashSet<string>();
            foreach (Exception e in m_Exceptions[errorsForAssembly])
            {
              string message =  e.GetType().ToString() + ": " + e.Message;
              if (e.InnerException != null) message += e.InnerException.Message;
              messages.Add(message);
            }
            System.Console.WriteLine ("***ERROR: Errors for {0}:", errorsForAssembly);
            foreach (string message in messages)
            {
              System.Console.WriteLine("***ERROR:  - " + message);
            }

          }
          return (m_Exceptions.Count > 0);
        }

        /// <summary>
        /// Discovery must finish before any load so the resolve handler can find dependencies. A
        /// directory input loads its top-level .exe and .dll files, while a file input has its
        /// containing directory scanned. Only references of user assemblies are followed, so the
        /// references of external assemblies are not loaded. Each loaded assembly becomes its own
        /// AnalysisUnit in the returned Dataset.
        /// </summary>
        public Dataset run(Configuration.Settings Settings)
        {
            m_Settings = Settings;
            Stopwatch stopwatch = new Stopwatch();

            System.Console.Write("***STATUS: Discovering assemblies...");
            stopwatch.Reset();
            stopwatch.Start();
            foreach (string path in Settings.Files)
            {
                if (Directory.Exists(path))
                {
                    discoverAssemblies(path);
                }
                else
                {
                    try
                    {
                        // A bare file name gives an empty directory name, which makes the scan
                        // throw ArgumentException; that input is then not scanned but is still
                        // loaded below.
                        discoverAssemblies(Path.GetDirectoryName(path));
                    }
                    catch (System.ArgumentException)
                    {
                        // for now assume we have a path to an assembly with no assembly paths.
                    }
                }
            }

            foreach (string assemblypath in Settings.AssemblyPaths)
            {
                discoverAssemblies(assemblypath);
            }
            System.Console.WriteLine("took {0} ms", stopwatch.ElapsedMilliseconds);

            foreach (string i in Settings.Files)
            {
                List<string> fullpathfiles = new List<string>();
                if (Directory.Exists(i))
                {
                    fullpathfiles.AddRange(Directory.GetFiles(i, "*.exe"));
                    fullpathfiles.AddRange(Directory.GetFiles(i, "*.dll"));
                }
                else
                {
                  fullpathfiles.Add(i);
                }

                foreach (string filename in fullpathfiles)
                {
                  System.Console.Write("***STATUS: Loading user assembly {0}...", Path.GetFileName(filename));
                  stopwatch.Reset();
                  stopwatch.Start();
                  Model.Assembly a = LoadAssembly(filename.Trim(), true);
                  if (a != null)
                  {
                    // Keyed by full name, so a second file with the same full name replaces the
                    // first.
                    UserAssemblies[a.AssemblyId] = a;
                    System.Console.WriteLine("took {0} ms", stopwatch.ElapsedMilliseconds);
                  }
                  else
                  {
                    System.Console.WriteLine ("could not open ", stopwatch.ElapsedMilliseconds);
                  }
                }
            }

            // A failed load is not stored, so the same name is tried again if another user
            // assembly also references it.
            if (Settings.ImportExternalReferences == true)
            {
                foreach (Model.Assembly a in UserAssemblies.Values)
                {
                    foreach (AssemblyReference assemblyref in a.AssemblyReferences)
                    {
                        string assemblyName = assemblyref.ToAssemblyId;
                        if (UserAssemblies.ContainsKey(assemblyName) || ExternalAssemblies.ContainsKey(assemblyName)) continue;

                        System.Console.Write("***STATUS: Loading external assembly {0}...", assemblyName);
                        stopwatch.Reset();
                        stopwatch.Start();
                        // Loaded by full name through Assembly.Load, which can fall back on
                        // AssemblyResolveEvent and the discovered locations.
                        Model.Assembly external = LoadAssembly(new AssemblyName(assemblyName), false);
                        if (external != null)
                        {
                            ExternalAssemblies[assemblyName] = external;
                        }
                        System.Console.WriteLine("took {0} ms", stopwatch.ElapsedMilliseconds);
                    }
                }
            }
            System.Console.WriteLine("***INFO: Read {0} user assemblies and {1} external assemblies", UserAssemblies.Count, ExternalAssemblies.Count);

            string creator = Assembly.GetExecutingAssembly().FullName;
            Dataset ds = new Dataset();
            foreach (Model.Assembly ass in UserAssemblies.Values)
            {
                AnalysisUnit au = new AnalysisUnit(creator, m_ProducerVersion);
                au.AddChild(ass);
                au.IsExternal = false;

                ds.Units.Add(au);
           }

            foreach (Model.Assembly ass in ExternalAssemblies.Values)
            {
                AnalysisUnit au = new AnalysisUnit(creator, m_ProducerVersion);
                au.AddChild(ass);
                au.IsExternal = true;

                ds.Units.Add(au);
            }

            return ds;
        }

        /// <summary>
        /// Matches the requested full name exactly as discovered. An unknown name, or a file that
        /// fails to load, returns null and leaves the failure to the runtime.
        /// </summary>
        private Assembly AssemblyResolveEvent(object sender, ResolveEventArgs args )
        {
            Assembly a;
            if (m_AssemblyName2Location.ContainsKey (args.Name))
            try
            {
                a = Assembly.LoadFrom(m_AssemblyName2Location[args.Name]);
            }
            catch (Exception)
            {
                a = null;
            }
            else return null;
            return a;
        }

        /// <summary>
        /// Discover assemblies in a directory and populate the m_AssemblyName2Location dictionary.
        /// </summary>
        private void discoverAssemblies(string path)
        {
            try
            {
                string[] files = Directory.GetFiles(path, "*", SearchOption.TopDirectoryOnly);

                foreach (string file in files)
                {
                    if (file.EndsWith(".exe") || file.EndsWith(".dll"))
                    {
                        try // does not parse on mono
                        {
                          AssemblyName n = AssemblyName.GetAssemblyName(file);
                          if (!m_AssemblyName2Location.ContainsKey(n.ToString()))
                          {
                            m_AssemblyName2Location.Add(n.ToString(), file);
                          }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (System.UnauthorizedAccessException)
            {
            }
        }

        /// <summary>
        /// Returns false on failure. A BadImageFormatException is dropped without being recorded,
        /// and other errors go to handleException.
        /// </summary>
        bool OpenAssemblyByName(AssemblyName name)
        {
            // Set before loading so that a failure is recorded under this name.
            m_CurrentAssemblyLocation = name.ToString();
            try
            {
                m_CurrentAssembly = Assembly.Load(name);
                m_CurrentAssemblyLocation = m_CurrentAssembly.Location;
                return true;
            }
            catch (BadImageFormatException)
            {
                return false;
            }
            catch (Exception e)
            {
                handleException(e);
                return false;
            }
        }

        bool OpenAssemblyByPath(string inputfile)
        {
            // Set before loading so that a failure is recorded under this path.
            m_CurrentAssemblyLocation = inputfile;
            try
            {
                m_CurrentAssembly = Assembly.LoadFile(Path.GetFullPath(m_CurrentAssemblyLocation));
                return true;
            }
            catch (BadImageFormatException)
            {
                return false;
            }
            catch (Exception e)
            {
                handleException(e);
                return false;
            }
        }

        /// <summary>
        /// Every non-null exception ends up in the list for the current location, whatever its
        /// type. The list is created first, so a null exception leaves an empty entry.
        /// </summary>
        private void handleException(Exception e)
        {
            if (m_Exceptions.ContainsKey(m_CurrentAssemblyLocation) == false)
            {
                m_Exceptions[m_CurrentAssemblyLocation] = new List<Exception>();
            }


            if (e is FileLoadException)
            {
                m_Exceptions[m_CurrentAssemblyLocation].Add(e);
            }
            else if (e is FileNotFoundException)
            {
                m_Exceptions[m_CurrentAssemblyLocation].Add(e);
            }
            else if (e is ReflectionTypeLoadException)
            {
                m_Exceptions[m_CurrentAssemblyLocation].Add(e);
            }
            else if (e is System.BadImageFormatException)
            {
              m_Exceptions[m_CurrentAssemblyLocation].Add(e);
            }
            else if (e is System.TypeLoadException)
            {
                m_Exceptions[m_CurrentAssemblyLocation].Add(e);
            }
            else if (e is System.Security.VerificationException)
            {
              m_Exceptions[m_CurrentAssemblyLocation].Add(e);
            }
            else if (e != null)
            {
                m_Exceptions[m_CurrentAssemblyLocation].Add(e);
            }
        }

        public string GetAssemblyFullName()
        {
            return m_CurrentAssembly.FullName;
        }

        /// <summary>
        /// For non-user assemblies only public and nested public types are kept. Properties are
        /// added before methods because each accessor is attached to the already added property
        /// with the matching name. An accessor with no such property is dropped, and
        /// get_Item/set_Item indexer accessors become plain methods.
        /// </summary>
        private void processType(Model.Module ownmodule, Type type)
        {
            if (m_CurrentAssemblyIsUser == false && type.IsPublic == false && type.IsNestedPublic == false)
            {
                return;
            }

            Model.Type ownType= getTypeObjectWithTypeData(type);

            // DeclaredOnly keeps inherited members out; public and non-public, instance and static
            // members are all included.
            BindingFlags def = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public;

            def |= BindingFlags.NonPublic;

            ConstructorInfo[] constructors = null;
            try
            {
                constructors = type.GetConstructors(def);
            }
            catch (BadImageFormatException e)
            {
                handleException(e);
            }
            // If constructor enumeration fails, the error is recorded and the type is still
            // processed without constructors.
            if (constructors != null)
            {
                foreach (ConstructorInfo ctor in constructors)
                {
                    if (ctor.DeclaringType == type)
                    {
                        ownType.AddChild(getMethodObjectWithMethodData(ctor));
                    }
                }
            }


            try
            {
                foreach (PropertyInfo prop in type.GetProperties(def))
                {
                    NorviRo.DotNet.Model.Property p = getPropertyObjectWithPropertyData(prop);
                    ownType.AddChild(p);
                }
            }
            catch (Exception e)
            {
                handleException(e);
            }



           MethodInfo[] methods = null;
            try
            {
                methods = type.GetMethods(def);
            }
            catch (BadImageFormatException e)
            {
                handleException(e);
            }
            if (methods != null)
            {
                foreach (MethodInfo method in methods)
                {
                    try
                    {
                        if (method.DeclaringType != type) continue;
                        Method meth = getMethodObjectWithMethodData(method);

                        //get parent
                        if (m_Settings.ImportOverrideRelations == true)
                        {
                            // GetBaseDefinition returns the method itself when it overrides
                            // nothing, so only real overrides produce an "overrides" reference,
                            // which points at the first declaration in the hierarchy.
                            MethodInfo parent = method.GetBaseDefinition();
                            if (parent.DeclaringType != null && parent != method)
                            {
                                string pars;
                                addReference(meth, "overrides", new Id() { Namespace = parent.DeclaringType.Namespace, Type = getNameForType(parent.DeclaringType), Member = getNameForMethod(parent, out pars), ParameterTypes = pars, ParameterCount = parent.GetParameters().Length } );
                            }
                        }

                        // A getter must take no parameters and a setter exactly one. Indexers such
                        // as get_Item(int) therefore fall through to the else branch.
                        if (isPropertyGetter(method) == true)
                        {

                            NorviRo.DotNet.Model.Property p = getProperty(ownType, method);
                            if (p != null)
                            {
                                p.Getter = new NorviRo.DotNet.Model.PropertyGetSetter(meth);
                            }
                        }
                        else if (isPropertySetter(method) == true)
                        {
                            NorviRo.DotNet.Model.Property p = getProperty(ownType, method);
                            if (p != null)
                            {
                                p.Setter = new NorviRo.DotNet.Model.PropertyGetSetter(meth);
                            }
                        }
                        else
                        {
                            ownType.AddChild(meth);
                        }
                    }
                    catch (FileNotFoundException e)
                    {
                        // Only FileNotFoundException is caught per method; other exceptions thrown
                        // while building a method leave processType.
                        handleException(e);
                    }
                }
            }

            try
            {
                foreach (FieldInfo fi in type.GetFields(def))
                {
                    NorviRo.DotNet.Model.Field f = getFieldObjectWithFieldData(fi);
                    ownType.AddChild(f);
                }
            }
            catch (Exception e)
            {
                handleException(e);
            }


            // The type is added to its module only after all of its members are attached.
            ownmodule.AddChild(ownType);

        }

        public NorviRo.DotNet.Model.Assembly LoadAssembly(object assemblyreference, bool userassembly)
        {
            m_CurrentAssemblyIsUser = userassembly;

            if (assemblyreference is string)
            if (!OpenAssemblyByPath(assemblyreference as string))
            {
                return null;
            }

            if (assemblyreference is AssemblyName)
            if (!OpenAssemblyByName(assemblyreference as AssemblyName))
            {
                return null;
            }

            // Shared references are scoped to one assembly.
            m_ReferenceCache.Clear();

            //set up cache directory and see if we already have the file
            string overridefile = null;
            if (m_Settings.AssemblyCache != null)
            {
                string cachepath = Path.Combine(m_Settings.AssemblyCache.Path, userassembly ? "User" : "External");
                overridefile = Path.Combine(cachepath, m_CurrentAssembly.FullName + ".sxs");
                // A cached file is used only if it holds exactly one child that is an assembly.
                // Otherwise the assembly is analysed again and, if writing is on, stored again.
                if (m_Settings.AssemblyCache.Read && File.Exists(overridefile))
                {
                    AnalysisUnit au = Serializer.deserialize<AnalysisUnit>(new System.IO.FileStream(overridefile, System.IO.FileMode.Open));
                    if (au.GetChildren().Count() == 1)
                    {
                        var child = au.GetChildren().First();
                        if (child is Model.Assembly)
                        {
                            // ParentNode is not serialized, so the links are laid again as
                            // AddChild laid them.
                            foreach (var node in child.GetAllChildren())
                                foreach (var c in node.GetChildren()) c.ParentNode = node;
                            return child as Model.Assembly;
                        }
                    }
                }
            }

            Model.Assembly ownassembly = getAssemblyObjectWithAssemblyData(m_CurrentAssembly);
            ownassembly.AsExternal = !userassembly;

            // Must be set before types are processed, since addAssemblyReference appends to it.
            m_CurrentOwnAssembly = ownassembly;

            Module[] modules = m_CurrentAssembly.GetModules();
            foreach (Module module in modules)
            {
                Model.Module ownmodule = getModuleObjectWithModuleData(module);

                Type[] types = null;
                try
                {
                  types = module.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                  // Types that failed to load appear as null entries in e.Types, hence the null
                  // check below; the rest are still processed.
                  types = e.Types;
                }
                if (types != null)
                {
                    foreach (Type type in types)
                    {
                        if (type != null)
                        {
                            processType(ownmodule, type);
                        }
                    }
                    ownassembly.AddChild(ownmodule);
                }
            }


            // Only an IOException while writing the cache is caught and reported; the analysed
            // assembly is returned either way.
            try
            {
                if (m_Settings.AssemblyCache != null && m_Settings.AssemblyCache.Write)
                {
                    string creator = Assembly.GetExecutingAssembly().FullName;
                    AnalysisUnit au = new AnalysisUnit(creator, m_ProducerVersion);
                    au.AddChild(ownassembly);

                    Serializer.serializeToFile(au, overridefile);
                }
            }
            catch (IOException)
            {
                Console.WriteLine ("Could not write to output file");
            }

            return ownassembly;
        }


        /// <summary>
        /// AssemblyId is the full name, which run and the external reference lookup use as the key.
        /// </summary>
        public Model.Assembly getAssemblyObjectWithAssemblyData(Assembly aAssemblyToAnalyze)
        {
            Model.Assembly ownassembly = new Model.Assembly();
            ownassembly.Name = aAssemblyToAnalyze.GetName().Name;
            ownassembly.AssemblyId = aAssemblyToAnalyze.FullName; 
            ownassembly.EscapedCodeBase = aAssemblyToAnalyze.EscapedCodeBase;

            foreach (Attribute attrib in aAssemblyToAnalyze.GetCustomAttributes(false))
            {
              ownassembly.Attributes.Add(attrib.ToString());
            }

            return ownassembly;
        }

        public Model.Module getModuleObjectWithModuleData(Module mModuleToAnalyze)
        {
            Model.Module ownmodule = new Model.Module();

            ownmodule.Name = mModuleToAnalyze.Name;
            ownmodule.FullyQualifiedName = mModuleToAnalyze.FullyQualifiedName;
            return ownmodule;
        }

        /// <summary>
        /// Inheritance and interface references are recorded only for user assemblies, and a base
        /// of object produces none. GetInterfaces also returns inherited interfaces. TypeName
        /// checks for arrays first, since arrays also count as classes. For example, int gives
        /// Primitive, a struct that is not an enum such as DateTime gives Type, and a delegate
        /// gives Class.
        /// </summary>
        public Model.Type getTypeObjectWithTypeData(Type type)
        {

            Model.Type ownType = new Model.Type();

            ownType.Id = new NorviRo.Common.Id() { Namespace = type.Namespace, Type = getNameForType(type) };

            ownType.TypeAttributes = type.Attributes.ToString();

            ownType.Name = type.Name;
            try
            {
                ownType.Namespace = type.Namespace;
            }
            catch (Exception e)
            {
                handleException(e);
            }

            if (m_CurrentAssemblyIsUser)
            {
              try
              {
                if (type.BaseType != null && type.BaseType != typeof(object))
                {
                  addReference(ownType, "inherits", new Id() { Namespace = type.BaseType.Namespace, Type = type.BaseType.Name } );
                }

              }
              catch (Exception e)
              {
                handleException(e);
              }
                
              try
              {
                Type[] interfaces = type.GetInterfaces();
                if (interfaces != null)
                {
                  foreach (Type inter in interfaces)
                  {
                    addReference(ownType, "implements", new Id() { Namespace = inter.Namespace, Type = inter.Name } );
                  }
                }
              }
              catch (Exception e)
              {
                handleException(e);
              }
            }

            ownType.TypeName = (type.IsArray) ? "Array" :
                               (type.IsEnum) ? "Enum" :
                               (type.IsClass) ? "Class" :
                               (type.IsInterface) ? "Interface" :
                               (type.IsPrimitive) ? "Primitive" :
                               "Type";

            ownType.IsAbstract = type.IsAbstract;

            return ownType;
        
        }

        /// <summary>
        /// For user assemblies it also gathers call and field references, plus a complexity metric.
        /// The metric adds one per switch instruction and one per conditional branch instruction,
        /// so a body with one conditional branch and one switch adds 2.
        /// </summary>
        public Model.Method getMethodObjectWithMethodData(MethodBase mi)
        {
            Model.Method meth = new NorviRo.DotNet.Model.Method();
            meth.Name = mi.Name;
            
			string pars;
			// ParameterTypes is the comma-separated list of parameter type names, so overloads
			// with different parameter types get different Ids.
			meth.Id = new Id() { Namespace = mi.DeclaringType.Namespace, Type = getNameForType(mi.DeclaringType), Member = getNameForMethod(mi, out pars), ParameterTypes = pars, ParameterCount = mi.GetParameters().Length };


            if (m_CurrentAssemblyIsUser)
            {
                getMethodReferences(meth, mi);

                //complexity
                var reader = new ILReader(mi);
                MethodMetric metric = new MethodMetric();
                foreach (var inst in reader)
                {
                    if (inst.m_Opcode == System.Reflection.Emit.OpCodes.Switch)
                        metric.Complexity++;
                    else if (inst.m_Opcode.FlowControl == System.Reflection.Emit.FlowControl.Cond_Branch)
                      metric.Complexity++;
                }
                meth.Metrics.Add(metric);
            }

            return meth;
        }

        /// <summary>
        /// Unlike methods, the Id carries no parameter part.
        /// </summary>
        public Model.Property getPropertyObjectWithPropertyData(PropertyInfo prop)
        {
            Model.Property p = new NorviRo.DotNet.Model.Property();
            p.Name = prop.Name;
            p.Id = new NorviRo.Common.Id() { Namespace = prop.DeclaringType.Namespace, Type = getNameForType(prop.DeclaringType), Member = getNameForMember(prop)};

            return p;

        }

        public Model.Field getFieldObjectWithFieldData(FieldInfo fi)
        {
            Model.Field f = new NorviRo.DotNet.Model.Field();
            f.Name = fi.Name;
            f.Id = new NorviRo.Common.Id() { Namespace = fi.DeclaringType.Namespace, Type = getNameForType(fi.DeclaringType), Member = getNameForMember(fi) };
            return f;
        }

        /// <summary>
        /// Generic types are named by their definition, so List&lt;int&gt; and List&lt;string&gt;
        /// both give "List`1".
        /// </summary>
        string getNameForType(Type type)
        {
            return (type.IsGenericType) ? type.GetGenericTypeDefinition().Name : type.Name;
        }

        /// <summary>
        /// For example, parameters (int, Dictionary&lt;string,int&gt;) give "Int32,Dictionary`2".
        /// Parameters whose type is null are left out.
        /// </summary>
        string getNameForParameters(ParameterInfo[] pars)
        {
          m_StringBuilder.Length = 0;
          bool first = true;
          foreach (ParameterInfo parameter in pars)
          {
            if (parameter.ParameterType != null)
            {
              if (!first)
                m_StringBuilder.Append(",");

              m_StringBuilder.Append(getNameForType(parameter.ParameterType));
              first = false;
            }
          }
          return m_StringBuilder.ToString();
        }

        /// <summary>
        /// For a member of a generic type, the member is swapped for the first public method or
        /// constructor of the generic definition with the same name. The parameter list then uses
        /// open names such as T, and overloads collapse to that first match; if none matches,
        /// parametertypes stays null. The returned name is unaffected, since any match has the same
        /// name.
        /// </summary>
        string getNameForMethod(MethodBase memberinfo, out string parametertypes)
        {
            parametertypes = null;
            if (memberinfo.DeclaringType != null && memberinfo.DeclaringType.IsGenericType == true)
            {
              Type genericType = memberinfo.DeclaringType.GetGenericTypeDefinition();

              List<MethodBase> methods = new List<MethodBase>();
              methods.AddRange(genericType.GetMethods());
              methods.AddRange(genericType.GetConstructors());
              
                foreach (var method in methods)
                {
                    if (method.Name == memberinfo.Name)
                    {
                        memberinfo = method;
                        parametertypes = getNameForParameters(method.GetParameters());
                        break;
                    }

                }
            }
            else
            {
                parametertypes = getNameForParameters(memberinfo.GetParameters());
            }

            return memberinfo.Name;
        }

        string getNameForMember(MemberInfo memberinfo)
        {
            return memberinfo.Name;
        }

        bool isPropertyName(MethodBase mb)
        {
            return isPropertyGetter(mb) || isPropertySetter(mb);
        }

        bool isPropertyGetter(MethodBase mb)
        {
            return (mb.IsSpecialName && mb.Name.StartsWith("get_") && mb.Name != "get_Item" && mb.GetParameters().Length == 0);
        }

        bool isPropertySetter(MethodBase mb)
        {
            return (mb.IsSpecialName && mb.Name.StartsWith("set_") && mb.Name != "set_Item" && mb.GetParameters().Length == 1);
        }

        Model.Property getProperty(Model.Type type, MethodBase b)
        {
            string propertyname = getNameForProperty(b);

            foreach (Model.Property prop in type.GetChildren().Where(x => x is Model.Property))
            {
                if (prop.Name == propertyname) return prop;
            }

            return null;
        }

        /// <summary>
        /// For example, "get_Count" gives "Count". The callers pass accessors already checked to
        /// start with get_ or set_.
        /// </summary>
        string getNameForProperty(MemberInfo mb)
        {
            //if it is set_x or get_x - strip first four chars
            return mb.Name.Remove(0, 4);
        }

        /// <summary>
        /// Generic definitions are skipped. The generic context is passed only when both the
        /// declaring type and the method are generic; otherwise the plain token lookup is used. Any
        /// failure returns false without being recorded. Each resolved target adds a "call"
        /// reference and adds its assembly to the current assembly's reference list.
        /// </summary>
        bool resolveMethodReference(Node n, MethodBase mb, ILMetaDataToken il)
        {
          Type[] types = null;
          if (mb.DeclaringType.IsGenericTypeDefinition) return false;
            
          if (mb.DeclaringType.IsGenericType)
          {
            types = mb.DeclaringType.GetGenericArguments();
          }
            

          Type[] mbtypes = null;
          try
          {
            
            if (mb.IsGenericMethodDefinition) return false;
            if (mb.IsGenericMethod) 
            {
              mbtypes = mb.GetGenericArguments();
            }
            
            MethodBase resolved = null;
            if (types == null || mbtypes == null)
            {
              resolved = mb.Module.ResolveMethod(il.m_Token);
            }
            else
            {
              resolved = mb.Module.ResolveMethod(il.m_Token, types, mbtypes);
            }
 

            if (resolved.DeclaringType == null) return false;

            string pars;
            addReference(n, "call", new NorviRo.Common.Id() { Namespace = resolved.DeclaringType.Namespace, Type = getNameForType(resolved.DeclaringType), Member = getNameForMethod(resolved, out pars), ParameterTypes = pars, ParameterCount = resolved.GetParameters().Length } );
            addAssemblyReference(resolved.Module.Assembly);
          }
          catch (Exception)
          {
            return false;
          }

          return true;
        }

        /// <summary>
        /// Follows the same generic rules as resolveMethodReference; a field that cannot be
        /// resolved, for instance one gone from a newer dependency, also returns false.
        /// </summary>
        bool resolveFieldReference(Node n, MethodBase mb, ILMetaDataToken il)
        {
          if (mb.DeclaringType == null)
            return false;

          Type[] types = null;
          if (mb.DeclaringType.IsGenericTypeDefinition) return false;
          if (mb.DeclaringType.IsGenericType)
          {
            types = mb.DeclaringType.GetGenericArguments();
          }

          Type[] mbtypes = null;
          if (mb.IsGenericMethodDefinition) return false;
          if (mb.IsGenericMethod)
          {
            mbtypes = mb.GetGenericArguments();
          }

          FieldInfo resolved = null;
          try
          {
            if (types == null || mbtypes == null)
            {
              resolved = mb.Module.ResolveField(il.m_Token);
            }
            else
            {
              resolved = mb.Module.ResolveField(il.m_Token, types, mbtypes);
            }
          }
          catch (Exception)
          {
            return false;
          }


          if (resolved.DeclaringType == null) return false;

          addReference(n, "access", new Id() { Namespace = resolved.DeclaringType.Namespace, Type = getNameForType(resolved.DeclaringType), Member = getNameForMember(resolved) } );
          addAssemblyReference(resolved.Module.Assembly);
          return true;
        }


        /// <summary>
        /// If a Reference for an equal Id already exists in this assembly, that same object is
        /// attached to this node too, keeping the typename and ParentNode of the node that created
        /// it. For example, two methods calling the same target share one Reference whose
        /// ParentNode is the first caller.
        /// </summary>
        public void addReference(Node n, string typename, Id id)
        {
          if (m_ReferenceCache.ContainsKey(id))
          {
            n.References.Add(m_ReferenceCache[id]);
            return;
          }

          //New one
          Reference r = new Reference(id, typename);
          r.ParentNode = n;
          m_ReferenceCache[id] = r;
            
          n.References.Add(r);
        }

        /// <summary>
        /// Records a reference from the current assembly to another assembly, identified by its full name.
        /// </summary>
        /// <param name="asm"></param>
        public void addAssemblyReference(Assembly asm)
        {
            if (asm == m_CurrentAssembly) return; //ignore recursive references

            string assemblyname = asm.FullName;

            // ignore duplicates
            foreach (AssemblyReference r in m_CurrentOwnAssembly.AssemblyReferences)
            {
                if (r.ToAssemblyId == assemblyname) return;
            }

            // These entries are what run follows when loading external assemblies.
            m_CurrentOwnAssembly.AssemblyReferences.Add(new AssemblyReference( assemblyname));
        }

        /// <summary>
        /// Methods with no body, such as abstract ones, return early. Inline method operands are
        /// resolved only when their token passes the mask tests below, while field operands are
        /// always resolved.
        /// </summary>
        public void getMethodReferences(Node n, MethodBase mi)
        {
            MethodBody mb = null;
            try
            {
                mb = mi.GetMethodBody();
            }
            catch (Exception e)
            {
                handleException(e);
            }
            if (mb == null) return;  // if there is no body associated with the method

            byte[] bodybytes = mb.GetILAsByteArray();

            ILReader reader = new ILReader(mi);

            foreach (ILInstruction inst in reader)
            {
                ILInlineMethod meth;
                ILField field;
                if ((meth = inst as ILInlineMethod) != null)
                {
                    // Tokens that match neither mask are skipped.
                    if (((meth.m_Token & 0x02000000) == 0x02000000) || ((meth.m_Token & 0x06000000) == 0x06000000))
                    {
                        resolveMethodReference(n, mi, meth);
                    }
                }

                if ((field = inst as ILField) != null)
                {
                    resolveFieldReference(n, mi, field);
                }

            }

        }

    }
}
