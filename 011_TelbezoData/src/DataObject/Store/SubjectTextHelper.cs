/*
 * Holds the first CurrentNr value, which is zero.
 */
using Telbezo.Data;

namespace Telbezo.Data.DataObject.Store
{
    public static class SubjectTextHelper
    {
        public const int FirstCurrentNr = 0;
    }
}
