/*
 * Tests for the directed graph, the mutable and read-only trees, and the graph-to-tree converters.
 * The graph tests add edges by vertex data, then check direct versus transitive reachability and
 * what removals take with them. The tree tests check recursive search, what each read-only view
 * copies, and that the three traversals give fixed orders and can be enumerated again or reset.
 * Two private types implement the tree interfaces without the library's node classes, so copying a
 * foreign tree can be tested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Veos.Libraries.VeosCore.AbstractDataTypes;
using torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Converters;
using torneTec.Veos.Libraries.VeosCore.Exceptions;
using Xunit;

namespace torneTec.Veos.Libraries.VeosCore.Tests
{
    public class GraphTreeTests
    {
        [Fact]
        public void GraphKnowsDirectAndIndirectConnections()
        {
            // Edges are directed: A→B, B→C and C→A form a cycle, and D has no edges.
            var graph = new Graph<string>();
            graph.AddEdge("A", "B");
            graph.AddEdge("B", "C");
            graph.AddEdge("C", "A");
            graph.AddVertex("D");

            Assert.True(graph.ContainsVertex("D"));
            Assert.True(graph.AreVerticesConnected("A", "B"));
            // Without the transitive flag only a direct edge counts, so A to C is false. With the
            // flag, A reaches C through B and reaches itself around the cycle, while the isolated
            // D stays unreachable.
            Assert.False(graph.AreVerticesConnected("A", "C"));
            Assert.True(graph.AreVerticesConnected("A", "C", true));
            Assert.True(graph.AreVerticesConnected("A", "A", true));
            Assert.False(graph.AreVerticesConnected("A", "D", true));
            // Edges maps each source vertex to its targets, and A's only target is B.
            Assert.Equal(new[] { "B" }, graph.Edges.Single(edge => edge.Key.Data == "A").Value.Select(vertex => vertex.Data));
        }

        [Fact]
        public void GraphRemovesEdgesAndVertices()
        {
            var graph = new Graph<string>();
            graph.AddEdge("A", "B");
            graph.AddEdge("A", "C");
            graph.AddEdge("B", "C");

            // RemoveEdge reports whether an edge was removed, so the second call returns false.
            Assert.True(graph.RemoveEdge("A", "B"));
            Assert.False(graph.RemoveEdge("A", "B"));
            Assert.False(graph.AreVerticesConnected("A", "B"));
            Assert.True(graph.AreVerticesConnected("A", "C"));

            // Removing B also drops B→C, while A→C stays.
            Assert.True(graph.RemoveVertex("B"));
            Assert.False(graph.RemoveVertex("B"));
            Assert.False(graph.ContainsVertex("B"));

            // B gets an outgoing and an incoming edge again. Removing the vertex must drop both,
            // so a newly added B has no edge from C.
            graph.AddEdge("B", "A");
            graph.AddEdge("C", "B");
            Assert.True(graph.RemoveVertex("B"));
            graph.AddVertex("B");
            Assert.False(graph.AreVerticesConnected("C", "B"));
            Assert.True(graph.AreVerticesConnected("A", "C"));

            graph.ClearVertices();
            Assert.Empty(graph.Vertices);
        }

        [Fact]
        public void ClearEdgesKeepsTheVertices()
        {
            var graph = new Graph<string>();
            graph.AddEdge("A", "B");

            graph.ClearEdges();

            Assert.Equal(2, graph.Vertices.Count);
            Assert.False(graph.AreVerticesConnected("A", "B"));
        }

        [Fact]
        public void ReadOnlyGraphIsACopy()
        {
            // The case-insensitive comparer carries over to the read-only copy, so 'a' and 'b'
            // still match there.
            var graph = new Graph<string>(StringComparer.OrdinalIgnoreCase);
            graph.AddEdge("A", "B");

            // AsReadOnly takes a snapshot: adding B→C and removing A→B afterwards does not reach
            // the copy.
            var copy = graph.AsReadOnly();
            graph.AddEdge("B", "C");
            graph.RemoveEdge("A", "B");

            Assert.IsType<ReadOnlyGraph<string>>(copy);
            Assert.True(copy.AreVerticesConnected("a", "b"));
            Assert.False(copy.ContainsVertex("C"));
            // A Graph built from the read-only one takes over its edge.
            Assert.True(new Graph<string>(copy).AreVerticesConnected("A", "B"));
        }

        [Fact]
        public void TreeFindsAndRemovesNodesDeepInTheTree()
        {
            var tree = new Tree<string>("A");
            var b = tree.Root.AddChildNode("B");
            // The resulting tree is A → B → {C → D, E}, so D sits two levels below B.
            b.AddChildNode("C").AddChildNode("D");
            b.AddChildNode("E");

            Assert.True(tree.Contains("A"));
            Assert.True(tree.Contains("D"));
            // ContainsChildNode searches all descendants but not the node's own data, so the root
            // does not contain A.
            Assert.True(tree.Root.ContainsChildNode("D"));
            Assert.False(tree.Root.ContainsChildNode("A"));

            // Removing C takes its subtree, including D, with it. A value that is missing returns
            // false.
            Assert.True(tree.Root.RemoveChildNode("C"));
            Assert.False(tree.Contains("D"));
            Assert.True(tree.Contains("E"));
            Assert.False(tree.Root.RemoveChildNode("X"));

            b.ClearChildNodes();
            Assert.False(tree.Contains("E"));
        }

        [Fact]
        public void ReadOnlyTreesAreDeepCopies()
        {
            var tree = new Tree<string>("A");
            var b = tree.Root.AddChildNode("B");
            // Three snapshots are taken before the edits: the whole tree, the subtree at B, and
            // the root node alone.
            var readOnly = tree.AsReadOnly();
            var subTree = ((Node<string>)b).AsReadOnlySubTree();
            var shallow = ((Node<string>)tree.Root).AsReadOnly();

            b.AddChildNode("C");
            tree.Root.AddChildNode("D");

            Assert.IsType<ReadOnlyTree<string>>(readOnly);
            Assert.False(readOnly.Contains("C"));
            Assert.False(readOnly.Contains("D"));
            Assert.False(subTree.ContainsChildNode("C"));
            // The node-level snapshot copies only the root's own child list: D, added to the root
            // later, is missing, yet C, added under the shared B, is visible. AsReadOnlySubTree
            // copied B's children as well, so C is absent there.
            Assert.True(shallow.ContainsChildNode("C"));
            Assert.False(shallow.ContainsChildNode("D"));
        }

        [Fact]
        public void AnyTreeBecomesAReadOnlyDeepCopy()
        {
            var root = new OwnNode("A");
            root.AddChildNode("B").AddChildNode("C");
            // Neither OwnTree nor OwnNode is a library type, so AsReadOnly has to build its copy
            // through the interfaces.
            ITree<string> tree = new OwnTree(root);

            var readOnly = tree.AsReadOnly();
            // Clearing the original after copying must leave the copy holding A, B and C in
            // pre-order.
            root.ClearChildNodes();

            Assert.IsType<ReadOnlyNode<string>>(readOnly.Root);
            Assert.Equal(new[] { "A", "B", "C" }, readOnly.TraversePreOrderDepthFirst());
        }

        [Fact]
        public void ReadOnlyTreeIsBuiltFromNodes()
        {
            // Contains and ContainsData use the comparer passed in, so 'a' and 'b' match.
            var tree = new ReadOnlyTree<string>("A", StringComparer.OrdinalIgnoreCase, new[] { new ReadOnlyNode<string>("B", StringComparer.OrdinalIgnoreCase) });

            Assert.True(tree.Contains("a"));
            Assert.True(tree.Contains("b"));
            Assert.True(tree.Root.ContainsData("A"));
            Assert.False(tree.Contains("C"));
        }

        [Fact]
        public void TraversalsVisitInTheirOrderEachTime()
        {
            var tree = new Tree<int>(1);
            var two = tree.Root.AddChildNode(2);
            two.AddChildNode(4);
            two.AddChildNode(5);
            // The tree is 1 with children 2 (with 4 and 5) and 3 (with 6).
            tree.Root.AddChildNode(3).AddChildNode(6);

            var preOrder = tree.TraversePreOrderDepthFirst();
            var breadthFirst = tree.TraverseBreadthFirst();
            var postOrder = tree.TraversePostOrderDepthFirst();

            // Each traversal object is compared twice to show that every enumeration starts again
            // from the root.
            for (var pass = 0; pass < 2; pass++)
            {
                Assert.Equal(new[] { 1, 2, 4, 5, 3, 6 }, preOrder);
                Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, breadthFirst);
                Assert.Equal(new[] { 4, 5, 2, 6, 3, 1 }, postOrder);
            }

            foreach (var traversal in new[] { preOrder, breadthFirst, postOrder })
            {
                // After the last element MoveNext stays false. Reset starts over, so the first
                // element is yielded again.
                using (var enumerator = traversal.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                    }

                    Assert.False(enumerator.MoveNext());
                    enumerator.Reset();
                    Assert.True(enumerator.MoveNext());
                    Assert.Equal(traversal.First(), enumerator.Current);
                }
            }
        }

        [Fact]
        public void EveryConverterGivesTheSameTreeOfAReachableGraph()
        {
            var graph = new Graph<string>();
            var root = graph.AddVertex("A");
            graph.AddEdge("A", "B");
            graph.AddEdge("A", "C");
            graph.AddEdge("C", "D");
            // D→A closes a cycle back to the root, yet every converter must yield A, B, C, D with
            // each vertex once.
            graph.AddEdge("D", "A");
            var factory = new GraphTreeConverterFactory();

            foreach (var converter in new[] { factory.CreateUncheckedGraphTreeConverter<string>(), factory.CreateSimpleGraphTreeConverter<string>(), factory.CreateFullCheckedGraphTreeConverter<string>() })
            {
                var tree = converter.CreateTree(graph, root);

                Assert.Equal(new[] { "A", "B", "C", "D" }, tree.TraversePreOrderDepthFirst());
            }
        }

        [Fact]
        public void CheckedConvertersRefuseAVertexTheRootCannotReach()
        {
            var graph = new Graph<string>();
            var root = graph.AddVertex("A");
            graph.AddEdge("A", "B");
            // E has an edge into A but none from A, so the root cannot reach E.
            graph.AddEdge("E", "A");
            var factory = new GraphTreeConverterFactory();

            // The unchecked converter silently leaves E out. The simple check reports only that
            // vertices are missing, while the full check names the unreachable vertex and the
            // root.
            var uncheckedTree = factory.CreateUncheckedGraphTreeConverter<string>().CreateTree(graph, root);
            var simple = Assert.Throws<VeosCoreException>(() => factory.CreateSimpleGraphTreeConverter<string>().CreateTree(graph, root));
            var full = Assert.Throws<VeosCoreException>(() => factory.CreateFullCheckedGraphTreeConverter<string>().CreateTree(graph, root));

            Assert.Equal(new[] { "A", "B" }, uncheckedTree.TraverseBreadthFirst());
            Assert.Equal("The tree does not contain all vertices.", simple.Message);
            Assert.Equal("Vertex E cannot be reached from vertex A", full.Message);
            // A null root throws ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => factory.CreateUncheckedGraphTreeConverter<string>().CreateTree(graph, null));
        }

        /// <summary>
        /// A caller's own node type, which is no <see cref="Node{T}"/>.
        /// </summary>
        private sealed class OwnNode : INode<string>
        {
            /// <summary>
            /// One list backs both ChildNodes properties, so the mutable and read-only views show
            /// the same children.
            /// </summary>
            private readonly List<OwnNode> children = new List<OwnNode>();

            public OwnNode(string data)
            {
                Data = data;
            }

            public string Data { get; }

            public IReadOnlyCollection<INode<string>> ChildNodes => children;

            IReadOnlyCollection<IReadOnlyNode<string>> IReadOnlyNode<string>.ChildNodes => children;

            public INode<string> AddChildNode(string nodeData)
            {
                var child = new OwnNode(nodeData);
                children.Add(child);
                return child;
            }

            public void ClearChildNodes() => children.Clear();

            /// <summary>
            /// Removes every direct child with matching data and reports whether any was removed.
            /// </summary>
            public bool RemoveChildNode(string nodeData) => children.RemoveAll(child => child.Data == nodeData) > 0;

            /// <summary>
            /// Searches descendants recursively and leaves out the node's own data, like the
            /// library's ContainsChildNode.
            /// </summary>
            public bool ContainsChildNode(string nodeData) => children.Any(child => child.Data == nodeData || child.ContainsChildNode(nodeData));

            public bool ContainsData(string nodeData) => Data == nodeData;
        }

        private sealed class OwnTree : ITree<string>
        {
            public OwnTree(INode<string> root)
            {
                Root = root;
            }

            public INode<string> Root { get; }

            IReadOnlyNode<string> IReadOnlyTree<string>.Root => Root;

            public IEqualityComparer<string> Comparer => StringComparer.Ordinal;

            /// <summary>
            /// Checks the root's own data first, then its descendants.
            /// </summary>
            public bool Contains(string nodeData) => Root.ContainsData(nodeData) || Root.ContainsChildNode(nodeData);
        }
    }
}
