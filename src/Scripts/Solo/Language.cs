// The languages of the localisation files in the dropdown's order; None means no override.
public enum Language
{
    EN, ZH, None
}
