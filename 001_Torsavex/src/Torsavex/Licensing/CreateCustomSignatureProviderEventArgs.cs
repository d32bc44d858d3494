using System;

namespace Torsavex.Licensing;

/// <summary>
/// Provides information about the name of a new custom signature provider, and it's result.
/// </summary>
internal class CreateCustomSignatureProviderEventArgs : EventArgs
{
    private readonly string _algorithmName;
    /// <summary>
    /// This stays null unless a handler assigns it. The caller reads this property after raising
    /// the event, and null means no handler supplied a provider.
    /// </summary>
    private ISignatureProvider? _signatureProvider;

    /// <summary>
    /// Gets the name of the new signature algorithm.
    /// </summary>
    /// <value>The name of the new signature algorithm.</value>
    public string AlgorithmName => _algorithmName;

    /// <summary>
    /// Gets or sets the new signature provider.
    /// </summary>
    /// <value>The new signature provider.</value>
    public ISignatureProvider? SignatureProvider
    {
        get => _signatureProvider;

        set => _signatureProvider = value;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CreateCustomSignatureProviderEventArgs"/> class with
    /// the the specified signature algorithm.
    /// </summary>
    /// <param name="algorithmName">The signature algorithm to set.</param>
    /// <exception cref="ArgumentNullException">Thrown when the signature algorithm is null.</exception>
    public CreateCustomSignatureProviderEventArgs(string algorithmName)
    {
        // Handlers select a provider by this name, so it is rejected up front when null instead of
        // failing later inside a handler.
        if (algorithmName is null)
        {
            throw new ArgumentNullException(nameof(algorithmName));
        }

        _algorithmName = algorithmName;
    }
}
