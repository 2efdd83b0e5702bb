/*
 * Holds one draggable conflict's sprite, normal and highlight frames, span length and grid cell,
 * which MicroGameDate sets and reads.
 */
using System;
using UnityEngine;

[Serializable]
public class MicroGameDateConflict : Base
{
    public PackedSprite m_sprite;
    public int  m_normalFrame;
    public int  m_highlightFrame;

    public int  m_length;

    public int  m_gridX;
    public int  m_gridY;

    public override void OnDestroy()
    {
        base.OnDestroy();
        m_sprite = null;
    }
}
