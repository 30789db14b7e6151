using System.Collections;
using System.Collections.Generic;
using RegistryImport.DataExport;

namespace RegistryImport.Tools
{
    /// <summary>
    /// Orders groups so that top-level groups come first, then subgroups grouped by parent Id, then
    /// by the group's own Id. Sort then rebuilds the list depth-first from the top-level groups.
    /// </summary>
    class GroupComparer : IComparer
    {    
        /// <summary>
        /// Porównaj grupe po identyfikatorze rodzica (jeżeli rodzica nie ma, to bedzie to grupa wierzchnia)
        /// </summary>
        /// <param name="g1"></param>
        /// <param name="g2"></param>
        /// <returns></returns>
        private int CompareByParent(Group g1, Group g2)
        {
            int result = 0;

            // zawsze grupy wierzchnie powinny "ciagnac" za soba podgrupy, wiec poniżej załatwiam uporzadkowanie struktury
            if (g1.Parent == null && g2.Parent != null) // g1 jest grupà wierzchnià, g2 ma ojca
            {
                result = -1;
            }
            else
                if (g1.Parent != null && g2.Parent == null) // g1 ma ojca, g2 jest grupà wierzchnià
                {
                    result = 1;
                }
            if (g1.Parent != null && g2.Parent != null) // oba grupy mają ojca
            {
                // Subgroups are ordered by their parent's Id, not by the parent's position in the
                // tree.
                if (g1.Parent.Id < g2.Parent.Id)
                {
                    result = -1;
                }
                else if (g1.Parent.Id > g2.Parent.Id)
                {
                    result = 1;
                }
            }   
            return result;
        }

        /// <summary>
        /// Porównaj grupę po identyfikatorze
        /// </summary>
        /// <param name="g1"></param>
        /// <param name="g2"></param>
        /// <returns></returns>
        private int CompareById(Group g1, Group g2)
        {
            int result = 0;
            if (g1.Id < g2.Id)
            {
                result = -1;
            }
            else if (g1.Id > g2.Id)
            {
                result = 1;
            }   
            return result;
        }

        /// <summary>
        /// Uporzadkuj podgrupy danej grupy
        /// </summary>
        /// <param name="group">rodzic</param>
        /// <param name="sortedGroups">posortowane grupy szkoły</param>
        private void SortGroupChildren(Group group, List<Group> sortedGroups)
        {
            // Children are added in their list order, each followed by its whole subtree, so every
            // parent comes before its subgroups.
            if (group.Children.Count > 0)
            {
                foreach(var g in group.Children)
                {
                    sortedGroups.Add(g);
                    SortGroupChildren(g, sortedGroups);
                }
            }
        }

        /// <summary>
        /// Porównaj grupy (sortuj wg ojca a następnie wg id grup)
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(object x, object y)
        {
            Group g1 = null;
            if (x is Group)
            {
                g1 = x as Group;
            }
            else
            {
                // Passing null or an object that is not a Group throws, so a list passed in must
                // hold only Group instances.
                throw new System.ArgumentException("Object is not of type Group.");
            }

            Group g2 = null;
            if (y is Group)
            {
                g2 = y as Group;
            }
            else
            {
                throw new System.ArgumentException("Object is not of type Group.");
            }
            
            int result = CompareByParent(g1, g2);
            if (result == 0)
            {
                result = CompareById(g1, g2);
            }
            return result;
        }

        /// <summary>
        /// Posortuj grupy
        /// </summary>
        public void Sort(List<Group> groups)
        {
            List<Group> sortedGroups = new List<Group>();
            // After sorting, the groups without a parent come first, so the loop below can stop at
            // the first group that has one.
            groups.Sort(new System.Comparison<Group>(Compare));
            foreach(var g in groups)
            {
                if (g.Parent != null)
                {
                    // grupy wierzchnie występują na początku listy (sortowanie wg rodzica)
                    break;
                }
                sortedGroups.Add(g);
                SortGroupChildren(g, sortedGroups);
            }
            // The list is replaced in place. Only groups that can be reached from a top-level
            // group through Children remain in it.
            groups.Clear();
            foreach (var g in sortedGroups)
            {
                groups.Add(g);
            }
        }
    }
}
