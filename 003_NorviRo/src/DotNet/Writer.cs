/*
 * Writes an analysed dataset to the configured output formats, with WriterFactory choosing the
 * writer for each format. The SQLite writer rebuilds its database file and then walks each
 * analysis unit breadth-first. For each node it writes a hierarchy row, name, type and metric
 * attributes, and deduplicated edges for resolved references. Node and edge ids are assigned
 * lazily, the first time a node or pair is mentioned, and are kept in two dictionaries for the
 * writer's lifetime. openDatabase must run before any write helper, because it creates the reused
 * commands and the transaction, and closeDatabase commits everything at the end. The XML writer
 * hands the whole dataset to a serializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using NorviRo.Common;
using NorviRo.DotNet.Configuration;
using NorviRo.DotNet.Model;
using System.IO;
using System.IO.Compression;

namespace NorviRo.DotNet
{
    public abstract class Writer
    {
        public abstract void write(Dataset dataset);
    }

    public class WriterFactory
    {
        /// <summary>
        /// Returns null for any format that is neither SX2Format nor XMLFormat.
        /// </summary>
        public static Writer Create(WriterFormat format)
        {
            if (format is SX2Format)
                return new SX2FormatWriter(format as SX2Format);
            if (format is XMLFormat)
                return new XMLWriter(format as XMLFormat);
            return null;
        }
    }

    public class SX2FormatWriter : Writer
    {
        /// <summary>
        /// Id 1 is reserved for the dataset root, so real nodes get 2, 3, ... in the order they are
        /// first mentioned.
        /// </summary>
        Dictionary<Node, Int32> m_Node2Id = new Dictionary<Node, Int32>();
        /// <summary>
        /// One 1-based id per ordered (from, to) pair; (a,b) and (b,a) are separate edges.
        /// </summary>
        Dictionary<KeyValuePair<Node, Node>, Int32> m_Edge2Id = new Dictionary<KeyValuePair<Node, Node>, Int32>();

        SQLiteConnection m_Connection;
        /// <summary>
        /// Opened in openDatabase after the schema exists and committed in closeDatabase; every
        /// data insert in between runs inside it.
        /// </summary>
        SQLiteTransaction m_Transaction;

        /// <summary>
        /// Three commands reused for every insert; CommandText and positional parameter values are
        /// set again before each execution.
        /// </summary>
        SQLiteCommand m_NodeAttributeCommand;
        SQLiteCommand m_EdgeAttributeCommand;
        SQLiteCommand m_HierarchyCommand;

        SX2Format m_Configuration;

        public SX2FormatWriter(SX2Format p_Configuration)
        {
            m_Configuration = p_Configuration;
        }

        /// <summary>
        /// Deletes any existing file so each run starts from an empty database; File.Delete does
        /// not throw for a missing file, so the wrapped exception reports failures such as a locked
        /// file.
        /// </summary>
        void openDatabase(String filename)
        {
            try
            {
                System.IO.File.Delete(filename);
            }
            catch (Exception e)
            {
                throw new Exception("Could not clear database (is it in use by another application?)", e);
            }

            m_Connection = new SQLiteConnection("Data Source=" + filename + "; UseUTF16Encoding=False");
            m_Connection.Open();

            // nodeattr and edgeattr store one key/value row per attribute; the information rows
            // record format version 2 and a creation time from SQLite's datetime('now').
            String[] commands = {   "CREATE TABLE edges (eid INTEGER PRIMARY KEY, fromnid INTEGER, tonid INTEGER)",
                                    "CREATE TABLE nodeattr (nid INTEGER KEY, key STRING, value STRING, type STRING)",
                                    "CREATE TABLE edgeattr (eid INTEGER KEY, key STRING, value STRING, type STRING)",
                                    "CREATE TABLE hierarchy (hid INTEGER, nid INTEGER, parentnid INTEGER, childorder INTEGER)",
                                    "CREATE TABLE information(key TEXT, value)",
                                    "INSERT INTO information (key, value) VALUES ('information', 'Produced by SolidSX .NET Importer. Open with Solid Software eXplorer. Visit http://www.vendor-site.example for more information.')",
                                    "INSERT INTO information (key, value) VALUES ('database format version', 2)",
                                    "INSERT INTO information (key, value) VALUES ('creation date', (SELECT datetime('now')) )"
                                };

            // Schema statements run before the transaction begins, so each one commits on its own.
            foreach (String query in commands)
            {
                using (SQLiteCommand command = new SQLiteCommand(m_Connection))
                {
                    command.CommandText = query;
                    command.ExecuteNonQuery();
                }
            }

            // Puts all following inserts into one transaction instead of having SQLite commit each
            // row separately.
            m_Transaction = m_Connection.BeginTransaction();

            // Parameters in order: id, key, value.
            m_NodeAttributeCommand = new SQLiteCommand(m_Connection);
            m_NodeAttributeCommand.Parameters.Add(new SQLiteParameter());
            m_NodeAttributeCommand.Parameters.Add(new SQLiteParameter());
            m_NodeAttributeCommand.Parameters.Add(new SQLiteParameter());

            m_EdgeAttributeCommand = new SQLiteCommand(m_Connection);
            m_EdgeAttributeCommand.Parameters.Add(new SQLiteParameter());
            m_EdgeAttributeCommand.Parameters.Add(new SQLiteParameter());
            m_EdgeAttributeCommand.Parameters.Add(new SQLiteParameter());

            // Parameters in order: hid, nid, parentnid, childorder.
            m_HierarchyCommand = new SQLiteCommand(m_Connection);
            m_HierarchyCommand.Parameters.Add(new SQLiteParameter());
            m_HierarchyCommand.Parameters.Add(new SQLiteParameter());
            m_HierarchyCommand.Parameters.Add(new SQLiteParameter());
            m_HierarchyCommand.Parameters.Add(new SQLiteParameter());

            // Writes the root now so id 1 exists before any node names it as a parent.
            writeRoot();
        }

        void closeDatabase()
        {
            m_Transaction.Commit();
            m_Connection.Close();
        }

        /// <summary>
        /// A null node maps to the root id 1. Example: the first unseen node gets Count 0 + 2 = 2,
        /// the next gets 3.
        /// </summary>
        Int32 getIdForNode(Node n)
        {
            if (n == null)
                return 1;

            if (!m_Node2Id.ContainsKey(n))
                m_Node2Id[n] = m_Node2Id.Count + 2;

            return m_Node2Id[n];
        }
        /// <summary>
        /// The first lookup of a pair inserts its edges row immediately. Resolving the end nodes
        /// there may itself assign new node ids; the first pair gets Count 0 + 1 = 1.
        /// </summary>
        Int32 getIdForEdge(Node from, Node to)
        {
            KeyValuePair<Node, Node> kvp = new KeyValuePair<Node, Node>(from, to);
            
            if (!m_Edge2Id.ContainsKey(kvp))
            {
                m_Edge2Id[kvp] = m_Edge2Id.Count+1;

                // Need to write an edge entry in the database immediately!
                m_EdgeAttributeCommand.CommandText = "INSERT INTO edges (eid, fromnid, tonid) VALUES (?,?,?)";
                m_EdgeAttributeCommand.Parameters[0].Value = m_Edge2Id[kvp];
                m_EdgeAttributeCommand.Parameters[1].Value = getIdForNode(from);
                m_EdgeAttributeCommand.Parameters[2].Value = getIdForNode(to);
                m_EdgeAttributeCommand.ExecuteNonQuery();
            }

            return m_Edge2Id[kvp];
        }

        /// <summary>
        /// Root row: hierarchy 1, node 1, null parent, childorder 0, named "Dataset".
        /// </summary>
        void writeRoot()
        {
            m_HierarchyCommand.CommandText = "INSERT INTO hierarchy (hid, nid, parentnid, childorder) VALUES (?,?,?,?)";

            m_HierarchyCommand.Parameters[0].Value = 1;
            m_HierarchyCommand.Parameters[1].Value = 1;
            m_HierarchyCommand.Parameters[2].Value = null;
            m_HierarchyCommand.Parameters[3].Value = 0;
            m_HierarchyCommand.ExecuteNonQuery();

            m_NodeAttributeCommand.CommandText = "INSERT INTO nodeattr (nid, key, value) VALUES (?,?,?)";

            m_NodeAttributeCommand.Parameters[0].Value = 1;
            m_NodeAttributeCommand.Parameters[1].Value = "name";
            m_NodeAttributeCommand.Parameters[2].Value = "Dataset";

            m_NodeAttributeCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// childorder is set to the node's own id, so siblings order by first mention; a null
        /// parent resolves to the root.
        /// </summary>
        void writeParent(Node n, Node parent)
        {
            m_HierarchyCommand.CommandText = "INSERT INTO hierarchy (hid, nid, parentnid, childorder) VALUES (?,?,?,?)";

            m_HierarchyCommand.Parameters[0].Value = 1;
            m_HierarchyCommand.Parameters[1].Value = getIdForNode(n);
            m_HierarchyCommand.Parameters[2].Value = getIdForNode(parent);
            m_HierarchyCommand.Parameters[3].Value = getIdForNode(n);

            m_HierarchyCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// The value goes in as an object, so integers and strings share one column; the type
        /// column is left unset.
        /// </summary>
        void writeNodeAttribute(Node n, String key, Object value)
        {
            m_NodeAttributeCommand.CommandText = "INSERT INTO nodeattr (nid, key, value) VALUES (?,?,?)";

            m_NodeAttributeCommand.Parameters[0].Value = getIdForNode(n);
            m_NodeAttributeCommand.Parameters[1].Value = key;
            m_NodeAttributeCommand.Parameters[2].Value = value;

            m_NodeAttributeCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Reuses the node-attribute command with a different statement; the parameter positions
        /// are the same.
        /// </summary>
        void writeEdgeAttribute(Int32 eid, String key, Object value)
        {
            m_NodeAttributeCommand.CommandText = "INSERT INTO edgeattr (eid, key, value) VALUES (?,?,?)";

            m_NodeAttributeCommand.Parameters[0].Value = eid;
            m_NodeAttributeCommand.Parameters[1].Value = key;
            m_NodeAttributeCommand.Parameters[2].Value = value;

            m_NodeAttributeCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Each unit's traversal starts at its first child; LINQ First() throws for a unit with no
        /// children.
        /// </summary>
        public override void write(Dataset dataset)
        {
            Console.WriteLine("***STATUS: Writing SQL to {0}", m_Configuration.Path);

            openDatabase(m_Configuration.Path);

            foreach (AnalysisUnit au in dataset.Units)
            {
                Queue<Node> queue = new Queue<Node>();

                queue.Enqueue(au.GetChildren().First());

                while (queue.Count != 0)
                {
                    Node n = queue.Dequeue();

                    // An assembly is attached to its parent's parent, so the level in between gets
                    // no hierarchy row of its own.
                    if (n is Assembly)
                        writeParent(n, n.GetParentNode().GetParentNode());
                    else
                        writeParent(n, n.GetParentNode());

                    // parsed gathers the nodes whose references count as n's own; cascade false
                    // stops n's children from being enqueued.
                    Boolean cascade = true;
                    List<Node> parsed = new List<Node>();
                    parsed.Add(n);

                    // Write all kinds of stuff that doesn't require cascading
                    if (n is Assembly)
                    {
                        Assembly a = n as Assembly;

                        writeNodeAttribute(n, "name", a.Name);
                        writeNodeAttribute(n, "type", "Assembly");
                        writeNodeAttribute(n, "_icon", "assembly");
                        writeNodeAttribute(n, "fullname", a.AssemblyId);
                    }
                    // These are separate checks rather than else-if, so a node matching several
                    // types gets every matching block's attributes.
                    if (n is Module)
                    {
                        Module m = n as Module;

                        writeNodeAttribute(n, "name", m.Name);
                        writeNodeAttribute(n, "type", "Module");
                        writeNodeAttribute(n, "_icon", "module");
                    }
                    if (n is Model.Type)
                    {
                        Model.Type t = n as Model.Type;

                        writeNodeAttribute(n, "name", t.Name);
                        writeNodeAttribute(n, "type", t.TypeName);
                        // The icon key is the lowercase form of TypeName.
                        writeNodeAttribute(n, "_icon", t.TypeName.ToLower());
                    }
                    if (n is Method)
                    {
                        Method m = n as Method;

                        writeNodeAttribute(n, "name", m.Name);
                        writeNodeAttribute(n, "type", "Method");

                        // complexity is written only when a MethodMetric exists; fanin and fanout
                        // are the sizes of the incoming and outgoing reference lists.
                        MethodMetric mm = (MethodMetric)m.Metrics.Find(x => x is MethodMetric);
                        if (mm != null) 
                        {
                            writeNodeAttribute(n, "complexity", mm.Complexity);
                        }
                        writeNodeAttribute(n, "fanin", m.IncomingReferences.Count);
                        writeNodeAttribute(n, "fanout", m.References.Count);
                        writeNodeAttribute(n, "_icon", "method");
                    }
                    if (n is Field)
                    {
                        Field f = n as Field;

                        writeNodeAttribute(n, "name", f.Name);
                        writeNodeAttribute(n, "type", "Field");
                        writeNodeAttribute(n, "fanin", f.IncomingReferences.Count);
                        writeNodeAttribute(n, "_icon", "field");
                    }
                    if (n is Property)
                    {
                        Property p = n as Property;

                        writeNodeAttribute(n, "name", p.Name);
                        writeNodeAttribute(n, "type", "Property");

                        // A property folds in every descendant method. Example: own fanin 1 plus
                        // methods with 2 and 3 incoming references gives 6. complexity starts at
                        // 0, so it is written as 0 when no metrics exist.
                        Int32 fanin = p.IncomingReferences.Count;
                        Int32 fanout = p.References.Count;
                        Int32 complexity = 0;

                        foreach (Node c in n.GetAllChildren().Where(x => x is Method))
                        {
                            Method m = c as Method;
                            fanin += m.GetIncomingReferences().Count();
                            fanout += m.GetReferences().Count();

                            MethodMetric mm = (MethodMetric)m.Metrics.Find(x=>x is MethodMetric);
                            if (mm != null) 
                            {
                                complexity += mm.Complexity;
                            }
                            // The folded method's references become the property's edges, and
                            // cascade = false below keeps it from being written as a node.
                            parsed.Add(c);
                        }

                        writeNodeAttribute(n, "fanin", fanin);
                        writeNodeAttribute(n, "fanout", fanout);
                        writeNodeAttribute(n, "complexity", complexity);
                        writeNodeAttribute(n, "_icon", "property");

                        cascade = false;
                    }

                    // Write outgoing references
                    HashSet<Tuple<Node, String>> refs = new HashSet<Tuple<Node, String>>();
                    foreach (Node child in parsed)
                    {
                        foreach (Reference r in child.GetReferences())
                        {
                            // Unresolved references produce no edge.
                            if (r.ResolvedNode != null)
                            {
                                Node to = r.ResolvedNode;

                                // A target inside a property is redirected to the property,
                                // matching the folding above; inherits/implements edges are kept
                                // only when the configuration enables them.
                                if (to.GetParentNode() != null  && to.GetParentNode() is Property)
                                    to = to.GetParentNode();

                                if (( r.Type != "inherits" && r.Type != "implements") || m_Configuration.WriteInheritanceRelations)
                                    refs.Add(new Tuple<Node,String>(to, r.Type));
                            }
                        }
                    }

                    foreach (Tuple<Node, String> target in refs)
                    {
                        Node from = n;
                        Node to = target.First;

                        // A target two levels below a property, reached through ParentNode, is
                        // also redirected to the property.
                        if (to.ParentNode.ParentNode is Property)
                            to = to.ParentNode.ParentNode;

                        if (from != null && to != null)
                        {
                            // The same pair always gets the same eid, so different reference kinds
                            // to one target become several "type" rows on one edge.
                            Int32 eid = getIdForEdge(from, to);
                            writeEdgeAttribute(eid, "type", target.Second);
                        }
                    }
                    
                    // Cascade
                    if (cascade)
                        foreach (Node on in n.GetChildren())
                            queue.Enqueue(on);
                }
            }

            // The commit and close happen only here, after every unit has been walked.
            closeDatabase();
        }
    }
    /// <summary>
    /// Serializes the whole dataset to the configured path in one call, with no per-node walk.
    /// </summary>
    public class XMLWriter : Writer
    {
        XMLFormat m_Configuration;

        public XMLWriter(XMLFormat p_Configuration)
        {
            m_Configuration = p_Configuration;
        }

        public override void write(Dataset dataset)
        {
            Console.WriteLine("***STATUS: Writing XML to {0}", m_Configuration.Path);

            NorviRo.Common.Serializer.serializeToFile(dataset, m_Configuration.Path );
        }
    }
}
