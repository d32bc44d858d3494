/*
 * Holds a license's key, activation limit and activation count, validity days, trial flag,
 * features, and creation, update and expiry times, all exposed only through read-only properties.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class LicenseDetails
{
	private List<LicenseFeature> features;

	private string key;

	private int maxActivations;

	private int activationCount;

	private int validityDays;

	private bool isTrial;

	private Timestamp createdAt;

	private Timestamp updatedAt;

	private Timestamp expiresAt;

	public List<LicenseFeature> Features => features;

	public string Key => key;

	public int MaxActivations => maxActivations;

	public int ActivationCount => activationCount;

	public int ValidityDays => validityDays;

	public bool IsTrial => isTrial;

	public Timestamp CreatedAt => createdAt;

	public Timestamp UpdatedAt => updatedAt;

	public Timestamp ExpiresAt => expiresAt;
}
