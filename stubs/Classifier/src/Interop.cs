// Stand-in for the classifier library's Classifier.Interop namespace, which the tree imports (010 DocumentCollection.cs) but takes no type from.
namespace Classifier.Interop
{
	internal static class NamespaceMarker
	{
	}
}
