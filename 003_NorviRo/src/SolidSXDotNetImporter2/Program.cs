/*
 * Command-line entry point. It reads a settings XML file named after "-input", has the reader
 * build a dataset, prepares the dataset and passes it to a writer for each configured output
 * format. Each writer runs in its own try block, so one failed output is reported and the rest
 * still run. Exceptions collected by the reader are printed last.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

using NorviRo.DotNet;
using NorviRo.DotNet.Configuration;
using NorviRo.DotNet.Model;

using System.Windows.Forms;

namespace NorviRo.SolidSXDotNetImporter2
{
    class Program
    {
        Settings Settings;

        /// <summary>
        /// Returns 1 only when no settings were loaded; otherwise returns 0.
        /// </summary>
        int run()
        {
            Reader lReader = new Reader();

            if (this.Settings == null)
            {
                Console.WriteLine("***ERROR: No settings specified");
                return 1;
            }

            var dataset = lReader.run(this.Settings);

            foreach (var unit in dataset.Units) unit.IsHierarchyMaster = true;

            dataset.Prepare();

            foreach (WriterFormat format in this.Settings.Output)
            {
                // Copies the global inheritance flag onto each format; the SQLite writer reads it
                // when filtering edges.
                format.WriteInheritanceRelations = this.Settings.ImportInheritanceRelations;
                try
                {
                    WriterFactory.Create(format).write(dataset);
                }
                catch (Exception ex)
                {
                    // Only the exception message is printed, and the loop continues with the next
                    // format.
                    Console.WriteLine("***ERROR: {0}", ex.Message);
                }
            }

            lReader.printExceptions();

            return 0;
        }

        static int Main(string[] args)
        {
            // Fewer than two arguments shows an information box and exits with 0 rather than an
            // error code.
            if (args.Length < 2)
            {
                MessageBox.Show("Copyright 2009 NorviRo B.V.\nFor use with Solid Software Explorer only.\nVisit http://www.vendor-site.example for more information.");
                return 0;
            }

            Console.WriteLine("***STATUS: Initializing");

            Program p = new Program();

            for (Int32 i = 0; i < args.Length; i++)
            {
                // Only "-input" is recognised, taking the next argument as the file; other
                // arguments, and a last "-input" with no file, are skipped, and a later "-input"
                // replaces earlier settings.
                if (args[i][0] == '-')
                {
                    if (args[i] == "-input" && i + 1 < args.Length)
                    {
                        String file = args[i + 1];

                        if (!File.Exists(file))
                            Console.WriteLine("*** ERROR: file {0} not found", file);
                        else
                        using (FileStream stream = File.Open(file, FileMode.Open))
                        {
                            // Expects the file's root element to deserialize as Settings.
                            XmlSerializer serializer = new XmlSerializer(typeof(Settings));
                            p.Settings = (Settings)serializer.Deserialize(stream);
                        }
                    }
                }
            }

            // Without a valid "-input", or when its file is missing, Settings stays null and run
            // reports an error.
            return p.run();
        }
    }
}
