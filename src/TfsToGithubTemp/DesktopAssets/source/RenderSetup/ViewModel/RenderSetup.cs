/*
 * Parses setups XML into two lists, the setups under Dgn and those under DgnLib, each keeping its
 * attributes as string properties keyed by name. The first Dgn setup becomes current, or null if
 * there is none. Name lookups return the first match or null, and typed reads convert the stored
 * text, leaving the caller's value untouched when the property is absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Bentley.RenderSetup.ViewModel
{
    internal class PropertySupport
    {
        protected readonly Dictionary<string, string> m_properties = new Dictionary<string, string>();

        public void GetPropertyValue<T>(string name, ref T value)
        {
            string text;
            if (m_properties.TryGetValue(name, out text))
            {
                // Example: Gamma='2.2' reads as 2.2 even under de-DE, whose current culture would
                // expect a comma.
                value = (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            }
        }
    }

    internal class RenderSetup : PropertySupport
    {
        public RenderSetup(XElement setup)
        {
            foreach (XAttribute attribute in setup.Attributes())
            {
                m_properties[attribute.Name.LocalName] = attribute.Value;
            }
            // Throws KeyNotFoundException when the element has no Name attribute; Name is then
            // removed so it is not read as a property.
            Name = m_properties["Name"];
            m_properties.Remove("Name");
        }

        public string Name { get; }
    }

    internal class MainPanelViewModel
    {
        private readonly List<RenderSetup> m_dgnSetups;
        private readonly List<RenderSetup> m_dgnLibSetups;

        public MainPanelViewModel(string xmlPara)
        {
            XElement setups = XElement.Parse(xmlPara);
            m_dgnSetups = setups.Elements("Dgn").Elements("RenderSetup").Select(setup => new RenderSetup(setup)).ToList();
            m_dgnLibSetups = setups.Elements("DgnLib").Elements("RenderSetup").Select(setup => new RenderSetup(setup)).ToList();
            CurrentRenderSetup = m_dgnSetups.FirstOrDefault();
        }

        public RenderSetup CurrentRenderSetup { get; set; }

        public RenderSetup GetSetupFromDgnLib(string name)
        {
            return m_dgnLibSetups.Find(setup => setup.Name == name);
        }

        public RenderSetup GetSetupFromCurrentDgn(string name)
        {
            return m_dgnSetups.Find(setup => setup.Name == name);
        }
    }
}
