/*
 * Shows a link between talents as two image lists, one with an empty look and one with a full
 * look. SetConnectionState makes one list transparent and gives the other emptyConnectionColor, so
 * only one look is visible at a time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TalentConnector : Stub
{
    public List<Image> EmptyConnections = new List<Image>();

    public List<Image> FullConnections = new List<Image>();

    protected Color emptyConnectionColor = Color.white;

    public virtual void SetEmptyColor(Color color)
    {
        emptyConnectionColor = color;
        // EmptyConnections needs at least one image. Recolouring is skipped while the empty images
        // are hidden, and the stored colour is used on the next state change.
        if (!(EmptyConnections[0].color.a <= 0f))
        {
            for (int i = 0; i < EmptyConnections.Count; i++)
            {
                EmptyConnections[i].color = emptyConnectionColor;
            }
        }
    }

    public virtual void SetAllConnections(bool full)
    {
        SetConnectionState(full, EmptyConnections, FullConnections);
    }

    protected void SetConnectionState(bool full, List<Image> empty_connections, List<Image> full_connections)
    {
        for (int i = 0; i < empty_connections.Count; i++)
        {
            empty_connections[i].color = (full ? Color.clear : emptyConnectionColor);
        }
        for (int j = 0; j < full_connections.Count; j++)
        {
            // Full images also use emptyConnectionColor, so one colour tints whichever look is
            // visible.
            full_connections[j].color = (full ? emptyConnectionColor : Color.clear);
        }
    }
}
