/*
 * A UI mesh effect that colors each vertex of a Graphic along a vertical or horizontal gradient.
 * ModifyMesh measures the element's extent from the vertex stream, then lerps each vertex color
 * from EndColor to StartColor by its position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu ("Ui/Effects/Gradient")]
public class Gradient : BaseMeshEffect {

	public enum Type
	{
		Vertical,
		Horizontal
	}
	[SerializeField]
	Color32 StartColor = Color.white;
	
	[SerializeField]
	Color32 EndColor = Color.black;

	[SerializeField]
	public Type GradientType;

	/// <summary>
	/// Shifts the gradient: the lerp factor is the position fraction minus Offset, so positive
	/// values move colors toward EndColor.
	/// </summary>
	[SerializeField, Range (-1.5f, 1.5f)] public float Offset = 0;

	public override void ModifyMesh (VertexHelper helper)
	{
		if (!IsActive () || helper.currentVertCount == 0)
		{
			return;
		}

		List<UIVertex> vertexList = new List<UIVertex>();
		helper.GetUIVertexStream(vertexList);

		int nCount = vertexList.Count;

		switch (GradientType)
		{
			case Type.Vertical:
				// Both bounds start at the first vertex, and the loop checks the rest of the
				// stream for the lowest and highest y.
				float bottomY = vertexList[0].position.y;
				float topY = vertexList[0].position.y;
				float y = 0;

				for (int i = nCount - 1; i >= 1; --i)
				{
					y = vertexList[i].position.y;
					if (y > topY)
					{
						topY = y;
					}
					else if (y < bottomY)
					{
						bottomY = y;
					}
				}

				float uiElementHeight = 1 / (topY - bottomY);

				UIVertex v = new UIVertex();
				for (int i = 0; i < helper.currentVertCount; ++i)
				{
					helper.PopulateUIVertex(ref v, i);

					// Example: bottom 0, top 100, a vertex at y 50 and Offset 0.25 give factor
					// 0.25, a quarter of the way from EndColor to StartColor; Color32.Lerp clamps
					// factors outside 0 to 1.
					v.color = Color32.Lerp(EndColor, StartColor, ((v.position.y - bottomY) * uiElementHeight) - Offset); 
					helper.SetUIVertex(v, i);
				}
				break;
			case Type.Horizontal:
				float leftX = vertexList[0].position.x;
				float rightX = vertexList[0].position.x;
				float x = 0;
				
				for (int i = nCount - 1; i >= 1; --i)
				{
					x = vertexList[i].position.x;
					if (x > rightX)
					{
						rightX = x;
					}
					else if (x < leftX)
					{
						leftX = x;
					}
				}
				
				float uiElementWidth = 1 / (rightX - leftX);
				
				UIVertex u = new UIVertex();
				for (int i = 0; i < helper.currentVertCount; ++i)
				{
					helper.PopulateUIVertex(ref u, i);
					
					u.color = Color32.Lerp(EndColor, StartColor, ((u.position.x - leftX) * uiElementWidth) - Offset); 

					helper.SetUIVertex(u, i);
				}
				break;
		}

	}


}
