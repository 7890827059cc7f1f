// Stand-in for the TinyXmlReader tag reader the map loader uses: walks tags in order, no DOM.
public class TinyXmlReader
{
    private readonly string m_Xml;
    private int m_Index;

    public string tagName = string.Empty;
    public bool isOpeningTag;
    public string content = string.Empty;

    public TinyXmlReader(string xml)
    {
        m_Xml = xml ?? string.Empty;
    }

    public bool Read()
    {
        while (true)
        {
            int start = m_Xml.IndexOf('<', m_Index);
            bool comment = start >= 0 && string.CompareOrdinal(m_Xml, start, "<!--", 0, 4) == 0;
            int end = start < 0 ? -1 : comment ? m_Xml.IndexOf("-->", start) + 2 : m_Xml.IndexOf('>', start);
            if (end < (comment ? 2 : 0))
            {
                m_Index = m_Xml.Length;
                return false;
            }
            m_Index = end + 1;
            string tag = m_Xml.Substring(start + 1, end - start - 1).Trim();
            if (tag.StartsWith("?") || tag.StartsWith("!"))
            {
                continue;
            }
            isOpeningTag = !tag.StartsWith("/");
            tag = tag.Trim('/').Trim();
            int space = tag.IndexOfAny(new[] { ' ', '\t', '\r', '\n' });
            tagName = space < 0 ? tag : tag.Substring(0, space);
            int next = m_Xml.IndexOf('<', m_Index);
            content = isOpeningTag ? m_Xml.Substring(m_Index, (next < 0 ? m_Xml.Length : next) - m_Index).Trim() : string.Empty;
            return true;
        }
    }

    public bool Read(string endTag)
    {
        return Read() && !(tagName == endTag && !isOpeningTag);
    }
}
