// Stands in for NGUI's UIDrawCall: the batch that renders widgets, with its per-batch material.
using UnityEngine;

public class UIDrawCall
{
	public Material dynamicMaterial;
}
