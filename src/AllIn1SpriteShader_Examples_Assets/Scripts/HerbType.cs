// (HerbType)0..3 are the four herbs; Length also marks an empty ingredient slot.
public enum HerbType
{
    Bloodthistle, Bubblebloom, Cinderoot, Mageleaf, Length
}
