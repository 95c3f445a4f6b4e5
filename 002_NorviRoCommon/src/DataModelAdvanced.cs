using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace NorviRo.Common
{
    public class Serializer
    {
        /// <summary>
        /// serializes the object as XML into a memory stream
        /// </summary>
        public static MemoryStream serializeToMemoryStream(object o)
        {
            XmlSerializer xser = new XmlSerializer(o.GetType());
            MemoryStream stream = new MemoryStream();
            xser.Serialize(stream, o);
            stream.Flush();
            // Rewinds so callers read the XML from the start.
            stream.Position = 0;
            return stream;
        }

        public static string serializeToString(object o)
        {
            var ms = serializeToMemoryStream(o);
            byte[] data = new byte[ms.Length];
            // Decodes the whole buffer as UTF-8, which matches the XmlSerializer default encoding
            // for streams, leaving out the byte-order mark the serializer writes first.
            ms.Read(data, 0, (int)ms.Length);
            return Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        }

        public static void serializeToFile(object o, string filepath)
        {
            int buffersize = 256;
            int bytesRead = 0;
            byte[] buffer = new byte[buffersize];

            Stream stream = serializeToMemoryStream(o);

            using (FileStream fs = new FileStream(filepath, FileMode.Create))
            {
                // Copies in 256-byte blocks and stops after the first short or empty read.
                do
                {
                    bytesRead = stream.Read(buffer, 0, buffersize);

                    if (bytesRead != 0)
                    {
                        fs.Write(buffer, 0, bytesRead);
                    }
                    else break;
                } while (bytesRead == buffersize);

                fs.Close();
            }
        }

        public static T deserialize<T>(Stream stream)
        {
            XmlSerializer xser = new XmlSerializer(typeof(T));
            return (T)xser.Deserialize(stream);
        }
    }

    /// <summary>
    /// Root of the data model, represents the result of a static code analysis session
    /// </summary>
    [Serializable]
    public class Dataset
    {
        [XmlElement("AnalysisUnit")]
        public List<AnalysisUnit> Units = new List<AnalysisUnit>();

        /// <summary>
        /// Adds the unit as it was read; ParentNode links and IsExternal stay unset, since they are
        /// not serialized.
        /// </summary>
        public AnalysisUnit Import(string path)
        {
            using (Stream stream = new FileStream(path, FileMode.Open))
            {
                var result = Serializer.deserialize<AnalysisUnit>(stream);
                Units.Add(result);
                return result;
            }
        }

        public static Dataset deserialize(string path)
        {
            using (Stream stream = new FileStream(path, FileMode.Open))
            {
                XmlSerializer xser = new XmlSerializer(typeof(Dataset));
                var res = (Dataset)xser.Deserialize(stream);
                return res;
            }
        }

        /// <summary>
        /// resolves all links between nodes
        /// </summary>
        public void Prepare()
        {
            var refres = new ReferenceResolver(this, new ReferenceResolverConfiguration());
            refres.ResolveReferences();
        }

        public XPathNavigator CreateNavigator()
        {
            XPathNavigator navigator;
            {
                var tStream = Serializer.serializeToMemoryStream(this);

                //create a document
                XPathDocument xPath = new XPathDocument(tStream);

                //create a navigator
                navigator = xPath.CreateNavigator();
            }
            return navigator;
        }

        /// <summary>
        /// Gathers every node of the non-master units by Id, keeping the first node for each Id,
        /// then adds that node as a child of every node in the master units with an equal Id.
        /// Nodes without an Id, such as the units themselves, are skipped.
        /// </summary>
        public void MergeHierarchySlaves()
        {
            //
            //find all the hierarchy slaves and put their nodes in a big map
            //

            var nodes = new Dictionary<Id, Node>();

            foreach (var slave in Units.Where(x => !x.IsHierarchyMaster))
            {
                foreach (var child in slave.GetAllChildren())
                {
                    // Uses Id equality, so nodes that differ only in parameter lists can match
                    // when either side lacks them.
                    if (child.Id != null && !nodes.ContainsKey(child.Id))
                        nodes[child.Id] = child;
                }
            }

            //nothing to do
            if (nodes.Count == 0) return;

            //
            // add all the orphan nodes to their master
            //

            // Listed before any node moves, so the nodes added below are not walked again.
            foreach (var child in Units.Where(x => x.IsHierarchyMaster).SelectMany(x => x.GetAllChildren()).ToList())
            {
                if (child.Id != null && nodes.ContainsKey(child.Id))
                {
                    var similarNode = nodes[child.Id];
                    child.AddChild(similarNode);
                }
            }
        }
    }
}
