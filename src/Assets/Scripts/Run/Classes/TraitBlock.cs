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
            if (choiceTalents == null)
            {
                choiceTalents = Choices.Select(t => (Talent)Activator.CreateInstance(t)).ToList();
                choiceTalents.ForEach(t => t.Initialise(-1));
            }
            return choiceTalents;
        }
    }
}
