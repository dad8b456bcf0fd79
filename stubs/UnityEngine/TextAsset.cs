// Stand-in for UnityEngine.TextAsset (Unity engine API): the text of a file loaded from Resources.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly string m_Text;

		internal TextAsset(string text)
		{
			m_Text = text;
		}

		public string text { get { return m_Text; } }
	}
}
