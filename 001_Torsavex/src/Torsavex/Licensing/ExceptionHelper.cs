/*
 * Declares an empty static helper class in the licensing namespace.
 */
namespace Torsavex.Licensing
{
 internal static class ExceptionHelper
 {
 }
}
