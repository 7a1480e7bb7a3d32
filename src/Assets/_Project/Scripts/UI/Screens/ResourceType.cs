/// <summary>
/// Eight kinds of amount, from HealthPoints and Resource to Gold, Trophies and four named ones.
/// </summary>
public enum ResourceType
{
    HealthPoints, Resource, Gold, Trophies, Bloodthistle, Bubblebloom, Cinderoot, Mageleaf
}
