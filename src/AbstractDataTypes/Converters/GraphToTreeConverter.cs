/*
 * Turns a read-only graph into a tree by a depth-first walk over Edges starting at a chosen root
 * vertex. The pre-conditions run before anything is built, the post-conditions run on the finished
 * tree, and a failure in either throws VeosCoreException carrying the failing result's
 * ErrorMessage. The graph's Comparer is used both for the visited set and for the new tree, so
 * vertices are identified by data equality rather than by reference. Each vertex becomes a node
 * under the first parent from which the walk reaches it.
 */
using System;
using System.Collections.Generic;
using torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Comparer;
using torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Converters.Conditions;
using torneTec.Veos.Libraries.VeosCore.Exceptions;

namespace torneTec.Veos.Libraries.VeosCore.AbstractDataTypes.Converters
{
    internal sealed class GraphToTreeConverter<T> : IGraphTreeConverter<T>
    {
        internal GraphToTreeConverter(IConversionPreConditions<T> preConversionConditions, IConversionPostConditions<T> postConversionConditions)
        {
            // The same object may be passed for both parameters; the factory does exactly that.
            this.PreConditions = preConversionConditions ?? throw new ArgumentNullException(nameof(preConversionConditions));
            this.PostConditions = postConversionConditions ?? throw new ArgumentNullException(nameof(postConversionConditions));
        }

        public IConversionPreConditions<T> PreConditions { get; }

        public IConversionPostConditions<T> PostConditions { get; }

        public ITree<T> CreateTree(IReadOnlyGraph<T> graph, IVertex<T> root)
        {
            if (graph == null)
            {
                throw new ArgumentNullException(nameof(graph));
            }
            else if(root == null)
            {
                throw new ArgumentNullException(nameof(root));
            }

            // Graph, then root, then the pair; each later check is combined with the earlier
            // result, and the false result that comes out supplies the exception message.
            var preConditionsResult = this.PreConditions.FulfillsConditions(graph);
            preConditionsResult = preConditionsResult
                && this.PreConditions.FulfillsConditions(root);
            preConditionsResult = preConditionsResult
                && this.PreConditions.FulfillsConditions(root, graph);

            if (!preConditionsResult)
            {
                throw new VeosCoreException(preConditionsResult.ErrorMessage);
            }

            // Vertices with equal Data count as visited, which stops cycles and duplicate paths.
            // For example, with edges A→B, A→C and C→B, the walk visits A, B, C and skips B under
            // C, giving A with children B and C.
            var visitedVertices = new HashSet<IVertex<T>>(new VertexContentComparer<T>(graph.Comparer));
            var tree = new Tree<T>(root.Data, graph.Comparer);

            // A root without an Edges entry leaves the tree as its single root node.
            if (graph.Edges.ContainsKey(root))
            {
                this.ConvertVertexToNode(root, tree.Root, graph, visitedVertices);
            }

            // The order is tree, root node, graph against tree, root against tree, and root node
            // against the source vertex.
            var postConditionsResult = this.PostConditions.FulfillsConditions(tree);
            postConditionsResult = postConditionsResult
                && this.PostConditions.FulfillsConditions(tree.Root);
            postConditionsResult = postConditionsResult
                && this.PostConditions.FulfillsConditions(graph, tree);
            postConditionsResult = postConditionsResult
                && this.PostConditions.FulfillsConditions(tree.Root, tree);
            postConditionsResult = postConditionsResult
                && this.PostConditions.FulfillsConditions(tree.Root, root);
            if (!postConditionsResult)
            {
                throw new VeosCoreException(postConditionsResult.ErrorMessage);
            }

            return tree;
        }

        /// <summary>
        /// Recursive depth-first step whose recursion depth grows with the longest unvisited path.
        /// The vertex is marked before its children are visited, so an edge back to an ancestor is
        /// skipped.
        /// </summary>
        private void ConvertVertexToNode(IVertex<T> vertex, INode<T> node, IReadOnlyGraph<T> graph, ISet<IVertex<T>> visitedNodes)
        {
            visitedNodes.Add(vertex);

            if (graph.Edges.TryGetValue(vertex, out var childVertices))
            {
                foreach (var childVertex in childVertices)
                {
                    if (!visitedNodes.Contains(childVertex))
                    {
                        var correlatingNode = node.AddChildNode(childVertex.Data);
                        this.ConvertVertexToNode(childVertex, correlatingNode, graph, visitedNodes);
                    }
                }
            }
        }
    }
}
