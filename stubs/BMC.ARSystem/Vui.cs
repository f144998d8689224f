// Stand-in for the AR System client API's Vui: one view of a form.
namespace BMC.ARSystem
{
    public class Vui
    {
        internal Vui(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
