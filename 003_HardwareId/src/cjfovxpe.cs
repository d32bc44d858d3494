/*
 * Filters a sequence of cjfovxjt entries against one target type, lazily and afresh on each
 * enumeration. burivcrc is the entry point: with no type it hands back the source itself,
 * otherwise it wraps the source. Entries whose whdxgcce list is null or empty always pass. Other
 * entries pass when at least one string in that list, parsed as a name, matches the target's
 * parsed assembly-qualified name on name, culture and version range. Source order is kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class cjfovxpe : IEnumerable<cjfovxjt>, IEnumerable
{
    private IEnumerable items;

    private cjfovxof targetName;

    /// <summary>
    /// A null targetType means no filtering, so callers get back the very same sequence object.
    /// </summary>
    public static IEnumerable<cjfovxjt> burivcrc(IEnumerable<cjfovxjt> source, Type targetType)
    {
        bool hasType = targetType is not null;
        IEnumerable<cjfovxjt> result;
        if (!hasType)
        {
            result = source;
        }
        else
        {
            result = new cjfovxpe(source, targetType);
        }
        return result;
    }

    /// <summary>
    /// Only burivcrc calls this constructor, and only with a non-null targetType, so reading
    /// AssemblyQualifiedName here cannot meet a null type.
    /// </summary>
    private cjfovxpe(IEnumerable source, Type targetType)
    {
        if (source is null)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 59143));
        }
        items = source;
        // The target name is parsed once and then compared against every restriction of every
        // entry.
        targetName = cjfovxog.xytultyc(targetType.AssemblyQualifiedName).ydulwbwq;
    }

    public IEnumerator<cjfovxjt> GetEnumerator()
    {
        foreach (cjfovxjt entry in items)
        {
            // A missing or empty restriction list makes the entry apply to any type.
            bool unrestricted = entry.whdxgcce is null || entry.whdxgcce.Count == 0;
            if (unrestricted || IsCompatible(entry))
            {
                yield return entry;
            }
        }
    }

    IEnumerator IEnumerable.GetEnumerator() =>
        GetEnumerator();

    /// <summary>
    /// Tries each restriction string in turn and returns true at the first one that passes all
    /// three checks. A failed check only moves on to the next restriction and never rejects the
    /// entry outright, so false means that every restriction failed.
    /// </summary>
    private bool IsCompatible(cjfovxjt entry)
    {
        if (entry is null)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 60690));
        }
        using (IEnumerator<string> enumerator = entry.whdxgcce.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                cjfovxof entryName = cjfovxof.chvuuiln(enumerator.Current);
                // Names are first compared exactly, ignoring case. Only when they differ is the
                // restriction name tried as a pattern, and only if cjfovxow.xbqqwykw accepts it as
                // one.
                bool namesDiffer = !string.Equals(targetName.qunxqsqq, entryName.qunxqsqq, StringComparison.OrdinalIgnoreCase);
                if (namesDiffer)
                {
                    bool notPattern = !cjfovxow.xbqqwykw(entryName.qunxqsqq);
                    if (notPattern)
                    {
                        continue;
                    }
                    bool noMatch = !new cjfovxow(entryName.qunxqsqq).IsMatch(targetName.qunxqsqq);
                    if (noMatch)
                    {
                        continue;
                    }
                }
                // A restriction without a culture accepts any culture. A restriction with a
                // culture rejects a target that has none.
                bool hasCulture = entryName.qunxqsqt is not null;
                if (hasCulture)
                {
                    bool targetHasNoCulture = targetName.qunxqsqt is null;
                    if (targetHasNoCulture)
                    {
                        continue;
                    }
                    bool cultureDiffers = !entryName.qunxqsqt.Equals(targetName.qunxqsqt, StringComparison.OrdinalIgnoreCase);
                    if (cultureDiffers)
                    {
                        continue;
                    }
                }
                bool hasVersion = entryName.qunxqsqs is not null;
                if (hasVersion)
                {
                    bool targetHasNoVersion = targetName.qunxqsqs is null;
                    if (targetHasNoVersion)
                    {
                        continue;
                    }
                    // A version string that does not parse as a range just skips this restriction
                    // and throws nothing.
                    bool invalidRange = !cjfovxor.gyhaacmn(entryName.qunxqsqs, out var versionRange);
                    if (invalidRange)
                    {
                        continue;
                    }
                    bool outOfRange = !versionRange.gyhaacmo(targetName.qunxqsqs);
                    if (outOfRange)
                    {
                        continue;
                    }
                }
                return true;
            }
        }
        // Reached when no restriction matched.
        return false;
    }
}
