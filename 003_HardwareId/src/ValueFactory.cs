/*
 * Abstract factory that builds an xcjfowej from a name, a Type and a state object.
 */
using System;

internal abstract class ValueFactory
{
	public abstract xcjfowej Create(string name, Type type, object state);
}
