/// <summary>
/// Keeps every Chromoprism default; its localization keys read "Chromoprism-Basic-Name" and so on.
/// </summary>
public class BasicChromoprism : Chromoprism
{
}
