/*
 * Compares two objects by value where plain Equals would not. Protobuf messages use their own
 * Equals. Collections of value types or strings are turned into JSON text, sorted first when their
 * element type is comparable, so two such collections match when they hold the same elements.
 * Everything else falls back to the first object's Equals.
 */
using Google.Protobuf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Telbezo.Common
{
    public static class CompareHelper
    {
        /// <summary>
        /// Two nulls are equal and one null is not. Example: int[] {1,2} and List&lt;int&gt; {1,2}
        /// both serialize to "[1,2]" and count as equal, where plain Equals would compare
        /// references.
        /// </summary>
        public static bool Equals2(this object o1, object o2)
        {
            if (o1 == null && o2 == null) return true;
            if (o1 == null || o2 == null) return false;

            // Sonderbehandlung von IMessage:
            var m1 = o1 as IMessage;
            if (m1 != null) {
                var m2 = o2 as IMessage;
                return m2 != null ? m1.Equals(m2) : false;
            }
            // A message never equals a non-message, whichever side it is on.
            if (o2 is IMessage) {
                return false;
            }

            var retvalIsJsonCompareNecessary = false;

            // Strings also implement IEnumerable, so this branch keeps them out of the collection
            // path and leaves them to string Equals.
            if (o1 is string)
            {
                retvalIsJsonCompareNecessary = false;
            }
            else if (o1 is IEnumerable && o2 is IEnumerable)
            {
                // Generische Listen serialisieren throwt, da Laufzeittyp für ser benötigt wird
                // Also:
                var type = o1.GetType();

                // The element type decides the path. A Dictionary needs both key and value types
                // to qualify. Other generics with several type arguments, and non-generic,
                // non-array collections, fall back to Equals.
                if (type.IsGenericType)
                {
                    if (type.GetGenericTypeDefinition() == typeof(Dictionary<,>)) // IDictionary<TKey, TValue>
                    {
                        var typekey = type.GetGenericArguments()[0];     // TKey
                        var typeArg = type.GetGenericArguments()[1];     // TValue

                        retvalIsJsonCompareNecessary = UseJsonToCompareThisType(typekey) && UseJsonToCompareThisType(typeArg);
                    }
                    else if (type.GetGenericArguments().Count() > 1) // more than one type parameter, e.g. KeyValuePair
                    {
                        retvalIsJsonCompareNecessary = false;
                    }
                    else
                    {
                        type = type.GetGenericArguments().First();
                        retvalIsJsonCompareNecessary = UseJsonToCompareThisType(type);
                    }
                }
                else if (type.IsArray)
                {
                    type = type.GetElementType();
                    retvalIsJsonCompareNecessary = UseJsonToCompareThisType(type);
                }

                // Sorting both sides makes the comparison ignore element order.
                if (retvalIsJsonCompareNecessary && type.ImplementsInterface(typeof(IComparable)))
                {
                    o1 = ((IEnumerable)o1).Cast<object>().OrderBy(x => x).ToList();
                    o2 = ((IEnumerable)o2).Cast<object>().OrderBy(x => x).ToList();
                }
            }

            if (retvalIsJsonCompareNecessary)
            {
                return JsonTdSerializer.SerializeObject(o1).Equals2(JsonTdSerializer.SerializeObject(o2));
            }

            return o1.Equals(o2);
        }

        private static bool UseJsonToCompareThisType(Type type)
        {
            var retval = false;

            // Structs, including primitives, and string qualify; enums do not, because their base
            // type is Enum.
            if (type.BaseType == typeof(ValueType) || type == typeof(string))
            {
                retval = true;
            }

            return retval;
        }
    }
}
