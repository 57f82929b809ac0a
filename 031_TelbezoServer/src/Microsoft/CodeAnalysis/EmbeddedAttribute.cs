/*
 * Declares an internal sealed marker attribute that is hidden from editor completion through
 * EditorBrowsable.
 */
#nullable enable

using System;
using System.ComponentModel;

#pragma warning disable IDE0130
// ReSharper disable once CheckNamespace
namespace Microsoft.CodeAnalysis
#pragma warning restore IDE0130
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class EmbeddedAttribute : Attribute;
}
