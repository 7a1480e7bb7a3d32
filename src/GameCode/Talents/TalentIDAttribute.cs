using System;

// Tags a talent class with its ID ([TalentID("...")]); nothing reads it back.
[AttributeUsage(AttributeTargets.Class)]
public class TalentIDAttribute : Attribute
{
    public TalentIDAttribute(string id) { }
}
