using System;
using System.Collections.Generic;
using System.Linq;

// Finds the game's classes by reflection (the registries of challenges, packs, hexes, worlds... rest on it).
public static class TypeUtility
{
    // The non-abstract classes of the game's assembly that derive from T.
    public static List<Type> GetNonAbstractInheritedTypesOfType<T>()
    {
        return typeof(TypeUtility).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(typeof(T))).ToList();
    }

    // True when target_type is base_type or derives from it.
    public static bool TargetTypeInheritsFromType(Type target_type, Type base_type) => base_type.IsAssignableFrom(target_type);
}
