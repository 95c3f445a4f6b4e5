/*
 * Exercises the importer end to end. Each test writes a settings XML into a temporary folder,
 * invokes the program's non-public static Main through reflection with the console captured, and
 * then inspects the SQLite database or XML dataset it produced. The remaining tests call Dataset
 * merging, reference pruning and ILReader decoding directly. Main swaps the process-wide
 * Console.Out, which is one reason the assembly-level attribute in Ui.cs turns off parallel test
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using AnalysisUnit = NorviRo.Common.AnalysisUnit;
using Dataset = NorviRo.Common.Dataset;
using Id = NorviRo.Common.Id;
using Node = NorviRo.Common.Node;
using ReferenceResolver = NorviRo.Common.ReferenceResolver;
using ReferenceResolverConfiguration = NorviRo.Common.ReferenceResolverConfiguration;
using NorviRo.DotNet;
using NorviRo.DotNet.IL;
using Xunit;

namespace Tests
{
    public class ImporterTests
    {
        /// <summary>
        /// Input and AssemblyPath both point here, so NorviRo.Common.dll must sit beside the test
        /// binaries.
        /// </summary>
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own unique folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "importer-" + Guid.NewGuid().ToString("N"));

        /// <summary>Runs the importer's Main on the arguments, returning its exit code and console output.</summary>
        static int Main(out string output, params string[] args)
        {
            // Output is captured in the finally block, so it is still returned and Console.Out is
            // restored even when Main throws.
            var writer = new StringWriter();
            TextWriter old = Console.Out;
            Console.SetOut(writer);
            try
            {
                MethodInfo main = typeof(NorviRo.SolidSXDotNetImporter2.Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
                // The string array is wrapped in an object array so it reaches Main as its single
                // parameter rather than being spread across parameters.
                return (int)main.Invoke(null, new object[] { args });
            }
            finally { Console.SetOut(old); output = writer.ToString(); }
        }

        /// <summary>
        /// By default the cache is neither read nor written, NorviRo.Common.dll is imported, and
        /// external references are followed. The literal DIR in outputs is replaced by the test
        /// folder.
        /// </summary>
        string Import(string outputs, string cache = "Read=\"false\" Write=\"false\"", string input = "NorviRo.Common.dll", string external = "true")
        {
            // The User and External cache subfolders are created before the run;
            // ASecondRunReadsTheAssemblyCache expects exactly one file in User.
            Directory.CreateDirectory(Path.Combine(dir, "cache", "User"));
            Directory.CreateDirectory(Path.Combine(dir, "cache", "External"));
            string settings = Path.Combine(dir, "settings.xml");
            // The cache argument is pasted verbatim as attributes of AssemblyCache, for example
            // Read="true" Write="true".
            File.WriteAllText(settings, "<Settings><AssemblyCache " + cache + ">" + Path.Combine(dir, "cache") + "</AssemblyCache><Output>" + outputs.Replace("DIR", dir)
                + "</Output><Input>" + Path.Combine(Bin, input) + "</Input><AssemblyPath>" + Bin + "</AssemblyPath><ImportExternalReferences>" + external + "</ImportExternalReferences></Settings>");
            string output;
            // Every Import call requires exit code 0, even in the test where one output fails.
            Assert.Equal(0, Main(out output, "-input", settings));
            return output;
        }

        [Fact]
        public void ImportWritesAFilledDatabaseAndAnXmlDatasetThatReadsBack()
        {
            Import("<SX2Format Path=\"DIR/out.sx2\" /><XMLFormat Path=\"DIR/out.xml\" />");
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(dir, "out.sx2")))
            {
                connection.Open();
                // Each of the three tables must hold at least one row.
                foreach (string table in new[] { "nodeattr", "edges", "hierarchy" })
                    using (var command = new SQLiteCommand("select count(*) from " + table, connection))
                        Assert.True(Convert.ToInt64(command.ExecuteScalar()) > 0, table);
            }
            var navigator = Dataset.deserialize(Path.Combine(dir, "out.xml")).CreateNavigator();
            // The Prepare method of the Dataset type must carry at least one reference of type
            // call.
            Assert.NotNull(navigator.SelectSingleNode("//Type[@Name='Dataset']/Method[@Name='Prepare']/References/Reference[@Type='call']"));
            Assert.NotNull(navigator.SelectSingleNode("//Type[@Name='Dataset']//MethodMetric[@Complexity>0]"));
        }

        [Fact]
        public void ExternalReferencesAreReadAsExternalUnitsOnlyWhenAsked()
        {
            Import("<XMLFormat Path=\"DIR/out.xml\" />");
            // With external references on, mscorlib appears as an assembly marked AsExternal; with
            // them off, only the input's unit remains.
            Assert.NotNull(Dataset.deserialize(Path.Combine(dir, "out.xml")).CreateNavigator().SelectSingleNode("//Assembly[@Name='mscorlib' and @AsExternal='true']"));
            Import("<XMLFormat Path=\"DIR/out.xml\" />", external: "false");
            Assert.Single(Dataset.deserialize(Path.Combine(dir, "out.xml")).Units);
        }

        [Fact]
        public void ASecondRunReadsTheAssemblyCache()
        {
            // The first run writes the cache and the second reads it, so both XML outputs must
            // match character for character.
            Import("<XMLFormat Path=\"DIR/first.xml\" />", "Read=\"true\" Write=\"true\"");
            Import("<XMLFormat Path=\"DIR/second.xml\" />", "Read=\"true\" Write=\"true\"");
            Assert.Equal(File.ReadAllText(Path.Combine(dir, "first.xml")), File.ReadAllText(Path.Combine(dir, "second.xml")));

            string cached = Directory.GetFiles(Path.Combine(dir, "cache", "User")).Single();
            // The cached name is rewritten and the next run reads the cache without writing it, so
            // FromCache can only appear in third.xml if the importer took its data from the cache.
            File.WriteAllText(cached, File.ReadAllText(cached).Replace("Name=\"NorviRo.Common\"", "Name=\"FromCache\""));
            Import("<XMLFormat Path=\"DIR/third.xml\" />", "Read=\"true\" Write=\"false\"");
            Assert.Contains("Name=\"FromCache\"", File.ReadAllText(Path.Combine(dir, "third.xml")));
        }

        [Fact]
        public void AFailingOutputIsReportedAndTheOthersStillRun()
        {
            // The input is missing, so the SQLCanonical output fails with a null-reference
            // message. The XML output is still written, and a summary reports one failing
            // assembly.
            string output = Import("<SQLCanonical Path=\"DIR/out.sql\" /><XMLFormat Path=\"DIR/out.xml\" />", input: "missing.dll");
            Assert.Contains("***ERROR: Object reference", output);
            Assert.True(File.Exists(Path.Combine(dir, "out.xml")));
            Assert.Contains("***ERROR: Errors in 1 assemblies", output);
        }

        [Fact]
        public void WithoutSettingsTheImporterFailsAndWithoutArgumentsItInforms()
        {
            string output;
            // An unknown switch yields exit code 1; so does a settings path that does not exist.
            Assert.Equal(1, Main(out output, "-x", "y"));
            Assert.Contains("***ERROR: No settings specified", output);
            Assert.Equal(1, Main(out output, "-input", Path.Combine(dir, "none.xml")));
            Assert.Contains("not found", output);
            // Starting code at -1 proves Main really returned 0. With no arguments Main opens a
            // single modal window; Answer has no answers, so it closes the window and records its
            // text.
            int code = -1;
            List<string> seen = Ui.Answer(() => code = Main(out output));
            Assert.Equal(0, code);
            Assert.StartsWith("Copyright", seen.Single());
        }

        [Fact]
        public void AnAssemblyReadingAFieldThatNoLongerExistsIsStillImported()
        {
            Directory.CreateDirectory(dir);
            // Saves Library.dll into the test folder, with or without a public static int field
            // Count.
            Func<bool, FieldInfo> library = withField =>
            {
                var builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Library"), AssemblyBuilderAccess.Save, dir);
                TypeBuilder type = builder.DefineDynamicModule("Library", "Library.dll").DefineType("Library.Store", TypeAttributes.Public);
                FieldInfo field = withField ? type.DefineField("Count", typeof(int), FieldAttributes.Public | FieldAttributes.Static) : null;
                type.CreateType();
                builder.Save("Library.dll");
                return field;
            };
            // The field must exist first so User.Read can emit ldsfld against it.
            FieldInfo count = library(true);
            var user = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("User"), AssemblyBuilderAccess.Save, dir);
            TypeBuilder reader = user.DefineDynamicModule("User", "User.dll").DefineType("User.Reader", TypeAttributes.Public);
            ILGenerator il = reader.DefineMethod("Read", MethodAttributes.Public | MethodAttributes.Static, typeof(int), System.Type.EmptyTypes).GetILGenerator();
            il.Emit(OpCodes.Ldsfld, count);
            il.Emit(OpCodes.Ret);
            reader.CreateType();
            user.Save("User.dll");
            // Overwrites Library.dll without the field, so User.dll now reads a field its
            // reference no longer defines.
            library(false);

            Import("<XMLFormat Path=\"DIR/out.xml\" />", input: Path.Combine(dir, "User.dll"), external: "false");
            Assert.NotNull(Dataset.deserialize(Path.Combine(dir, "out.xml")).CreateNavigator().SelectSingleNode("//Assembly[@Name='User']/Module/Type[@Name='Reader']"));
        }

        [Fact]
        public void DatasetMergesSlavesIntoMastersAndPrunesOnlyWhenAsked()
        {
            Func<AnalysisUnit, string, Node> add = (parent, name) =>
            {
                var node = new NorviRo.DotNet.Model.Type { Id = new Id { Namespace = "N", Type = name } };
                parent.AddChild(node);
                return node;
            };
            var dataset = new Dataset();
            // Both units share a name and version, and only the first is the hierarchy master.
            // After merging, the master T must have the slave T as its only child, and the slave T
            // must have no children.
            dataset.Units.Add(new AnalysisUnit("test", "1") { IsHierarchyMaster = true });
            dataset.Units.Add(new AnalysisUnit("test", "1"));
            Node master = add(dataset.Units[0], "T"), slave = add(dataset.Units[1], "T");
            dataset.MergeHierarchySlaves();
            Assert.Same(slave, master.GetChildren().Single());
            Assert.Empty(slave.GetChildren());

            var unit = new AnalysisUnit("test", "1");
            add(unit, "Unused");
            dataset = new Dataset { Units = { unit } };
            // With pruning off, the unreferenced node survives resolution; Prepare then removes
            // it.
            new ReferenceResolver(dataset, new ReferenceResolverConfiguration { RemoveUnreferencedNodes = false }).ResolveReferences();
            Assert.Single(unit.GetChildren());
            dataset.Prepare();
            Assert.Empty(unit.GetChildren());
        }

        static int field;

        /// <summary>
        /// Supplies a known IL shape: a three-case switch, an if that branches, one call, and one
        /// static field load.
        /// </summary>
        static int Sample(int x)
        {
            switch (x) { case 0: return 10; case 1: return 11; case 2: return 12; }
            if (x > field) Console.WriteLine(x);
            return 0;
        }

        [Fact]
        public void ILReaderDecodesSwitchesBranchesCallsAndFieldsAndSkipsBodilessMethods()
        {
            MethodInfo sample = typeof(ImporterTests).GetMethod("Sample", BindingFlags.NonPublic | BindingFlags.Static);
            List<ILInstruction> code = new ILReader(sample).ToList();

            // One jump delta for each of cases 0 to 2.
            Assert.Equal(3, code.OfType<ILInlineSwitch>().Single().m_Deltas.Length);
            Assert.Contains(code, i => i.m_Opcode.FlowControl == System.Reflection.Emit.FlowControl.Cond_Branch && !(i is ILInlineSwitch));
            // WriteLine is the only method call in Sample, so Single holds.
            Assert.Equal("WriteLine", sample.Module.ResolveMethod(code.OfType<ILInlineMethod>().Single().m_Token).Name);
            Assert.Equal("field", sample.Module.ResolveField(code.OfType<ILField>().Single().m_Token).Name);
            Assert.Equal(System.Reflection.Emit.OpCodes.Ret, code.Last().m_Opcode);
            // Instruction offsets must rise strictly in order.
            Assert.True(code.Zip(code.Skip(1), (a, b) => a.m_Offset < b.m_Offset).All(x => x));

            // Stream.Flush is abstract and IDisposable.Dispose is an interface method, so neither
            // has a body to read.
            Assert.Empty(new ILReader(typeof(Stream).GetMethod("Flush")));
            Assert.Empty(new ILReader(typeof(IDisposable).GetMethod("Dispose")));
        }
    }
}
