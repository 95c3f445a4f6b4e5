/*
 * Declares the serializable model nodes for directories, files and .NET assemblies, modules,
 * types, methods, fields and properties. Each one derives from Node, so nesting is built with
 * Node.AddChild and the shared child list rather than with typed fields. Scalar data is written as
 * XML attributes and lists as child elements. Property and PropertyGetSetter have setters that
 * only attach the given node as a child, so their members reach the XML through that child list,
 * under the element names Node maps for each subclass.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorviRo.Common
{
    #region Directory and File
    /// <summary>
    /// Directory -- represents a directory
    /// </summary>
    [Serializable]
    public class Directory : Node
    {
        [XmlAttribute]
        public string PathId;
    }

    /// <summary>
    /// File -- represents a file
    /// </summary>
    [Serializable]
    public class File : Node
    {
        [XmlAttribute]
        public string PathId;
    }
    #endregion
}

namespace NorviRo.DotNet.Model
{
    #region Assembly
    /// <summary>
    /// Assembly -- represents a .NET Assembly
    /// </summary>
    [Serializable]
    public class Assembly : NorviRo.Common.Node
    {
        [XmlAttribute]
        public string Name = "";

        [XmlAttribute]
        public string AssemblyId = "";

        [XmlAttribute]
        public string EscapedCodeBase = "";

        /// <summary>
        /// Has no XmlAttribute, so each entry is written as a child element.
        /// </summary>
        public List<string> Attributes = new List<string>();

        /// <summary>
        /// Interim by-product of the parser
        /// </summary>
        [XmlElement(ElementName = "AssemblyReference")]
        public HashSet<AssemblyReference> AssemblyReferences = new HashSet<AssemblyReference>();

        [XmlAttribute]
        public bool AsExternal;
    }

    [Serializable]
    public class Module : NorviRo.Common.Node
    {
        [XmlAttribute]
        public string Name;

        [XmlAttribute]
        public string FullyQualifiedName;
    }

    /// <summary>
    /// Equiv to a .NET Type
    /// </summary>
    [Serializable]
    public class Type : NorviRo.Common.Node
    {
        [XmlAttribute]
        public string Name;

        [XmlAttribute]
        public string TypeName;

        [XmlAttribute]
        public string Namespace;

        [XmlAttribute]
        public bool IsAbstract;

        [XmlAttribute]
        public string TypeAttributes;

        public List<string> Attributes = new List<string>();
    }

    /// <summary>
    /// Overrides neither Equals nor GetHashCode, so the HashSet in Assembly compares instances by
    /// reference and keeps two objects that have the same ToAssemblyId.
    /// </summary>
    [Serializable]
    public class AssemblyReference
    {
        [XmlAttribute]
        public string ToAssemblyId;

        protected AssemblyReference() { }

        public AssemblyReference(string to)
        {
            ToAssemblyId = to;
        }
    }

    [Serializable]
    public class MethodMetric : NorviRo.Common.Metric
    {
        [XmlAttribute]
        public int Complexity;
    }

    /// <summary>
    /// Equiv to a .NET Method
    /// </summary>
    [Serializable]
    public class Method : NorviRo.Common.Node
    {
        [XmlAttribute]
        public string Name;

        /// <summary>
        /// Writes entries whose runtime type is MethodMetric as MethodMetric elements inside the
        /// list's wrapper element.
        /// </summary>
        [XmlArrayItem(ElementName = "MethodMetric", Type=typeof(MethodMetric))]
        public List<NorviRo.Common.Metric> Metrics = new List<NorviRo.Common.Metric>();
    }

    /// <summary>
    /// Equiv to a .NET Field
    /// </summary>
    [Serializable]
    public class Field : NorviRo.Common.Node
    {
        [XmlAttribute]
        public string Name;

        public List<NorviRo.Common.Metric> Metrics = new List<NorviRo.Common.Metric>();
    }

    /// <summary>
    /// Equiv to a .NET Property get or set method
    /// </summary>
    [Serializable]
    public class PropertyGetSetter : NorviRo.Common.Node
    {
        PropertyGetSetter() { }
        /// <summary>
        /// Goes through the Method setter, so the given method becomes a child of this node and
        /// gets this node as its ParentNode.
        /// </summary>
        public PropertyGetSetter(Method p_Method)
        {
            Method = p_Method;
        }
        public Method Method
        {
            set { AddChild(value); }
            // Returns null, so the serializer writes nothing for this property; the attached
            // method is written once, among the children.
            get { return null; }
        }
    }

    [Serializable]
    public class Property : NorviRo.Common.Node
    {
        [XmlAttribute]
        public string Name;

        /// <summary>
        /// Getter and Setter both append to the same child list, so each assignment adds one more
        /// child and nothing records which role that child had; the children follow the order of
        /// assignment.
        /// </summary>
        public PropertyGetSetter Getter
        {
            set { AddChild(value); }
            get { return null; } }
        public PropertyGetSetter Setter
        {
            set { AddChild(value); }
            get { return null; }
        }
    }
    #endregion
}
