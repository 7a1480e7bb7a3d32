/*
 * Draws a T-shaped link between talents. It adds A, B and central image groups to the base
 * connector's middle group, and each group switches between an empty and a full look. Talents are
 * resolved through TalentManager by index: one lone talent and a pair on the long side.
 * SetAllConnections switches every group together, while the single-group setters let callers
 * light one branch at a time.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public class TPieceTalentConnector : TalentConnector
{
    public (int, int) LongSidePairIndices;

    public int LoneTalentIndex;

    public Image OverlayDot;

    public List<Image> AEmptyConnections = new List<Image>();

    public List<Image> AFullConnections = new List<Image>();

    public List<Image> BEmptyConnections = new List<Image>();

    public List<Image> BFullConnections = new List<Image>();

    public List<Image> CentralEmptyConnections = new List<Image>();

    public List<Image> CentralFullConnections = new List<Image>();

    private TalentManager talentManager;

    public Talent GetLoneTalent()
    {
        // talentManager is set in Awake, so these lookups need Awake to have run.
        return talentManager.GetTalentByIndex(LoneTalentIndex);
    }

    public (Talent, Talent) GetLongSidePair()
    {
        return (talentManager.GetTalentByIndex(LongSidePairIndices.Item1), talentManager.GetTalentByIndex(LongSidePairIndices.Item2));
    }

    protected override void Awake()
    {
        base.Awake();
        talentManager = Manager.Get<TalentManager>();
    }

    public override void SetEmptyColor(UnityEngine.Color color)
    {
        base.SetEmptyColor(color);
        // AEmptyConnections must hold at least one image. While its first image is transparent
        // (the full state), the visible images are not recoloured; the stored colour still applies
        // on the next SetConnectionState call.
        if (!(AEmptyConnections[0].color.a <= 0f))
        {
            for (int i = 0; i < AEmptyConnections.Count; i++)
            {
                AEmptyConnections[i].color = emptyConnectionColor;
            }
            for (int j = 0; j < BEmptyConnections.Count; j++)
            {
                BEmptyConnections[j].color = emptyConnectionColor;
            }
            for (int k = 0; k < CentralEmptyConnections.Count; k++)
            {
                CentralEmptyConnections[k].color = emptyConnectionColor;
            }
            // The overlay dot follows the empty colour in either state.
            OverlayDot.color = emptyConnectionColor;
        }
    }

    public override void SetAllConnections(bool full)
    {
        base.SetAllConnections(full);
        SetAConnections(full);
        SetBConnections(full);
        SetCentralConnections(full);
    }

    public void SetAConnections(bool full)
    {
        SetConnectionState(full, AEmptyConnections, AFullConnections);
    }

    public void SetBConnections(bool full)
    {
        SetConnectionState(full, BEmptyConnections, BFullConnections);
    }

    /// <summary>
    /// The middle group is the base class's EmptyConnections and FullConnections lists.
    /// </summary>
    public void SetMiddleConnections(bool full)
    {
        SetConnectionState(full, EmptyConnections, FullConnections);
    }

    public void SetCentralConnections(bool full)
    {
        SetConnectionState(full, CentralEmptyConnections, CentralFullConnections);
    }
}
