// Stand-in for the TinyXmlReader tag reader the map loader uses: walks plain tags in order (no attributes, comments or declarations), no DOM.
public class TinyXmlReader
{
    private readonly string m_Xml;
    private int m_Index;

    public string tagName = string.Empty;
    public bool isOpeningTag;
    public string content = string.Empty;

    public TinyXmlReader(string xml)
    {
        m_Xml = xml;
    }

    public bool Read()
    {
        int start = m_Xml.IndexOf('<', m_Index);
        if (start < 0)
        {
            return false;
        }
        m_Index = m_Xml.IndexOf('>', start) + 1;
        isOpeningTag = m_Xml[start + 1] != '/';
        tagName = m_Xml.Substring(start + 1, m_Index - start - 2).Trim('/');
        int next = m_Xml.IndexOf('<', m_Index);
        content = isOpeningTag ? m_Xml.Substring(m_Index, (next < 0 ? m_Xml.Length : next) - m_Index).Trim() : string.Empty;
        return true;
    }

    public bool Read(string endTag)
    {
        return Read() && !(tagName == endTag && !isOpeningTag);
    }
}
