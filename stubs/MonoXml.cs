// Stand-in for Mono's Mono.Xml.SecurityParser (Unity's Mono runtime): parses an XML string into a
// System.Security.SecurityElement tree. (.NET's own SecurityElement.FromString only answers null, so the tree is
// built from System.Xml.)
using System.Security;
using System.Xml;

namespace Mono.Xml
{
	public class SecurityParser
	{
		SecurityElement root;

		public void LoadXml(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml.TrimStart('\uFEFF'));
			root = Convert(doc.DocumentElement);
		}

		public SecurityElement ToXml() { return root; }

		static SecurityElement Convert(XmlElement e)
		{
			SecurityElement se = new SecurityElement(e.Name);
			foreach (XmlAttribute a in e.Attributes) se.AddAttribute(a.Name, SecurityElement.Escape(a.Value));
			string text = null;
			foreach (XmlNode n in e.ChildNodes)
			{
				if (n is XmlElement) se.AddChild(Convert((XmlElement)n));
				else if (n is XmlText || n is XmlCDataSection) text += n.Value;
			}
			if (text != null) se.Text = SecurityElement.Escape(text);
			return se;
		}
	}
}
