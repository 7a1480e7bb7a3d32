/// <summary>
/// Keeps every World default; its Reference, and so its key prefix, is "World-BuildABeastFactory-".
/// </summary>
public class BuildABeastFactoryWorld : World
{
}
