/*
 * Recolors a UI graphic's mesh with a vertical two-color gradient whose midpoint can be shifted by
 * center. ModifyMesh finds the vertical extent of the vertices and gives each vertex a color from
 * CenterColor by its relative height.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
	public Color32 topColor = Color.white;
	public Color32 bottomColor = Color.black;
	[Range(0, 1f)]
	public float center = 0.5f;

	public override void ModifyMesh(VertexHelper vh)
	{
		if (!IsActive())
			return;

		int count = vh.currentVertCount;
		if (count == 0)
			return;

		List<UIVertex> vertexList = new List<UIVertex>();
		for (int i = 0; i < count; i++)
		{
			UIVertex vertex = new UIVertex();
			vh.PopulateUIVertex(ref vertex, i);
			vertexList.Add(vertex);
		}

		float bottomY = vertexList[0].position.y;
		float topY = vertexList[0].position.y;
		for (int i = 1; i < count; i++)
		{
			float y = vertexList[i].position.y;
			if (y > bottomY)
			{
				bottomY = y;
			}
			else if (y < topY)
			{
				topY = y;
			}
		}

		// topY ends as the smallest y, so the fraction runs from 0 at the lowest vertex to 1 at
		// the highest; y from -50 to 50 maps y 0 to 0.5.
		float uiElementHeight = bottomY - topY;
		for (int i = 0; i < count; i++)
		{
			UIVertex uiVertex = vertexList[i];
			Color32 color = CenterColor(bottomColor, topColor, (uiVertex.position.y - topY) / uiElementHeight);
			uiVertex.color = color;
			vh.SetUIVertex(uiVertex, i);
		}
	}

	Color32 CenterColor(Color32 bc, Color32 tc, float time)
	{
		if (center == 0)
			return bc;
		else if (center == 1)
			return tc;

		Color32 cc = Color32.Lerp(bottomColor, topColor, 0.5f);
		Color32 color = tc;
		// Below center the color ramps from bottom to the midpoint color, above it from midpoint
		// to top; with center 0.25, a fraction of 0.125 lands halfway from bottom to midpoint.
		if (time < center)
			color = Color32.Lerp(bottomColor, cc, time / center);
		else
			color = Color32.Lerp(cc, topColor, (time - center) / (1 - center));
		return color;
	}
}
