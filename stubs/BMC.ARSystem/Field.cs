// Stand-in for the AR System client API's field classes. The server file's type attribute
// names the class, and GetFriendlyFieldType shows that name.
namespace BMC.ARSystem
{
    public abstract class Field
    {
        public string Name { get; internal set; }
        public uint FieldId { get; internal set; }

        /// <summary>
        /// True for fields that hold entry data; trim and control fields only lay out a form.
        /// </summary>
        public virtual bool IsDataField()
        {
            return true;
        }

        public override string ToString()
        {
            return Name;
        }
    }

    public class CharacterField : Field { }
    public class IntegerField : Field { }
    public class DateTimeField : Field { }
    public class DiaryField : Field { }

    public class SelectionField : Field
    {
        /// <summary>
        /// Holds the field's SelectionLimit.
        /// </summary>
        public object Limit { get; internal set; }
    }

    public class TrimField : Field
    {
        public override bool IsDataField() { return false; }
    }

    public class ControlField : Field
    {
        public override bool IsDataField() { return false; }
    }
}
