// Stand-in for the AR System client API's Server: a server here is an XML server file
// (see demo.xml), read at Login in place of a connection to an AR System server.
using System;
using System.Collections;
using System.Xml;

namespace BMC.ARSystem
{
    public class Server
    {
        private XmlDocument serverFile_;

        /// <summary>
        /// Reads the server file at the path given as server. Throws when it cannot be read or no
        /// user in it has that name and password.
        /// </summary>
        public void Login(string server, string user, string password)
        {
            serverFile_ = null;
            XmlDocument serverFile = new XmlDocument();
            serverFile.Load(server);
            foreach (XmlElement account in serverFile.SelectNodes("/server/user"))
            {
                if (account.GetAttribute("name") == user && account.GetAttribute("password") == password)
                {
                    serverFile_ = serverFile;
                    return;
                }
            }
            throw new UnauthorizedAccessException("Authentication failed for user \"" + user + "\".");
        }

        public ArrayList GetListForm()
        {
            return Names(Forms());
        }

        /// <summary>
        /// The form's fields keyed by field id, in id order.
        /// </summary>
        public IDictionary GetAllFields(string formName)
        {
            SortedList fields = new SortedList();
            foreach (XmlElement element in Form(formName).SelectNodes("field"))
            {
                Field field = ReadField(element);
                fields.Add(field.FieldId, field);
            }
            return fields;
        }

        public Field GetField(string formName, uint fieldId)
        {
            foreach (XmlElement element in Form(formName).SelectNodes("field"))
            {
                if (element.GetAttribute("id") == fieldId.ToString())
                    return ReadField(element);
            }
            throw new ArgumentException("Field " + fieldId + " does not exist on form \"" + formName + "\".");
        }

        public ArrayList GetListMenu(string formName)
        {
            return Names(Form(formName).SelectNodes("menu"));
        }

        public ArrayList GetListActiveLink(string formName)
        {
            return Names(Form(formName).SelectNodes("activelink"));
        }

        public ArrayList GetListVui(string formName)
        {
            ArrayList vuis = new ArrayList();
            foreach (XmlElement element in Form(formName).SelectNodes("vui"))
                vuis.Add(new Vui(element.GetAttribute("name")));
            return vuis;
        }

        public ArrayList ExpandMenu(string menuName)
        {
            foreach (XmlElement form in Forms())
            {
                foreach (XmlElement menu in form.SelectNodes("menu"))
                {
                    if (menu.GetAttribute("name") == menuName)
                        return ReadMenuItems(menu);
                }
            }
            throw new ArgumentException("Menu \"" + menuName + "\" does not exist on the server.");
        }

        private XmlNodeList Forms()
        {
            if (serverFile_ == null)
                throw new InvalidOperationException("Not logged in to a server.");
            return serverFile_.SelectNodes("/server/form");
        }

        private XmlElement Form(string formName)
        {
            foreach (XmlElement form in Forms())
            {
                if (form.GetAttribute("name") == formName)
                    return form;
            }
            throw new ArgumentException("Form \"" + formName + "\" does not exist on the server.");
        }

        private static ArrayList Names(XmlNodeList elements)
        {
            ArrayList names = new ArrayList();
            foreach (XmlElement element in elements)
                names.Add(element.GetAttribute("name"));
            return names;
        }

        /// <summary>
        /// The type attribute names the Field subclass. A selection field's value elements give
        /// its limit: in CUSTOM style the labels, otherwise each label with its number attribute.
        /// </summary>
        private static Field ReadField(XmlElement element)
        {
            Type fieldType = typeof(Field).Assembly.GetType("BMC.ARSystem." + element.GetAttribute("type"));
            if (fieldType == null || !fieldType.IsSubclassOf(typeof(Field)))
                throw new FormatException("Unknown field type \"" + element.GetAttribute("type") + "\".");
            Field field = (Field)Activator.CreateInstance(fieldType);
            field.Name = element.GetAttribute("name");
            field.FieldId = uint.Parse(element.GetAttribute("id"));
            SelectionField selectionField = field as SelectionField;
            if (selectionField != null)
            {
                SelectionLimit limit = new SelectionLimit((SelectionLimit.LimitStyle)Enum.Parse(typeof(SelectionLimit.LimitStyle), element.GetAttribute("style")));
                foreach (XmlElement value in element.SelectNodes("value"))
                {
                    if (limit.Style == SelectionLimit.LimitStyle.CUSTOM)
                        limit.Values.Add(value.InnerText);
                    else
                        limit.Values.Add(new object[] { value.InnerText, int.Parse(value.GetAttribute("number")) });
                }
                selectionField.Limit = limit;
            }
            return field;
        }

        private static ArrayList ReadMenuItems(XmlElement parent)
        {
            ArrayList items = new ArrayList();
            foreach (XmlElement item in parent.SelectNodes("item"))
                items.Add(new MenuItem(item.GetAttribute("label"), item.SelectNodes("item").Count > 0 ? ReadMenuItems(item) : null));
            return items;
        }
    }
}
