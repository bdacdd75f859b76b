/*
 * Gives each type T its own cached extractor, which reads a T from a byte array at a cursor that
 * it moves forward.
 */
using System;

namespace Network
{
    public static class Extracter<T>
    {
        /// <summary>
        /// Built once per T. The 'as' cast yields null when ExtracterImpl does not implement
        /// IExtracter&lt;T&gt;.
        /// </summary>
        private static readonly IExtracter<T> _extracter = new ExtracterImpl() as IExtracter<T>;

        public static T Extract(byte[] bytes, ref int cursor)
        {
            if(_extracter.IsNull())
            {
                // This is raised on each call for a type T that has no extractor.
                throw new InvalidOperationException("Unsuported type");
            }

            return _extracter.Extract(bytes, ref cursor);
        }
    }
}
