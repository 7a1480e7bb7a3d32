using System;

// Tags a core talent class with its category ([Category("Core")]); nothing reads it back.
[AttributeUsage(AttributeTargets.Class)]
public class CategoryAttribute : Attribute
{
    public CategoryAttribute(string category) { }
}
