/*
 * Dataset.Prepare builds a resolver with a default configuration and calls ResolveReferences once.
 * That method walks every unit breadth-first, gives each node that has an Id a number, and keeps
 * the first node seen for each Id in a lookup map. It then points the references of the
 * non-external units at those nodes and records them as incoming references. Next it marks the
 * ancestors of each target, prunes unreferenced leaves when configured to, and prints the
 * unresolved references to the console.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NorviRo.Common
{
    [Serializable]
    public class ReferenceResolverConfiguration
    {
        public bool RemoveUnreferencedNodes = true;
    }

    /// <summary>
    /// Links every reference in the non-external units to the node with an equal Id, numbers nodes
    /// with Nid and, when the configuration asks for it, prunes leaves that nothing points to.
    /// </summary>
    public class ReferenceResolver
    {
        StringBuilder m_StringBuilder = new StringBuilder(128);

        Dataset m_Dataset = null;
        ReferenceResolverConfiguration m_Configuration = null;

        /// <summary>
        /// Holds every node of the non-external units, each resolved target and their ancestors;
        /// because it is a field and is never cleared, it keeps growing across calls.
        /// </summary>
        HashSet<Node> ReferencedNodes = new HashSet<Node>();

        public ReferenceResolver(Dataset p_Dataset, ReferenceResolverConfiguration p_Configuration)
        {
            m_Dataset = p_Dataset;
            m_Configuration = p_Configuration;
        }

        public void ResolveReferences()
        {
            var timer = new System.Diagnostics.Stopwatch();
            Console.WriteLine("***STATUS: Resolving references...");
            // Maps the first node seen for an Id to the later nodes that share that Id.
            var nodeMap = new Dictionary<Node, List<Node>>();

            timer.Reset();
            timer.Start();
            int nidCount = 1;

            var idMap = new Dictionary<Id, Node>();
            // Pass 0 covers the non-external units and pass 1 the external ones, so when both hold
            // an equal Id the non-external node wins the map and references resolve to it.
            for (int i = 0; i < 2; i++)
            {
                IEnumerable<AnalysisUnit> set=null;
                if(i == 0 ) set= m_Dataset.Units.Where(x => !x.IsExternal);
                else set= m_Dataset.Units.Where(x => x.IsExternal);

                foreach (var au in set)
                {
                    var pendingNodes = new Queue<Node>();

                    pendingNodes.Enqueue(au);
                    while (pendingNodes.Count != 0)
                    {
                        var node = pendingNodes.Dequeue();

                        if (i == 0) ReferencedNodes.Add(node);
                        //assign the node's nid, and setup a map from id to node
                        if (node.Id != null)
                        {
                            // Keeps an existing Nid; new numbers come from one counter that runs
                            // across both passes, so three unnumbered nodes get 1, 2 and 3.
                            if (!node.Nid.HasValue) node.Nid = nidCount++;

                            //check for duplicates
                            Node tNode = null;
                            if (idMap.TryGetValue(node.Id, out tNode))
                            {
                                nodeMap[tNode].Add(node);
                            }
                            else
                            {
                                idMap[node.Id] = node;
                                nodeMap[node] = new List<Node>();
                            }
                        }

                        foreach (var child in node.GetChildren()) pendingNodes.Enqueue(child);
                    }
                }
            }

            //do the resolving, poor man's style:
            {
                var unresolvedReferences = new HashSet<Reference>();
                int total = 0;
                foreach (var au in m_Dataset.Units.Where(x => !x.IsExternal))
                {
                    // AnalysisUnit.GetReferences walks every node of the unit, the unit included,
                    // not just the unit's own list. Every reference needs a non-null Id, because
                    // TryGetValue rejects a null key.
                    foreach (var reference in au.GetReferences())
                    {
                        total++;
                        Node tParent = null;
                        if (idMap.TryGetValue(reference.Id, out tParent))
                        {
                            reference.ResolvedNode = tParent;
                            tParent.AddIncomingReference(reference);
                            ReferencedNodes.Add(tParent);
                            if (tParent.Nid.HasValue)
                                reference.Nid = tParent.Nid;
                        }
                        else
                        {
                            unresolvedReferences.Add(reference);
                        }
                    }
                }

                //propagate queued references
                foreach (var node in ReferencedNodes.ToArray())
                {
                    var p = node;
                    while (p != null && p.ParentNode != null)
                    {
                        ReferencedNodes.Add(p);
                        p = p.GetParentNode();
                    }
                }

                //discard unreferenced nodes
                if (m_Configuration.RemoveUnreferencedNodes)
                foreach (var au in m_Dataset.Units)
                {
                    foreach (var child in au.GetLeafChildren())
                    {
                        var p = child;
                        // In external units a node's own references do not keep it. Removing a
                        // childless leaf can leave its parent empty, so the climb repeats: an
                        // unreferenced method alone under a type that is also unreferenced removes
                        // the type as well, stopping below the unit, which has no parent.
                        while (p != null && p.ParentNode != null && (au.IsExternal || p.References.Count == 0) && p.IncomingReferences.Count == 0 && p.m_Children.Count == 0)
                        {
                            p.ParentNode.m_Children.Remove(p);
                            p = p.ParentNode;
                        }
                    }
                }

                //count resolved
                if (unresolvedReferences.Count > 0)
                {
                    Console.WriteLine("***ERROR: Did not resolve {0}/{1} references.", unresolvedReferences.Count, total);
                    int i = 1;
                    foreach (var reference in unresolvedReferences)
                    {
                        Console.WriteLine("{0}. {1} ({2})", i, reference.Id.ToString(), reference.Type);

                        // Stops after printing the 100th entry.
                        if (i++ == 100) break;
                    }
                }

                Console.WriteLine("Resolution took {0} ms", timer.ElapsedMilliseconds);
            }
        }
    }
}
