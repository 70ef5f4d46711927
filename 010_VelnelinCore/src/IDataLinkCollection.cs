namespace Velnelin.Core
{
}
