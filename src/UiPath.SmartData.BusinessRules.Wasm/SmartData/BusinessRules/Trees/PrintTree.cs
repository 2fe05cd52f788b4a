/*
 * Renders binary trees of printable values as text: flat pre-order and in-order strings, and a
 * level-by-level layout. The WalkTree walkers visit nodes recursively and treat a null subtree as
 * empty, so each recursion reaches the leaves without null checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UiPath.SmartData.BusinessRules.Expressions;

namespace UiPath.SmartData.BusinessRules.Trees
{
    public class PrintTree
    {
        public static string PreOrder<T, U>(IBinaryTree<T, U> tree)
            where T : IBinaryTree<T, U>
            where U : IPrintable
        {
            var sb = new StringBuilder();
            tree.PreOrder(t =>
            {
                // Nodes without a value are skipped, and the values are joined with no separator.
                if (t.Value != null)
                {
                    sb.Append(t.Value.Print());
                }
            });
            return sb.ToString();
        }

        public static string InOrder<T, U>(IBinaryTree<T, U> tree)
            where T : IBinaryTree<T, U>
            where U : IPrintable
        {
            var sb = new StringBuilder();
            tree.InOrder(t =>
            {
                if (t.Value != null)
                {
                    // Each value is preceded by a space, so the output begins with a space
                    // whenever any node has a value.
                    sb.Append(" ");
                    sb.Append(t.Value.Print());
                }
            });
            return sb.ToString();
        }

        public static string AsTree<T, U>(IBinaryTree<T, U> tree)
            where T : IBinaryTree<T, U>
            where U : IPrintable
        {

            var levels = new List<List<TreeDebug>>();

            // Records each node under its depth with a heap-style position: the root is 0, and a
            // node at index i has children at 2i and 2i+1 on the next level.
            void BuildLevels(IBinaryTree<T, U> t, int level, int index)
            {
                if (t == null)
                {
                    return;
                }

                if (levels.Count <= level)
                {
                    levels.Add(new List<TreeDebug>());
                }

                levels[level].Add(new TreeDebug(level, index, t.Value?.Print()));
                BuildLevels(t.Left, level + 1, 2 * index);
                BuildLevels(t.Right, level + 1, 2 * index + 1);
            }


            BuildLevels(tree, 0, 0);

            var maxLevel = levels.Count - 1;
            // With maxLevel 2, height is 8; it is the unit from which the spacing on every level
            // is derived.
            var height = TreeMath.Pow2(maxLevel + 1);

            var sb = new StringBuilder();

            for (var level = 0; level <= maxLevel; level++)
            {
                var currentLevel = levels[level];
                var currLevelElems = TreeMath.Pow2(level);
                // Worked for maxLevel 2: level 0 has 1 slot and 3 leading spaces; level 1 has 2
                // slots, 1 leading space and gaps of 3; level 2 has 4 slots, no leading space and
                // gaps of 1.
                var distanceMaxLevel = height / currLevelElems;
                var firstSpace = TreeMath.Pow2(maxLevel - level) - 1;

                if (firstSpace > 0)
                {
                    sb.Append(new string(' ', firstSpace));
                }

                for (var elem = 0; elem < currLevelElems; elem++)
                {
                    if (elem != 0)
                    {
                        sb.Append(new string(' ', distanceMaxLevel - 1));
                    }

                    // A position with no node, or with a node that has no printable value, prints
                    // as a single space so it still takes up its slot.
                    var value = currentLevel.FirstOrDefault(a => a.Index == elem);
                    if (string.IsNullOrEmpty(value?.Value))
                    {
                        sb.Append(" ");
                    }
                    else
                    {
                        sb.Append(value.Value);
                    }
                }
                sb.AppendLine();
            }

            return sb.ToString();
        }


        private class TreeDebug
        {

            public TreeDebug(int level, int index, string value)
            {
                Level = level;
                Index = index;
                Value = value;
            }

            public int Level { get; private set; }
            public int Index { get; private set; }
            public string Value { get; private set; }
        }
    }

    public class TreeMath
    {
        public static int Pow2(int p)
        {
            // Math.Pow returns a double, which is truncated here to int.
            return (int)Math.Pow(2, p);
        }
    }

    public static class WalkTree
    {
        public static void PreOrder<T, U>(this IBinaryTree<T, U> tree, Action<IBinaryTree<T, U>> action)
            where T : IBinaryTree<T, U>
        {
            // A null subtree does nothing, which ends the recursion at the leaves.
            if (tree == null)
            {
                return;
            }

            action(tree);
            tree.Left.PreOrder(action);
            tree.Right.PreOrder(action);
        }

        public static void InOrder<T, U>(this IBinaryTree<T, U> tree, Action<IBinaryTree<T, U>> action)
            where T : IBinaryTree<T, U>
        {
            if (tree == null)
            {
                return;

            }
            tree.Left.InOrder(action);
            action(tree);
            tree.Right.InOrder(action);
        }
    }
}
