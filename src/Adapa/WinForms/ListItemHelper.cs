// An item of a list or combo box: the text it shows and the object it stands for.
using System.Collections;
using System.Collections.Generic;

namespace Adapa.WinForms
{
    public class ListItemHelperBase<TName, TPayload>
    {
        public ListItemHelperBase(TName name, TPayload payload)
        {
            Name = name;
            Payload = payload;
        }

        public TName Name { get; }
        public TPayload Payload { get; }

        public override string ToString()
        {
            return Name == null ? "" : Name.ToString();
        }

        // The item of items that stands for payload, or null.
        public static ListItemHelperBase<TName, TPayload> FindHelperInList(IEnumerable items, TPayload payload)
        {
            foreach (object item in items)
            {
                if (item is ListItemHelperBase<TName, TPayload> helper && EqualityComparer<TPayload>.Default.Equals(helper.Payload, payload))
                {
                    return helper;
                }
            }
            return null;
        }
    }

    public class ListItemHelper<TPayload> : ListItemHelperBase<string, TPayload>
    {
        public ListItemHelper(string name, TPayload payload) : base(name, payload)
        {
        }
    }
}
