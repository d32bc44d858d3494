/*
 * Pairs each restriction type with a serializer object built around it. The shared base
 * constructor stores the restriction as a plain Restriction. Every derived sealed serializer
 * passes the same object to that base and also keeps it in its own same-named field, typed to its
 * specific restriction.
 */
namespace Torsavex.Licensing.Internal
{
  internal class RestrictionSerializer
  {
    /// <summary>
    /// Private, so the derived serializers cannot read it and hold their own specifically typed
    /// reference instead.
    /// </summary>
    private readonly Restriction _restriction;

    public RestrictionSerializer(Restriction restriction)
    {
      _restriction = restriction;
    }
  }

  internal sealed partial class BetaRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
  {
    private readonly BetaRestriction _restriction;

    public BetaRestrictionSerializer(BetaRestriction restriction) : base(restriction)
    {
      _restriction = restriction;
    }
  }

  internal sealed partial class CustomRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
  {
    private readonly CustomRestriction _restriction;

    public CustomRestrictionSerializer(CustomRestriction restriction) : base(restriction)
    {
      _restriction = restriction;
    }
  }

  internal sealed partial class DomainRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
  {
    private readonly DomainRestriction _restriction;

    public DomainRestrictionSerializer(DomainRestriction restriction) : base(restriction)
    {
      _restriction = restriction;
    }
  }

    internal sealed partial class HardwareRestrictionSerializer : RestrictionSerializer, ILicenseSerializable
  {
    private readonly HardwareRestriction _restriction;

    public HardwareRestrictionSerializer(HardwareRestriction restriction) : base(restriction)
    {
      _restriction = restriction;
    }
  }
}
