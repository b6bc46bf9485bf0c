// Stand-in for the DeltaDNA SDK's GameEvent: an event name and the parameters added to it, kept as
// given; AddParam returns the event so calls chain.
using System.Collections.Generic;

namespace DeltaDNA
{
    public class GameEvent
    {
        private readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();

        public GameEvent(string p_name) { Name = p_name; }

        public string Name { get; private set; }

        /// <summary>The parameters added so far, by name (a later value for the same name replaces the earlier one).</summary>
        public IReadOnlyDictionary<string, object> Parameters { get { return m_parameters; } }

        public GameEvent AddParam(string p_key, object p_value)
        {
            m_parameters[p_key] = p_value;
            return this;
        }
    }
}
