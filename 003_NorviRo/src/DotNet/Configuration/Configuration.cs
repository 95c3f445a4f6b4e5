/*
 * XML-serializable settings that drive the importer: input files and directories, extra assembly
 * search paths, an optional on-disk cache, output formats and switches for which relations to
 * import. Reader reads Files, AssemblyPaths, AssemblyCache, ImportExternalReferences and
 * ImportOverrideRelations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace NorviRo.DotNet.Configuration
{
    /// <summary>
    /// Base for output entries. The attributes on Settings.Output map each subclass to its own
    /// element name, so XmlSerializer knows the concrete types when reading and writing the list.
    /// </summary>
    [Serializable()]
    abstract public class WriterFormat
    {
      [XmlAttribute]
      public string Path { get; set; }

      /// <summary>
      /// Stored as an attribute on each output entry, so each format chooses separately.
      /// </summary>
      [XmlAttribute]
      public bool WriteInheritanceRelations { get; set; }
    }

    /// <summary>
    /// SX2 File format
    /// </summary>
    [Serializable()]
    public class SX2Format : WriterFormat
    {
    }

    /// <summary>
    /// XML File format
    /// </summary>
    [Serializable()]
    public class XMLFormat : WriterFormat
    {
    }

    /// <summary>
    /// SQLite database format
    /// </summary>
    [Serializable()]
    public class SQLCanonical : WriterFormat
    {
    }

	/// <summary>
	/// Caching settings for temporary saving/retrieval of analysis of 3rd party assemblies
	/// </summary>
    [Serializable()]
    public class AssemblyCache
    {
      /// <summary>
      /// Can output assemblies be read from the assembly cache? 
      /// </summary>
      [XmlAttribute]
      public bool Read;
      
      /// <summary>
      /// Should output assemblies be stored in the assembly cache?
      /// </summary>
      [XmlAttribute]
      public bool Write;
    
      /// <summary>
      /// Path to directory where assemblies are stored
      /// </summary>
      [XmlText]
      public string Path;
    }
	
    ///////////////////
    // Importer Settings
    ///////////////////
    [Serializable()]
    public class Settings
    {
        /// <summary>
        /// Assembly cache where results can be serialized after having analysed an assembly.
        /// </summary>
        public AssemblyCache AssemblyCache;

        /// <summary>
        /// outputfiles (and file types)
        /// </summary>
        [XmlArrayItem(ElementName = "SX2Format", Type = typeof(SX2Format))]
        [XmlArrayItem(ElementName = "XMLFormat", Type = typeof(XMLFormat))]
        [XmlArrayItem(ElementName = "SQLCanonical", Type = typeof(SQLCanonical))]
        public List<WriterFormat> Output = new List<WriterFormat>();

        /// <summary>
        /// Files or directories of user assemblies
        /// </summary>
        [XmlElement(ElementName = "Input")]
        public List<string> Files = new List<string>();

        /// <summary>
        /// Paths to external assemblies (that are not already in GAC)
        /// </summary>
        [XmlElement(ElementName = "AssemblyPath")]
        public List<string> AssemblyPaths = new List<string>();

        /// <summary>
        /// Analyse external assemblies as well?
        /// </summary>
        public bool ImportExternalReferences = true;

        /// <summary>
        /// Generate relations between types
        /// </summary>
        public bool ImportInheritanceRelations = true;

        /// <summary>
        /// Off by default, unlike the other import switches.
        /// </summary>
        public bool ImportTypeUsageRelations = false;

        /// <summary>
        /// Generate relations between method overrides
        /// </summary>
        public bool ImportOverrideRelations = true;
        
    

    }

}
