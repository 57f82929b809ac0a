/*
 * Keeps the object passed in together with an editable copy of it. Reset builds the copy and runs
 * from the constructor. ApplyChanges writes the copy back into the original, and ApplyDO loads
 * another object's values into the copy. Both write paths act only when both sides are protobuf
 * messages: they serialize one side and merge the bytes into the other, so the original stays the
 * same instance.
 */
using Google.Protobuf;
using Telbezo.Common;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.DM;
using System;
using System.Linq;
using Telbezo.Data.Care.Signing;

namespace Telbezo.Data.Care.Edit;

    internal class DOEditStrategy<T>
    where T : class, IDataObject
    {
        private readonly T _source;

        public DOEditStrategy(T dataObject)
        {
            _source = dataObject;
            Reset();
        }

        public T DataObject { get; private set; }

        public void Reset()
        {
            if (_source == null) return;

            var cloneable = _source as ICloneable;
            if (cloneable != null)
            {
                // ICloneable is tried first, so a type that implements both interfaces is copied
                // through ICloneable.
                DataObject = (T) cloneable.Clone();
            }
            else
            {
                var protoC = _source as IDeepCloneable<T>;
                if (protoC != null)
                {
                    DataObject = protoC.Clone();
                }
                else
                {
                    throw new NotImplementedException(_source?.GetType().Name ?? "");
                }
            }
        }

        public void ApplyChanges()
        {
            var withClean = DataObject as IWithClean;
            if (withClean != null)
            {
                withClean.Clean();
            }

            var to = _source as IMessage;
            if (to != null)
            {
                var from = DataObject as IMessage;
                if (from != null)
                {
                    // Clearing first makes the original an exact replica of the copy. MergeFrom
                    // alone would keep old values wherever the copy holds a default, and it would
                    // append to repeated fields.
                    to.Clear();
                    to.MergeFrom(from.ToByteArray());
                }
            }
        }

        public void ApplyDO(T data)
        {
            var to = DataObject as IMessage;
            if (to != null)
            {
                var from = data as IMessage;
                if (from != null)
                {
                    // This is the same replace-by-bytes step in the other direction, and the
                    // source object is not touched.
                    to.Clear();
                    to.MergeFrom(from.ToByteArray());
                }
            }
        }
    }
