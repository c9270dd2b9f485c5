/*
 * Declares an empty, sealed, internal attribute class named EmbeddedAttribute inside the
 * Microsoft.CodeAnalysis namespace.
 */
namespace Microsoft.CodeAnalysis
{
#pragma warning disable CA1050 // Declare types in namespaces
    internal sealed class EmbeddedAttribute : global::System.Attribute
#pragma warning restore CA1050 // Declare types in namespaces
    {
    }
}
