/*
 * Forwards the title, subtitle and tree root of a wrapped assembly reference, so a specification
 * reads as the entry it wraps.
 */
using System;

abstract class TypeSpecification : AssemblyReference
{
	private AssemblyReference wrappedComponent;

	public AssemblyReference Inner => wrappedComponent;

	public override string Title
	{
		// Assigning the title throws rather than renaming the wrapped entry.
		set => throw new NotSupportedException();
		// Reads the name from the wrapped entry.
		get => wrappedComponent.Title;
	}

	public override string Subtitle => wrappedComponent.Subtitle;

	public override AssemblyNameHolder TreeRootComponent
	{
		get => wrappedComponent.TreeRootComponent;
		// Writes through, changing the wrapped entry's root too.
		set => wrappedComponent.TreeRootComponent = value;
	}

	internal TypeSpecification(AssemblyReference wrappedComponent)
		: base(string.Empty)
	{
		this.wrappedComponent = wrappedComponent;
	}
}
