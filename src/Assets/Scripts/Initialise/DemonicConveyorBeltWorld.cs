/// <summary>
/// Keeps every World default; its Reference, and so its key prefix, is
/// "World-DemonicConveyorBelt-".
/// </summary>
public class DemonicConveyorBeltWorld : World
{
}
