// Stand-in for the Unity engine: UnityEngine.UI.Text, a label that holds its text and draws nothing.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		[SerializeField] string m_Text = "";

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
	}
}
