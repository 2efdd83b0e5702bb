/*
 * Renders a string as a mesh of textured quads using a bitmap font. The mesh is rebuilt when Text
 * sets a new display string, or, in the editor, when OnDrawGizmos finds a setting that differs
 * from the snapshot taken at the last build. BuildMesh works in passes. It parses the text into
 * GlyphBuildData records, handling newlines, inline colour tags, a leading scale tag, kerning and
 * word wrap. It then gives each record a pen position, offsets each line for alignment inside a
 * text area centred on the object, and groups glyphs by font bitmap. Finally it writes one submesh
 * and one font material per bitmap.
 */
using System;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class BMTextMesh : Base
{
	/// <summary>
	/// Bit set built from the two public alignment enums at the start of each build, one horizontal
	/// and one vertical bit for each defined enum value. The offset code tests right, then centre,
	/// otherwise left, and bottom, then centre, otherwise top.
	/// </summary>
	[Flags]
    private enum AlignmentFlag
    {
	    HorizontalLeft = 1 << 0,
        HorizontalCenter = 1 << 1,
        HorizontalRight = 1 << 2,
        VerticalTop = 1 << 3,
        VerticalCenter = 1 << 4,
        VerticalBottom = 1 << 5
    }

    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right
    }

    public enum VerticalAlignment
    {
        Top,
        Center,
        Bottom
    }

    /// <summary>
    /// Supplies glyphs, kerning pairs, metrics and one material per bitmap page; with no font a
    /// build only clears the mesh.
    /// </summary>
    public BMFont m_bmFont;
    public Color m_color           = Color.white;
    public string m_text           = string.Empty;
    /// <summary>
    /// Extra units added after every glyph, on top of the font's own CharSpacing.
    /// </summary>
    public int m_glyphSpacing;
    /// <summary>
    /// Wrapping also needs a positive m_textAreaWidth, and it breaks only at a space already seen
    /// on the current line.
    /// </summary>
    public bool m_wordWrap         = true;
    /// <summary>
    /// Width of the text box centred on the local origin, used for wrapping and horizontal
    /// alignment. With zero, left-aligned lines start at x 0, centred lines at minus half their
    /// width and right-aligned lines at minus their full width.
    /// </summary>
    public int m_textAreaWidth;
    /// <summary>
    /// Height of the same centred box, used only for vertical alignment and the gizmo outline.
    /// </summary>
    public int m_textAreaHeight;
    public HorizontalAlignment m_horizontalAlignment;
    public VerticalAlignment m_verticalAlignment;
    /// <summary>
    /// In play mode, an initial m_text starting with STR is treated as a key and replaced in Awake
    /// by the text TextManager returns for it.
    /// </summary>
    public bool m_attemptToLocalize = true;

    private Mesh m_mesh                          = null;
    private MeshRenderer m_meshRenderer          = null;
    /// <summary>
    /// Text actually laid out; after a build that stripped a scale tag it holds the text without
    /// the tag.
    /// </summary>
    private string m_displayText                 = string.Empty;
    /// <summary>
    /// The m_build fields snapshot the settings used by the last build that had a font;
    /// OnDrawGizmos compares them with the live fields to decide on an editor rebuild.
    /// </summary>
    private BMFont m_buildBmFont                 = null;
    private Color m_buildColor;
    private string m_buildText;
    private int m_buildGlyphSpacing;
    private int m_buildTextAreaWidth;
    private int m_buildTextAreaHeight;
    private HorizontalAlignment m_buildHorizontalAlignment;
    private VerticalAlignment m_buildVerticalAlignment;
    private bool m_buildWordWrap;
    /// <summary>
    /// Scale captured in Awake; a scale tag multiplies it and untagged text restores it.
    /// </summary>
    private Vector3 m_defaultScale = Vector3.one;

    /// <summary>
    /// One laid-out character or line break, carried through parsing, positioning, alignment and
    /// quad emission.
    /// </summary>
    private class GlyphBuildData
    {
        /// <summary>
        /// Null for typed newlines; a space turned into a wrap point keeps its glyph but counts as
        /// a newline later because its m_charCode becomes '\n'.
        /// </summary>
        public BMFont.Glyph m_glyph            = null;
        public Color m_color;
        public char m_charCode;
        /// <summary>
        /// Top-left corner of the glyph quad, set by the positioning pass and then shifted by the
        /// alignment offsets.
        /// </summary>
        public int m_x, m_y;
        /// <summary>
        /// Kerning with the previous looked-up character, added to the pen before this glyph is
        /// placed.
        /// </summary>
        public int m_kernPairAdjustAmount;
        /// <summary>
        /// Running width of the line including this glyph, from the parse pass; word wrap subtracts
        /// a space's value so only the text after that space carries onto the new line.
        /// </summary>
        public int m_lineWidth;
    }

    /// <summary>
    /// Captures the default scale before any build can change it, creates a Mesh owned by this
    /// component and gives it to the MeshFilter, then builds from the serialized text.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        m_defaultScale = transform.localScale;

        if (m_mesh == null)
        {
            m_mesh                      = new Mesh();
            MeshFilter fltr             = (MeshFilter)gameObject.GetComponent( typeof( MeshFilter ) );
            fltr.mesh                   = m_mesh;
        }
        if (m_meshRenderer == null)
            m_meshRenderer              = (MeshRenderer)gameObject.GetComponent( typeof( MeshRenderer ) );
        if (m_text.Length > 0)
        {
            // Localizes only in play mode and only keys starting with STR; the setter then stores
            // the looked-up string.
            if(Application.isPlaying && m_text.StartsWith("STR") && m_attemptToLocalize)
                Text = TextManager.Instance.GetText(m_text);
			else
            	Text = m_text;
        }
    }

    /// <summary>
    /// Detaches and destroys the mesh, destroys each material in the renderer's materials array
    /// (BuildMesh replaces them on every build), and drops the references.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        if (m_mesh != null)
        {
            // The filter is cleared before the mesh is destroyed so it is not left pointing at a
            // destroyed mesh.
            MeshFilter fltr             = (MeshFilter)gameObject.GetComponent( typeof( MeshFilter ) );
            fltr.mesh                   = null;
            Destroy( m_mesh );
            m_mesh                      = null;
        }

        if (m_meshRenderer != null)
        {
            for(int i=0; i<m_meshRenderer.materials.Length; i++)
            {
                Destroy( m_meshRenderer.materials[i] );
            }
            m_meshRenderer              = null;
        }

        m_bmFont                        = null;
        m_text                          = null;
        m_displayText                   = null;
        m_buildBmFont                   = null;
		m_buildText                     = null;
    }

    /// <summary>
    /// Outside play mode the assigned value is ignored and the display text is taken from the
    /// serialized m_text instead; either way a rebuild happens only when that text differs from the
    /// current display text.
    /// </summary>
    public string Text
    {
        get
        {
            return m_text;
        }
        set
        {
            if(Application.isPlaying)
                m_text                  = value;
            SetDisplayText(m_text);
        }
    }

    /// <summary>
    /// Compares against the display text, which lacks a scale tag once one has been stripped, so
    /// assigning a tagged string again builds again.
    /// </summary>
    private void SetDisplayText(string text)
    {
        if (text == m_displayText)
            return; //nothing changed.

        m_displayText       = text;
        BuildMesh();
    }

    /// <summary>
    /// Rebuilds geometry, vertex colours, submeshes and renderer materials from m_displayText and
    /// the current settings.
    /// </summary>
    private void BuildMesh()
    {
        int i;
        List<GlyphBuildData> glyphData                         = new List<GlyphBuildData>();
        List<int> lineWidths                                   = new List<int>();

        // Glyphs grouped by font bitmap index; each key becomes one submesh drawn with that
        // bitmap's material.
        Dictionary<int, List<GlyphBuildData>> passBuildDatas    = new Dictionary<int, List<GlyphBuildData>>();

        // Only characters that reach glyph lookup update this, so a kerning pair can span a
        // newline or a colour tag.
        char lastCharCode                                       = '\0';
        // Index in glyphData of the last space on the current line, or -1 when there is no place
        // to break.
        int lastWordLength                                      = -1;
        int lineWidth                                           = 0;
        int glyphIndex                                          = 0;
        // Colour given to new glyphs; colour tags change it and '}}' restores the build colour.
        Color currentColor                                      = m_color;

        // Recreated when missing so a build does not depend on Awake having run.
        if (m_mesh == null)
        {
            m_mesh                      = new Mesh();
            MeshFilter fltr             = (MeshFilter) gameObject.GetComponent( typeof( MeshFilter ) );
            fltr.mesh                   = m_mesh;
        }
        if (m_meshRenderer == null)
            m_meshRenderer              = (MeshRenderer) gameObject.GetComponent( typeof( MeshRenderer ) );

        // Cleared before the font check so that a missing font or empty text leaves an empty mesh.
        m_mesh.Clear();

        // With no font the mesh stays empty and no settings are recorded.
        if (m_bmFont == null)
            return;

        int newCharSpacing              = m_bmFont.CharSpacing;

        //make a note so we know when to rebuild
        m_buildBmFont                   = m_bmFont;
        m_buildColor                    = m_color;
        m_buildText                     = m_displayText;
        m_buildGlyphSpacing             = m_glyphSpacing;
        m_buildTextAreaWidth            = m_textAreaWidth;
        m_buildTextAreaHeight           = m_textAreaHeight;
        m_buildHorizontalAlignment      = m_horizontalAlignment;
        m_buildVerticalAlignment        = m_verticalAlignment;
        m_buildWordWrap                 = m_wordWrap;
        // Leading scale tag, for example '{(scale:1.5)}Hi'. The number between the first ':' and
        // the first ')}' is parsed with the invariant culture, the object becomes 1.5 times its
        // default scale, and layout continues on 'Hi', which also becomes the display and snapshot
        // text.
        if(m_displayText.StartsWith("{(scale:"))
        {
            int firstColon                  = m_displayText.IndexOf(":");
            int firstParen                  = m_displayText.IndexOf(")}");
            float scale                     = Convert.ToSingle(m_displayText.Substring(firstColon+1, firstParen-firstColon-1), CultureInfo.InvariantCulture);
            transform.localScale            = new Vector3(m_defaultScale.x*scale, m_defaultScale.y*scale, m_defaultScale.z*scale);
            m_displayText                   = m_displayText.Substring(firstParen+2);
            m_buildText                     = m_displayText;
        }
        else
            transform.localScale            = m_defaultScale;

        // Checked after tag stripping, so text that is only a scale tag still applies its scale
        // but produces no geometry, and the renderer keeps its previous materials.
        int length                      = m_displayText.Length;
        if (length <= 0)
            return;

        AlignmentFlag alignWith         = 0;
        switch (m_horizontalAlignment)
        {
            case HorizontalAlignment.Left:
                alignWith               |= AlignmentFlag.HorizontalLeft;
                break;
            case HorizontalAlignment.Center:
                alignWith               |= AlignmentFlag.HorizontalCenter;
                break;
            case HorizontalAlignment.Right:
                alignWith               |= AlignmentFlag.HorizontalRight;
                break;
        }
        switch (m_verticalAlignment)
        {
            case VerticalAlignment.Top:
                alignWith |= AlignmentFlag.VerticalTop;
                break;
            case VerticalAlignment.Center:
                alignWith |= AlignmentFlag.VerticalCenter;
                break;
            case VerticalAlignment.Bottom:
                alignWith |= AlignmentFlag.VerticalBottom;
                break;
        }


        // Parse pass: one record per drawable glyph, space or line break, with colour tags
        // consumed and wrap points turned into line breaks.
        for (i = 0; i < length; i++)
        {
            char c = m_displayText[i];

            if (c == '\n')                                   // jump down a line
            {
                GlyphBuildData bd               = new GlyphBuildData();
                bd.m_charCode                   = c;
                bd.m_glyph                      = null;
                bd.m_color                      = currentColor;
                bd.m_kernPairAdjustAmount       = 0;
                bd.m_lineWidth                  = lineWidth;

                glyphData.Add(bd);
                lineWidth                       = 0;
                // A new line has no break point yet.
                lastWordLength                  = -1;
                continue;
            }
            else if (c == '{' && i < length-1 && m_displayText[i+1] == '{')                    // color all following text until we find a '}' followed by another '}'
            {
                // Steps over the second '{'; the colour is read from the next '(' to ')' after it.
                // '{{(1,0,0)' sets red and keeps alpha, while '{{(0,0,1,0.5)' also sets alpha.
                // Fewer than three values leave the colour unchanged, and without parentheses only
                // the two braces are dropped.
                i++;
                int startParen                  = m_displayText.IndexOf("(", i);
                if (startParen != -1)
                {
                    int endParen                = m_displayText.IndexOf(")", startParen);
                    if (endParen != -1)
                    {
                        string colorText        = m_displayText.Substring(startParen+1, endParen-startParen-1);
                        string[] colorValues    = colorText.Split(',');
                        if (colorValues.Length >= 4)
                        {
                            currentColor.r          = Convert.ToSingle(colorValues[0], CultureInfo.InvariantCulture);
                            currentColor.g          = Convert.ToSingle(colorValues[1], CultureInfo.InvariantCulture);
                            currentColor.b          = Convert.ToSingle(colorValues[2], CultureInfo.InvariantCulture);
                            currentColor.a          = Convert.ToSingle(colorValues[3], CultureInfo.InvariantCulture);
                        }
                        else if (colorValues.Length >= 3)
                        {
                            currentColor.r          = Convert.ToSingle(colorValues[0], CultureInfo.InvariantCulture);
                            currentColor.g          = Convert.ToSingle(colorValues[1], CultureInfo.InvariantCulture);
                            currentColor.b          = Convert.ToSingle(colorValues[2], CultureInfo.InvariantCulture);
                        }
                        // Resumes at ')', which the loop increment then skips.
                        i = endParen;
                    }
                }
                continue;
            }
            else if (c == '}' && i < length-1 && m_displayText[i+1] == '}')                    // restore the default color
            {
                // m_buildColor equals m_color for this build; the step over the second brace drops
                // both braces from the output.
                currentColor                    = m_buildColor;
                i++;
                continue;
            }

            // A character missing from the font falls back to the '*' glyph, and is skipped with
            // no width if that glyph is missing too.
            BMFont.Glyph glyph                  = m_bmFont.GetGlyph(c);
            if (glyph == null)
            {
                //use unknown character
                glyph                           = m_bmFont.GetGlyph('*');
                if (glyph == null)
                    continue;
            }

            int lastKernPairAdjustAmount        = 0;
            // Kerning for the pair (previous looked-up character, this one) widens or narrows the
            // line and is stored for the positioning pass.
            if (i > 0)
            {
                BMFont.KernPair lastKernPair    = m_bmFont.GetKernPair(lastCharCode, c);
                if (lastKernPair != null)
                {
                    lastKernPairAdjustAmount    = lastKernPair.m_adjustAmount;
                    lineWidth                   += lastKernPairAdjustAmount;
                }
            }
            lastCharCode                        = c;

            // Each glyph advances the line by its advance width plus both spacing values.
            lineWidth                           += (glyph.m_advanceWidth + m_glyphSpacing + newCharSpacing);

            //Do wordwrap                       (insert newline at last space character)
            if (m_wordWrap && m_textAreaWidth > 0 && lineWidth > m_textAreaWidth && lastWordLength != -1 && c != ' ')
            {
                //we've gone to wide, go back to the last word gap and put a line break
                glyphData[lastWordLength].m_charCode = '\n';
                // Example with 30-unit glyphs and width 100: in 'aa bb' the line reaches 90 at the
                // space, which is recorded; the first 'b' makes 120, so the space becomes '\n' and
                // the line restarts at 120 - 90 = 30. A space that overflows does not itself
                // break, and a word wider than the area with no earlier space is never split.
                lineWidth                       -= glyphData[lastWordLength].m_lineWidth;
                lastWordLength                  = -1;
            }

            // Glyphs with an empty bitmap are dropped, but spaces are kept so they can become wrap
            // points.
            if ((glyph.m_w != 0 && glyph.m_h != 0) || c == ' ')
            {
                GlyphBuildData bd               = new GlyphBuildData();
                bd.m_charCode                   = c;
                bd.m_glyph                      = glyph;
                bd.m_color                      = currentColor;
                bd.m_kernPairAdjustAmount       = lastKernPairAdjustAmount;
                bd.m_lineWidth                  = lineWidth;

                glyphData.Add(bd);
            }

            // The space just added is now the line's latest wrap point.
            if (c == ' ')
                lastWordLength                  = glyphData.Count - 1;
            glyphIndex++;
        }

        // Positioning pass: recomputes line widths, in which wrapped spaces no longer count,
        // starting the first line at y = Height - BaseHeight and stepping each later line down by
        // the font Size plus that same gap.
        lineWidth                               = 0;
        int currentX                            = 0;
        int currentY                            = m_bmFont.Height - m_bmFont.BaseHeight;
        int lineHeight                          = m_bmFont.Size + (m_bmFont.Height - m_bmFont.BaseHeight);
        foreach (GlyphBuildData buildData in glyphData)
        {
            if (buildData.m_charCode == '\n')
            {
                lineWidths.Add(lineWidth);
                lineWidth                       = 0;
                currentX                        = 0;
                currentY                        -= lineHeight;
                buildData.m_x                   = 0;
                buildData.m_y                   = 0;
                continue;
            }

            //assign this character's position
            currentX                            += buildData.m_kernPairAdjustAmount;
            lineWidth                           += buildData.m_kernPairAdjustAmount;

            // The bearing only moves where the quad is drawn; the pen is then moved so its net
            // step is kern + advance width + both spacings, matching the parse pass.
            currentX                            += buildData.m_glyph.m_leftSideBearing;
            buildData.m_x                       = currentX;
            buildData.m_y                       = currentY;
            lineWidth                           += (buildData.m_glyph.m_advanceWidth + m_glyphSpacing + newCharSpacing);
            currentX                            += (buildData.m_glyph.m_advanceWidth -  buildData.m_glyph.m_leftSideBearing + m_glyphSpacing + newCharSpacing);
        }
        // lineWidths ends with one entry per line, the number of line breaks plus one.
        lineWidths.Add(lineWidth);

        int currentLine                         = 0;
        int glyphsToRender                      = 0;

        // Offsets put the text area's centre at the local origin. With width 200 and a 120-wide
        // line: left gives -100, centre -100 + 40 = -60, and right -100 + 80 = -20, which ends the
        // line at +100.
        int alignmentOffsetX                    = 0;
        if ((alignWith & AlignmentFlag.HorizontalRight) != 0)
            alignmentOffsetX                    = -(m_textAreaWidth/2) + (m_textAreaWidth - lineWidths[currentLine]);
        else if ((alignWith & AlignmentFlag.HorizontalCenter) != 0)
            alignmentOffsetX                    = -(m_textAreaWidth/2) + ((m_textAreaWidth - lineWidths[currentLine])/2);
        else
            alignmentOffsetX                    = -(m_textAreaWidth/2);
        // With height 100, lineHeight 20 and two lines: top gives 50, centre gives 20 (the two
        // height/2 terms cancel, leaving half the text block), and bottom gives 50 - (100 - 40) =
        // -10. Integer division truncates odd sizes.
        int alignmentOffsetY                    = 0;
        if ((alignWith & AlignmentFlag.VerticalBottom) != 0)
            alignmentOffsetY                    = m_textAreaHeight/2 - (m_textAreaHeight - (lineHeight*lineWidths.Count));
        else if ((alignWith & AlignmentFlag.VerticalCenter) != 0)
            alignmentOffsetY                    = m_textAreaHeight/2 + (lineHeight*lineWidths.Count)/2 - m_textAreaHeight/2;
        else
            alignmentOffsetY                    = m_textAreaHeight/2;
        // Alignment pass: each line break moves to the next line's width and recomputes the
        // horizontal offset; every other record is offset and filed under its bitmap index.
        foreach (GlyphBuildData buildData in glyphData)
        {
            if (buildData.m_charCode == '\n')
            {
                currentLine++;
                if ((alignWith & AlignmentFlag.HorizontalRight) != 0)
                    alignmentOffsetX            = -(m_textAreaWidth/2) + (m_textAreaWidth - lineWidths[currentLine]);
                else if ((alignWith & AlignmentFlag.HorizontalCenter) != 0)
                    alignmentOffsetX            = -(m_textAreaWidth/2) + ((m_textAreaWidth - lineWidths[currentLine])/2);
                else
                    alignmentOffsetX            = -(m_textAreaWidth/2);
                continue;
            }
            buildData.m_x += alignmentOffsetX;
            buildData.m_y += alignmentOffsetY;

            List<GlyphBuildData> builds;
            if (passBuildDatas.TryGetValue(buildData.m_glyph.m_bitmapIndex, out builds))
            {
                builds.Add(buildData);
            }
            else
            {
                builds                              = new List<GlyphBuildData>();
                builds.Add(buildData);
                passBuildDatas.Add(buildData.m_glyph.m_bitmapIndex, builds);
            }

            // Counts quads so the vertex arrays can be sized exactly, with four vertices per
            // glyph.
            glyphsToRender++;
        }

        Vector3[] vertices                          = new Vector3[glyphsToRender * 4];
        Vector2[] uv                                = new Vector2[glyphsToRender * 4];
        Color[] colors                              = new Color[glyphsToRender * 4];
        // One triangle index array per bitmap, filled in the same loop that fills materials, so
        // submesh i is drawn with material i.
        List<int[]> triangles                       = new List<int[]>();

        int currentVertIndex                        = 0;
        int currentTriangleIndex                    = 0;

        List<Material> materials                    = new List<Material>();

        // Vertex indices run on across bitmaps, while triangle indices restart at zero in each
        // submesh's own array.
        foreach (KeyValuePair<int, List<GlyphBuildData>> passBuildData in passBuildDatas)
        {
            materials.Add(m_bmFont.Materials[passBuildData.Key]);

            List<GlyphBuildData> passBuilds             = passBuildData.Value;
            int[] passTriIndex                          = new int[passBuilds.Count * 6];

            currentTriangleIndex                        = 0;
            triangles.Add(passTriIndex);
            foreach (GlyphBuildData buildData in passBuilds)
            {
                // Corners in order: 0 top-left, 1 bottom-left, 2 top-right, 3 bottom-right, each
                // with the matching glyph UV; y grows upward, so the bottom edge is y minus the
                // glyph height.
                vertices[currentVertIndex].x            = buildData.m_x;
                vertices[currentVertIndex].y            = buildData.m_y;
                vertices[currentVertIndex].z            = 0;
                uv[currentVertIndex]                    = buildData.m_glyph.m_uv0;

                vertices[currentVertIndex + 1].x        = buildData.m_x;
                vertices[currentVertIndex + 1].y        = (buildData.m_y - buildData.m_glyph.m_h);
                vertices[currentVertIndex + 1].z        = 0;
                uv[currentVertIndex + 1]                = buildData.m_glyph.m_uv1;

                vertices[currentVertIndex + 2].x        = (buildData.m_x + buildData.m_glyph.m_w);
                vertices[currentVertIndex + 2].y        = buildData.m_y;
                vertices[currentVertIndex + 2].z        = 0;
                uv[currentVertIndex + 2]                = buildData.m_glyph.m_uv2;

                vertices[currentVertIndex + 3].x        = (buildData.m_x + buildData.m_glyph.m_w);
                vertices[currentVertIndex + 3].y        = (buildData.m_y - buildData.m_glyph.m_h);
                vertices[currentVertIndex + 3].z        = 0;
                uv[currentVertIndex + 3]                = buildData.m_glyph.m_uv3;

                colors[currentVertIndex]                = buildData.m_color;
                colors[currentVertIndex + 1]            = buildData.m_color;
                colors[currentVertIndex + 2]            = buildData.m_color;
                colors[currentVertIndex + 3]            = buildData.m_color;

                // Two triangles per quad: (0,1,2) and (2,1,3).
                passTriIndex[currentTriangleIndex]      = currentVertIndex;
                passTriIndex[currentTriangleIndex + 1]  = currentVertIndex + 1;
                passTriIndex[currentTriangleIndex + 2]  = currentVertIndex + 2;

                passTriIndex[currentTriangleIndex + 3]  = currentVertIndex + 2;
                passTriIndex[currentTriangleIndex + 4]  = currentVertIndex + 1;
                passTriIndex[currentTriangleIndex + 5]  = currentVertIndex + 3;


                currentVertIndex                        += 4;
                currentTriangleIndex                    += 6;
            }
        }

        // Vertices are assigned before the triangles that index them, and subMeshCount is set
        // before SetTriangles fills each submesh.
        m_mesh.vertices                                 = vertices;
        m_mesh.uv                                       = uv;
        m_mesh.colors                                   = colors;
        m_mesh.subMeshCount                             = triangles.Count;

        for (i = 0; i < triangles.Count; i++)
            m_mesh.SetTriangles(triangles[i], i);

        // Bounds follow the replaced vertex positions.
        m_mesh.RecalculateBounds();

        // The renderer's previous materials are destroyed before this build's font materials are
        // assigned in submesh order.
        for(i=0; i<m_meshRenderer.materials.Length; i++)
        {
            Destroy( m_meshRenderer.materials[i] );
        }
        m_meshRenderer.materials = materials.ToArray();

        // An optional RenderQueue component on the same object gets SetMaterialRenderQueueOrder
        // once the new materials are in place.
        RenderQueue renderQueue = gameObject.GetComponent<RenderQueue>();
        if(renderQueue != null)
        {
            renderQueue.SetMaterialRenderQueueOrder();
        }
    }

    /// <summary>
    /// Draws the text area as a yellow rectangle centred on the object in its local space. Outside
    /// play mode it also rebuilds whenever any setting differs from the last build's snapshot,
    /// which keeps the editor preview up to date.
    /// </summary>
    void OnDrawGizmos()
    {
        if (m_textAreaWidth != 0 || m_textAreaHeight != 0)
        {
            Vector3 topLeft    = transform.TransformPoint(new Vector3(-m_textAreaWidth / 2,  m_textAreaHeight / 2, 0f));
            Vector3 topRight   = transform.TransformPoint(new Vector3(m_textAreaWidth / 2,   m_textAreaHeight / 2, 0f));
            Vector3 bottomRight= transform.TransformPoint(new Vector3(m_textAreaWidth / 2,  -m_textAreaHeight / 2, 0f));
            Vector3 bottomLeft = transform.TransformPoint(new Vector3(-m_textAreaWidth / 2, -m_textAreaHeight / 2, 0f));

            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(topLeft, topRight);
            Gizmos.DrawLine(topRight, bottomRight);
            Gizmos.DrawLine(bottomRight, bottomLeft);
            Gizmos.DrawLine(bottomLeft, topLeft);
        }

        if (Application.isPlaying == false)
        {
            if (m_buildBmFont != m_bmFont ||
                m_buildColor != m_color ||
                m_buildText != m_displayText ||
                m_buildGlyphSpacing != m_glyphSpacing ||
                m_buildTextAreaWidth != m_textAreaWidth ||
                m_buildTextAreaHeight != m_textAreaHeight ||
                m_buildHorizontalAlignment != m_horizontalAlignment ||
                m_buildVerticalAlignment != m_verticalAlignment ||
                m_buildWordWrap != m_wordWrap)
            {
                BuildMesh();
            }
        }
    }


}
