using System;

internal sealed class cjfovxmx : EventArgs
{
    /// <summary>
    /// The error.
    /// </summary>
    private readonly cjfovxnr error;

    /// <summary>
    /// Initializes a new instance of the <see cref="cjfovxmx"/> class.
    /// </summary>
    /// <param name="error">
    /// The error.
    /// </param>
    /// <exception cref="ArgumentNullException">
    /// The <paramref name="error"/> is <see langword="null"/>.
    /// </exception>
    public cjfovxmx(cjfovxnr error)
    {
        if (error == null)
        {
            throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 62174));
        }

        this.error = error;
    }
}
