// Stand-in for the INI reader the game's Config used: parsing is handed to the ini-parser-netstandard package.
using IniParser.Model;
using IniParser.Parser;

namespace Ini
{
    public class IniFile
    {
        private readonly IniData m_Data;

        public IniFile(string text)
        {
            m_Data = new IniDataParser().Parse(text);
        }

        public bool TryGetValue(string section, string key, out string value)
        {
            value = m_Data.Sections.ContainsSection(section) ? m_Data[section][key] : null;
            return value != null;
        }

        public string IniReadValue(string section, string key)
        {
            string value;
            return TryGetValue(section, key, out value) ? value : string.Empty;
        }
    }
}
