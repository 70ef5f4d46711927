/*
 * Velnelin.Core.Internal once held the core's helper routines, which now live in Velnelin.Core
 * (Utility). Files of the core still import it, so the namespace is declared here.
 */
namespace Velnelin.Core.Internal
{
}
