/*
 * Turns an input stream into a new stream, using a context object and a settings object.
 */
using System.IO;

internal interface IStreamTransform
{
	Stream Transform(cjfovxgu context, cjfovxha settings, Stream input);
}
