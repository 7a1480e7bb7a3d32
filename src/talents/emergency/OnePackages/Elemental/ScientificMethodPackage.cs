/*
 * Declares the "For Science" package by overriding the rare and epic type lists, with two types in
 * each. A fresh list is built on every read, so a caller's edits do not carry over to later reads.
 * Showcase A is the rare ExpertKnowledgeTalent and showcase B the epic EurekaTalent.
 */
using System;
using System.Collections.Generic;

public class ScientificMethodPackage : TalentPackage
{
    public override string ReferenceName
    {
        get
        {
            return "For Science";
        }
    }

    public override List<Type> RareTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(ExpertKnowledgeTalent));
            list.Add(typeof(IntuitionTalent));
            return list;
        }
    }

    public override List<Type> EpicTalentTypes
    {
        get
        {
            var list = new List<Type>();
            list.Add(typeof(EurekaTalent));
            list.Add(typeof(ElementalResearchTalent));
            return list;
        }
    }

    public override Type ShowcaseTalentAType
    {
        get
        {
            return typeof(ExpertKnowledgeTalent);
        }
    }
    public override Type ShowcaseTalentBType
    {
        get
        {
            return typeof(EurekaTalent);
        }
    }
}
