/*
 * Holds an event name and a table of arguments keyed by strings such as "id". Reset clears only
 * the arguments and keeps the name.
 */
using System.Collections;

namespace TribeMaster.Event
{
    public class EventInfo
    {
        public string _name;

        public Hashtable _args;

        public EventInfo()
        {
            _name = string.Empty;
            _args = new Hashtable();
        }

        public void Reset()
        {
            _args.Clear();
        }
    }
}
