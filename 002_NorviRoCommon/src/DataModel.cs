using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorviRo.Common
{
    public interface INode
    {
        Id Id { get; }
        void AddChild(Node n);
        void AddIncomingReference(Reference r);

        Node GetParentNode();

        IEnumerable<Node> GetChildren();
        IEnumerable<Reference> GetReferences();
        IEnumerable<Reference> GetIncomingReferences();
    }

    public interface IReference
    {
        Node GetParentNode();
        Node ResolvedNode { get; set; }
        string Type { get; set; }
    }

    [Serializable]
    public abstract class Node : INode
    {
        /// <summary>
        /// Numeric ID, used to serialize short IDs for nodes and refs
        /// </summary>
        public int? Nid = null;
        public Id Id { get; set; }
        /// <summary>
        /// XmlSerializer convention: the Nid attribute is written only when a number has been
        /// assigned.
        /// </summary>
        public bool ShouldSerializeNid() { return Nid!=null; }

        /// <summary>
        /// Copies of this node might exist, but they shall all share one Id.
        /// 
        /// Interestingly enough, the fields that cannot be serialized are ParentNode and IncomingReferences, so they provide a way to mark
        /// the "principal" AST occurance of this Node.
        /// </summary>
        [XmlIgnore]
        public Node ParentNode { get; set; }

        [XmlElement(ElementName = "Directory", Type = typeof(Directory))]
        [XmlElement(ElementName = "Assembly", Type = typeof(NorviRo.DotNet.Model.Assembly))]
        [XmlElement(ElementName = "Module", Type = typeof(NorviRo.DotNet.Model.Module))]
        [XmlElement(ElementName = "Type", Type = typeof(NorviRo.DotNet.Model.Type))]
        [XmlElement(ElementName = "Method", Type = typeof(NorviRo.DotNet.Model.Method))]
        [XmlElement(ElementName = "Field", Type = typeof(NorviRo.DotNet.Model.Field))]
        [XmlElement(ElementName = "Property", Type = typeof(NorviRo.DotNet.Model.Property))]
        [XmlElement(ElementName = "PropertyGetSetter", Type = typeof(NorviRo.DotNet.Model.PropertyGetSetter))]
        public List<Node> m_Children = new List<Node>();
        public List<Reference> References = new List<Reference>();

        /// <summary>
        /// ignore these, because they contain derived fields that need to be resolved...
        /// </summary>
        [XmlIgnore]
        public List<Reference> IncomingReferences = new List<Reference>();

        protected Node()
        {
        }

        /// <summary>
        /// The only method shown that sets ParentNode; nodes added straight to m_Children, or read
        /// back from XML, keep a null parent.
        /// </summary>
        public void AddChild(Node n)
        {
            m_Children.Add(n);
            n.ParentNode = this;
        }

        public Node GetParentNode()
        {
            return ParentNode;
        }

        public IEnumerable<Node> GetChildren()
        {
            foreach (var child in m_Children) yield return child;
        }

        public IEnumerable<Reference> GetReferences()
        {
            foreach (var r in References) yield return r;
        }

        public IEnumerable<Reference> GetIncomingReferences()
        {
            foreach (var r in IncomingReferences) yield return r;
        }

        public void AddIncomingReference(Reference r)
        {
            IncomingReferences.Add(r);
        }

        /// <summary>
        /// Breadth-first walk that yields this node first, then every descendant.
        /// </summary>
        public IEnumerable<Node> GetAllChildren()
        {
            var pendingNodes = new Queue<Node>();

            var node = this;
            pendingNodes.Enqueue(node);
            while (pendingNodes.Count != 0)
            {
                node = pendingNodes.Dequeue();

                yield return node;
                foreach (var child in node.GetChildren()) pendingNodes.Enqueue(child);
            }
        }
    }


    /// <summary>
    /// Analysis Unit encompasses the whole source code
    /// </summary>
    [Serializable]
    public class AnalysisUnit : Node
    {
        public AnalysisUnit(string p_ProducerName, string p_ProducerVersion)
        {
            ProducerName = p_ProducerName;
            ProducerVersion = p_ProducerVersion;
        }

        private AnalysisUnit() { }

        [XmlAttribute]
        public string ProducerName { get; set; }

        [XmlAttribute]
        public string ProducerVersion { get; set; }

        /// <summary>
        /// XmlIgnore because it is an interim configuration detail, hence there is no need to serialize it
        /// </summary>
        [XmlIgnore]
        public bool IsHierarchyMaster { get; set; }

        /// <summary>
        /// XmlIgnore because it is an interim configuration detail, hence there is no need to serialize it
        /// </summary>
        [XmlIgnore]
        public bool IsExternal { get; set; }

        [XmlAttribute]
        public string Producer { get; set; }

        /// <summary>
        /// return the leaves of the AST subgraph that has this instance as its ParentNode
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Node> GetLeafChildren()
        {
            var pendingNodes = new Queue<Node>();

            Node node = this;
            pendingNodes.Enqueue(node);
            while (pendingNodes.Count != 0)
            {
                node = pendingNodes.Dequeue();

                // A leaf is any node without children, so a unit with no children yields only
                // itself.
                if (node.m_Children.Count == 0) yield return node;
                foreach (var child in node.GetChildren()) pendingNodes.Enqueue(child);
            }
        }

        /// <summary>
        /// Hides Node.GetReferences with 'new' semantics: through an AnalysisUnit variable it
        /// returns the references of the unit and all of its descendants, but through a Node
        /// variable only the unit's own list.
        /// </summary>
        public IEnumerable<Reference> GetReferences()
        {
            foreach (var child in GetAllChildren())
                foreach (var reference in child.GetReferences())
                    yield return reference;
        }
    }

    [Serializable]
    public class Reference : IReference
    {
        /// <summary>
        /// Numeric ID, used to serialize short IDs for nodes and refs
        /// </summary>
        public int? Nid = null;
        [XmlElement]
        public Id Id;
        /// <summary>
        /// Same rule as on Node: Nid is written only once it is set.
        /// </summary>
        public bool ShouldSerializeNid() { return Nid != null; }
        

        private Reference()
        {
        }

        public Reference(Id id, string type)
        {
            this.Id = id;
            this.Type = type;
        }

        [XmlAttribute]
        public string Type { get; set; }

        /// <summary>
        /// isn't serialized due to causing circular references among Node and Reference instances
        /// </summary>
        [XmlIgnore]
        public Node ParentNode { get; set; }

        public Node GetParentNode()
        {
            return ParentNode;
        }

        /// <summary>
        /// Links this reference to its definition
        /// </summary>
        [XmlIgnore]
        public Node ResolvedNode { get; set; }
    }

    [Serializable]
    public class Metric
    {
        [XmlAttribute]
        public int Revision;
    }

    [Serializable]
    public class SourceLocation : Node
    {
        [XmlAttribute]
        public string File;
        
        [XmlAttribute]
        public string Position;

        [XmlAttribute]
        public string Context;
    }
}
