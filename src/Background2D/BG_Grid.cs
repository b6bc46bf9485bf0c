/*
 * Builds and colors a flat grid mesh for a 2D background. GenerateGrid clamps the settings and
 * writes vertices, triangles and UVs into the MeshFilter's shared mesh. It then computes vertex
 * colors and makes sure the renderer has a material. Each vertex starts at the base color, is
 * shifted by every stored light according to its distance, and is then blended toward vignetColor
 * along the chosen edges. Lights are kept in five parallel lists indexed together, and
 * selectedLight names one entry or is -1.
 */
using UnityEngine;

namespace Background2D{
	[ExecuteInEditMode, RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
	public class BG_Grid : MonoBehaviour {
		public GameObject Background;
		public int SortingOrder;
		public Texture texture;

		public float width = 1f;
		public float height = 1f;
		public int xSegments = 5;
		public int ySegments = 5;

		public float textureScale = 40f;
		public Color color = Color.grey;

		public VignettingType vignet;
		public GradientType gradient;

		public Color[] GradientColor;


		Vector3[] vertices;
		Color[] col;

		public float vignettingRange;

		//Light Properties
		public System.Collections.Generic.List<Vector2> LightPosition = new System.Collections.Generic.List<Vector2>();
		/// <summary>
		/// Entry j of LightRange, LightColor, LightIntensity and LightNegative belongs to light j
		/// in LightPosition, so every list must change at the same index.
		/// </summary>
		public System.Collections.Generic.List<float> LightRange = new System.Collections.Generic.List<float>();
		public System.Collections.Generic.List<Color> LightColor = new System.Collections.Generic.List<Color>();
		public System.Collections.Generic.List<float> LightIntensity = new System.Collections.Generic.List<float>();
		public System.Collections.Generic.List<bool> LightNegative = new System.Collections.Generic.List<bool>();
		public int selectedLight = -1;

		public Color vignetColor = Color.black;

		public void GenerateGrid()
		{
			//Grab the Mesh Filter
			Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
			if(!Application.isPlaying && mesh == null)
			{
				Mesh newMesh = CreateMesh();
				GetComponent<MeshFilter>().sharedMesh = newMesh;
				mesh = newMesh;
			}
			mesh.name = "BG Grid";

			//Grab the Mesh Renderer
			MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
			
			// Clearing first drops the old triangles, so assigning a smaller vertex array does not
			// leave indices past its end.
			mesh.Clear();
			
			// Keeping at least one segment per axis avoids dividing by zero in the vertex and UV
			// loops.
			xSegments = Mathf.Clamp(xSegments, 1, 1000);
			ySegments = Mathf.Clamp(ySegments, 1, 1000);
			width = Mathf.Clamp(width, 0f, 1000);
			height = Mathf.Clamp(height, 0f, 1000);
			
			meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
			meshRenderer.useLightProbes = false;
			meshRenderer.receiveShadows = false;
			meshRenderer.sortingOrder = SortingOrder;
			//Create Vertices
			vertices = new Vector3[(xSegments + 1) * (ySegments + 1)];
			Vector2[] UVs = new Vector2[vertices.Length];
			// Vertices run row by row from (0,0) to (width,height), so vertex (x,y) sits at index
			// y*(xSegments+1)+x.
			for (int i = 0, y = 0; y <= ySegments; y++) {
				for (int x = 0; x <= xSegments; x++, i++) {
					vertices[i] = new Vector3((x * (width / xSegments)), 
					                          (y * (height / ySegments)));
					// UVs follow world size, so the texture repeats every 100/textureScale units:
					// one tile per 2.5 units at the default of 40.
					UVs[i] = new Vector2((x * (width / xSegments)) * textureScale/100, 
					                     (y * (height / ySegments)) * textureScale/100);
				}
			}
			mesh.vertices = vertices;
			
			//Create Triangles

			int[] triangles = new int[xSegments * ySegments * 6];
			// vi is the bottom-left vertex of each quad, and the extra vi++ per row skips the
			// row's last vertex. Each quad becomes two triangles; with xSegments 2 the first quad
			// gives 0,3,1 and 1,3,4.
			for (int ti = 0, vi = 0, y = 0; y < ySegments; y++, vi++) {
				for (int x = 0; x < xSegments; x++, ti += 6, vi++) {
					triangles[ti] = vi;
					triangles[ti + 3] = triangles[ti + 2] = vi + 1;
					triangles[ti + 4] = triangles[ti + 1] = vi + xSegments + 1;
					triangles[ti + 5] = vi + xSegments + 2;
				}
			}
			mesh.triangles = triangles;
			
			//Apply Colors

			mesh.colors = GetVertexColors();

			//Apply UVs
			mesh.uv = UVs;
			
			//Recalculate Normals So Everything In The Mesh Is Correct
			mesh.RecalculateNormals();
			
			ApplyMaterial();
		}

		Mesh CreateMesh()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			
			string name = "Background";

			var sharedMesh = filter.sharedMesh;
			if (filter.sharedMesh == null)
			{
				sharedMesh = new Mesh();
				sharedMesh.name = name;
			}
			
			return sharedMesh;
		}

		Color[] GetVertexColors()
			{
			SetLightColor();

			SetVignettingColor();

			return col;
		}

		void SetLightColor()
		{
			col = new Color[vertices.Length];
			for (int i = 0; i < col.Length; i++)
			{
				col[i] = color;
				for (int j = 0; j < LightPosition.Count; j++)
				{
					float distance = Vector3.Distance(LightPosition[j], vertices[i]);
					if (!LightNegative[j])
					{
						// Adds the light color scaled by intensity, fading to nothing at
						// LightRange. White at intensity 0.5, range 2 and distance 1 adds 0.25
						// grey, and Lerp clamping adds nothing beyond the range.
						Color tempColor = Color.Lerp(Color.Lerp(Color.black, LightColor[j], LightIntensity[j]), Color.black, distance/LightRange[j]);
						col[i] += tempColor;
					}

					else
					{
						// A negative light pulls the color toward black by its intensity, easing
						// back to no change at LightRange.
						Color tempColor = Color.Lerp(Color.Lerp(col[i], Color.black, LightIntensity[j]), col[i], distance/LightRange[j]);
						col[i] = tempColor;
					}
				}
			}
		}

		public int GetLightCount()
		{
			return LightPosition.Count;
		}

		public int GetSelectedLight()
		{
			return selectedLight;
		}

		/// <summary>
		/// Creates a Custom/VertexColorTexture material when none exists and gives the inspector
		/// texture to a material that lacks one. It then copies the material's texture back into
		/// texture, so the material's texture wins.
		/// </summary>
		public void ApplyMaterial()
		{
			MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
			
			if(meshRenderer.sharedMaterial == null)
				meshRenderer.material = new Material(Shader.Find("Custom/VertexColorTexture"));
			
			if(meshRenderer.sharedMaterial.mainTexture == null && texture != null)
				meshRenderer.sharedMaterial.SetTexture("_MainTex", texture);
			
			if(meshRenderer.sharedMaterial != null)
				texture = meshRenderer.sharedMaterial.mainTexture;
			}

		public void AddLight(Vector2 pos)
		{
			LightPosition.Add(pos);
			LightRange.Add(2);
			LightColor.Add(Color.white);
			LightIntensity.Add(0.5f);
			LightNegative.Add(false);
			selectedLight = LightPosition.Count-1;
		}

		/// <summary>
		/// Requires a valid selectedLight; removes that index from all five lists and clears the
		/// selection.
		/// </summary>
		public void RemoveLight()
		{
			LightPosition.RemoveAt(selectedLight);
			LightColor.RemoveAt(selectedLight);
			LightRange.RemoveAt(selectedLight);
			LightIntensity.RemoveAt(selectedLight);
			LightNegative.RemoveAt(selectedLight);
			selectedLight = -1;
		}

		/// <summary>
		/// Requires a valid selectedLight; appends a copy of it to every list and selects the copy.
		/// </summary>
		public void DuplicateLight()
		{
			LightPosition.Add(LightPosition[selectedLight]);
			LightRange.Add(LightRange[selectedLight]);
			LightColor.Add(LightColor[selectedLight]);
			LightIntensity.Add(LightIntensity[selectedLight]);
			LightNegative.Add(LightNegative[selectedLight]);
			selectedLight = LightPosition.Count-1;
		}

		/// <summary>
		/// The blend factor is the normalized distance from the chosen edge divided by
		/// vignettingRange/100. Color.Lerp clamps it to 0..1, so only that share of the grid
		/// changes.
		/// </summary>
		void SetVignettingColor()
		{
			switch (vignet)
			{
			case VignettingType.Top:
				for (int y = 0; y <= ySegments; y++)
				{
					for (int x = 0; x <= xSegments; x++)
						{
						int i = y * xSegments + y + x;
						// Top leaves the y=ySegments row pure vignetColor. With range 50, a row at
						// y/ySegments 0.75 gets factor 0.5, halfway to its lit color, and rows at
						// or below the middle stay unchanged.
						col[i] = Color.Lerp(vignetColor, col[i], (1 - ((float)y / (float)ySegments)) / (vignettingRange/100));
						}
				}
				break;
			case VignettingType.Bottom:
				for (int y = 0; y <= ySegments; y++)
				{
					for (int x = 0; x <= xSegments; x++)
					{
						int i = y * xSegments + y + x;
						col[i] = Color.Lerp(vignetColor, col[i], ((float)y / (float)ySegments) / (vignettingRange/100));
					}
				}
				break;
			case VignettingType.Left:
				for (int y = 0; y <= ySegments; y++)
				{
					for (int x = 0; x <= xSegments; x++)
					{
						int i = y * xSegments + y + x;
						col[i] = Color.Lerp(vignetColor, col[i], ((float)x / (float)xSegments) / (vignettingRange/100));
					}
				}
				break;
			case VignettingType.Right:
				for (int y = 0; y <= ySegments; y++)
				{
					for (int x = 0; x <= xSegments; x++)
					{
						int i = y * xSegments + y + x;
						col[i] = Color.Lerp(vignetColor, col[i], (1 - ((float)x / (float)xSegments)) / (vignettingRange/100));
					}
				}
				break;
			case VignettingType.TopAndBottom:
				for (int y = 0; y <= ySegments; y++)
				{
					for (int x = 0; x <= xSegments; x++)
					{
						int i = y * xSegments + y + x;
						// The two-edge and all-side cases chain one blend per edge, so each edge
						// fades on its own.
						col[i] = Color.Lerp(vignetColor, col[i], (1 - ((float)y / (float)ySegments)) / (vignettingRange/100));
						col[i] = Color.Lerp(vignetColor, col[i], ((float)y / (float)ySegments) / (vignettingRange/100));
					}
				}
				break;
			case VignettingType.LeftAndRight:
				for (int y = 0; y <= ySegments; y++)
				{
					for (int x = 0; x <= xSegments; x++)
					{
						int i = y * xSegments + y + x;
						col[i] = Color.Lerp(vignetColor, col[i], ((float)x / (float)xSegments) / (vignettingRange/100));
						col[i] = Color.Lerp(vignetColor, col[i], (1 - ((float)x / (float)xSegments)) / (vignettingRange/100));
					}
				}
				break;
			case VignettingType.AllSides:
				for (int y = 0; y <= ySegments; y++)
				{
					for (int x = 0; x <= xSegments; x++)
					{
						int i = y * xSegments + y + x;
						col[i] = Color.Lerp(vignetColor, col[i], ((float)x / (float)xSegments) / (vignettingRange/100));
						col[i] = Color.Lerp(vignetColor, col[i], (1 - ((float)x / (float)xSegments)) / (vignettingRange/100));
						col[i] = Color.Lerp(vignetColor, col[i], ((float)y / (float)ySegments) / (vignettingRange/100));
						col[i] = Color.Lerp(vignetColor, col[i], (1 - ((float)y / (float)ySegments)) / (vignettingRange/100));
					}
				}
				break;
			}
		}
	}
}
