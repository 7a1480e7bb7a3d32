/*
 * A TraitBlock offering the given types as its choices, handed unchanged to the base constructor.
 */
using System;

public class ClassTraitBlock : TraitBlock
{
    public ClassTraitBlock(params Type[] choices) : base(choices) { }
}
