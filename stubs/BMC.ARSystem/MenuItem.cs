// Stand-in for the AR System client API's MenuItem: one item of an expanded menu.
using System.Collections;

namespace BMC.ARSystem
{
    public class MenuItem
    {
        internal MenuItem(string label, ArrayList subMenu)
        {
            Label = label;
            SubMenu = subMenu;
        }

        public string Label { get; private set; }

        /// <summary>
        /// The item's own MenuItem objects, or null where it has none.
        /// </summary>
        public ArrayList SubMenu { get; private set; }
    }
}
