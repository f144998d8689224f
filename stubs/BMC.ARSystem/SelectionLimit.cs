// Stand-in for the AR System client API's SelectionLimit: a selection field's labels and numbers.
using System.Collections;

namespace BMC.ARSystem
{
    public class SelectionLimit
    {
        public enum LimitStyle { CUSTOM, REGULAR }

        internal SelectionLimit(LimitStyle style)
        {
            Style = style;
            Values = new ArrayList();
        }

        public LimitStyle Style { get; private set; }

        /// <summary>
        /// In CUSTOM style the label strings, each label's number being its position; otherwise
        /// object[] { label, number }.
        /// </summary>
        public ArrayList Values { get; private set; }
    }
}
