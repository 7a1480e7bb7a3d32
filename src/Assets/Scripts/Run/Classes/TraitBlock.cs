/*
 * Holds talent types offered as one choice and builds, on the first read of GetChoiceTalents, one
 * Talent per type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class TraitBlock
{
    public List<Type> Choices;

    private List<Talent> choiceTalents;

    public TraitBlock(params Type[] choices)
    {
        Choices = choices.ToList();
    }

    public List<Talent> GetChoiceTalents
    {
        get
        {
            // Cached after the first read, so later edits to Choices change nothing that is
            // returned.
            if (choiceTalents == null)
            {
                List<Talent> talents = Choices.Select(t => (Talent)Activator.CreateInstance(t)).ToList();
                talents.ForEach(t => t.Initialise(-1));
                choiceTalents = talents;
            }
            return choiceTalents;
        }
    }
}
