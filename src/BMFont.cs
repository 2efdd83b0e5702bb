using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A bitmap font asset: its metrics, the materials of its bitmap pages, its glyphs and its kern
/// pairs, as BMTextMesh lays text out with them.
/// </summary>
public class BMFont : MonoBehaviour
{
	#region Nested Types
	/// <summary>
	/// One character: its size, spacing, bitmap page and the uvs of its four corners.
	/// </summary>
	[System.Serializable]
	public class Glyph
	{
		public int m_id;
		public int m_w;
		public int m_h;
		public int m_advanceWidth;
		public int m_leftSideBearing;
		public int m_bitmapIndex;
		public Vector2 m_uv0;
		public Vector2 m_uv1;
		public Vector2 m_uv2;
		public Vector2 m_uv3;
	}
	
	/// <summary>
	/// The spacing adjustment between two characters.
	/// </summary>
	[System.Serializable]
	public class KernPair
	{
		public int m_first;
		public int m_second;
		public int m_adjustAmount;
	}
	#endregion
	
	#region Member Variables
	public int m_charSpacing;
	public int m_height;
	public int m_baseHeight;
	public int m_size;
	public Material[] m_materials;
	public Glyph[] m_glyphs;
	public KernPair[] m_kernPairs;
	
	Dictionary<int, Glyph> m_glyphTable;
	Dictionary<long, KernPair> m_kernPairTable;
	#endregion
	
	public int CharSpacing { get { return m_charSpacing; } }
	public int Height { get { return m_height; } }
	public int BaseHeight { get { return m_baseHeight; } }
	public int Size { get { return m_size; } }
	public Material[] Materials { get { return m_materials; } }
	
	/// <summary>
	/// The glyph of a character, or null if the font has none.
	/// </summary>
	public Glyph GetGlyph(char c)
	{
		if (m_glyphTable == null)
		{
			m_glyphTable = new Dictionary<int, Glyph>();
			if (m_glyphs != null)
			{
				foreach (Glyph glyph in m_glyphs)
				{
					m_glyphTable[glyph.m_id] = glyph;
				}
			}
		}
		
		Glyph found;
		m_glyphTable.TryGetValue(c, out found);
		return found;
	}
	
	/// <summary>
	/// The kern pair of two characters in a row, or null if they have none.
	/// </summary>
	public KernPair GetKernPair(char first, char second)
	{
		if (m_kernPairTable == null)
		{
			m_kernPairTable = new Dictionary<long, KernPair>();
			if (m_kernPairs != null)
			{
				foreach (KernPair kernPair in m_kernPairs)
				{
					m_kernPairTable[KernKey(kernPair.m_first, kernPair.m_second)] = kernPair;
				}
			}
		}
		
		KernPair found;
		m_kernPairTable.TryGetValue(KernKey(first, second), out found);
		return found;
	}
	
	static long KernKey(int first, int second)
	{
		return ((long)first << 32) | (uint)second;
	}
}
