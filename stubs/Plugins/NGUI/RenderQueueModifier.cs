// Stands in for the NGUI community script RenderQueueModifier: keeps its renderers drawn just after (or before) a target widget.
using UnityEngine;

public class RenderQueueModifier : MonoBehaviour
{
	// The widget whose draw call sets the render order. Render order matters only to a renderer;
	// none runs here, so holding the target is all this stand-in does.
	public UIWidget m_target = null;
}
