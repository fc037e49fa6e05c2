/*
 * Plain, non-virtual menu node; the constructor starts SubGroupMenus as an empty list, so children
 * can be added without a null check.
 */
using System.Collections.Generic;

namespace Domain
{
    public class GroupMenu
    {
        public GroupMenu()
        {
            SubGroupMenus = new List<GroupMenu>();
        }

        public int ID { get; set; }
        public string Name { get; set; }
        public int Sort { get; set; }
        public IList<GroupMenu> SubGroupMenus { get; set; }
    }
}
