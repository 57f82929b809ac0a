/*
 * Defines a single operation that compares index attributes and returns a comparison result.
 */
using System;
using Telbezo.Index.Service.Model;
using Telbezo.Utils;

namespace Telbezo.Index.Service
{
    public interface IAttributeComparer
    {
        IndexAttributesCompareResult Compare(IndexAttributesCompareRequest request);
    }
}
