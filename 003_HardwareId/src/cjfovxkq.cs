/*
 * Declares one abstract operation that builds a cjfovxmd from a name, a type and a caller-supplied
 * state object.
 */
using System;

internal abstract class cjfovxkq
{
    public abstract cjfovxmd jixbblir(string name, Type type, object state);
}
