/*
 * Builds licensing elements from type strings. ElementFactory maps section names to five built-in
 * restriction classes and signature names to RSA or ECDSA providers, and hands any other name to
 * overridable hooks that return null. MulticastElementFactory asks an optional client factory
 * first, falls back to the base mapping, and registers itself as listener on each feature, field
 * and non-null restriction it returns. While request-pending is on, it relays those notifications,
 * with its device id added, to the registered LicenseEntitlementRequest service. Tag hashes
 * application, license and restriction identifiers with Md5.
 */
using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
	sealed class MulticastElementFactory : ElementFactory, IObjectListener
	{
		readonly ILicenseFactory _client;

		readonly string _deviceId;

		bool _requestPending;

		public string DeviceId => _deviceId;

		public MulticastElementFactory(ILicenseFactory client, string deviceId)
		{
			_client = client;

			_deviceId = deviceId;
		}

		public override Feature CreateFeature(string type)
		{
			// A null client, or a client returning null, falls back to the base factory.
			var feature = _client?.CreateFeature(type) ?? base.CreateFeature(type);

			feature.Attach(this);

			return feature;
		}

		public override Field CreateField(string type)
		{
			var field = _client?.CreateField(type) ?? base.CreateField(type);

			field.Attach(this);

			return field;
		}

		public override Restriction CreateRestriction(string type)
		{
			var restriction = _client?.CreateRestriction(type) ?? base.CreateRestriction(type);

			// Unlike features and fields, restrictions can be null here because the base returns
			// null for unknown types.
			restriction?.Attach(this);

			return restriction;
		}

		public override ISignatureProvider CreateSignatureProvider(string type)
		{
			// Signature providers are not attached, so they never raise notifications here.
			return _client?.CreateSignatureProvider(type) ?? base.CreateSignatureProvider(type);
		}

		/// <summary>
		/// Enables requester pending notifications.
		/// </summary>
		public void EnableRequestPending()
		{
			_requestPending = true;
		}

		/// <summary>
		/// Disables requester pending notifications.
		/// </summary>
		public void DisableRequestPending()
		{
			_requestPending = false;
		}

		public void Update(IObservableObject sender, params object[] args)
		{
			// The flag starts false, so nothing is relayed until EnableRequestPending is called.
			if (!_requestPending)
			{
				return;
			}

			var subject =
				(LicenseEntitlementRequest)LicenseServices.Current.GetService(
					typeof(LicenseEntitlementRequest));

			// Without a registered entitlement service the notification is dropped silently.
			if (subject == null)
			{
				return;
			}

			// The device id goes last, so args [a, b] become [a, b, deviceId].
			var args0 = new List<object>(args) { DeviceId };

			((IObjectListener)subject).Update(sender, args0.ToArray());
		}
	}

	static class Tag
	{
		public static string Create(Restriction restriction, IEnvironmentInformation env)
		{
			var sb = new System.Text.StringBuilder();

			if (env != null)
			{
				sb.Append(env.ApplicationName ?? string.Empty);
			}

			if (restriction.License != null)
			{
				sb.Append(restriction.License.Id ?? string.Empty);
			}

			// Order matters: application name, license id, name, then id are concatenated before
			// hashing.
			sb.Append(restriction.Name);
			sb.Append(restriction.Id ?? string.Empty);

			return sb.ToString().Md5();
		}
	}

	class ElementFactory : ILicenseFactory, ISignatureProviderFactory, IRestrictionFactory
	{
		public virtual Restriction CreateRestriction(string type)
		{
			// Section names use exact, case-sensitive comparison, unlike signature names below.
			if (type == KnownSection.Beta)
			{
				return new BetaRestriction();
			}

			if (type == KnownSection.Domain)
			{
				return new DomainRestriction();
			}

			if (type == KnownSection.Hardware)
			{
				return new HardwareRestriction();
			}

			if (type == KnownSection.Trial)
			{
				return new TrialRestriction();
			}

			if (type == KnownSection.Usage)
			{
				return new UsageRestriction();
			}

			// Base hook returns null, so unknown sections yield no restriction.
			return CreateInternalRestriction(type);
		}

		public virtual Feature CreateFeature(string type)
		{
			return new Feature(type);
		}

		public virtual Field CreateField(string type)
		{
			return new Field(type);
		}

		public virtual ISignatureProvider CreateSignatureProvider(string type)
		{
			if (KnownSignature.RSA.Equals(type, StringComparison.OrdinalIgnoreCase))
			{
				return new RSASignature();
			}

			if (KnownSignature.ECDSA.Equals(type, StringComparison.OrdinalIgnoreCase))
			{
				return new ECDsaSignature();
			}

			return CreateInternalSignature(type);
		}

		public virtual Restriction CreateInternalRestriction(string type)
		{
			// Subclasses override this to support extra section types.
			return null;
		}

		public virtual ISignatureProvider CreateInternalSignature(string type)
		{
			return null;
		}
	}
}
